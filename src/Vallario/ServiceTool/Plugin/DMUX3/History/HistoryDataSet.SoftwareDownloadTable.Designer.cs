namespace Vallario.ServiceTool.Plugin.DMUX3.History {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class HistoryDataSet : global::System.Data.DataSet {
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class SoftwareDownloadDataTable : global::System.Data.TypedTableBase<SoftwareDownloadRow> {
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void InvokeOnRowDeleted(object p0, object p1)
            {
                ((SoftwareDownloadDataTable)(p0)).OnRowDeleted(((global::System.Data.DataRowChangeEventArgs)(p1)));
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void InvokeOnRowDeleting(object p0, object p1)
            {
                ((SoftwareDownloadDataTable)(p0)).OnRowDeleting(((global::System.Data.DataRowChangeEventArgs)(p1)));
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RemoveRow(object p0, object p1)
            {
                ((global::System.Data.DataRowCollection)(p0)).Remove(((global::System.Data.DataRow)(p1)));
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetAnyNamespace(object p0, object p1)
            {
                ((global::System.Xml.Schema.XmlSchemaAny)(p0)).Namespace = ((string)(p1));
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetParticleMinOccurs(object p0, decimal p1)
            {
                ((global::System.Xml.Schema.XmlSchemaParticle)(p0)).MinOccurs = p1;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetParticleMaxOccurs(object p0, decimal p1)
            {
                ((global::System.Xml.Schema.XmlSchemaParticle)(p0)).MaxOccurs = p1;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetAnyProcessContents(object p0, global::System.Xml.Schema.XmlSchemaContentProcessing p1)
            {
                ((global::System.Xml.Schema.XmlSchemaAny)(p0)).ProcessContents = p1;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetGroupItems(object p0)
            {
                return ((global::System.Xml.Schema.XmlSchemaGroupBase)(p0)).Items;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int AddSchemaObject(object p0, object p1)
            {
                return ((global::System.Xml.Schema.XmlSchemaObjectCollection)(p0)).Add(((global::System.Xml.Schema.XmlSchemaObject)(p1)));
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetAttributeName(object p0, object p1)
            {
                ((global::System.Xml.Schema.XmlSchemaAttribute)(p0)).Name = ((string)(p1));
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetDataSetNamespace(object p0)
            {
                return ((global::System.Data.DataSet)(p0)).Namespace;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetAttributeFixedValue(object p0, object p1)
            {
                ((global::System.Xml.Schema.XmlSchemaAttribute)(p0)).FixedValue = ((string)(p1));
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetComplexTypeAttributes(object p0)
            {
                return ((global::System.Xml.Schema.XmlSchemaComplexType)(p0)).Attributes;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetComplexTypeParticle(object p0, object p1)
            {
                ((global::System.Xml.Schema.XmlSchemaComplexType)(p0)).Particle = ((global::System.Xml.Schema.XmlSchemaParticle)(p1));
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object InvokeGetSchema(object p0)
            {
                return ((HistoryDataSet)(p0)).GetSchemaSerializable();
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetSchemaTargetNamespace(object p0)
            {
                return ((global::System.Xml.Schema.XmlSchema)(p0)).TargetNamespace;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool SchemaSetContains(object p0, object p1)
            {
                return ((global::System.Xml.Schema.XmlSchemaSet)(p0)).Contains(((string)(p1)));
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void WriteSchema(object p0, object p1)
            {
                ((global::System.Xml.Schema.XmlSchema)(p0)).Write(((global::System.IO.Stream)(p1)));
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetSchemasByNamespace(object p0, object p1)
            {
                return ((global::System.Xml.Schema.XmlSchemaSet)(p0)).Schemas(((string)(p1)));
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetRowEnumerator(object p0)
            {
                return ((global::System.Collections.IEnumerable)(p0)).GetEnumerator();
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetEnumeratorCurrent(object p0)
            {
                return ((global::System.Collections.IEnumerator)(p0)).Current;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetStreamLength(object p0, long p1)
            {
                ((global::System.IO.Stream)(p0)).SetLength(p1);
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static long GetStreamLength(object p0)
            {
                return ((global::System.IO.Stream)(p0)).Length;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetStreamPosition(object p0, long p1)
            {
                ((global::System.IO.Stream)(p0)).Position = p1;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static long GetStreamPosition(object p0)
            {
                return ((global::System.IO.Stream)(p0)).Position;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int ReadStreamByte(object p0)
            {
                return ((global::System.IO.Stream)(p0)).ReadByte();
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool AdvanceEnumerator(object p0)
            {
                return ((global::System.Collections.IEnumerator)(p0)).MoveNext();
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void CloseStream(object p0)
            {
                ((global::System.IO.Stream)(p0)).Close();
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object AddSchema(object p0, object p1)
            {
                return ((global::System.Xml.Schema.XmlSchemaSet)(p0)).Add(((global::System.Xml.Schema.XmlSchema)(p1)));
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class SoftwareDownloadRow : global::System.Data.DataRow {
            
            private SoftwareDownloadDataTable softwareDownloadTable;
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal SoftwareDownloadRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.softwareDownloadTable = ((SoftwareDownloadDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string File {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    try {
                        return ((string)(this[this.softwareDownloadTable.FileColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException(global::StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBGAGkAbABlACcAIABpAG4AIAB0AGEAYgBsAGUAIAAnAFMAbwBmAHQAdwBhAHIAZQBEAG8AdwBuAGwAbwBhAGQAJwAgAGkAcwAgAEQAQgBOAHUAbABsAC4A"), e);
                    }
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set {
                    this[this.softwareDownloadTable.FileColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public bool IsFileNull() {
                return this.IsNull(this.softwareDownloadTable.FileColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void SetFileNull() {
                this[this.softwareDownloadTable.FileColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Row event argument class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class SoftwareDownloadRowChangeEvent : global::System.EventArgs {
            
            private SoftwareDownloadRow row;

            private global::System.Data.DataRowAction action;

            [global::System.Diagnostics.DebuggerNonUserCode()]
            public SoftwareDownloadRow Row {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    return this.row;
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
