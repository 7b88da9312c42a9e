#pragma warning disable 1591
namespace Vallario.ServiceTool.Plugin.ZR32A.History {
    public partial class HistoryDataSet : global::System.Data.DataSet {
        
        public partial class InformationWriteDataTable : global::System.Data.TypedTableBase<InformationWriteRow> {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RaiseRowChanging(object table, object args) {
                ((InformationWriteDataTable)table).OnRowChanging((global::System.Data.DataRowChangeEventArgs)args);

			}

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RaiseRowDeleted(object table, object args) {
                ((InformationWriteDataTable)table).OnRowDeleted((global::System.Data.DataRowChangeEventArgs)args);

			}

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RaiseRowDeleting(object table, object args) {
                ((InformationWriteDataTable)table).OnRowDeleting((global::System.Data.DataRowChangeEventArgs)args);

			}

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RemoveRow(object rows, object row) {
                ((global::System.Data.DataRowCollection)rows).Remove((global::System.Data.DataRow)row);

			}

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetAnyNamespace(object any, object ns) {
                ((global::System.Xml.Schema.XmlSchemaAny)any).Namespace = (string)ns;

			}

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetMinOccurs(object particle, decimal value) {
                ((global::System.Xml.Schema.XmlSchemaParticle)particle).MinOccurs = value;

			}

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetMaxOccurs(object particle, decimal value) {
                ((global::System.Xml.Schema.XmlSchemaParticle)particle).MaxOccurs = value;

			}

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetProcessContents(object any, global::System.Xml.Schema.XmlSchemaContentProcessing processing) {
                ((global::System.Xml.Schema.XmlSchemaAny)any).ProcessContents = processing;

			}

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetGroupItems(object group) {
                return ((global::System.Xml.Schema.XmlSchemaGroupBase)group).Items;

			}

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int AddSchemaObject(object collection, object item) {
                return ((global::System.Xml.Schema.XmlSchemaObjectCollection)collection).Add((global::System.Xml.Schema.XmlSchemaObject)item);

			}

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetAttributeName(object attribute, object name) {
                ((global::System.Xml.Schema.XmlSchemaAttribute)attribute).Name = (string)name;

			}

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetDataSetNamespace(object dataSet) {
                return ((global::System.Data.DataSet)dataSet).Namespace;

			}

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetFixedValue(object attribute, object value) {
                ((global::System.Xml.Schema.XmlSchemaAttribute)attribute).FixedValue = (string)value;

			}

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetComplexTypeAttributes(object complexType) {
                return ((global::System.Xml.Schema.XmlSchemaComplexType)complexType).Attributes;

			}

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetParticle(object complexType, object particle) {
                ((global::System.Xml.Schema.XmlSchemaComplexType)complexType).Particle = (global::System.Xml.Schema.XmlSchemaParticle)particle;

			}

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetSerializableSchema(object dataSet) {
                return ((HistoryDataSet)dataSet).GetSchemaSerializable();

			}

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetTargetNamespace(object schema) {
                return ((global::System.Xml.Schema.XmlSchema)schema).TargetNamespace;

			}

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool ContainsSchema(object schemaSet, object targetNamespace) {
                return ((global::System.Xml.Schema.XmlSchemaSet)schemaSet).Contains((string)targetNamespace);

			}

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void WriteSchemaToStream(object schema, object stream) {
                ((global::System.Xml.Schema.XmlSchema)schema).Write((global::System.IO.Stream)stream);

			}

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetSchemasByNamespace(object schemaSet, object targetNamespace) {
                return ((global::System.Xml.Schema.XmlSchemaSet)schemaSet).Schemas((string)targetNamespace);

			}

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetEnumeratorOf(object enumerable) {
                return ((global::System.Collections.IEnumerable)enumerable).GetEnumerator();

			}

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetCurrentItem(object enumerator) {
                return ((global::System.Collections.IEnumerator)enumerator).Current;

			}

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetStreamLength(object stream, long length) {
                ((global::System.IO.Stream)stream).SetLength(length);

			}

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static long GetStreamLength(object stream) {
                return ((global::System.IO.Stream)stream).Length;

			}

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetStreamPosition(object stream, long position) {
                ((global::System.IO.Stream)stream).Position = (position);

			}

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static long GetStreamPosition(object stream) {
                return ((global::System.IO.Stream)stream).Position;

			}

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int ReadStreamByte(object stream) {
                return ((global::System.IO.Stream)stream).ReadByte();

			}

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool AdvanceEnumerator(object enumerator) {
                return ((global::System.Collections.IEnumerator)enumerator).MoveNext();

			}

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void CloseStream(object stream) {
                ((global::System.IO.Stream)stream).Close();

			}

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object AddSchema(object schemaSet, object schema) {
                return ((global::System.Xml.Schema.XmlSchemaSet)schemaSet).Add((global::System.Xml.Schema.XmlSchema)schema);

			}
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class InformationWriteRow : global::System.Data.DataRow {
            
            private object tableInformationWrite;
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal InformationWriteRow(global::System.Data.DataRowBuilder builder) : 
                    base(builder) {
                this.tableInformationWrite = ((InformationWriteDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCode]
            public string Description {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    try {
                        return ((string)(GetColumnValue(this, GetDescriptionColumn(this.tableInformationWrite))));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBEAGUAcwBjAHIAaQBwAHQAaQBvAG4AJwAgAGkAbgAgAHQAYQBiAGwAZQAgACcASQBuAGYAbwByAG0AYQB0AGkAbwBuAFcAcgBpAHQAZQAnACAAaQBzACAARABCAE4AdQBsAGwALgA="), e);
                    }
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set {
                    SetColumnValue(this, GetDescriptionColumn(this.tableInformationWrite), value);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode]
            public string Old_Value {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    try {
                        return ((string)(GetColumnValue(this, GetOldValueColumn(this.tableInformationWrite))));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBPAGwAZAAgAFYAYQBsAHUAZQAnACAAaQBuACAAdABhAGIAbABlACAAJwBJAG4AZgBvAHIAbQBhAHQAaQBvAG4AVwByAGkAdABlACcAIABpAHMAIABEAEIATgB1AGwAbAAuAA=="), e);
                    }
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set {
                    SetColumnValue(this, GetOldValueColumn(this.tableInformationWrite), value);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode]
            public string New_Value {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    try {
                        return ((string)(GetColumnValue(this, GetNewValueColumn(this.tableInformationWrite))));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBOAGUAdwAgAFYAYQBsAHUAZQAnACAAaQBuACAAdABhAGIAbABlACAAJwBJAG4AZgBvAHIAbQBhAHQAaQBvAG4AVwByAGkAdABlACcAIABpAHMAIABEAEIATgB1AGwAbAAuAA=="), e);
                    }
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set {
                    SetColumnValue(this, GetNewValueColumn(this.tableInformationWrite), value);
                }
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public bool IsDescriptionNull() {
                return IsColumnNull(this, GetDescriptionColumn(this.tableInformationWrite));
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public void SetDescriptionNull() {
                SetColumnValue(this, GetDescriptionColumn(this.tableInformationWrite), global::System.Convert.DBNull);
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public bool IsOld_ValueNull() {
                return IsColumnNull(this, GetOldValueColumn(this.tableInformationWrite));
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public void SetOld_ValueNull() {
                SetColumnValue(this, GetOldValueColumn(this.tableInformationWrite), global::System.Convert.DBNull);
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public bool IsNew_ValueNull() {
                return IsColumnNull(this, GetNewValueColumn(this.tableInformationWrite));
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public void SetNew_ValueNull() {
                SetColumnValue(this, GetNewValueColumn(this.tableInformationWrite), global::System.Convert.DBNull);
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetDescriptionColumn(object table) {
                return ((InformationWriteDataTable)table).DescriptionColumn;

			}

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetColumnValue(object row, object column) {
                return ((global::System.Data.DataRow)row)[(global::System.Data.DataColumn)column];

			}

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetColumnValue(object row, object column, object value) {
                ((global::System.Data.DataRow)row)[(global::System.Data.DataColumn)column] = (object)value;

			}

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetOldValueColumn(object table) {
                return ((InformationWriteDataTable)table).Old_ValueColumn;

			}

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetNewValueColumn(object table) {
                return ((InformationWriteDataTable)table).New_ValueColumn;

			}

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool IsColumnNull(object row, object column) {
                return ((global::System.Data.DataRow)row).IsNull((global::System.Data.DataColumn)column);

			}
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class InformationWriteRowChangeEvent : global::System.EventArgs {
            private object changedRow;
            private global::System.Data.DataRowAction changedAction;
            
            [global::System.Diagnostics.DebuggerNonUserCode]
            public InformationWriteRow Row {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    return ((InformationWriteRow)(this.changedRow));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode]
            public global::System.Data.DataRowAction Action {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    return this.changedAction;
                }
            }
        }
        
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class ParameterReadDataTable : global::System.Data.TypedTableBase<ParameterReadRow> {
            
            private object nameColumn;
            
            private object valueColumn;
            
            private object typeColumn;
            
            private object rowChangingHandler;
            
            private object rowChangedHandler;
            
            private object rowDeletingHandler;
            
            private object rowDeletedHandler;
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode]
            protected ParameterReadDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitializeColumns();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode]
            public global::System.Data.DataColumn NameColumn {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    return ((global::System.Data.DataColumn)(this.nameColumn));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode]
            public global::System.Data.DataColumn ValueColumn {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    return ((global::System.Data.DataColumn)(this.valueColumn));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode]
            public global::System.Data.DataColumn TypeColumn {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    return ((global::System.Data.DataColumn)(this.typeColumn));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    return GetCount(GetRows(this));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode]
            public ParameterReadRow this[int index] {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    return ((ParameterReadRow)(GetRowAt(GetRows(this), index)));
                }
            }
            
            public event ParameterReadRowChangeEventHandler ParameterReadRowChanging {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining | global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.rowChangingHandler = ((ParameterReadRowChangeEventHandler)(CombineDelegates(this.rowChangingHandler, value)));
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining | global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.rowChangingHandler = ((ParameterReadRowChangeEventHandler)(global::System.Delegate.Remove(((global::System.Delegate)(this.rowChangingHandler)), value)));
                }
            }
            
            public event ParameterReadRowChangeEventHandler ParameterReadRowChanged {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining | global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.rowChangedHandler = ((ParameterReadRowChangeEventHandler)(CombineDelegates(this.rowChangedHandler, value)));
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining | global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.rowChangedHandler = ((ParameterReadRowChangeEventHandler)(global::System.Delegate.Remove(((global::System.Delegate)(this.rowChangedHandler)), value)));
                }
            }
            
            public event ParameterReadRowChangeEventHandler ParameterReadRowDeleting {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining | global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.rowDeletingHandler = ((ParameterReadRowChangeEventHandler)(CombineDelegates(this.rowDeletingHandler, value)));
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining | global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.rowDeletingHandler = ((ParameterReadRowChangeEventHandler)(global::System.Delegate.Remove(((global::System.Delegate)(this.rowDeletingHandler)), value)));
                }
            }
            
            public event ParameterReadRowChangeEventHandler ParameterReadRowDeleted {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining | global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.rowDeletedHandler = ((ParameterReadRowChangeEventHandler)(CombineDelegates(this.rowDeletedHandler, value)));
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining | global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.rowDeletedHandler = ((ParameterReadRowChangeEventHandler)(global::System.Delegate.Remove(((global::System.Delegate)(this.rowDeletedHandler)), value)));
                }
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public void AddParameterReadRow(ParameterReadRow row) {
                AddRow(GetRows(this), row);
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public ParameterReadRow AddParameterReadRow(string Name, string Value, string Type) {
                ParameterReadRow rowParameterReadRow = ((ParameterReadRow)(CreateRow(this)));
                object[] columnValuesArray = new object[] {
                        Name,
                        Value,
                        Type};
                SetItemArray(rowParameterReadRow, columnValuesArray);
                AddRow(GetRows(this), rowParameterReadRow);
                return rowParameterReadRow;
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public override global::System.Data.DataTable Clone() {
                ParameterReadDataTable cln = ((ParameterReadDataTable)(CloneTable(this)));
                InitVars(cln);
                return cln;
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode]
            protected override global::System.Data.DataTable CreateInstance() {
                return new ParameterReadDataTable();
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal void InitializeColumns() {
                this.nameColumn = ((global::System.Data.DataColumnCollection)(GetColumns(this)))[StringDecoder.DecodeBase64Unicode("TgBhAG0AZQA=")];
                this.valueColumn = ((global::System.Data.DataColumnCollection)(GetColumns(this)))[StringDecoder.DecodeBase64Unicode("")];
                this.typeColumn = ((global::System.Data.DataColumnCollection)(GetColumns(this)))[StringDecoder.DecodeBase64Unicode("VAB5AHAAZQA=")];
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode]
            private void CreateColumns() {
                this.nameColumn = new global::System.Data.DataColumn(StringDecoder.DecodeBase64Unicode("TgBhAG0AZQA="), GetRuntimeType(typeof(string).TypeHandle), null, global::System.Data.MappingType.Element);
                AddColumn(GetColumns(this), this.nameColumn);
                this.valueColumn = new global::System.Data.DataColumn(StringDecoder.DecodeBase64Unicode(""), GetRuntimeType(typeof(string).TypeHandle), null, global::System.Data.MappingType.Element);
                AddColumn(GetColumns(this), this.valueColumn);
                this.typeColumn = new global::System.Data.DataColumn(StringDecoder.DecodeBase64Unicode("VAB5AHAAZQA="), GetRuntimeType(typeof(string).TypeHandle), null, global::System.Data.MappingType.Element);
                AddColumn(GetColumns(this), this.typeColumn);
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public ParameterReadRow NewParameterReadRow() {
                return ((ParameterReadRow)(CreateRow(this)));
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ParameterReadRow(builder);
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode]
            protected override global::System.Type GetRowType() {
                return GetRuntimeType(typeof(ParameterReadRow).TypeHandle);
            }
        }
    }
}

#pragma warning restore 1591
