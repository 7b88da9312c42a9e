/*
 * Typed DataTables for the CBCU history, one per kind of action, with string columns only. Each
 * constructor names its table, adds its columns in a fixed order through AddStringColumns and,
 * where the table has column fields, binds them by name afterwards. The column order is the format
 * of a history line: ActionItem.AddRow cuts the flat value list into chunks of Columns.Count and
 * adds each chunk by position, and ActionItem.Save writes every row's ItemArray back in the same
 * order. The row factory overrides make each table create rows of its own typed row class.
 */
namespace Vallario.ServiceTool.Plugin.CBCU.History {
    using System;
    using System.Data;

    // What the designer parts of the typed history tables lack: the table constructors and their
    // columns, the typed Add*Row methods, the row factories, the ParameterWrite and
    // InformationRead tables, the ParameterRead row and the row event delegates. One table per
    // history action; each column is a string value of the action's history line.
    public partial class HistoryDataSet {

        /// <summary>
        /// Handler signature for Diagnostics row changes; its argument class adds no members to
        /// EventArgs.
        /// </summary>
        public delegate void DiagnosticsRowChangeEventHandler(object sender, DiagnosticsRowChangeEvent e);

        public delegate void ParameterReadRowChangeEventHandler(object sender, ParameterReadRowChangeEvent e);

        public delegate void SoftwareDownloadRowChangeEventHandler(object sender, SoftwareDownloadRowChangeEvent e);

        /// <summary>The data set keeps no tables of its own: each action item builds its table.</summary>
        internal void InitVars() {
        }

        /// <summary>
        /// Every column is a string, so rows take the history line's text as it is. The order of
        /// the names becomes the order of the columns and of the saved values, so reordering or
        /// inserting a name changes how existing history lines are read back.
        /// </summary>
        private static void AddStringColumns(DataTable table, params string[] names) {
            foreach (string name in names) {
                table.Columns.Add(name, typeof(string));
            }
        }

        /// <summary>
        /// NewRow goes through the table's NewRowFromBuilder, so the returned row is the table's
        /// typed row class, which the casts in the typed Add*Row methods rely on. Giving more
        /// values than the table has columns makes the ItemArray assignment throw
        /// ArgumentException, and the row is then not added.
        /// </summary>
        private static DataRow AddValues(DataTable table, params object[] values) {
            DataRow row = table.NewRow();
            row.ItemArray = values;
            table.Rows.Add(row);
            return row;
        }

        public partial class DiagnosticsDataTable {
            /// <summary>
            /// Twelve columns. A Diagnostics action saved with 24 values reloads as two rows. With
            /// 25 values the loop in ActionItem.AddRow stops at i = 24, because 24 + 12 &gt; 25, so
            /// the last value is left out.
            /// </summary>
            public DiagnosticsDataTable() {
                this.TableName = "Diagnostics";
                AddStringColumns(this, "Status", "Priority", "Spn", "Fmi", "Occurrence", "Timestamp", "Mileage", "FreezeFrame1", "FreezeFrame2", "FreezeFrame3", "FreezeFrame4", "FreezeFrame5");
                this.InitVars();
            }

            /// <summary>
            /// Each column is looked up by the exact name given to AddStringColumns, so this must
            /// run after the columns are added. DataColumnCollection returns null for an unknown
            /// name, so a renamed column would leave its field null rather than fail here.
            /// </summary>
            internal void InitVars() {
                this.statusColumn = this.Columns["Status"];
                this.priorityColumn = this.Columns["Priority"];
                this.spnColumn = this.Columns["Spn"];
                this.fmiColumn = this.Columns["Fmi"];
                this.occurrenceColumn = this.Columns["Occurrence"];
                this.timestampColumn = this.Columns["Timestamp"];
                this.mileageColumn = this.Columns["Mileage"];
                this.freezeFrame1Column = this.Columns["FreezeFrame1"];
                this.freezeFrame2Column = this.Columns["FreezeFrame2"];
                this.freezeFrame3Column = this.Columns["FreezeFrame3"];
                this.freezeFrame4Column = this.Columns["FreezeFrame4"];
                this.freezeFrame5Column = this.Columns["FreezeFrame5"];
            }

            /// <summary>
            /// The parameters follow the column order. The cast holds because AddValues creates the
            /// row through NewRowFromBuilder.
            /// </summary>
            public DiagnosticsRow AddDiagnosticsRow(string Status, string Priority, string Spn, string Fmi, string Occurrence, string Timestamp, string Mileage, string FreezeFrame1, string FreezeFrame2, string FreezeFrame3, string FreezeFrame4, string FreezeFrame5) {
                return (DiagnosticsRow)AddValues(this, Status, Priority, Spn, Fmi, Occurrence, Timestamp, Mileage, FreezeFrame1, FreezeFrame2, FreezeFrame3, FreezeFrame4, FreezeFrame5);
            }

            /// <summary>
            /// DataTable calls this whenever it builds a row, including through NewRow and
            /// Rows.Add(object[]), so every row of this table is a DiagnosticsRow.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new DiagnosticsRow(builder);
            }

            /// <summary>
            /// Gives DataTable the row type it uses when it creates arrays of rows for this table.
            /// </summary>
            protected override Type GetRowType() {
                return typeof(DiagnosticsRow);
            }

            /// <summary>
            /// These helpers take and return object and cast inside, so passing the wrong kind of
            /// object throws InvalidCastException. GetRows returns the table's DataRowCollection.
            /// </summary>
            internal static object GetRows(object table) {
                return ((DataTable)table).Rows;
            }

            /// <summary>
            /// DataRowCollection derives from InternalDataCollectionBase, so the object returned by
            /// GetRows can be counted here.
            /// </summary>
            internal static int GetCount(object rows) {
                return ((InternalDataCollectionBase)rows).Count;
            }

            internal static object GetRowAt(object rows, int index) {
                return ((DataRowCollection)rows)[index];
            }

            /// <summary>
            /// DataRowCollection.Add throws ArgumentException for a row that already belongs to a
            /// table.
            /// </summary>
            internal static void AddRow(object rows, object row) {
                ((DataRowCollection)rows).Add((DataRow)row);
            }

            /// <summary>
            /// Delegate.Combine returns the other argument when one is null, so this also registers
            /// the first handler.
            /// </summary>
            internal static object CombineDelegates(object a, object b) {
                return Delegate.Combine((Delegate)a, (Delegate)b);
            }

            /// <summary>
            /// Delegate.Remove returns null once the last handler is removed.
            /// </summary>
            internal static object RemoveDelegate(object a, object b) {
                return Delegate.Remove((Delegate)a, (Delegate)b);
            }
        }

        public partial class DiagnosticsRow {
            /// <summary>
            /// For an unset cell the indexer gives DBNull.Value, not null; IsColumnNull below tests
            /// for that case.
            /// </summary>
            internal static object GetValueByColumn(object row, object column) {
                return ((DataRow)row)[(DataColumn)column];
            }

            internal static void SetValueByColumn(object row, object column, object value) {
                ((DataRow)row)[(DataColumn)column] = value;
            }

            internal static bool IsColumnNull(object row, object column) {
                return ((DataRow)row).IsNull((DataColumn)column);
            }

            /// <summary>
            /// Each getter casts the table to DiagnosticsDataTable and returns one of its columns,
            /// for use with the value helpers above.
            /// </summary>
            internal static object GetStatusColumn(object table) { return ((DiagnosticsDataTable)table).StatusColumn; }
            internal static object GetPriorityColumn(object table) { return ((DiagnosticsDataTable)table).PriorityColumn; }
            internal static object GetSpnColumn(object table) { return ((DiagnosticsDataTable)table).SpnColumn; }
            internal static object GetFmiColumn(object table) { return ((DiagnosticsDataTable)table).FmiColumn; }
            internal static object GetOccurrenceColumn(object table) { return ((DiagnosticsDataTable)table).OccurrenceColumn; }
            internal static object GetTimestampColumn(object table) { return ((DiagnosticsDataTable)table).TimestampColumn; }
            internal static object GetMileageColumn(object table) { return ((DiagnosticsDataTable)table).MileageColumn; }
            internal static object GetFreezeFrame1Column(object table) { return ((DiagnosticsDataTable)table).FreezeFrame1Column; }
            internal static object GetFreezeFrame2Column(object table) { return ((DiagnosticsDataTable)table).FreezeFrame2Column; }
            internal static object GetFreezeFrame3Column(object table) { return ((DiagnosticsDataTable)table).FreezeFrame3Column; }
            internal static object GetFreezeFrame4Column(object table) { return ((DiagnosticsDataTable)table).FreezeFrame4Column; }
            internal static object GetFreezeFrame5Column(object table) { return ((DiagnosticsDataTable)table).FreezeFrame5Column; }
        }

        public class DiagnosticsRowChangeEvent : EventArgs {
        }

        public partial class InformationWriteDataTable {
            /// <summary>
            /// These three fields are filled by InitializeVariables, not InitVars, and stay null
            /// until it runs.
            /// </summary>
            private DataColumn descriptionColumn;
            private DataColumn old_ValueColumn;
            private DataColumn new_ValueColumn;

            public InformationWriteDataTable() {
                this.TableName = "InformationWrite";
                // The column names contain spaces. The fields and properties use underscores, but
                // lookups must use the spaced names.
                AddStringColumns(this, "Description", "Old Value", "New Value");
                this.InitializeVariables();
            }

            internal void InitializeVariables() {
                this.descriptionColumn = this.Columns["Description"];
                this.old_ValueColumn = this.Columns["Old Value"];
                this.new_ValueColumn = this.Columns["New Value"];
            }

            public DataColumn DescriptionColumn { get { return this.descriptionColumn; } }
            public DataColumn Old_ValueColumn { get { return this.old_ValueColumn; } }
            public DataColumn New_ValueColumn { get { return this.new_ValueColumn; } }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new InformationWriteRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(InformationWriteRow);
            }
        }

        public partial class ParameterReadDataTable {
            public ParameterReadDataTable() {
                this.TableName = "ParameterRead";
                this.CreateColumns();
            }
        }

        /// <summary>
        /// Only the base constructor is declared, so values are reached by column name or index.
        /// </summary>
        public class ParameterReadRow : DataRow {
            internal ParameterReadRow(DataRowBuilder rb) : base(rb) {
            }
        }

        public class ParameterReadRowChangeEvent : EventArgs {
        }

        public partial class SoftwareDownloadDataTable {
            private DataColumn fileColumn;

            /// <summary>
            /// With a single column, each value of a SoftwareDownload history line becomes its own
            /// row. ActionItem also uses this table for any action that has no table of its own.
            /// </summary>
            public SoftwareDownloadDataTable() {
                this.TableName = "SoftwareDownload";
                AddStringColumns(this, "File");
                this.InitVars();
            }

            internal void InitVars() {
                this.fileColumn = this.Columns["File"];
            }

            public DataColumn FileColumn { get { return this.fileColumn; } }

            public SoftwareDownloadRow AddSoftwareDownloadRow(string File) {
                return (SoftwareDownloadRow)AddValues(this, File);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new SoftwareDownloadRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(SoftwareDownloadRow);
            }
        }

        /// <summary>
        /// This table has no column fields, and its InitVars is empty. Values are read by name or
        /// index, in the order Name, Old Value, Type, New Value.
        /// </summary>
        public class ParameterWriteDataTable : TypedTableBase<ParameterWriteRow> {
            public ParameterWriteDataTable() {
                this.TableName = "ParameterWrite";
                AddStringColumns(this, "Name", "Old Value", "Type", "New Value");
            }

            internal void InitVars() {
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new ParameterWriteRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(ParameterWriteRow);
            }
        }

        public class ParameterWriteRow : DataRow {
            internal ParameterWriteRow(DataRowBuilder rb) : base(rb) {
            }
        }

        /// <summary>
        /// The five columns run ECUSN, SSPLCSVN, EcuInstallationDate, ODO, VIN, so a line with five
        /// values gives one row. TypedTableBase lets callers enumerate the rows as
        /// InformationReadRow.
        /// </summary>
        public class InformationReadDataTable : TypedTableBase<InformationReadRow> {
            public InformationReadDataTable() {
                this.TableName = "InformationRead";
                AddStringColumns(this, "ECUSN", "SSPLCSVN", "EcuInstallationDate", "ODO", "VIN");
            }

            internal void InitVars() {
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new InformationReadRow(builder);
            }

            protected override Type GetRowType() {
                return typeof(InformationReadRow);
            }
        }

        public class InformationReadRow : DataRow {
            internal InformationReadRow(DataRowBuilder rb) : base(rb) {
            }
        }
    }
}
