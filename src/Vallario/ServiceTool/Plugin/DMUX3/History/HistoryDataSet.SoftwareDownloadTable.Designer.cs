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
            internal static void InvokeOnRowDeleted(object table, object args)
            {
                ((SoftwareDownloadDataTable)(table)).OnRowDeleted(((global::System.Data.DataRowChangeEventArgs)(args)));
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void InvokeOnRowDeleting(object table, object args)
            {
                ((SoftwareDownloadDataTable)(table)).OnRowDeleting(((global::System.Data.DataRowChangeEventArgs)(args)));
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RemoveRow(object rows, object row)
            {
                ((global::System.Data.DataRowCollection)(rows)).Remove(((global::System.Data.DataRow)(row)));
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetAnyNamespace(object any, object value)
            {
                ((global::System.Xml.Schema.XmlSchemaAny)(any)).Namespace = ((string)(value));
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetParticleMinOccurs(object particle, decimal value)
            {
                ((global::System.Xml.Schema.XmlSchemaParticle)(particle)).MinOccurs = value;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetParticleMaxOccurs(object particle, decimal value)
            {
                ((global::System.Xml.Schema.XmlSchemaParticle)(particle)).MaxOccurs = value;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetAnyProcessContents(object any, global::System.Xml.Schema.XmlSchemaContentProcessing value)
            {
                ((global::System.Xml.Schema.XmlSchemaAny)(any)).ProcessContents = value;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetGroupItems(object group)
            {
                return ((global::System.Xml.Schema.XmlSchemaGroupBase)(group)).Items;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int AddSchemaObject(object items, object item)
            {
                return ((global::System.Xml.Schema.XmlSchemaObjectCollection)(items)).Add(((global::System.Xml.Schema.XmlSchemaObject)(item)));
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetAttributeName(object attribute, object value)
            {
                ((global::System.Xml.Schema.XmlSchemaAttribute)(attribute)).Name = ((string)(value));
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetDataSetNamespace(object dataSet)
            {
                return ((global::System.Data.DataSet)(dataSet)).Namespace;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetAttributeFixedValue(object attribute, object value)
            {
                ((global::System.Xml.Schema.XmlSchemaAttribute)(attribute)).FixedValue = ((string)(value));
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetComplexTypeAttributes(object complexType)
            {
                return ((global::System.Xml.Schema.XmlSchemaComplexType)(complexType)).Attributes;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetComplexTypeParticle(object complexType, object particle)
            {
                ((global::System.Xml.Schema.XmlSchemaComplexType)(complexType)).Particle = ((global::System.Xml.Schema.XmlSchemaParticle)(particle));
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object InvokeGetSchema(object dataSet)
            {
                return ((HistoryDataSet)(dataSet)).GetSchemaSerializable();
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetSchemaTargetNamespace(object schema)
            {
                return ((global::System.Xml.Schema.XmlSchema)(schema)).TargetNamespace;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool SchemaSetContains(object schemaSet, object targetNamespace)
            {
                return ((global::System.Xml.Schema.XmlSchemaSet)(schemaSet)).Contains(((string)(targetNamespace)));
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void WriteSchema(object schema, object stream)
            {
                ((global::System.Xml.Schema.XmlSchema)(schema)).Write(((global::System.IO.Stream)(stream)));
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetSchemasByNamespace(object schemaSet, object targetNamespace)
            {
                return ((global::System.Xml.Schema.XmlSchemaSet)(schemaSet)).Schemas(((string)(targetNamespace)));
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetRowEnumerator(object enumerable)
            {
                return ((global::System.Collections.IEnumerable)(enumerable)).GetEnumerator();
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetEnumeratorCurrent(object enumerator)
            {
                return ((global::System.Collections.IEnumerator)(enumerator)).Current;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetStreamLength(object stream, long value)
            {
                ((global::System.IO.Stream)(stream)).SetLength(value);
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static long GetStreamLength(object stream)
            {
                return ((global::System.IO.Stream)(stream)).Length;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetStreamPosition(object stream, long value)
            {
                ((global::System.IO.Stream)(stream)).Position = value;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static long GetStreamPosition(object stream)
            {
                return ((global::System.IO.Stream)(stream)).Position;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int ReadStreamByte(object stream)
            {
                return ((global::System.IO.Stream)(stream)).ReadByte();
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool AdvanceEnumerator(object enumerator)
            {
                return ((global::System.Collections.IEnumerator)(enumerator)).MoveNext();
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void CloseStream(object stream)
            {
                ((global::System.IO.Stream)(stream)).Close();
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object AddSchema(object schemaSet, object schema)
            {
                return ((global::System.Xml.Schema.XmlSchemaSet)(schemaSet)).Add(((global::System.Xml.Schema.XmlSchema)(schema)));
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
