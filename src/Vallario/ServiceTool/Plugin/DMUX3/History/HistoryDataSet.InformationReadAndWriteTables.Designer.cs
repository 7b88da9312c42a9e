namespace Vallario.ServiceTool.Plugin.DMUX3.History {
    using System;
    
    
    public partial class HistoryDataSet : global::System.Data.DataSet {
        
        public partial class InformationReadDataTable : global::System.Data.TypedTableBase<InformationReadRow> {

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
                global::System.Xml.Schema.XmlSchemaComplexType tableType = new global::System.Xml.Schema.XmlSchemaComplexType();
                global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                HistoryDataSet ds = new HistoryDataSet();

                global::System.Xml.Schema.XmlSchemaAny anySchema = new global::System.Xml.Schema.XmlSchemaAny();
                anySchema.Namespace = StringDecoder.DecodeBase64Unicode("aAB0AHQAcAA6AC8ALwB3AHcAdwAuAHcAMwAuAG8AcgBnAC8AMgAwADAAMQAvAFgATQBMAFMAYwBoAGUAbQBhAA==");
                anySchema.MinOccurs = new decimal(0);
                anySchema.MaxOccurs = decimal.MaxValue;
                anySchema.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(anySchema);

                global::System.Xml.Schema.XmlSchemaAny anyDiffgram = new global::System.Xml.Schema.XmlSchemaAny();
                anyDiffgram.Namespace = StringDecoder.DecodeBase64Unicode("dQByAG4AOgBzAGMAaABlAG0AYQBzAC0AbQBpAGMAcgBvAHMAbwBmAHQALQBjAG8AbQA6AHgAbQBsAC0AZABpAGYAZgBnAHIAYQBtAC0AdgAxAA==");
                anyDiffgram.MinOccurs = new decimal(1);
                anyDiffgram.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(anyDiffgram);

                global::System.Xml.Schema.XmlSchemaAttribute namespaceAttribute = new global::System.Xml.Schema.XmlSchemaAttribute();
                namespaceAttribute.Name = "namespace";
                namespaceAttribute.FixedValue = ds.Namespace;
                tableType.Attributes.Add(namespaceAttribute);

                global::System.Xml.Schema.XmlSchemaAttribute tableTypeAttribute = new global::System.Xml.Schema.XmlSchemaAttribute();
                tableTypeAttribute.Name = "TableTypeName";
                tableTypeAttribute.FixedValue = StringDecoder.DecodeBase64Unicode("SQBuAGYAbwByAG0AYQB0AGkAbwBuAFIAZQBhAGQARABhAHQAYQBUAGEAYgBsAGUA");
                tableType.Attributes.Add(tableTypeAttribute);

                tableType.Particle = sequence;

                global::System.Xml.Schema.XmlSchema dataSetSchema = ds.GetSchemaSerializable();
                if (xs.Contains(dataSetSchema.TargetNamespace)) {
                    global::System.IO.MemoryStream ownStream = new global::System.IO.MemoryStream();
                    global::System.IO.MemoryStream otherStream = new global::System.IO.MemoryStream();
                    try {
                        global::System.Xml.Schema.XmlSchema existingSchema = null;
                        dataSetSchema.Write(ownStream);
                        global::System.Collections.IEnumerator schemas = xs.Schemas(dataSetSchema.TargetNamespace).GetEnumerator();
                        while (schemas.MoveNext()) {
                            existingSchema = ((global::System.Xml.Schema.XmlSchema)(schemas.Current));
                            otherStream.SetLength(0);
                            existingSchema.Write(otherStream);
                            if (ownStream.Length == otherStream.Length) {
                                ownStream.Position = 0;
                                otherStream.Position = 0;
                                while ((ownStream.Position != ownStream.Length) && (ownStream.ReadByte() == otherStream.ReadByte())) {
                                }
                                if (ownStream.Position == ownStream.Length) {
                                    return tableType;
                                }
                            }
                        }
                    }
                    finally {
                        if (ownStream != null) {
                            ownStream.Close();
                        }
                        if (otherStream != null) {
                            otherStream.Close();
                        }
                    }
                }
                xs.Add(dataSetSchema);
                return tableType;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetRows(object b) {
                return ((global::System.Data.DataTable)(b)).Rows;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int GetCount(object b) {
                return ((global::System.Data.InternalDataCollectionBase)(b)).Count;
            }
            
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetRowAt(object b, int e) {
                return ((global::System.Data.DataRowCollection)(b))[e];
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object CombineDelegates(object b, object e) {
                return global::System.Delegate.Combine(((global::System.Delegate)(b)), ((global::System.Delegate)(e)));
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object RemoveDelegate(object b, object e) {
                return global::System.Delegate.Remove(((global::System.Delegate)(b)), ((global::System.Delegate)(e)));
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void AddRow(object b, object e) {
                ((global::System.Data.DataRowCollection)(b)).Add(((global::System.Data.DataRow)(e)));
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object NewRow2(object b) {
                return ((global::System.Data.DataTable)(b)).NewRow();
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetItemArray(object b, object e) {
                ((global::System.Data.DataRow)(b)).ItemArray = ((object[])(e));
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object CloneTable(object b) {
                return ((global::System.Data.DataTable)(b)).Clone();
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void InitVars(object b) {
                ((InformationReadDataTable)(b)).InitializeColumns();
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetColumns(object b) {
                return ((global::System.Data.DataTable)(b)).Columns;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetColumnByName(object b, object e) {
                return ((global::System.Data.DataColumnCollection)(b))[((string)(e))];
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static global::System.Type GetTypeFromHandle(global::System.RuntimeTypeHandle b) {
                return global::System.Type.GetTypeFromHandle(b);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void AddColumn(object b, object e) {
                ((global::System.Data.DataColumnCollection)(b)).Add(((global::System.Data.DataColumn)(e)));
            }
            
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RaiseRowChanged(object b, object e) {
                ((InformationReadDataTable)(b)).OnRowChanged(((global::System.Data.DataRowChangeEventArgs)(e)));
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetRowFromArgs(object b) {
                return ((global::System.Data.DataRowChangeEventArgs)(b)).Row;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static global::System.Data.DataRowAction GetActionFromArgs(object b) {
                return ((global::System.Data.DataRowChangeEventArgs)(b)).Action;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void InvokeRowChangeHandler(object b, object e, object p) {
                ((InformationReadRowChangeEventHandler)(b)).Invoke(e, ((InformationReadRowChangeEvent)(p)));
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RaiseRowChanging(object b, object e) {
                ((InformationReadDataTable)(b)).OnRowChanging(((global::System.Data.DataRowChangeEventArgs)(e)));
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RaiseRowDeleted(object b, object e) {
                ((InformationReadDataTable)(b)).OnRowDeleted(((global::System.Data.DataRowChangeEventArgs)(e)));
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RaiseRowDeleting(object b, object e) {
                ((InformationReadDataTable)(b)).OnRowDeleting(((global::System.Data.DataRowChangeEventArgs)(e)));
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RemoveRow(object b, object e) {
                ((global::System.Data.DataRowCollection)(b)).Remove(((global::System.Data.DataRow)(e)));
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class InformationReadRow : global::System.Data.DataRow {
            
            private object dataTable;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal InformationReadRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.dataTable = ((InformationReadDataTable)(this.Table));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Description {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    try {
                        return ((string)(this[((global::System.Data.DataColumn)(GetDescriptionColumn(this.dataTable)))]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBEAGUAcwBjAHIAaQBwAHQAaQBvAG4AJwAgAGkAbgAgAHQAYQBiAGwAZQAgACcASQBuAGYAbwByAG0AYQB0AGkAbwBuAFIAZQBhAGQAJwAgAGkAcwAgAEQAQgBOAHUAbABsAC4A"), e);
                    }
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set {
                    this[((global::System.Data.DataColumn)(GetDescriptionColumn(this.dataTable)))] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Value {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    try {
                        return ((string)(this[((global::System.Data.DataColumn)(GetValueColumn(this.dataTable)))]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBWAGEAbAB1AGUAJwAgAGkAbgAgAHQAYQBiAGwAZQAgACcASQBuAGYAbwByAG0AYQB0AGkAbwBuAFIAZQBhAGQAJwAgAGkAcwAgAEQAQgBOAHUAbABsAC4A"), e);
                    }
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set {
                    this[((global::System.Data.DataColumn)(GetValueColumn(this.dataTable)))] = value;
                }
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDescriptionNull() {
                return this.IsNull(((global::System.Data.DataColumn)(GetDescriptionColumn(this.dataTable))));
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDescriptionNull() {
                this[((global::System.Data.DataColumn)(GetDescriptionColumn(this.dataTable)))] = global::System.Convert.DBNull;
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsValueNull() {
                return this.IsNull(((global::System.Data.DataColumn)(GetValueColumn(this.dataTable))));
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetValueNull() {
                this[((global::System.Data.DataColumn)(GetValueColumn(this.dataTable)))] = global::System.Convert.DBNull;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetDescriptionColumn(object b) {
                return ((InformationReadDataTable)(b)).DescriptionColumn;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetValueColumn(object b) {
                return ((InformationReadDataTable)(b)).ValueColumn;
            }
        }
        
        /// <summary>
        ///Row event argument class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class InformationReadRowChangeEvent : global::System.EventArgs {
            
            private object row;

            private global::System.Data.DataRowAction action;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public InformationReadRow Row {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    return ((InformationReadRow)(this.row));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    return this.action;
                }
            }
        }

        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class InformationWriteDataTable : global::System.Data.TypedTableBase<InformationWriteRow> {
            private object descriptionColumn;

            private object oldValueColumn;

            private object newValueColumn;

            private object changingHandler;

            private object changedHandler;

            private object deletingHandler;
            private object deletedHandler;
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected InformationWriteDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn DescriptionColumn {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    return ((global::System.Data.DataColumn)(this.descriptionColumn));
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn Old_ValueColumn {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    return ((global::System.Data.DataColumn)(this.oldValueColumn));
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn New_ValueColumn {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    return ((global::System.Data.DataColumn)(this.newValueColumn));
                }
            }
        }
    }
}
