/*
 * Defines the Diagnostics table of HistoryDataSet and its row type. Most of the table's static
 * helpers take object arguments, cast them to a concrete System.Data, System.Xml.Schema, System.IO
 * or collections type, and perform one member access or call, so an argument of the wrong type
 * fails at the cast with InvalidCastException. DiagnosticsRow exposes string properties over the
 * Status, Priority, Spn, Fmi, Occurrence, Timestamp, Mileage and FreezeFrame columns. Each
 * property finds its column through the table the row captured when it was built. Getters turn a
 * failed string cast into StrongTypingException, and the Is...Null and Set...Null pairs test or
 * store DBNull so callers can check a field before reading it.
 */
#pragma warning disable 1591

namespace Vallario.ServiceTool.Plugin.DMUX3.History {
    
    
    public partial class HistoryDataSet : global::System.Data.DataSet {
        public partial class DiagnosticsDataTable : global::System.Data.TypedTableBase<DiagnosticsRow> {
            
            /// <summary>
            /// Returns source with the last occurrence of value's invocation list removed, using
            /// Delegate.Remove. The result is null when nothing remains, and source comes back
            /// unchanged when value is null or not found. Delegates are immutable, so callers must
            /// store the returned delegate rather than expect source to change.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object RemoveDelegate(object source, object value) {
                return global::System.Delegate.Remove(((global::System.Delegate)(source)), ((global::System.Delegate)(value)));
            }
            
            /// <summary>
            /// Appends the row to the collection, which attaches it to the owning table.
            /// DataRowCollection.Add throws ArgumentException if the row already belongs to this or
            /// another table, so a row from CreateNewRow can be added only once.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void AddRow(object rows, object row) {
                ((global::System.Data.DataRowCollection)(rows)).Add(((global::System.Data.DataRow)(row)));
            }
            
            /// <summary>
            /// Produces a detached row with the table's schema and column defaults. The row is not
            /// part of the table until it is passed to AddRow.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object CreateNewRow(object table) {
                return ((global::System.Data.DataTable)(table)).NewRow();
            }
            
            /// <summary>
            /// Replaces all of the row's values in column order in one assignment. The values
            /// object must be an object[], and DataRow throws ArgumentException when the array is
            /// longer than the table's column count.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetItemArray(object row, object values) {
                ((global::System.Data.DataRow)(row)).ItemArray = ((object[])(values));
            }
            
            /// <summary>
            /// DataTable.Clone copies the structure, including columns and constraints, but no
            /// rows. The copy comes back as object, so the caller must cast it back.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object CloneTable(object table) {
                return ((global::System.Data.DataTable)(table)).Clone();
            }
            
            /// <summary>
            /// Casts to DiagnosticsDataTable and calls its InitColumns, so this works only on this
            /// table type; any other DataTable fails at the cast.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void InitializeTableVars(object table) {
                ((DiagnosticsDataTable)(table)).InitColumns();
            }
            
            /// <summary>
            /// Returns the table's live column collection, so adding to the result through
            /// AddColumn changes the table itself.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetColumns(object table) {
                return ((global::System.Data.DataTable)(table)).Columns;
            }
            
            /// <summary>
            /// Looks a column up through DataColumnCollection's string indexer, which returns null
            /// rather than throwing when no column has that name. Callers must handle a null
            /// result.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetColumnByName(object columns, object name) {
                return ((global::System.Data.DataColumnCollection)(columns))[((string)(name))];
            }
            
            /// <summary>
            /// Turns a RuntimeTypeHandle into its Type object. Unlike most helpers here, it takes a
            /// typed argument, so no cast can fail.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static global::System.Type GetTypeOfHandle(global::System.RuntimeTypeHandle handle) {
                return global::System.Type.GetTypeFromHandle(handle);
            }
            
            /// <summary>
            /// Adds the column to the collection. DataColumnCollection.Add throws
            /// DuplicateNameException when a column with the same name already exists, and
            /// ArgumentException when the column already belongs to a table.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void AddColumn(object columns, object column) {
                ((global::System.Data.DataColumnCollection)(columns)).Add(((global::System.Data.DataColumn)(column)));
            }
            
            /// <summary>
            /// Gives static code a way to call the table's protected OnRowChanged. This works
            /// because the helper is a member of the same class; args must be a
            /// DataRowChangeEventArgs.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RaiseRowChanged(object table, object args) {
                ((DiagnosticsDataTable)(table)).OnRowChanged(((global::System.Data.DataRowChangeEventArgs)(args)));
            }
            
            /// <summary>
            /// Reads the row carried by row-change event arguments. Together with GetRowAction, it
            /// supplies both values a handler needs to react to a change.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetChangedRow(object args) {
                return ((global::System.Data.DataRowChangeEventArgs)(args)).Row;
            }
            
            /// <summary>
            /// Returns the DataRowAction, such as Add, Change or Delete, that caused the row event.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static global::System.Data.DataRowAction GetRowAction(object args) {
                return ((global::System.Data.DataRowChangeEventArgs)(args)).Action;
            }
            
            /// <summary>
            /// Invokes a DiagnosticsRowChangeEventHandler directly. The handler must not be null,
            /// since invoking through a null reference throws NullReferenceException. args must be
            /// a DiagnosticsRowChangeEvent, not merely the base DataRowChangeEventArgs, or the cast
            /// fails.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void InvokeRowChangeHandler(object handler, object sender, object args) {
                ((DiagnosticsRowChangeEventHandler)(handler)).Invoke(sender, ((DiagnosticsRowChangeEvent)(args)));
            }
            
            /// <summary>
            /// Forwards to the protected OnRowChanging, the notification raised before a change is
            /// applied. RaiseRowChanged is its counterpart for after the change.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RaiseRowChanging(object table, object args) {
                ((DiagnosticsDataTable)(table)).OnRowChanging(((global::System.Data.DataRowChangeEventArgs)(args)));
            }
            
            /// <summary>
            /// Forwards to the protected OnRowDeleted, the notification raised after a row has been
            /// deleted.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RaiseRowDeleted(object table, object args) {
                ((DiagnosticsDataTable)(table)).OnRowDeleted(((global::System.Data.DataRowChangeEventArgs)(args)));
            }
            
            /// <summary>
            /// Forwards to the protected OnRowDeleting, raised before the deletion takes effect. It
            /// pairs with RaiseRowDeleted in the same way RaiseRowChanging pairs with
            /// RaiseRowChanged.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RaiseRowDeleting(object table, object args) {
                ((DiagnosticsDataTable)(table)).OnRowDeleting(((global::System.Data.DataRowChangeEventArgs)(args)));
            }
            
            /// <summary>
            /// DataRowCollection.Remove takes the row out of the table at once, rather than only
            /// marking it Deleted as DataRow.Delete does. The removal therefore does not remain as
            /// a pending change that RejectChanges could undo.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RemoveRow(object rows, object row) {
                ((global::System.Data.DataRowCollection)(rows)).Remove(((global::System.Data.DataRow)(row)));
            }
            
            /// <summary>
            /// Sets the namespace constraint of an xs:any wildcard. The string may be a namespace
            /// URI or one of the XSD keywords such as ##any or ##other.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetSchemaNamespace(object any, object value) {
                ((global::System.Xml.Schema.XmlSchemaAny)(any)).Namespace = ((string)(value));
            }
            
            /// <summary>
            /// XmlSchemaParticle.MinOccurs is a decimal, which is why this helper takes decimal
            /// instead of object. A value of 0 makes the particle optional.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetMinOccurs(object particle, decimal value) {
                ((global::System.Xml.Schema.XmlSchemaParticle)(particle)).MinOccurs = value;
            }
            
            /// <summary>
            /// MaxOccurs is also decimal. In the schema object model, decimal.MaxValue stands for
            /// unbounded, so passing it lets the particle repeat without limit.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetMaxOccurs(object particle, decimal value) {
                ((global::System.Xml.Schema.XmlSchemaParticle)(particle)).MaxOccurs = value;
            }
            
            /// <summary>
            /// Chooses how content matched by the wildcard is validated: Strict, Lax (validated
            /// only where a schema is available) or Skip.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetProcessContents(object any, global::System.Xml.Schema.XmlSchemaContentProcessing value) {
                ((global::System.Xml.Schema.XmlSchemaAny)(any)).ProcessContents = value;
            }
            
            /// <summary>
            /// Returns the Items collection of a sequence, choice or all group. Objects appended to
            /// it through AddSchemaObject become children of that group, in the order they were
            /// added.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetGroupItems(object group) {
                return ((global::System.Xml.Schema.XmlSchemaGroupBase)(group)).Items;
            }
            
            /// <summary>
            /// Appends a schema object and returns its zero-based position, for example 0 for the
            /// first item added to an empty collection and 1 for the next.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int AddSchemaObject(object items, object item) {
                return ((global::System.Xml.Schema.XmlSchemaObjectCollection)(items)).Add(((global::System.Xml.Schema.XmlSchemaObject)(item)));
            }
            
            /// <summary>
            /// Sets the local name of an XmlSchemaAttribute. The value must be a string or the cast
            /// fails.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetAttributeName(object attribute, object value) {
                ((global::System.Xml.Schema.XmlSchemaAttribute)(attribute)).Name = ((string)(value));
            }
            
            /// <summary>
            /// Reads DataSet.Namespace as object, so it can be passed straight to helpers such as
            /// SetAttributeFixedValue or SetSchemaNamespace, which cast their value argument back
            /// to string.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetDataSetNamespace(object dataSet) {
                return ((global::System.Data.DataSet)(dataSet)).Namespace;
            }
            
            /// <summary>
            /// A fixed value means the attribute, where it appears, must carry exactly this string.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetAttributeFixedValue(object attribute, object value) {
                ((global::System.Xml.Schema.XmlSchemaAttribute)(attribute)).FixedValue = ((string)(value));
            }
            
            /// <summary>
            /// Returns the complex type's attribute collection. XmlSchemaAttribute objects added to
            /// it with AddSchemaObject become attributes of that type.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetComplexAttributes(object complexType) {
                return ((global::System.Xml.Schema.XmlSchemaComplexType)(complexType)).Attributes;
            }
            
            /// <summary>
            /// Sets the content model of the complex type, such as a sequence, replacing any
            /// particle set earlier.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetParticle(object complexType, object particle) {
                ((global::System.Xml.Schema.XmlSchemaComplexType)(complexType)).Particle = ((global::System.Xml.Schema.XmlSchemaParticle)(particle));
            }
            
            /// <summary>
            /// Calls GetSchemaSerializable on HistoryDataSet, so dataSet must be a HistoryDataSet;
            /// a plain DataSet fails at the cast.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetSerializableSchema(object dataSet) {
                return ((HistoryDataSet)(dataSet)).GetSchemaSerializable();
            }
            
            /// <summary>
            /// Reads the schema's targetNamespace. The result can be passed to ContainsSchema or
            /// GetSchemasByNamespace, which take the namespace as object.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetTargetNamespace(object schema) {
                return ((global::System.Xml.Schema.XmlSchema)(schema)).TargetNamespace;
            }
            
            /// <summary>
            /// XmlSchemaSet.Contains with a string matches by target namespace, not by schema
            /// identity. A true result therefore means only that some schema with that namespace is
            /// already in the set.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool ContainsSchema(object schemaSet, object targetNamespace) {
                return ((global::System.Xml.Schema.XmlSchemaSet)(schemaSet)).Contains(((string)(targetNamespace)));
            }
            
            /// <summary>
            /// Serializes the schema as XML into the stream, starting at its current position and
            /// advancing it. To read the written bytes back, move Position first with
            /// SetStreamPosition.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void WriteSchema(object schema, object stream) {
                ((global::System.Xml.Schema.XmlSchema)(schema)).Write(((global::System.IO.Stream)(stream)));
            }
            
            /// <summary>
            /// Returns every schema in the set whose target namespace matches, which can be more
            /// than one. The result is meant to be walked with GetEnumeratorObject, MoveNextItem
            /// and GetCurrentItem.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetSchemasByNamespace(object schemaSet, object targetNamespace) {
                return ((global::System.Xml.Schema.XmlSchemaSet)(schemaSet)).Schemas(((string)(targetNamespace)));
            }
            
            /// <summary>
            /// A new enumerator starts before the first item, so MoveNextItem must return true
            /// before GetCurrentItem gives a valid value.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetEnumeratorObject(object enumerable) {
                return ((global::System.Collections.IEnumerable)(enumerable)).GetEnumerator();
            }
            
            /// <summary>
            /// Returns the item at the enumerator's current position. It is valid only after
            /// MoveNextItem has returned true.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetCurrentItem(object enumerator) {
                return ((global::System.Collections.IEnumerator)(enumerator)).Current;
            }
            
            /// <summary>
            /// Truncates or extends the stream to the given length; SetLength(0) empties it.
            /// Streams that cannot both write and seek throw NotSupportedException.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetStreamLength(object stream, long value) {
                ((global::System.IO.Stream)(stream)).SetLength(value);
            }
            
            /// <summary>
            /// Reads the stream's total length in bytes. This requires a seekable stream.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static long GetStreamLength(object stream) {
                return ((global::System.IO.Stream)(stream)).Length;
            }
            
            /// <summary>
            /// Moves the read/write position; 0 rewinds to the start so bytes written earlier can
            /// be read back with ReadStreamByte.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetStreamPosition(object stream, long value) {
                ((global::System.IO.Stream)(stream)).Position = value;
            }
            
            /// <summary>
            /// Reads the current position, which writes and ReadStreamByte calls both advance.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static long GetStreamPosition(object stream) {
                return ((global::System.IO.Stream)(stream)).Position;
            }
            
            /// <summary>
            /// Returns the next byte as a value from 0 to 255 and advances one position, or returns
            /// -1 at the end of the stream. The result must be checked for -1 before being treated
            /// as a byte.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int ReadStreamByte(object stream) {
                return ((global::System.IO.Stream)(stream)).ReadByte();
            }
            
            /// <summary>
            /// Advances the enumerator and returns false once the items are exhausted. After that,
            /// GetCurrentItem must not be used.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool MoveNextItem(object enumerator) {
                return ((global::System.Collections.IEnumerator)(enumerator)).MoveNext();
            }
            
            /// <summary>
            /// Closes the stream and releases its resources. Most Stream types then throw
            /// ObjectDisposedException from the other stream helpers here.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void CloseStream(object stream) {
                ((global::System.IO.Stream)(stream)).Close();
            }
            
            /// <summary>
            /// Adds the schema to the set and returns the XmlSchema object the set now holds.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object AddSchema(object schemaSet, object schema) {
                return ((global::System.Xml.Schema.XmlSchemaSet)(schemaSet)).Add(((global::System.Xml.Schema.XmlSchema)(schema)));
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class DiagnosticsRow : global::System.Data.DataRow {
            
            /// <summary>
            /// The owning table, cast and stored once by the constructor. Every property and
            /// Is/Set...Null method asks this field for its column instead of reading and casting
            /// Table again on each access.
            /// </summary>
            private DiagnosticsDataTable cachedTable;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal DiagnosticsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                // The cast requires the row to be built for a DiagnosticsDataTable. Because
                // DataRowBuilder is supplied by DataTable's row-creation path, callers obtain rows
                // through the table, not by calling this constructor.
                this.cachedTable = ((DiagnosticsDataTable)(this.Table));
            }
            /// <summary>
            /// Typed string view of the Status column. Reads and writes go through GetColumnValue
            /// and SetColumnValue with the column that GetStatusColumn returns from cachedTable.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Status {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    try {
                        // The stored value is cast to string. A value that is not a string, such
                        // as DBNull, makes the cast throw InvalidCastException, which the catch
                        // below handles; callers can test IsStatusNull first to avoid it.
                        return ((string)(GetColumnValue(this, GetStatusColumn(this.cachedTable))));
                    }
                    catch (global::System.InvalidCastException e) {
                        // Rethrows as StrongTypingException, with a message decoded by
                        // StringDecoder.DecodeBase64Unicode and the original exception kept as the
                        // inner exception, so the underlying cause is not lost.
                        throw new global::System.Data.StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBTAHQAYQB0AHUAcwAnACAAaQBuACAAdABhAGIAbABlACAAJwBEAGkAYQBnAG4AbwBzAHQAaQBjAHMAJwAgAGkAcwAgAEQAQgBOAHUAbABsAC4A"), e);
                    }
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set {
                    // Stores the given string in the Status column. To store DBNull explicitly,
                    // use SetStatusNull.
                    SetColumnValue(this, GetStatusColumn(this.cachedTable), value);
                }
            }
            
            /// <summary>
            /// Typed string view of the Priority column. It follows the same read, cast and rethrow
            /// path as Status, using GetPriorityColumn.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Priority {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    try {
                        // A stored DBNull or any other non-string value fails this cast.
                        // IsPriorityNull lets callers check first.
                        return ((string)(GetColumnValue(this, GetPriorityColumn(this.cachedTable))));
                    }
                    catch (global::System.InvalidCastException e) {
                        // Converts the cast failure into StrongTypingException and keeps the
                        // original exception as inner.
                        throw new global::System.Data.StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBQAHIAaQBvAHIAaQB0AHkAJwAgAGkAbgAgAHQAYQBiAGwAZQAgACcARABpAGEAZwBuAG8AcwB0AGkAYwBzACcAIABpAHMAIABEAEIATgB1AGwAbAAuAA=="), e);
                    }
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set {
                    // Writes the value into the Priority column; SetPriorityNull is the way to
                    // store DBNull.
                    SetColumnValue(this, GetPriorityColumn(this.cachedTable), value);
                }
            }
            
            /// <summary>
            /// Typed string view of the Spn column. The value is always exposed as a string,
            /// whatever it encodes.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Spn {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    try {
                        // Throws InvalidCastException for non-string content, handled below; test
                        // IsSpnNull before reading.
                        return ((string)(GetColumnValue(this, GetSpnColumn(this.cachedTable))));
                    }
                    catch (global::System.InvalidCastException e) {
                        // Rethrows as StrongTypingException with the original exception attached.
                        throw new global::System.Data.StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBTAHAAbgAnACAAaQBuACAAdABhAGIAbABlACAAJwBEAGkAYQBnAG4AbwBzAHQAaQBjAHMAJwAgAGkAcwAgAEQAQgBOAHUAbABsAC4A"), e);
                    }
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set {
                    // Stores the string in the Spn column through SetColumnValue.
                    SetColumnValue(this, GetSpnColumn(this.cachedTable), value);
                }
            }
            
            /// <summary>
            /// Typed string view of the Fmi column, resolved through GetFmiColumn on the cached
            /// table.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Fmi {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    try {
                        // The string cast is where a DBNull or other non-string value fails;
                        // IsFmiNull guards against this.
                        return ((string)(GetColumnValue(this, GetFmiColumn(this.cachedTable))));
                    }
                    catch (global::System.InvalidCastException e) {
                        // Wraps the failure in StrongTypingException so callers see one exception
                        // type for null or mistyped fields.
                        throw new global::System.Data.StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBGAG0AaQAnACAAaQBuACAAdABhAGIAbABlACAAJwBEAGkAYQBnAG4AbwBzAHQAaQBjAHMAJwAgAGkAcwAgAEQAQgBOAHUAbABsAC4A"), e);
                    }
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set {
                    // Writes the Fmi value; SetFmiNull is the way to clear it to DBNull.
                    SetColumnValue(this, GetFmiColumn(this.cachedTable), value);
                }
            }
            
            /// <summary>
            /// Typed string view of the Occurrence column. It is exposed as string, so no numeric
            /// conversion happens here.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Occurrence {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    try {
                        // Fails with InvalidCastException for any non-string value;
                        // IsOccurrenceNull allows a check beforehand.
                        return ((string)(GetColumnValue(this, GetOccurrenceColumn(this.cachedTable))));
                    }
                    catch (global::System.InvalidCastException e) {
                        // Rethrows as StrongTypingException with the cast failure as the inner
                        // exception.
                        throw new global::System.Data.StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBPAGMAYwB1AHIAcgBlAG4AYwBlACcAIABpAG4AIAB0AGEAYgBsAGUAIAAnAEQAaQBhAGcAbgBvAHMAdABpAGMAcwAnACAAaQBzACAARABCAE4AdQBsAGwALgA="), e);
                    }
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set {
                    // Stores the Occurrence string as given, with no parsing or validation in this
                    // setter.
                    SetColumnValue(this, GetOccurrenceColumn(this.cachedTable), value);
                }
            }
            
            /// <summary>
            /// Typed string view of the Timestamp column. The value stays a string here, and no
            /// date parsing takes place.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Timestamp {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    try {
                        // Non-string content, including DBNull, fails the cast; call
                        // IsTimestampNull first to avoid the exception.
                        return ((string)(GetColumnValue(this, GetTimestampColumn(this.cachedTable))));
                    }
                    catch (global::System.InvalidCastException e) {
                        // Converts the InvalidCastException into StrongTypingException and keeps
                        // it as the inner exception.
                        throw new global::System.Data.StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBUAGkAbQBlAHMAdABhAG0AcAAnACAAaQBuACAAdABhAGIAbABlACAAJwBEAGkAYQBnAG4AbwBzAHQAaQBjAHMAJwAgAGkAcwAgAEQAQgBOAHUAbABsAC4A"), e);
                    }
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set {
                    // Writes the Timestamp text unchanged; SetTimestampNull stores DBNull instead.
                    SetColumnValue(this, GetTimestampColumn(this.cachedTable), value);
                }
            }
            
            /// <summary>
            /// Typed string view of the Mileage column, held as text rather than as a number.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Mileage {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    try {
                        // The cast fails on DBNull or any non-string value; IsMileageNull tests
                        // for DBNull beforehand.
                        return ((string)(GetColumnValue(this, GetMileageColumn(this.cachedTable))));
                    }
                    catch (global::System.InvalidCastException e) {
                        // Rethrows as StrongTypingException, with the original exception kept as
                        // inner.
                        throw new global::System.Data.StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBNAGkAbABlAGEAZwBlACcAIABpAG4AIAB0AGEAYgBsAGUAIAAnAEQAaQBhAGcAbgBvAHMAdABpAGMAcwAnACAAaQBzACAARABCAE4AdQBsAGwALgA="), e);
                    }
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set {
                    // Stores the Mileage string as given, without any numeric check.
                    SetColumnValue(this, GetMileageColumn(this.cachedTable), value);
                }
            }
            
            /// <summary>
            /// Typed string view of FreezeFrame1, the only FreezeFrame column in this class that
            /// has Is...Null and Set...Null methods.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string FreezeFrame1 {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    try {
                        // Non-string content fails this cast; IsFreezeFrame1Null can be checked
                        // first.
                        return ((string)(GetColumnValue(this, GetFreezeFrame1Column(this.cachedTable))));
                    }
                    catch (global::System.InvalidCastException e) {
                        // Wraps the cast failure in StrongTypingException.
                        throw new global::System.Data.StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBGAHIAZQBlAHoAZQBGAHIAYQBtAGUAMQAnACAAaQBuACAAdABhAGIAbABlACAAJwBEAGkAYQBnAG4AbwBzAHQAaQBjAHMAJwAgAGkAcwAgAEQAQgBOAHUAbABsAC4A"), e);
                    }
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set {
                    // Writes the FreezeFrame1 text; SetFreezeFrame1Null stores DBNull instead.
                    SetColumnValue(this, GetFreezeFrame1Column(this.cachedTable), value);
                }
            }
            
            /// <summary>
            /// Typed string view of FreezeFrame2, following the same get and set path as the other
            /// FreezeFrame properties.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string FreezeFrame2 {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    try {
                        // A non-string value fails this cast and is handled below.
                        return ((string)(GetColumnValue(this, GetFreezeFrame2Column(this.cachedTable))));
                    }
                    catch (global::System.InvalidCastException e) {
                        // Rethrows the cast failure as StrongTypingException with the original
                        // exception as inner.
                        throw new global::System.Data.StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBGAHIAZQBlAHoAZQBGAHIAYQBtAGUAMgAnACAAaQBuACAAdABhAGIAbABlACAAJwBEAGkAYQBnAG4AbwBzAHQAaQBjAHMAJwAgAGkAcwAgAEQAQgBOAHUAbABsAC4A"), e);
                    }
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set {
                    // Stores the FreezeFrame2 string in its column.
                    SetColumnValue(this, GetFreezeFrame2Column(this.cachedTable), value);
                }
            }
            
            /// <summary>
            /// Typed string view of FreezeFrame3, resolved through GetFreezeFrame3Column on the
            /// cached table.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string FreezeFrame3 {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    try {
                        // DBNull or any other non-string value makes this cast throw
                        // InvalidCastException.
                        return ((string)(GetColumnValue(this, GetFreezeFrame3Column(this.cachedTable))));
                    }
                    catch (global::System.InvalidCastException e) {
                        // Converts the exception to StrongTypingException, keeping the cause as
                        // inner.
                        throw new global::System.Data.StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBGAHIAZQBlAHoAZQBGAHIAYQBtAGUAMwAnACAAaQBuACAAdABhAGIAbABlACAAJwBEAGkAYQBnAG4AbwBzAHQAaQBjAHMAJwAgAGkAcwAgAEQAQgBOAHUAbABsAC4A"), e);
                    }
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set {
                    // Writes the FreezeFrame3 string into its column.
                    SetColumnValue(this, GetFreezeFrame3Column(this.cachedTable), value);
                }
            }
            
            /// <summary>
            /// Typed string view of FreezeFrame4, resolved through GetFreezeFrame4Column.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string FreezeFrame4 {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    try {
                        // Throws InvalidCastException for non-string content, which the catch
                        // below handles.
                        return ((string)(GetColumnValue(this, GetFreezeFrame4Column(this.cachedTable))));
                    }
                    catch (global::System.InvalidCastException e) {
                        // Rethrows as StrongTypingException with the original exception attached.
                        throw new global::System.Data.StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBGAHIAZQBlAHoAZQBGAHIAYQBtAGUANAAnACAAaQBuACAAdABhAGIAbABlACAAJwBEAGkAYQBnAG4AbwBzAHQAaQBjAHMAJwAgAGkAcwAgAEQAQgBOAHUAbABsAC4A"), e);
                    }
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set {
                    // Stores the FreezeFrame4 string in its column.
                    SetColumnValue(this, GetFreezeFrame4Column(this.cachedTable), value);
                }
            }
            
            /// <summary>
            /// Typed string view of FreezeFrame5, the last of the FreezeFrame columns.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string FreezeFrame5 {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    try {
                        // A stored DBNull or other non-string value fails this cast.
                        return ((string)(GetColumnValue(this, GetFreezeFrame5Column(this.cachedTable))));
                    }
                    catch (global::System.InvalidCastException e) {
                        // Wraps the failure in StrongTypingException, with the
                        // InvalidCastException as inner.
                        throw new global::System.Data.StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBGAHIAZQBlAHoAZQBGAHIAYQBtAGUANQAnACAAaQBuACAAdABhAGIAbABlACAAJwBEAGkAYQBnAG4AbwBzAHQAaQBjAHMAJwAgAGkAcwAgAEQAQgBOAHUAbABsAC4A"), e);
                    }
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set {
                    // Writes the FreezeFrame5 string into its column.
                    SetColumnValue(this, GetFreezeFrame5Column(this.cachedTable), value);
                }
            }
            
            /// <summary>
            /// Returns IsColumnNull for the Status column. Checking it before reading Status avoids
            /// the getter's StrongTypingException when the column holds DBNull.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsStatusNull() {
                return IsColumnNull(this, GetStatusColumn(this.cachedTable));
            }
            
            /// <summary>
            /// Stores Convert.DBNull, which is the same object as DBNull.Value, rather than a null
            /// string. The column is then null in the DataRow sense, and reading Status throws.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetStatusNull() {
                SetColumnValue(this, GetStatusColumn(this.cachedTable), global::System.Convert.DBNull);
            }
            
            /// <summary>
            /// Returns IsColumnNull for Priority; test this before reading Priority when the field
            /// may be empty.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsPriorityNull() {
                return IsColumnNull(this, GetPriorityColumn(this.cachedTable));
            }
            
            /// <summary>
            /// Clears Priority by storing Convert.DBNull; a later read of Priority fails the string
            /// cast.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetPriorityNull() {
                SetColumnValue(this, GetPriorityColumn(this.cachedTable), global::System.Convert.DBNull);
            }
            
            /// <summary>
            /// Returns IsColumnNull for Spn, so callers can branch before the getter would throw.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSpnNull() {
                return IsColumnNull(this, GetSpnColumn(this.cachedTable));
            }
            
            /// <summary>
            /// Stores Convert.DBNull in Spn. Setting the property to a string is the only way to
            /// give the column a value again.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSpnNull() {
                SetColumnValue(this, GetSpnColumn(this.cachedTable), global::System.Convert.DBNull);
            }
            
            /// <summary>
            /// Returns IsColumnNull for Fmi, answering whether reading Fmi is safe from the
            /// null-cast exception.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFmiNull() {
                return IsColumnNull(this, GetFmiColumn(this.cachedTable));
            }
            
            /// <summary>
            /// Stores Convert.DBNull in the Fmi column, after which the Fmi getter throws
            /// StrongTypingException.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFmiNull() {
                SetColumnValue(this, GetFmiColumn(this.cachedTable), global::System.Convert.DBNull);
            }
            
            /// <summary>
            /// Returns IsColumnNull for Occurrence; use it as a guard before reading Occurrence.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsOccurrenceNull() {
                return IsColumnNull(this, GetOccurrenceColumn(this.cachedTable));
            }
            
            /// <summary>
            /// Stores Convert.DBNull in the Occurrence column instead of an empty string.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetOccurrenceNull() {
                SetColumnValue(this, GetOccurrenceColumn(this.cachedTable), global::System.Convert.DBNull);
            }
            
            /// <summary>
            /// Returns IsColumnNull for Timestamp, the guard to use before reading the Timestamp
            /// text.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsTimestampNull() {
                return IsColumnNull(this, GetTimestampColumn(this.cachedTable));
            }
            
            /// <summary>
            /// Stores Convert.DBNull in Timestamp, so the field reads as null rather than as an
            /// empty string.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetTimestampNull() {
                SetColumnValue(this, GetTimestampColumn(this.cachedTable), global::System.Convert.DBNull);
            }
            
            /// <summary>
            /// Returns IsColumnNull for Mileage; test it before reading Mileage.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMileageNull() {
                return IsColumnNull(this, GetMileageColumn(this.cachedTable));
            }
            
            /// <summary>
            /// Stores Convert.DBNull in the Mileage column, after which reading Mileage throws.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMileageNull() {
                SetColumnValue(this, GetMileageColumn(this.cachedTable), global::System.Convert.DBNull);
            }
            
            /// <summary>
            /// Returns IsColumnNull for FreezeFrame1; check it before reading FreezeFrame1.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFreezeFrame1Null() {
                return IsColumnNull(this, GetFreezeFrame1Column(this.cachedTable));
            }
            
            /// <summary>
            /// Stores Convert.DBNull in FreezeFrame1, which the FreezeFrame1 getter then reports as
            /// StrongTypingException.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFreezeFrame1Null() {
                SetColumnValue(this, GetFreezeFrame1Column(this.cachedTable), global::System.Convert.DBNull);
            }
        }
    }
}

#pragma warning restore 1591
