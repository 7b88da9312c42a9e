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
            internal static object GetRows(object table) {
                return ((global::System.Data.DataTable)(table)).Rows;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int GetCount(object collection) {
                return ((global::System.Data.InternalDataCollectionBase)(collection)).Count;
            }
            
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetRowAt(object rows, int index) {
                return ((global::System.Data.DataRowCollection)(rows))[index];
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object CombineDelegates(object source, object value) {
                return global::System.Delegate.Combine(((global::System.Delegate)(source)), ((global::System.Delegate)(value)));
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object RemoveDelegate(object source, object value) {
                return global::System.Delegate.Remove(((global::System.Delegate)(source)), ((global::System.Delegate)(value)));
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void AddRow(object rows, object row) {
                ((global::System.Data.DataRowCollection)(rows)).Add(((global::System.Data.DataRow)(row)));
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object CreateNewRow(object table) {
                return ((global::System.Data.DataTable)(table)).NewRow();
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetItemArray(object row, object values) {
                ((global::System.Data.DataRow)(row)).ItemArray = ((object[])(values));
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object CloneTable(object table) {
                return ((global::System.Data.DataTable)(table)).Clone();
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void InitVars(object table) {
                ((InformationReadDataTable)(table)).InitializeColumns();
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetColumns(object table) {
                return ((global::System.Data.DataTable)(table)).Columns;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetColumnByName(object columns, object name) {
                return ((global::System.Data.DataColumnCollection)(columns))[((string)(name))];
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static global::System.Type GetTypeFromHandle(global::System.RuntimeTypeHandle handle) {
                return global::System.Type.GetTypeFromHandle(handle);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void AddColumn(object columns, object column) {
                ((global::System.Data.DataColumnCollection)(columns)).Add(((global::System.Data.DataColumn)(column)));
            }
            
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RaiseRowChanged(object table, object args) {
                ((InformationReadDataTable)(table)).OnRowChanged(((global::System.Data.DataRowChangeEventArgs)(args)));
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetRowFromArgs(object args) {
                return ((global::System.Data.DataRowChangeEventArgs)(args)).Row;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static global::System.Data.DataRowAction GetActionFromArgs(object args) {
                return ((global::System.Data.DataRowChangeEventArgs)(args)).Action;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void InvokeRowChangeHandler(object handler, object sender, object args) {
                ((InformationReadRowChangeEventHandler)(handler)).Invoke(sender, ((InformationReadRowChangeEvent)(args)));
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RaiseRowChanging(object table, object args) {
                ((InformationReadDataTable)(table)).OnRowChanging(((global::System.Data.DataRowChangeEventArgs)(args)));
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RaiseRowDeleted(object table, object args) {
                ((InformationReadDataTable)(table)).OnRowDeleted(((global::System.Data.DataRowChangeEventArgs)(args)));
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RaiseRowDeleting(object table, object args) {
                ((InformationReadDataTable)(table)).OnRowDeleting(((global::System.Data.DataRowChangeEventArgs)(args)));
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RemoveRow(object rows, object row) {
                ((global::System.Data.DataRowCollection)(rows)).Remove(((global::System.Data.DataRow)(row)));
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
            internal static object GetDescriptionColumn(object table) {
                return ((InformationReadDataTable)(table)).DescriptionColumn;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetValueColumn(object table) {
                return ((InformationReadDataTable)(table)).ValueColumn;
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
