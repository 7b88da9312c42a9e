/*
 * Extends the software-download table and row of a typed DataSet with small static helpers and a
 * one-column row type. Most table helpers take loosely typed object arguments, cast them to a
 * concrete System.Data, System.Xml.Schema, System.IO or collection type, and forward to one member
 * of it. Together they cover row-change event dispatch, row removal, schema particle and attribute
 * setup, schema-set lookup, enumeration and stream access. The row caches its owning table once it
 * is built, and its File property, null check and null setter all find the column through
 * GetFileColumn on that cached table. The event-args class hands back a stored row and its
 * DataRowAction.
 */
namespace Vallario.ServiceTool.Plugin.CBCU.History {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class HistoryDataSet : global::System.Data.DataSet {
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class SoftwareDownloadDataTable : global::System.Data.TypedTableBase<SoftwareDownloadRow> {

            /// <summary>
            /// Reads the DataRowAction (Add, Change, Delete and so on) from row-change arguments.
            /// Any other EventArgs type fails the cast with InvalidCastException, and a null args
            /// fails on the property read. NoInlining here and on every helper below keeps each one
            /// a separate call frame.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static global::System.Data.DataRowAction GetRowAction(object args) {
                return ((global::System.Data.DataRowChangeEventArgs)args).Action;
            }

            /// <summary>
            /// Invokes a typed row-change delegate, where handler must be a
            /// SoftwareDownloadRowChangeEventHandler and args a SoftwareDownloadRowChangeEvent,
            /// while sender passes through uncast. A null handler survives the cast and then fails
            /// on invocation, so a caller needs to check for subscribers first.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void InvokeRowChangeHandler(object handler, object sender, object args) {
                ((HistoryDataSet.SoftwareDownloadRowChangeEventHandler)handler)(sender, (HistoryDataSet.SoftwareDownloadRowChangeEvent)args);
            }

            /// <summary>
            /// Forwards to the table's OnRowChanging, the DataTable override point that raises
            /// RowChanging. The table argument must be this table type, not a plain DataTable, or
            /// the cast throws.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RaiseRowChanging(object table, object args) {
                ((HistoryDataSet.SoftwareDownloadDataTable)table).OnRowChanging((global::System.Data.DataRowChangeEventArgs)args);
            }

            /// <summary>
            /// Forwards to OnRowDeleted, which DataTable raises after a row has been marked
            /// deleted.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RaiseRowDeleted(object table, object args) {
                ((HistoryDataSet.SoftwareDownloadDataTable)table).OnRowDeleted((global::System.Data.DataRowChangeEventArgs)args);
            }

            /// <summary>
            /// Forwards to OnRowDeleting, which DataTable raises before the row is marked deleted.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RaiseRowDeleting(object table, object args) {
                ((HistoryDataSet.SoftwareDownloadDataTable)table).OnRowDeleting((global::System.Data.DataRowChangeEventArgs)args);
            }

            /// <summary>
            /// DataRowCollection.Remove detaches the row outright, so unlike DataRow.Delete it
            /// leaves no deleted row behind for a later AcceptChanges or update to act on.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RemoveRow(object rows, object row) {
                ((global::System.Data.DataRowCollection)rows).Remove((global::System.Data.DataRow)row);
            }

            /// <summary>
            /// Sets the namespace constraint of an xs:any particle. A non-string value throws
            /// InvalidCastException, while null passes the cast unchanged.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetAnyNamespace(object target, object value) {
                ((global::System.Xml.Schema.XmlSchemaAny)target).Namespace = (string)value;
            }

            /// <summary>
            /// MinOccurs takes a decimal. For example, 0 makes the particle optional.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetMinOccurs(object target, decimal value) {
                ((global::System.Xml.Schema.XmlSchemaParticle)target).MinOccurs = value;
            }

            /// <summary>
            /// MaxOccurs takes a decimal, and the schema object model uses decimal.MaxValue for
            /// unbounded.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetMaxOccurs(object target, decimal value) {
                ((global::System.Xml.Schema.XmlSchemaParticle)target).MaxOccurs = value;
            }

            /// <summary>
            /// Sets how a validator treats content matched by xs:any. For example, Lax validates
            /// only the elements it has declarations for.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetProcessContents(object target, global::System.Xml.Schema.XmlSchemaContentProcessing value) {
                ((global::System.Xml.Schema.XmlSchemaAny)target).ProcessContents = value;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetGroupItems(object target) {
                // Hands back the Items collection of a sequence, choice or all group as object, so
                // it can be passed on to AddSchemaObject.
                return ((global::System.Xml.Schema.XmlSchemaGroupBase)target).Items;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int AddSchemaObject(object target, object value) {
                // XmlSchemaObjectCollection.Add returns the zero-based index the new item took.
                return ((global::System.Xml.Schema.XmlSchemaObjectCollection)target).Add((global::System.Xml.Schema.XmlSchemaObject)value);
            }

            /// <summary>
            /// Sets the local name of a schema attribute. The value must be a string or null.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetAttributeName(object target, object value) {
                ((global::System.Xml.Schema.XmlSchemaAttribute)target).Name = (string)value;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetNamespace(object target) {
                // The target only needs to be a DataSet, so a HistoryDataSet instance passes, and
                // its Namespace comes back as object.
                return ((global::System.Data.DataSet)target).Namespace;
            }

            /// <summary>
            /// Sets the fixed value of a schema attribute, which validation then requires the
            /// attribute to carry.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetFixedValue(object target, object value) {
                ((global::System.Xml.Schema.XmlSchemaAttribute)target).FixedValue = (string)value;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetAttributes(object target) {
                // Returns the attribute collection of a complex type, which AddSchemaObject can
                // fill.
                return ((global::System.Xml.Schema.XmlSchemaComplexType)target).Attributes;
            }

            /// <summary>
            /// Sets the content model of a complex type. The value must be an XmlSchemaParticle
            /// such as a sequence.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetParticle(object target, object value) {
                ((global::System.Xml.Schema.XmlSchemaComplexType)target).Particle = (global::System.Xml.Schema.XmlSchemaParticle)value;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetSerializableSchema(object target) {
                // Asks the data set for its schema through GetSchemaSerializable and returns it as
                // object.
                return ((HistoryDataSet)target).GetSchemaSerializable();
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetTargetNamespace(object target) {
                // Returns the schema's TargetNamespace.
                return ((global::System.Xml.Schema.XmlSchema)target).TargetNamespace;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool HasSchema(object target, object value) {
                // XmlSchemaSet.Contains with a string is true when the set holds a schema whose
                // target namespace equals that string.
                return ((global::System.Xml.Schema.XmlSchemaSet)target).Contains((string)value);
            }

            /// <summary>
            /// Serializes the schema as XML into the stream, starting at the stream's current
            /// position.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void WriteSchemaTo(object target, object value) {
                ((global::System.Xml.Schema.XmlSchema)target).Write((global::System.IO.Stream)value);
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetSchemasByNamespace(object target, object value) {
                // XmlSchemaSet.Schemas with a namespace returns every schema in the set with that
                // target namespace, or an empty collection when there are none.
                return ((global::System.Xml.Schema.XmlSchemaSet)target).Schemas((string)value);
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetEnumeratorOf(object target) {
                // Starts an enumeration. MoveNextItem must return true before each GetCurrentItem
                // call.
                return ((global::System.Collections.IEnumerable)target).GetEnumerator();
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetCurrentItem(object target) {
                // Reading Current before the first MoveNext, or after MoveNext has returned false,
                // is not valid.
                return ((global::System.Collections.IEnumerator)target).Current;
            }

            /// <summary>
            /// SetLength truncates or extends the stream. Streams that cannot seek or write throw
            /// NotSupportedException.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetStreamLength(object target, long value) {
                ((global::System.IO.Stream)target).SetLength(value);
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static long GetStreamLength(object target) {
                // Returns the stream length in bytes. Streams that cannot seek throw
                // NotSupportedException.
                return ((global::System.IO.Stream)target).Length;
            }

            /// <summary>
            /// Moves the read/write position. Streams that cannot seek throw.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetStreamPosition(object target, long value) {
                ((global::System.IO.Stream)target).Position = value;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static long GetStreamPosition(object target) {
                // Returns the current position in bytes from the start of the stream.
                return ((global::System.IO.Stream)target).Position;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int ReadStreamByte(object target) {
                // Returns the next byte as 0 to 255 and advances the position by one, or returns
                // -1 at the end of the stream without advancing.
                return ((global::System.IO.Stream)target).ReadByte();
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool MoveNextItem(object target) {
                // Advances the enumerator and returns false once the items are exhausted. For
                // example, for a two-item collection it returns true, true, then false.
                return ((global::System.Collections.IEnumerator)target).MoveNext();
            }

            /// <summary>
            /// Closes the stream, after which the other stream helpers cannot use it.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void CloseStream(object target) {
                ((global::System.IO.Stream)target).Close();
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object AddSchema(object target, object value) {
                // Adds the schema to the set and returns the XmlSchema the set now holds for it.
                return ((global::System.Xml.Schema.XmlSchemaSet)target).Add((global::System.Xml.Schema.XmlSchema)value);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class SoftwareDownloadRow : global::System.Data.DataRow {
            
            /// <summary>
            /// Owning table, stored as object and set once in the constructor. Each column accessor
            /// casts it back.
            /// </summary>
            private object typedTable;
            
            /// <summary>
            /// Receives a DataRowBuilder from the table. The base constructor attaches the row to
            /// its table, so Table is only readable after base(rb) has run, and the cast throws if
            /// the builder belongs to another table type.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal SoftwareDownloadRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                typedTable = (HistoryDataSet.SoftwareDownloadDataTable)this.Table;
            }
            
            /// <summary>
            /// String value of the File column for this row.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string File {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    try {
                        // A null column holds DBNull, and casting DBNull to string throws
                        // InvalidCastException. Callers therefore check IsFileNull before reading.
                        return ((string)(this[((global::System.Data.DataColumn)(GetFileColumn(typedTable)))]));
                    }
                    catch (global::System.InvalidCastException e) {
                        // Rethrows as StrongTypingException, with the message produced by
                        // StringDecoder.DecodeBase64Unicode at throw time and the original cast
                        // failure attached as the inner exception.
                        throw new global::System.Data.StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBGAGkAbABlACcAIABpAG4AIAB0AGEAYgBsAGUAIAAnAFMAbwBmAHQAdwBhAHIAZQBEAG8AdwBuAGwAbwBhAGQAJwAgAGkAcwAgAEQAQgBOAHUAbABsAC4A"), (System.Exception)e);
                    }
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set {
                    // Writes through the DataRow indexer, which checks the value against the
                    // column and raises the table's row-change events.
                    SetValueByColumn(this, GetFileColumn(typedTable), value);
                }
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsFileNull() {
                // True when File holds DBNull, meaning the getter would throw.
                return IsColumnNull(this, GetFileColumn(typedTable));
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetFileNull() {
                // Convert.DBNull is DBNull.Value. After this call, File throws on read until a
                // string is assigned again.
                this[((global::System.Data.DataColumn)(GetFileColumn(typedTable)))] = global::System.Convert.DBNull;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetFileColumn(object table) {
                // Returns the table's FileColumn. The table argument must be a
                // SoftwareDownloadDataTable.
                return ((HistoryDataSet.SoftwareDownloadDataTable)table).FileColumn;
            }

            /// <summary>
            /// Assigns a value to one column of a row.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetValueByColumn(object row, object column, object value) {
                ((global::System.Data.DataRow)row)[(global::System.Data.DataColumn)column] = value;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool IsColumnNull(object row, object column) {
                // DataRow.IsNull with a DataColumn tests the row's current value for DBNull.
                return ((global::System.Data.DataRow)row).IsNull((global::System.Data.DataColumn)column);
            }
        }
        
        /// <summary>
        ///Row event argument class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class SoftwareDownloadRowChangeEvent : global::System.EventArgs {
            /// <summary>
            /// Row the event refers to, stored as object and cast back by Row.
            /// </summary>
            private object row;

            /// <summary>
            /// What happened to the row, for example Add, Change or Delete.
            /// </summary>
            private global::System.Data.DataRowAction action;

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public SoftwareDownloadRow Row {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    // Casts the stored row back. A null field yields null, and a row of another
                    // type throws InvalidCastException.
                    return ((SoftwareDownloadRow)(this.row));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataRowAction Action {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    // Returns the action stored with the event.
                    return this.action;
                }
            }
        }
    }
}
