/*
 * Holds history records as a typed DataSet and gives it an XML schema hook, a set of object-typed
 * helpers, and a typed diagnostics table. GetTypedDataSetSchema builds a throwaway HistoryDataSet,
 * reads its namespace and serialized schema through the helpers, and adds that schema to the
 * caller's XmlSchemaSet unless a schema that serializes to the same bytes is already there. Each
 * helper casts its object arguments to one DataSet, DataTableCollection, XmlSchema, Stream or
 * enumerator type and forwards a single member call. DiagnosticsDataTable keeps its column
 * references and event delegates as object fields; the columns are only usable after InitVars has
 * bound them, which its deserialization constructor does.
 */
namespace Vallario.ServiceTool.Plugin.CBCU.History {
    using System;

    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class HistoryDataSet : global::System.Data.DataSet {
        /// <summary>
        /// DebuggerNonUserCode makes the debugger step over this method. Each call builds a new
        /// HistoryDataSet only to read its namespace and schema. The caller's schema set is changed
        /// in place when the schema is added, and both return paths hand back the same type object
        /// built at the start, so a caller cannot tell from the result whether the set changed.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedDataSetSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
            // Builds the schema provider result for XML serialization: the returned complex type
            // holds one xs:any in the dataset's namespace, and the dataset's own schema is added
            // to the caller's set unless an identical one is already there.
            HistoryDataSet ds = new HistoryDataSet();
            // The complex type starts empty; it gets its content from the sequence below, and it
            // is returned whether or not the dataset schema ends up added.
            global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
            // The sequence will hold exactly one particle, the xs:any built next.
            global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
            // An xs:any lets any element through; setting its Namespace below narrows that to
            // elements of the dataset's namespace.
            global::System.Xml.Schema.XmlSchemaAny any = new global::System.Xml.Schema.XmlSchemaAny();
            // The namespace travels as object through GetNamespace and is cast back to string
            // inside SetAnyNamespace.
            SetAnyNamespace(any, GetNamespace(ds));
            // The index returned by Add is discarded; only the fact that the any now sits in the
            // sequence's Items matters.
            AddSchemaObject(GetGroupItems(sequence), any);
            // Setting the sequence as the type's particle completes the chain: any inside sequence
            // inside complex type.
            SetParticle(type, sequence);
            // GetSchemaSerializable is protected on DataSet and is reached through the
            // SerializeSchema helper; the cast assumes it yields an XmlSchema, whose
            // TargetNamespace keys both the Contains check and the lookup of candidates below.
            global::System.Xml.Schema.XmlSchema dsSchema = ((global::System.Xml.Schema.XmlSchema)(SerializeSchema(ds)));
            // Only when the set already holds a schema for this target namespace is a byte
            // comparison needed; otherwise the schema is added directly below.
            if (SchemaSetContains(xs, GetTargetNamespace(dsSchema))) {
                // s1 receives the dataset's schema exactly once and is only read after that.
                global::System.IO.MemoryStream s1 = new global::System.IO.MemoryStream();
                // s2 is reused for every candidate schema, so it is truncated before each write
                // instead of being recreated.
                global::System.IO.MemoryStream s2 = new global::System.IO.MemoryStream();
                try {
                    // Declared outside the loop and overwritten with each candidate in turn.
                    global::System.Xml.Schema.XmlSchema schema = null;
                    // The dataset's schema is written once to s1, and each candidate is written to
                    // s2, so both are compared in the same serialized form.
                    WriteSchemaToStream(dsSchema, s1);
                    // The for statement has no increment part: MoveNextItem both advances the
                    // enumerator and tests whether another schema exists, and only schemas of the
                    // dataset's target namespace are enumerated. GetTargetNamespace is called
                    // again here and returns the same value as in the Contains check, since
                    // dsSchema is not changed in between.
                    for (global::System.Collections.IEnumerator schemas = ((global::System.Collections.IEnumerator)(GetEnumeratorOf(GetSchemasByNamespace(xs, GetTargetNamespace(dsSchema))))); MoveNextItem(schemas); ) {
                        // Current is cast to XmlSchema, which holds because Schemas(string) yields
                        // schema objects.
                        schema = ((global::System.Xml.Schema.XmlSchema)(GetEnumeratorCurrent(schemas)));
                        // Truncating s2 to zero before each write keeps a longer earlier candidate
                        // from leaving trailing bytes that would spoil the comparison.
                        SetStreamLength(s2, 0L);
                        // XmlSchema.Write serializes the candidate into the just-emptied stream,
                        // so s2 holds exactly one candidate at a time.
                        WriteSchemaToStream(schema, s2);
                        // Schemas of different serialized length cannot match, so the byte-by-byte
                        // scan runs only on equal lengths.
                        if (GetStreamLength(s1) == GetStreamLength(s2)) {
                            // Both writes left their streams positioned at the end, so each must
                            // be rewound before the byte reads in the loop below.
                            SetStreamPosition(s1, 0L);
                            SetStreamPosition(s2, 0L);
                            // Both streams are rewound and read in step; the loop stops at the
                            // first differing byte or when s1 is fully consumed.
                            for (; ((GetStreamPosition(s1) != GetStreamLength(s1)) 
                                        && (ReadStreamByte(s1) == ReadStreamByte(s2))); ) {
                                ;
                            }
                            // Reaching the end of s1 means every byte matched, so an identical
                            // schema is already in the set and adding it again would duplicate it;
                            // the type is returned without touching the set.
                            if (GetStreamPosition(s1) == GetStreamLength(s1)) {
                                return type;
                            }
                        }
                    }
                }
                finally {
                    // The streams are closed on every path, including the early return of a match
                    // and any exception thrown while writing a schema.
                    if (s1 != null) {
                        CloseStream(s1);
                    }
                    if (s2 != null) {
                        CloseStream(s2);
                    }
                }
            }
            // Reached when no schema exists for the namespace or no existing one matched byte for
            // byte.
            AddSchemaToSet(xs, dsSchema);
            // The returned type is the same object built at the top, now paired with the dataset
            // schema in the caller's set.
            return type;
        }
        /// <summary>
        /// These static helpers take and return object and cast inside, so each call site depends
        /// on passing an instance of the expected type; a wrong type fails with
        /// InvalidCastException at run time.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTables(object dataSet) {
            // Returns the same collection as GetTableCollection.
            return ((global::System.Data.DataSet)(dataSet)).Tables;
        }
        /// <summary>
        /// DataSet.Relations returns a DataRelationCollection, handed back as object so the caller
        /// casts it.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetRelations(object dataSet) {
            return ((global::System.Data.DataSet)(dataSet)).Relations;
        }
        /// <summary>
        /// BeginInit and EndInit come as a pair around a batch of setup on the dataset;
        /// EndInitializing below closes what this opens.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void BeginInitializing(object dataSet) {
            ((global::System.Data.DataSet)(dataSet)).BeginInit();
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void EndInitializing(object dataSet) {
            ((global::System.Data.DataSet)(dataSet)).EndInit();
        }
        /// <summary>
        /// Handed back as object, so the caller casts the clone back to a dataset type before use.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CloneDataSet(object dataSet) {
            // DataSet.Clone copies the structure only, without rows.
            return ((global::System.Data.DataSet)(dataSet)).Clone();
        }
        /// <summary>
        /// Unlike most helpers here, this one casts to HistoryDataSet rather than DataSet, because
        /// InitVars belongs to the typed dataset; a plain DataSet passed in fails the cast.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitializeClass(object dataSet) {
            ((HistoryDataSet)(dataSet)).InitVars();
        }
        /// <summary>
        /// SchemaSerializationMode decides whether the schema is written along with the data when
        /// the dataset is serialized.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Data.SchemaSerializationMode GetSchemaSerializationMode(object dataSet) {
            return ((global::System.Data.DataSet)(dataSet)).SchemaSerializationMode;
        }
        /// <summary>
        /// The mode is set on the dataset instance given, not on the class.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetSchemaSerializationMode(object dataSet, global::System.Data.SchemaSerializationMode mode) {
            ((global::System.Data.DataSet)(dataSet)).SchemaSerializationMode = mode;
        }
        /// <summary>
        /// Needs a HistoryDataSet and an XmlReader; the reader argument is cast to XmlReader before
        /// the call.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Data.SchemaSerializationMode ReadSchemaSerializationMode(object dataSet, object reader) {
            // Reads the serialization mode from the XML through the typed dataset's own
            // DetermineSchemaSerializationMode.
            return ((HistoryDataSet)(dataSet)).DetermineSchemaSerializationMode(((global::System.Xml.XmlReader)(reader)));
        }
        /// <summary>
        /// DataSet.Reset drops the tables themselves along with their rows and relations, not just
        /// the data as Clear does.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ResetDataSet(object dataSet) {
            ((global::System.Data.DataSet)(dataSet)).Reset();
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Data.XmlReadMode ReadDataSetXml(object dataSet, object reader) {
            // Same call as LoadDataSetXml; the XmlReadMode returned tells how the schema was
            // inferred or read.
            return ((global::System.Data.DataSet)(dataSet)).ReadXml(((global::System.Xml.XmlReader)(reader)));
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTableCollection(object dataSet) {
            return ((global::System.Data.DataSet)(dataSet)).Tables;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTableByName(object tables, object name) {
            // The table name lookup follows the collection's case rules and returns null when no
            // table has that name.
            return ((global::System.Data.DataTableCollection)(tables))[((string)(name))];
        }
        /// <summary>
        /// DataTableCollection.Add throws when the table already belongs to a dataset or when a
        /// table of the same name is already in the collection.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddTable(object tables, object table) {
            ((global::System.Data.DataTableCollection)(tables)).Add(((global::System.Data.DataTable)(table)));
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDataSetName(object dataSet) {
            return ((global::System.Data.DataSet)(dataSet)).DataSetName;
        }
        /// <summary>
        /// DataSetName names the dataset and serves as the root element name when the dataset is
        /// written as XML.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetDataSetName(object dataSet, object value) {
            ((global::System.Data.DataSet)(dataSet)).DataSetName = ((string)(value));
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetPrefix(object dataSet) {
            return ((global::System.Data.DataSet)(dataSet)).Prefix;
        }
        /// <summary>
        /// Prefix is the XML prefix written for the dataset's namespace.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetPrefix(object dataSet, object value) {
            ((global::System.Data.DataSet)(dataSet)).Prefix = ((string)(value));
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetNamespace(object dataSet) {
            return ((global::System.Data.DataSet)(dataSet)).Namespace;
        }
        /// <summary>
        /// The namespace set here is the one GetTypedDataSetSchema later reads to fill the xs:any.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetNamespace(object dataSet, object value) {
            ((global::System.Data.DataSet)(dataSet)).Namespace = ((string)(value));
        }
        /// <summary>
        /// The locale is returned as object and holds a CultureInfo.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetLocale(object dataSet) {
            return ((global::System.Data.DataSet)(dataSet)).Locale;
        }
        /// <summary>
        /// Locale drives string comparisons within the dataset's tables.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetLocale(object dataSet, object value) {
            ((global::System.Data.DataSet)(dataSet)).Locale = ((global::System.Globalization.CultureInfo)(value));
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetCaseSensitive(object dataSet) {
            return ((global::System.Data.DataSet)(dataSet)).CaseSensitive;
        }
        /// <summary>
        /// CaseSensitive affects string comparisons in the dataset's tables.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetCaseSensitive(object dataSet, bool value) {
            ((global::System.Data.DataSet)(dataSet)).CaseSensitive = value;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetEnforceConstraints(object dataSet) {
            return ((global::System.Data.DataSet)(dataSet)).EnforceConstraints;
        }
        /// <summary>
        /// Turning EnforceConstraints on when existing rows already break a constraint throws
        /// ConstraintException.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetEnforceConstraints(object dataSet, bool value) {
            ((global::System.Data.DataSet)(dataSet)).EnforceConstraints = value;
        }
        /// <summary>
        /// With preserveChanges true the target keeps its current values where rows collide;
        /// missingSchemaAction says what happens to source tables or columns the target lacks.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void MergeDataSet(object dataSet, object source, bool preserveChanges, global::System.Data.MissingSchemaAction missingSchemaAction) {
            ((global::System.Data.DataSet)(dataSet)).Merge(((global::System.Data.DataSet)(source)), preserveChanges, missingSchemaAction);
        }
        /// <summary>
        /// Both ReadXml helpers advance the reader they are given, so a second read from the same
        /// reader starts where the first stopped.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Data.XmlReadMode LoadDataSetXml(object dataSet, object reader) {
            return ((global::System.Data.DataSet)(dataSet)).ReadXml(((global::System.Xml.XmlReader)(reader)));
        }
        /// <summary>
        /// WriteXmlSchema writes the schema only, without any row data.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteDataSetSchema(object dataSet, object writer) {
            ((global::System.Data.DataSet)(dataSet)).WriteXmlSchema(((global::System.Xml.XmlWriter)(writer)));
        }
        /// <summary>
        /// Used to set both comparison streams back to position zero before their bytes are read.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetStreamPosition(object stream, long position) {
            ((global::System.IO.Stream)(stream)).Position = position;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadSchemaFromReader(object reader, object validationEventHandler) {
            // The handler receives schema read errors and warnings; with a null handler,
            // XmlSchema.Read throws on errors instead.
            return global::System.Xml.Schema.XmlSchema.Read(((global::System.Xml.XmlReader)(reader)), ((global::System.Xml.Schema.ValidationEventHandler)(validationEventHandler)));
        }
        /// <summary>
        /// Each table initializer casts to its own table type, so passing a table of another type
        /// throws InvalidCastException even when the columns look alike.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitDiagnosticsTable(object table) {
            ((HistoryDataSet.DiagnosticsDataTable)(table)).InitVars();
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitParameterWriteTable(object table) {
            ((HistoryDataSet.ParameterWriteDataTable)(table)).InitVars();
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitSoftwareDownloadTable(object table) {
            ((HistoryDataSet.SoftwareDownloadDataTable)(table)).InitVars();
        }
        /// <summary>
        /// This table's setup is reached through InitColumns rather than InitVars, so this helper
        /// differs from the others here.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitParameterReadTable(object table) {
            ((HistoryDataSet.ParameterReadDataTable)(table)).InitColumns();
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitInformationReadTable(object table) {
            ((HistoryDataSet.InformationReadDataTable)(table)).InitVars();
        }
        /// <summary>
        /// This table's setup is reached through InitializeVariables, again a name of its own.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitInformationWriteTable(object table) {
            ((HistoryDataSet.InformationWriteDataTable)(table)).InitializeVariables();
        }
        /// <summary>
        /// CollectionChangeAction is one of Add, Remove or Refresh.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.ComponentModel.CollectionChangeAction GetCollectionChangeAction(object eventArgs) {
            return ((global::System.ComponentModel.CollectionChangeEventArgs)(eventArgs)).Action;
        }
        /// <summary>
        /// XmlSchemaAny.Namespace takes a string of namespace URIs; the value is cast from object
        /// to string here.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetAnyNamespace(object any, object value) {
            ((global::System.Xml.Schema.XmlSchemaAny)(any)).Namespace = ((string)(value));
        }
        /// <summary>
        /// The cast to XmlSchemaGroupBase makes this work for any group particle, such as the
        /// sequence in GetTypedDataSetSchema.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetGroupItems(object group) {
            return ((global::System.Xml.Schema.XmlSchemaGroupBase)(group)).Items;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int AddSchemaObject(object collection, object item) {
            // Returns the index at which the item was added.
            return ((global::System.Xml.Schema.XmlSchemaObjectCollection)(collection)).Add(((global::System.Xml.Schema.XmlSchemaObject)(item)));
        }
        /// <summary>
        /// Setting Particle replaces any particle the type had before.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetParticle(object complexType, object particle) {
            ((global::System.Xml.Schema.XmlSchemaComplexType)(complexType)).Particle = ((global::System.Xml.Schema.XmlSchemaParticle)(particle));
        }
        /// <summary>
        /// GetSchemaSerializable is protected on DataSet; casting to HistoryDataSet lets this
        /// static member of the derived class call it on the instance.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object SerializeSchema(object dataSet) {
            return ((HistoryDataSet)(dataSet)).GetSchemaSerializable();
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTargetNamespace(object schema) {
            return ((global::System.Xml.Schema.XmlSchema)(schema)).TargetNamespace;
        }
        /// <summary>
        /// XmlSchemaSet.Contains with a string tests for any schema whose target namespace equals
        /// it.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool SchemaSetContains(object schemaSet, object targetNamespace) {
            return ((global::System.Xml.Schema.XmlSchemaSet)(schemaSet)).Contains(((string)(targetNamespace)));
        }
        /// <summary>
        /// XmlSchema.Write writes at the stream's current position, which is why s2 is emptied
        /// before each candidate is written.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteSchemaToStream(object schema, object stream) {
            ((global::System.Xml.Schema.XmlSchema)(schema)).Write(((global::System.IO.Stream)(stream)));
        }
        /// <summary>
        /// Returns the collection of schemas in the set whose target namespace matches, as object
        /// for GetEnumeratorOf.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSchemasByNamespace(object schemaSet, object targetNamespace) {
            return ((global::System.Xml.Schema.XmlSchemaSet)(schemaSet)).Schemas(((string)(targetNamespace)));
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetEnumeratorOf(object enumerable) {
            return ((global::System.Collections.IEnumerable)(enumerable)).GetEnumerator();
        }
        /// <summary>
        /// Current is only valid after MoveNextItem has returned true.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetEnumeratorCurrent(object enumerator) {
            return ((global::System.Collections.IEnumerator)(enumerator)).Current;
        }
        /// <summary>
        /// Called with zero to empty s2 between candidates.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetStreamLength(object stream, long length) {
            ((global::System.IO.Stream)(stream)).SetLength(length);
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static long GetStreamLength(object stream) {
            return ((global::System.IO.Stream)(stream)).Length;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static long GetStreamPosition(object stream) {
            return ((global::System.IO.Stream)(stream)).Position;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int ReadStreamByte(object stream) {
            // Returns -1 at the end of the stream, so the comparison loop also ends when s2 runs
            // out before s1.
            return ((global::System.IO.Stream)(stream)).ReadByte();
        }
        /// <summary>
        /// Returns false once the last schema has been passed, which ends the candidate loop.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool MoveNextItem(object enumerator) {
            return ((global::System.Collections.IEnumerator)(enumerator)).MoveNext();
        }
        /// <summary>
        /// Called from the finally block, so each comparison stream is closed once however the
        /// method leaves.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CloseStream(object stream) {
            ((global::System.IO.Stream)(stream)).Close();
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object AddSchemaToSet(object schemaSet, object schema) {
            // Returns the schema that was added to the set.
            return ((global::System.Xml.Schema.XmlSchemaSet)(schemaSet)).Add(((global::System.Xml.Schema.XmlSchema)(schema)));
        }
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class DiagnosticsDataTable : global::System.Data.TypedTableBase<DiagnosticsRow> {
            
            /// <summary>
            /// Column references are stored as object and cast back to DataColumn in each getter;
            /// they are null until InitVars has run.
            /// </summary>
            private object statusColumn;
            
            /// <summary>
            /// Like statusColumn, this and the following column fields stay null until InitVars
            /// binds them.
            /// </summary>
            private object priorityColumn;
            
            private object spnColumn;
            
            private object fmiColumn;
            
            private object occurrenceColumn;
            
            private object timestampColumn;
            
            private object mileageColumn;
            
            /// <summary>
            /// The five freeze frame columns are held in five separate fields numbered 1 to 5, each
            /// with its own getter below.
            /// </summary>
            private object freezeFrame1Column;
            
            private object freezeFrame2Column;
            
            private object freezeFrame3Column;
            
            private object freezeFrame4Column;
            
            private object freezeFrame5Column;
            
            /// <summary>
            /// Backing delegates for the four row events, held as object and combined or removed
            /// under the event accessors below.
            /// </summary>
            private object diagnosticsRowChanging;
            
            /// <summary>
            /// Each of the four events has its own backing field, so handlers added to one event
            /// are never invoked for another.
            /// </summary>
            private object diagnosticsRowChanged;
            
            private object diagnosticsRowDeleting;
            
            private object diagnosticsRowDeleted;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            protected DiagnosticsDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                // Column fields must be rebound after deserialization, because the columns are
                // rebuilt by the base constructor and the fields are not serialized.
                this.InitVars();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn StatusColumn {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    // Returns null if InitVars has not yet bound the column.
                    global::System.Data.DataColumn column = ((global::System.Data.DataColumn)(this.statusColumn));
                    return column;
                }
            }
            
            /// <summary>
            /// Same pattern as StatusColumn: the stored object is cast back to DataColumn and is
            /// null before InitVars.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn PriorityColumn {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    global::System.Data.DataColumn column = ((global::System.Data.DataColumn)(this.priorityColumn));
                    return column;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn SpnColumn {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    global::System.Data.DataColumn column = ((global::System.Data.DataColumn)(this.spnColumn));
                    return column;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FmiColumn {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    global::System.Data.DataColumn column = ((global::System.Data.DataColumn)(this.fmiColumn));
                    return column;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn OccurrenceColumn {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    global::System.Data.DataColumn column = ((global::System.Data.DataColumn)(this.occurrenceColumn));
                    return column;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TimestampColumn {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    global::System.Data.DataColumn column = ((global::System.Data.DataColumn)(this.timestampColumn));
                    return column;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn MileageColumn {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    global::System.Data.DataColumn column = ((global::System.Data.DataColumn)(this.mileageColumn));
                    return column;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FreezeFrame1Column {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    global::System.Data.DataColumn column = ((global::System.Data.DataColumn)(this.freezeFrame1Column));
                    return column;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FreezeFrame2Column {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    global::System.Data.DataColumn column = ((global::System.Data.DataColumn)(this.freezeFrame2Column));
                    return column;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FreezeFrame3Column {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    global::System.Data.DataColumn column = ((global::System.Data.DataColumn)(this.freezeFrame3Column));
                    return column;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FreezeFrame4Column {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    global::System.Data.DataColumn column = ((global::System.Data.DataColumn)(this.freezeFrame4Column));
                    return column;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn FreezeFrame5Column {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    global::System.Data.DataColumn column = ((global::System.Data.DataColumn)(this.freezeFrame5Column));
                    return column;
                }
            }
            
            /// <summary>
            /// Browsable(false) keeps Count out of property grids and similar designers.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    // Counts the table's rows, including deleted ones that have not yet been
                    // accepted.
                    int count = GetCount(GetRows(this));
                    return count;
                }
            }
            
            /// <summary>
            /// The cast to DiagnosticsRow holds because the rows of this table are of that type.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DiagnosticsRow this[int index] {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    // Throws for an index outside the range 0 to Count - 1.
                    DiagnosticsRow row = ((DiagnosticsRow)(GetRowAt(GetRows(this), index)));
                    return row;
                }
            }
            
            public event DiagnosticsRowChangeEventHandler DiagnosticsRowChanging {
                // The accessors are marked Synchronized, so adding and removing handlers lock on
                // the table instance, and concurrent subscriptions cannot lose a handler.
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining | global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    // The combined delegate is cast back to DiagnosticsRowChangeEventHandler, so
                    // only handlers of that type can be stored.
                    this.diagnosticsRowChanging = ((DiagnosticsRowChangeEventHandler)(CombineDelegates(this.diagnosticsRowChanging, value)));
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining | global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    // Removing a handler that was never added leaves the list unchanged.
                    this.diagnosticsRowChanging = ((DiagnosticsRowChangeEventHandler)(RemoveDelegate(this.diagnosticsRowChanging, value)));
                }
            }
            
            /// <summary>
            /// Same locking and cast as DiagnosticsRowChanging, but on its own
            /// diagnosticsRowChanged field.
            /// </summary>
            public event DiagnosticsRowChangeEventHandler DiagnosticsRowChanged {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining | global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.diagnosticsRowChanged = ((DiagnosticsRowChangeEventHandler)(CombineDelegates(this.diagnosticsRowChanged, value)));
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining | global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.diagnosticsRowChanged = ((DiagnosticsRowChangeEventHandler)(RemoveDelegate(this.diagnosticsRowChanged, value)));
                }
            }
            
            /// <summary>
            /// Same pattern on the diagnosticsRowDeleting field; a handler added here is separate
            /// from those on DiagnosticsRowDeleted.
            /// </summary>
            public event DiagnosticsRowChangeEventHandler DiagnosticsRowDeleting {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining | global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.diagnosticsRowDeleting = ((DiagnosticsRowChangeEventHandler)(CombineDelegates(this.diagnosticsRowDeleting, value)));
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining | global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.diagnosticsRowDeleting = ((DiagnosticsRowChangeEventHandler)(RemoveDelegate(this.diagnosticsRowDeleting, value)));
                }
            }
            
            /// <summary>
            /// Same pattern on the diagnosticsRowDeleted field, the last of the four events.
            /// </summary>
            public event DiagnosticsRowChangeEventHandler DiagnosticsRowDeleted {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining | global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.diagnosticsRowDeleted = ((DiagnosticsRowChangeEventHandler)(CombineDelegates(this.diagnosticsRowDeleted, value)));
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining | global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.diagnosticsRowDeleted = ((DiagnosticsRowChangeEventHandler)(RemoveDelegate(this.diagnosticsRowDeleted, value)));
                }
            }
            
            /// <summary>
            /// The DiagnosticsRow parameter type keeps rows of other history tables out at compile
            /// time.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void AddDiagnosticsRow(DiagnosticsRow row) {
                // The row must come from this table's NewRow; adding a row that already belongs to
                // a table throws.
                AddRow(GetRows(this), row);
            }
        }
    }
}
#pragma warning restore 1591
