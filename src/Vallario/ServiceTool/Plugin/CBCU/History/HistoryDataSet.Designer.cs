#pragma warning disable 1591

namespace Vallario.ServiceTool.Plugin.CBCU.History {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class HistoryDataSet : global::System.Data.DataSet {
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class DiagnosticsDataTable : global::System.Data.TypedTableBase<DiagnosticsRow> {
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object CreateSchemaClone(object table) {
                
    return ((global::System.Data.DataTable)table).Clone();}
            
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void InitializeColumns(object table) {
                
        ((DiagnosticsDataTable)table).InitVars();}
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetColumns(object table) {
                
    return ((global::System.Data.DataTable)table).Columns;}
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetColumnByName(object columns, object name) {
                
    return ((global::System.Data.DataColumnCollection)columns)[((string)(name))];}
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static global::System.Type GetTypeFromHandle(global::System.RuntimeTypeHandle handle) {
                
    return global::System.Type.GetTypeFromHandle(handle);}
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void AddColumn(object columns, object column) {
                
    ((global::System.Data.DataColumnCollection)columns).Add(((global::System.Data.DataColumn)(column)));}
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RaiseRowChanged(object table, object e) {
                
    ((DiagnosticsDataTable)table).BaseOnRowChanged(((global::System.Data.DataRowChangeEventArgs)(e)));}
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetChangedRow(object e) {
                
        return ((global::System.Data.DataRowChangeEventArgs)(e)).Row;}
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static global::System.Data.DataRowAction GetRowAction(object e) {
                
            return ((global::System.Data.DataRowChangeEventArgs)(e)).Action;}
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void InvokeRowChangeHandler(object handler, object sender, object e) {
                
    ((DiagnosticsRowChangeEventHandler)handler)(sender, ((DiagnosticsRowChangeEvent)(e)));}
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RaiseRowChanging(object table, object e) {
                
    ((DiagnosticsDataTable)table).BaseOnRowChanging(((global::System.Data.DataRowChangeEventArgs)(e)));}
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RaiseRowDeleted(object table, object e) {
                
    ((DiagnosticsDataTable)table).BaseOnRowDeleted(((global::System.Data.DataRowChangeEventArgs)(e)));}
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RaiseRowDeleting(object table, object e) {
                
    ((DiagnosticsDataTable)table).BaseOnRowDeleting(((global::System.Data.DataRowChangeEventArgs)(e)));}
            
            private void BaseOnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
            }
            
            private void BaseOnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
            }
            
            private void BaseOnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
            }
            
            private void BaseOnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RemoveRow(object rows, object row) {
                
    ((global::System.Data.DataRowCollection)rows).Remove(((global::System.Data.DataRow)(row)));}
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetSchemaNamespace(object any, object value) {
                
    ((global::System.Xml.Schema.XmlSchemaAny)any).Namespace = ((string)(value));}
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetMinOccurs(object particle, decimal value) {
                
    ((global::System.Xml.Schema.XmlSchemaParticle)particle).MinOccurs = value;}
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetMaxOccurs(object particle, decimal value) {
                
    ((global::System.Xml.Schema.XmlSchemaParticle)particle).MaxOccurs = value;}
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetProcessContents(object any, global::System.Xml.Schema.XmlSchemaContentProcessing value) {
                
    ((global::System.Xml.Schema.XmlSchemaAny)any).ProcessContents = value;}
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetSchemaItems(object group) {
                
    return ((global::System.Xml.Schema.XmlSchemaGroupBase)group).Items;}
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int AddSchemaItem(object items, object item) {
                
        return ((global::System.Xml.Schema.XmlSchemaObjectCollection)items).Add(((global::System.Xml.Schema.XmlSchemaObject)(item)));}
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetSchemaAttributeName(object attribute, object name) {
                
    ((global::System.Xml.Schema.XmlSchemaAttribute)attribute).Name = ((string)(name));}
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetDataSetNamespace(object dataSet) {
                
    return ((global::System.Data.DataSet)dataSet).Namespace;}
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetFixedValue(object attribute, object value) {
                
    ((global::System.Xml.Schema.XmlSchemaAttribute)attribute).FixedValue = ((string)(value));}
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetComplexAttributes(object type) {
                
    return ((global::System.Xml.Schema.XmlSchemaComplexType)type).Attributes;}
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetParticle(object type, object particle) {
                
    ((global::System.Xml.Schema.XmlSchemaComplexType)type).Particle = ((global::System.Xml.Schema.XmlSchemaParticle)(particle));}
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object SerializeSchema(object dataSet) {
                
    return ((HistoryDataSet)dataSet).GetSchemaSerializable();}
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetTargetNamespace(object schema) {
                
    return ((global::System.Xml.Schema.XmlSchema)schema).TargetNamespace;}
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool ContainsSchema(object schemas, object targetNamespace) {
                
    return ((global::System.Xml.Schema.XmlSchemaSet)schemas).Contains(((string)(targetNamespace)));}
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void WriteSchema(object schema, object stream) {
                
    ((global::System.Xml.Schema.XmlSchema)schema).Write(((global::System.IO.Stream)(stream)));}
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetSchemasByNamespace(object schemas, object targetNamespace) {
                
    return ((global::System.Xml.Schema.XmlSchemaSet)schemas).Schemas(((string)(targetNamespace)));}
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetEnumeratorOf(object enumerable) {
                
    return ((global::System.Collections.IEnumerable)enumerable).GetEnumerator();}
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetCurrent(object enumerator) {
                
    return ((global::System.Collections.IEnumerator)enumerator).Current;}
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetStreamLength(object stream, long length) {
                
    ((global::System.IO.Stream)stream).SetLength(length);}
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static long GetStreamLength(object stream) {
                
    return ((global::System.IO.Stream)stream).Length;}
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetStreamPosition(object stream, long position) {
                
    ((global::System.IO.Stream)stream).Position = position;}
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static long GetStreamPosition(object stream) {
                
    return ((global::System.IO.Stream)stream).Position;}
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int ReadStreamByte(object stream) {
                
    return ((global::System.IO.Stream)stream).ReadByte();}
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool MoveNextItem(object enumerator) {
                
    return ((global::System.Collections.IEnumerator)enumerator).MoveNext();}
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void CloseStream(object stream) {
                
    ((global::System.IO.Stream)stream).Close();}
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object AddSchema(object schemas, object schema) {
                
    return ((global::System.Xml.Schema.XmlSchemaSet)schemas).Add(((global::System.Xml.Schema.XmlSchema)(schema)));}
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class DiagnosticsRow : global::System.Data.DataRow {
            
            private DiagnosticsDataTable diagnosticsTable;
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal DiagnosticsRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.diagnosticsTable = ((DiagnosticsDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string Status {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    try {
                        return ((string)(GetValueByColumn(this, GetStatusColumn(this.diagnosticsTable))));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBTAHQAYQB0AHUAcwAnACAAaQBuACAAdABhAGIAbABlACAAJwBEAGkAYQBnAG4AbwBzAHQAaQBjAHMAJwAgAGkAcwAgAEQAQgBOAHUAbABsAC4A"), e);
                    }
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set {
                    SetValueByColumn(this, GetStatusColumn(this.diagnosticsTable), value);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string Priority {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    try {
                        return ((string)(GetValueByColumn(this, GetPriorityColumn(this.diagnosticsTable))));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBQAHIAaQBvAHIAaQB0AHkAJwAgAGkAbgAgAHQAYQBiAGwAZQAgACcARABpAGEAZwBuAG8AcwB0AGkAYwBzACcAIABpAHMAIABEAEIATgB1AGwAbAAuAA=="), e);
                    }
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set {
                    SetValueByColumn(this, GetPriorityColumn(this.diagnosticsTable), value);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string Spn {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    try {
                        return ((string)(GetValueByColumn(this, GetSpnColumn(this.diagnosticsTable))));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBTAHAAbgAnACAAaQBuACAAdABhAGIAbABlACAAJwBEAGkAYQBnAG4AbwBzAHQAaQBjAHMAJwAgAGkAcwAgAEQAQgBOAHUAbABsAC4A"), e);
                    }
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set {
                    SetValueByColumn(this, GetSpnColumn(this.diagnosticsTable), value);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string Fmi {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    try {
                        return ((string)(GetValueByColumn(this, GetFmiColumn(this.diagnosticsTable))));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBGAG0AaQAnACAAaQBuACAAdABhAGIAbABlACAAJwBEAGkAYQBnAG4AbwBzAHQAaQBjAHMAJwAgAGkAcwAgAEQAQgBOAHUAbABsAC4A"), e);
                    }
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set {
                    SetValueByColumn(this, GetFmiColumn(this.diagnosticsTable), value);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string Occurrence {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    try {
                        return ((string)(GetValueByColumn(this, GetOccurrenceColumn(this.diagnosticsTable))));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBPAGMAYwB1AHIAcgBlAG4AYwBlACcAIABpAG4AIAB0AGEAYgBsAGUAIAAnAEQAaQBhAGcAbgBvAHMAdABpAGMAcwAnACAAaQBzACAARABCAE4AdQBsAGwALgA="), e);
                    }
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set {
                    SetValueByColumn(this, GetOccurrenceColumn(this.diagnosticsTable), value);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string Timestamp {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    try {
                        return ((string)(GetValueByColumn(this, GetTimestampColumn(this.diagnosticsTable))));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBUAGkAbQBlAHMAdABhAG0AcAAnACAAaQBuACAAdABhAGIAbABlACAAJwBEAGkAYQBnAG4AbwBzAHQAaQBjAHMAJwAgAGkAcwAgAEQAQgBOAHUAbABsAC4A"), e);
                    }
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set {
                    SetValueByColumn(this, GetTimestampColumn(this.diagnosticsTable), value);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string Mileage {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    try {
                        return ((string)(GetValueByColumn(this, GetMileageColumn(this.diagnosticsTable))));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBNAGkAbABlAGEAZwBlACcAIABpAG4AIAB0AGEAYgBsAGUAIAAnAEQAaQBhAGcAbgBvAHMAdABpAGMAcwAnACAAaQBzACAARABCAE4AdQBsAGwALgA="), e);
                    }
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set {
                    SetValueByColumn(this, GetMileageColumn(this.diagnosticsTable), value);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string FreezeFrame1 {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    try {
                        return ((string)(GetValueByColumn(this, GetFreezeFrame1Column(this.diagnosticsTable))));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBGAHIAZQBlAHoAZQBGAHIAYQBtAGUAMQAnACAAaQBuACAAdABhAGIAbABlACAAJwBEAGkAYQBnAG4AbwBzAHQAaQBjAHMAJwAgAGkAcwAgAEQAQgBOAHUAbABsAC4A"), e);
                    }
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set {
                    SetValueByColumn(this, GetFreezeFrame1Column(this.diagnosticsTable), value);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string FreezeFrame2 {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    try {
                        return ((string)(GetValueByColumn(this, GetFreezeFrame2Column(this.diagnosticsTable))));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBGAHIAZQBlAHoAZQBGAHIAYQBtAGUAMgAnACAAaQBuACAAdABhAGIAbABlACAAJwBEAGkAYQBnAG4AbwBzAHQAaQBjAHMAJwAgAGkAcwAgAEQAQgBOAHUAbABsAC4A"), e);
                    }
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set {
                    SetValueByColumn(this, GetFreezeFrame2Column(this.diagnosticsTable), value);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string FreezeFrame3 {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    try {
                        return ((string)(GetValueByColumn(this, GetFreezeFrame3Column(this.diagnosticsTable))));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBGAHIAZQBlAHoAZQBGAHIAYQBtAGUAMwAnACAAaQBuACAAdABhAGIAbABlACAAJwBEAGkAYQBnAG4AbwBzAHQAaQBjAHMAJwAgAGkAcwAgAEQAQgBOAHUAbABsAC4A"), e);
                    }
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set {
                    SetValueByColumn(this, GetFreezeFrame3Column(this.diagnosticsTable), value);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string FreezeFrame4 {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    try {
                        return ((string)(GetValueByColumn(this, GetFreezeFrame4Column(this.diagnosticsTable))));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBGAHIAZQBlAHoAZQBGAHIAYQBtAGUANAAnACAAaQBuACAAdABhAGIAbABlACAAJwBEAGkAYQBnAG4AbwBzAHQAaQBjAHMAJwAgAGkAcwAgAEQAQgBOAHUAbABsAC4A"), e);
                    }
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set {
                    SetValueByColumn(this, GetFreezeFrame4Column(this.diagnosticsTable), value);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public string FreezeFrame5 {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    try {
                        return ((string)(GetValueByColumn(this, GetFreezeFrame5Column(this.diagnosticsTable))));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBGAHIAZQBlAHoAZQBGAHIAYQBtAGUANQAnACAAaQBuACAAdABhAGIAbABlACAAJwBEAGkAYQBnAG4AbwBzAHQAaQBjAHMAJwAgAGkAcwAgAEQAQgBOAHUAbABsAC4A"), e);
                    }
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set {
                    SetValueByColumn(this, GetFreezeFrame5Column(this.diagnosticsTable), value);
                }
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsStatusNull() {
                return IsColumnNull(this, GetStatusColumn(this.diagnosticsTable));
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetStatusNull() {
                SetValueByColumn(this, GetStatusColumn(this.diagnosticsTable), global::System.Convert.DBNull);
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsPriorityNull() {
                return IsColumnNull(this, GetPriorityColumn(this.diagnosticsTable));
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetPriorityNull() {
                SetValueByColumn(this, GetPriorityColumn(this.diagnosticsTable), global::System.Convert.DBNull);
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsSpnNull() {
                return IsColumnNull(this, GetSpnColumn(this.diagnosticsTable));
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetSpnNull() {
                SetValueByColumn(this, GetSpnColumn(this.diagnosticsTable), global::System.Convert.DBNull);
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsFmiNull() {
                return IsColumnNull(this, GetFmiColumn(this.diagnosticsTable));
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetFmiNull() {
                SetValueByColumn(this, GetFmiColumn(this.diagnosticsTable), global::System.Convert.DBNull);
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsOccurrenceNull() {
                return IsColumnNull(this, GetOccurrenceColumn(this.diagnosticsTable));
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetOccurrenceNull() {
                SetValueByColumn(this, GetOccurrenceColumn(this.diagnosticsTable), global::System.Convert.DBNull);
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsTimestampNull() {
                return IsColumnNull(this, GetTimestampColumn(this.diagnosticsTable));
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetTimestampNull() {
                SetValueByColumn(this, GetTimestampColumn(this.diagnosticsTable), global::System.Convert.DBNull);
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsMileageNull() {
                return IsColumnNull(this, GetMileageColumn(this.diagnosticsTable));
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetMileageNull() {
                SetValueByColumn(this, GetMileageColumn(this.diagnosticsTable), global::System.Convert.DBNull);
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsFreezeFrame1Null() {
                return IsColumnNull(this, GetFreezeFrame1Column(this.diagnosticsTable));
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetFreezeFrame1Null() {
                SetValueByColumn(this, GetFreezeFrame1Column(this.diagnosticsTable), global::System.Convert.DBNull);
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsFreezeFrame2Null() {
                return IsColumnNull(this, GetFreezeFrame2Column(this.diagnosticsTable));
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetFreezeFrame2Null() {
                SetValueByColumn(this, GetFreezeFrame2Column(this.diagnosticsTable), global::System.Convert.DBNull);
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public bool IsFreezeFrame3Null() {
                return IsColumnNull(this, GetFreezeFrame3Column(this.diagnosticsTable));
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.Diagnostics.DebuggerNonUserCode()]
            public void SetFreezeFrame3Null() {
                SetValueByColumn(this, GetFreezeFrame3Column(this.diagnosticsTable), global::System.Convert.DBNull);
            }
        }
    }
}

#pragma warning restore 1591
