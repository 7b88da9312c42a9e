namespace Vallario.ServiceTool.Plugin.CBCU.History {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class HistoryDataSet : global::System.Data.DataSet {
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class SoftwareDownloadDataTable : global::System.Data.TypedTableBase<SoftwareDownloadRow> {

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static global::System.Data.DataRowAction GetRowAction(object b) {
                return ((global::System.Data.DataRowChangeEventArgs)b).Action;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void InvokeRowChangeHandler(object b, object e, object p) {
                ((HistoryDataSet.SoftwareDownloadRowChangeEventHandler)b)(e, (HistoryDataSet.SoftwareDownloadRowChangeEvent)p);
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RaiseRowChanging(object b, object e) {
                ((HistoryDataSet.SoftwareDownloadDataTable)b).OnRowChanging((global::System.Data.DataRowChangeEventArgs)e);
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RaiseRowDeleted(object b, object e) {
                ((HistoryDataSet.SoftwareDownloadDataTable)b).OnRowDeleted((global::System.Data.DataRowChangeEventArgs)e);
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RaiseRowDeleting(object b, object e) {
                ((HistoryDataSet.SoftwareDownloadDataTable)b).OnRowDeleting((global::System.Data.DataRowChangeEventArgs)e);
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RemoveRow(object b, object e) {
                ((global::System.Data.DataRowCollection)b).Remove((global::System.Data.DataRow)e);
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetAnyNamespace(object b, object e) {
                ((global::System.Xml.Schema.XmlSchemaAny)b).Namespace = (string)e;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetMinOccurs(object b, decimal e) {
                ((global::System.Xml.Schema.XmlSchemaParticle)b).MinOccurs = e;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetMaxOccurs(object b, decimal e) {
                ((global::System.Xml.Schema.XmlSchemaParticle)b).MaxOccurs = e;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetProcessContents(object b, global::System.Xml.Schema.XmlSchemaContentProcessing e) {
                ((global::System.Xml.Schema.XmlSchemaAny)b).ProcessContents = e;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetGroupItems(object b) {
                return ((global::System.Xml.Schema.XmlSchemaGroupBase)b).Items;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int AddSchemaObject(object b, object e) {
                return ((global::System.Xml.Schema.XmlSchemaObjectCollection)b).Add((global::System.Xml.Schema.XmlSchemaObject)e);
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetAttributeName(object b, object e) {
                ((global::System.Xml.Schema.XmlSchemaAttribute)b).Name = (string)e;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetNamespace(object b) {
                return ((global::System.Data.DataSet)b).Namespace;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetFixedValue(object b, object e) {
                ((global::System.Xml.Schema.XmlSchemaAttribute)b).FixedValue = (string)e;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetAttributes(object b) {
                return ((global::System.Xml.Schema.XmlSchemaComplexType)b).Attributes;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetParticle(object b, object e) {
                ((global::System.Xml.Schema.XmlSchemaComplexType)b).Particle = (global::System.Xml.Schema.XmlSchemaParticle)e;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetSerializableSchema(object b) {
                return ((HistoryDataSet)b).GetSchemaSerializable();
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetTargetNamespace(object b) {
                return ((global::System.Xml.Schema.XmlSchema)b).TargetNamespace;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool HasSchema(object b, object e) {
                return ((global::System.Xml.Schema.XmlSchemaSet)b).Contains((string)e);
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void WriteSchemaTo(object b, object e) {
                ((global::System.Xml.Schema.XmlSchema)b).Write((global::System.IO.Stream)e);
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetSchemasByNamespace(object b, object e) {
                return ((global::System.Xml.Schema.XmlSchemaSet)b).Schemas((string)e);
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetEnumeratorOf(object b) {
                return ((global::System.Collections.IEnumerable)b).GetEnumerator();
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetCurrentItem(object b) {
                return ((global::System.Collections.IEnumerator)b).Current;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetStreamLength(object b, long e) {
                ((global::System.IO.Stream)b).SetLength(e);
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static long GetStreamLength(object b) {
                return ((global::System.IO.Stream)b).Length;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetStreamPosition(object b, long e) {
                ((global::System.IO.Stream)b).Position = e;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static long GetStreamPosition(object b) {
                return ((global::System.IO.Stream)b).Position;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int ReadStreamByte(object b) {
                return ((global::System.IO.Stream)b).ReadByte();
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool MoveNextItem(object b) {
                return ((global::System.Collections.IEnumerator)b).MoveNext();
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void CloseStream(object b) {
                ((global::System.IO.Stream)b).Close();
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object AddSchema(object b, object e) {
                return ((global::System.Xml.Schema.XmlSchemaSet)b).Add((global::System.Xml.Schema.XmlSchema)e);
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class SoftwareDownloadRow : global::System.Data.DataRow {
            
            private object typedTable;
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal SoftwareDownloadRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                typedTable = (HistoryDataSet.SoftwareDownloadDataTable)this.Table;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string File {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    try {
                        return ((string)(this[((global::System.Data.DataColumn)(GetFileColumn(typedTable)))]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBGAGkAbABlACcAIABpAG4AIAB0AGEAYgBsAGUAIAAnAFMAbwBmAHQAdwBhAHIAZQBEAG8AdwBuAGwAbwBhAGQAJwAgAGkAcwAgAEQAQgBOAHUAbABsAC4A"), (System.Exception)e);
                    }
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set {
                    SetValueByColumn(this, GetFileColumn(typedTable), value);
                }
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsFileNull() {
                return IsColumnNull(this, GetFileColumn(typedTable));
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetFileNull() {
                this[((global::System.Data.DataColumn)(GetFileColumn(typedTable)))] = global::System.Convert.DBNull;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetFileColumn(object b) {
                return ((HistoryDataSet.SoftwareDownloadDataTable)b).FileColumn;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetValueByColumn(object b, object e, object p) {
                ((global::System.Data.DataRow)b)[(global::System.Data.DataColumn)e] = p;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool IsColumnNull(object b, object e) {
                return ((global::System.Data.DataRow)b).IsNull((global::System.Data.DataColumn)e);
            }
        }
        
        /// <summary>
        ///Row event argument class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class SoftwareDownloadRowChangeEvent : global::System.EventArgs {
            private object row;

            private global::System.Data.DataRowAction action;

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public SoftwareDownloadRow Row {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    return ((SoftwareDownloadRow)(this.row));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public global::System.Data.DataRowAction Action {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    return this.action;
                }
            }
        }
    }
}
