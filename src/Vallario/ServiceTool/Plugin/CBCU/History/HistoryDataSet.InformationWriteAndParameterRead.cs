/*
 * Gives typed, string-valued access to two in-memory tables: an InformationWrite row with
 * Description, Old_Value and New_Value, and a ParameterRead table with Name, Value and Type. Each
 * row keeps a reference to its owning table so that property accessors can index by that table's
 * cached DataColumn objects, not by column name. Reading a column that holds DBNull fails the
 * string cast and surfaces as a StrongTypingException, so callers test the matching IsXNull method
 * before reading and use SetXNull to clear a value. ParameterReadDataTable keeps its column fields
 * in step with its Columns collection by calling InitColumns after deserialization and after
 * cloning. The base DataTable then builds every new row as a ParameterReadRow through
 * NewRowFromBuilder.
 */
namespace Vallario.ServiceTool.Plugin.CBCU.History {
    using System;
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class HistoryDataSet : global::System.Data.DataSet {
        public partial class InformationWriteDataTable : global::System.Data.TypedTableBase<InformationWriteRow> {
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class InformationWriteRow : global::System.Data.DataRow {
            /// <summary>
            /// Owning table, cast to its typed class, whose column properties every accessor below
            /// uses to index this row.
            /// </summary>
            private InformationWriteDataTable parentTable;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal InformationWriteRow(global::System.Data.DataRowBuilder rb) 
                    : base(rb) {
                // Table is already set by the base constructor from the builder, so the cast
                // succeeds only when the row is created by an InformationWriteDataTable; any other
                // table type would throw InvalidCastException here.
                this.parentTable = ((InformationWriteDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Description {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    try {
                        // A DBNull stored in the column cannot be cast to string, so the cast
                        // throws InvalidCastException, which the catch below turns into a typed
                        // exception.
                        return ((string)(this[this.parentTable.DescriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        // Wraps the cast failure so callers see a StrongTypingException with the
                        // original exception kept as the inner one; the message text comes from
                        // StringDecoder.DecodeBase64Unicode at the moment of the throw.
                        throw new global::System.Data.StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBEAGUAcwBjAHIAaQBwAHQAaQBvAG4AJwAgAGkAbgAgAHQAYQBiAGwAZQAgACcASQBuAGYAbwByAG0AYQB0AGkAbwBuAFcAcgBpAHQAZQAnACAAaQBzACAARABCAE4AdQBsAGwALgA="), e);
                    }
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set {
                    // Writes through the DataRow indexer, so the usual DataRow rules apply: the
                    // row's version and state are updated and any column constraints are checked
                    // on assignment.
                    this[this.parentTable.DescriptionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Old_Value {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    try {
                        // Same cast-and-wrap pattern as Description: a DBNull in Old_Value raises
                        // InvalidCastException here and leaves as StrongTypingException.
                        return ((string)(this[this.parentTable.Old_ValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBPAGwAZAAgAFYAYQBsAHUAZQAnACAAaQBuACAAdABhAGIAbABlACAAJwBJAG4AZgBvAHIAbQBhAHQAaQBvAG4AVwByAGkAdABlACcAIABpAHMAIABEAEIATgB1AGwAbAAuAA=="), e);
                    }
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set {
                    // Assigning a non-null string replaces any DBNull previously stored by
                    // SetOld_ValueNull.
                    this[this.parentTable.Old_ValueColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string New_Value {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    try {
                        // Same cast-and-wrap pattern as Description: a DBNull in New_Value raises
                        // InvalidCastException here and leaves as StrongTypingException.
                        return ((string)(this[this.parentTable.New_ValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException(StringDecoder.DecodeBase64Unicode("VABoAGUAIAB2AGEAbAB1AGUAIABmAG8AcgAgAGMAbwBsAHUAbQBuACAAJwBOAGUAdwAgAFYAYQBsAHUAZQAnACAAaQBuACAAdABhAGIAbABlACAAJwBJAG4AZgBvAHIAbQBhAHQAaQBvAG4AVwByAGkAdABlACcAIABpAHMAIABEAEIATgB1AGwAbAAuAA=="), e);
                    }
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                set {
                    // Assigning a non-null string replaces any DBNull previously stored by
                    // SetNew_ValueNull.
                    this[this.parentTable.New_ValueColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public bool IsDescriptionNull() {
                // True when the column holds DBNull; checking this first is the only way to read
                // Description without risking the StrongTypingException from its getter.
                return this.IsNull(this.parentTable.DescriptionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void SetDescriptionNull() {
                // Stores DBNull rather than a null string, which is what IsDescriptionNull tests
                // for and what makes the Description getter throw afterwards.
                this[this.parentTable.DescriptionColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public bool IsOld_ValueNull() {
                // True when Old_Value holds DBNull, in which case the Old_Value getter would
                // throw.
                return this.IsNull(this.parentTable.Old_ValueColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void SetOld_ValueNull() {
                // Stores DBNull so that IsOld_ValueNull returns true for this row afterwards.
                this[this.parentTable.Old_ValueColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public bool IsNew_ValueNull() {
                // True when New_Value holds DBNull, in which case the New_Value getter would
                // throw.
                return this.IsNull(this.parentTable.New_ValueColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void SetNew_ValueNull() {
                // Stores DBNull so that IsNew_ValueNull returns true for this row afterwards.
                this[this.parentTable.New_ValueColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class InformationWriteRowChangeEvent : global::System.EventArgs {
            /// <summary>
            /// Row the event refers to; exposed read-only through Row.
            /// </summary>
            private InformationWriteRow row;

            /// <summary>
            /// Kind of change on the row (for example Add, Change or Delete), exposed read-only
            /// through Action.
            /// </summary>
            private global::System.Data.DataRowAction action;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public InformationWriteRow Row {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    return this.row;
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
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class ParameterReadDataTable : global::System.Data.TypedTableBase<ParameterReadRow> {
            
            /// <summary>
            /// Cached reference to the "Name" column; it must point at the instance inside this
            /// table's Columns collection, which is why InitColumns rebinds it after
            /// deserialization and cloning.
            /// </summary>
            private global::System.Data.DataColumn nameColumn;
            
            private global::System.Data.DataColumn valueColumn;
            
            private global::System.Data.DataColumn typeColumn;
            
            /// <summary>
            /// Delegate chain behind the ParameterReadRowChanging event; the add and remove
            /// accessors below rebuild it, and a null value means no subscribers.
            /// </summary>
            private ParameterReadRowChangeEventHandler parameterReadRowChangingHandler;
            
            private ParameterReadRowChangeEventHandler parameterReadRowChangedHandler;
            
            private ParameterReadRowChangeEventHandler parameterReadRowDeletingHandler;
            
            private ParameterReadRowChangeEventHandler parameterReadRowDeletedHandler;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            protected ParameterReadDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                // The base constructor restores the columns from the serialized data but not these
                // private fields, so InitColumns looks them up by name; without this call
                // NameColumn, ValueColumn and TypeColumn would stay null.
                this.InitColumns();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn NameColumn {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    return this.nameColumn;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn ValueColumn {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    return this.valueColumn;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataColumn TypeColumn {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    return this.typeColumn;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    // Same as Rows.Count; it counts deleted rows that have not yet been accepted,
                    // because they stay in the collection.
                    return this.Rows.Count;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public ParameterReadRow this[int index] {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get {
                    // Indexes the DataRowCollection directly, so an index outside 0 to Count minus
                    // 1 throws there; the cast holds because NewRowFromBuilder makes every row of
                    // this table a ParameterReadRow.
                    return ((ParameterReadRow)(this.Rows[index]));
                }
            }
            
            public event ParameterReadRowChangeEventHandler ParameterReadRowChanging {
                // Synchronized on an instance accessor locks on the table object itself, so
                // concurrent subscribe and unsubscribe calls cannot lose each other's Combine or
                // Remove result.
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining | global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    // Delegate.Combine returns a new chain, so it is assigned back; combining with
                    // a null field simply yields the new handler.
                    this.parameterReadRowChangingHandler = ((ParameterReadRowChangeEventHandler)(global::System.Delegate.Combine(this.parameterReadRowChangingHandler, value)));
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining | global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    // Delegate.Remove drops the last matching occurrence of the handler and
                    // returns null when the chain becomes empty; removing a handler that is not
                    // subscribed leaves the chain unchanged.
                    this.parameterReadRowChangingHandler = ((ParameterReadRowChangeEventHandler)(global::System.Delegate.Remove(this.parameterReadRowChangingHandler, value)));
                }
            }
            
            public event ParameterReadRowChangeEventHandler ParameterReadRowChanged {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining | global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    // Same copy-and-assign subscription as ParameterReadRowChanging, kept in its
                    // own field.
                    this.parameterReadRowChangedHandler = ((ParameterReadRowChangeEventHandler)(global::System.Delegate.Combine(this.parameterReadRowChangedHandler, value)));
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining | global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    // Same removal rule as ParameterReadRowChanging: last matching occurrence
                    // removed, null once empty.
                    this.parameterReadRowChangedHandler = ((ParameterReadRowChangeEventHandler)(global::System.Delegate.Remove(this.parameterReadRowChangedHandler, value)));
                }
            }
            
            public event ParameterReadRowChangeEventHandler ParameterReadRowDeleting {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining | global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    // Same copy-and-assign subscription as ParameterReadRowChanging, kept in the
                    // deleting field.
                    this.parameterReadRowDeletingHandler = ((ParameterReadRowChangeEventHandler)(global::System.Delegate.Combine(this.parameterReadRowDeletingHandler, value)));
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining | global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    // Same removal rule as ParameterReadRowChanging: last matching occurrence
                    // removed, null once empty.
                    this.parameterReadRowDeletingHandler = ((ParameterReadRowChangeEventHandler)(global::System.Delegate.Remove(this.parameterReadRowDeletingHandler, value)));
                }
            }
            
            public event ParameterReadRowChangeEventHandler ParameterReadRowDeleted {
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining | global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    // Same copy-and-assign subscription as ParameterReadRowChanging, kept in the
                    // deleted field.
                    this.parameterReadRowDeletedHandler = ((ParameterReadRowChangeEventHandler)(global::System.Delegate.Combine(this.parameterReadRowDeletedHandler, value)));
                }
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining | global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    // Same removal rule as ParameterReadRowChanging: last matching occurrence
                    // removed, null once empty.
                    this.parameterReadRowDeletedHandler = ((ParameterReadRowChangeEventHandler)(global::System.Delegate.Remove(this.parameterReadRowDeletedHandler, value)));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void AddParameterReadRow(ParameterReadRow row) {
                // The row must be detached and come from this table's NewParameterReadRow;
                // DataRowCollection.Add throws for a row that already belongs to a table or was
                // created by another table.
                this.Rows.Add(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public ParameterReadRow AddParameterReadRow(string Name, string Value, string Type) {
                // NewRow routes through NewRowFromBuilder, so the result is a detached
                // ParameterReadRow with this table's schema.
                ParameterReadRow rowParameterReadRow = ((ParameterReadRow)(this.NewRow()));
                // Values are placed by position, so the array order must match the column order
                // Name, Value, Type; for example, passing ("Speed", "12", "int") fills Name with
                // "Speed", Value with "12" and Type with "int".
                object[] columnValuesArray = new object[] {
                        Name,
                        Value,
                        Type};
                // Assigning ItemArray converts and checks each element against its column in one
                // step, so a value the column rejects throws here, before the row is added.
                rowParameterReadRow.ItemArray = columnValuesArray;
                // The row is attached only after all three values are set, so the add sees a fully
                // filled row.
                this.Rows.Add(rowParameterReadRow);
                return rowParameterReadRow;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public override global::System.Data.DataTable Clone() {
                // The base Clone copies the schema into an object made by CreateInstance, so the
                // cast to this type holds; the copy's private column fields are still unset at
                // this point.
                ParameterReadDataTable cln = ((ParameterReadDataTable)(base.Clone()));
                // Rebinds the clone's column fields to the clone's own DataColumn objects; without
                // it the clone's NameColumn, ValueColumn and TypeColumn would be null.
                cln.InitColumns();
                return cln;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            protected override global::System.Data.DataTable CreateInstance() {
                // Lets the base class create copies of the derived type instead of a plain
                // DataTable, which the cast in Clone depends on.
                return new ParameterReadDataTable();
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal void InitColumns() {
                // The string indexer on DataColumnCollection returns null when no column has that
                // name, so a schema without "Name" leaves nameColumn null without raising an error
                // here.
                this.nameColumn = base.Columns["Name"];
                this.valueColumn = base.Columns["Value"];
                this.typeColumn = base.Columns["Type"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void CreateColumns() {
                // Each column is created as a string column mapped as an XML element, then added
                // right away so the field and the Columns entry are the same object; Add throws if
                // a column with that name already exists.
                this.nameColumn = new global::System.Data.DataColumn("Name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.nameColumn);
                this.valueColumn = new global::System.Data.DataColumn("Value", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.valueColumn);
                this.typeColumn = new global::System.Data.DataColumn("Type", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.typeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public ParameterReadRow NewParameterReadRow() {
                // Returns a detached row; it joins the table only when passed to
                // AddParameterReadRow.
                return ((ParameterReadRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                // Factory hook called by NewRow and by row loading, which guarantees that every
                // row in this table is a ParameterReadRow.
                return new ParameterReadRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            protected override global::System.Type GetRowType() {
                // Reports the same row type that NewRowFromBuilder creates, so the two overrides
                // must change together.
                return typeof(ParameterReadRow);
            }
        }
    }
}

#pragma warning restore 1591
