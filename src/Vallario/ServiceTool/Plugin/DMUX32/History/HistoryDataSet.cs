/*
 * Declares typed DataSet tables for history actions, each built from string columns.
 * DiagnosticsDataTable adds twelve columns in the fixed order of ColumnNames and caches them in
 * that same order, so the static accessors of DiagnosticsRow can fetch each column by position. It
 * also adds rows from values given by position. SoftwareDownloadDataTable has a single file
 * column. Both tables override the row factory so that NewRow returns their own row type, which
 * their add methods cast to.
 */
using System;
using System.Data;

namespace Vallario.ServiceTool.Plugin.DMUX32.History
{
    /// <summary>The tables of the history actions: their columns, rows and row events.</summary>
    public partial class HistoryDataSet : DataSet
    {
        public delegate void DiagnosticsRowChangeEventHandler(object sender, DiagnosticsRowChangeEvent e);

        /// <summary>
        /// Carries no data of its own, so a handler gets nothing beyond the sender.
        /// </summary>
        public class DiagnosticsRowChangeEvent : EventArgs
        {
        }

        /// <summary>A DTC per row: status, priority, SPN, FMI, occurrence, timestamp, mileage and five freeze frames.</summary>
        public partial class DiagnosticsDataTable
        {
            /// <summary>
            /// This order fixes the column positions, with Status at index 0 through FreezeFrame5
            /// at 11; the positional accessors and the value order in AddDiagnosticsRow both rely
            /// on it, so reordering the names shifts every one of them.
            /// </summary>
            private static readonly string[] ColumnNames = { "Status", "Priority", "Spn", "Fmi", "Occurrence", "Timestamp", "Mileage", "FreezeFrame1", "FreezeFrame2", "FreezeFrame3", "FreezeFrame4", "FreezeFrame5" };

            /// <summary>
            /// Holds the columns in ColumnNames order and is filled by BindColumns; it stays null
            /// until then, so the indexer cannot be used earlier.
            /// </summary>
            private DataColumn[] columns;

            public DiagnosticsDataTable()
            {
                foreach (string name in ColumnNames)
                {
                    Columns.Add(name, typeof(string));
                }

                // Must run after the columns are added, because BindColumns looks each column up
                // by name.
                BindColumns();
            }

            /// <summary>
            /// Looks up every column by name again, so it must be rerun if the table's columns are
            /// replaced; a name with no column leaves a null slot in the cache.
            /// </summary>
            internal void BindColumns()
            {
                columns = Array.ConvertAll(ColumnNames, name => Columns[name]);
            }

            /// <summary>
            /// Gives positional access to the cached columns; an index outside 0 to 11 throws
            /// IndexOutOfRangeException.
            /// </summary>
            internal DataColumn this[int column]
            {
                get { return columns[column]; }
            }

            public DiagnosticsRow AddDiagnosticsRow(string status, string priority, string spn, string fmi, string occurrence, string timestamp, string mileage, string freezeFrame1, string freezeFrame2, string freezeFrame3, string freezeFrame4, string freezeFrame5)
            {
                DiagnosticsRow row = (DiagnosticsRow)NewRow();
                // ItemArray is assigned by position, so the argument order must match ColumnNames;
                // for example, the seventh argument, mileage, lands in column 6.
                row.ItemArray = new object[] { status, priority, spn, fmi, occurrence, timestamp, mileage, freezeFrame1, freezeFrame2, freezeFrame3, freezeFrame4, freezeFrame5 };
                Rows.Add(row);
                return row;
            }

            /// <summary>
            /// NewRow calls this with a DataRowBuilder, and returning the typed row here is what
            /// makes the cast in AddDiagnosticsRow valid.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new DiagnosticsRow(builder);
            }

            protected override Type GetRowType()
            {
                return typeof(DiagnosticsRow);
            }
        }

        public partial class DiagnosticsRow
        {
            /// <summary>
            /// These helpers are untyped and cast their arguments, so a non-DataRow argument throws
            /// InvalidCastException, and a column from another table makes the DataRow indexer
            /// throw ArgumentException.
            /// </summary>
            internal static object GetDataRowValue(object row, object column) { return ((DataRow)row)[(DataColumn)column]; }
            internal static void SetColumnValue(object row, object column, object value) { ((DataRow)row)[(DataColumn)column] = value; }
            internal static bool IsColumnNull(object row, object column) { return ((DataRow)row).IsNull((DataColumn)column); }
            /// <summary>
            /// Each getter asks the table indexer for one fixed position, from 0 for Status up to
            /// 11 for FreezeFrame5, matching ColumnNames.
            /// </summary>
            internal static object GetStatusColumn(object table) { return ((DiagnosticsDataTable)table)[0]; }
            internal static object GetPriorityColumn(object table) { return ((DiagnosticsDataTable)table)[1]; }
            internal static object GetSpnColumn(object table) { return ((DiagnosticsDataTable)table)[2]; }
            internal static object GetFmiColumn(object table) { return ((DiagnosticsDataTable)table)[3]; }
            internal static object GetOccurrenceColumn(object table) { return ((DiagnosticsDataTable)table)[4]; }
            internal static object GetTimestampColumn(object table) { return ((DiagnosticsDataTable)table)[5]; }
            internal static object GetMileageColumn(object table) { return ((DiagnosticsDataTable)table)[6]; }
            internal static object GetFreezeFrame1Column(object table) { return ((DiagnosticsDataTable)table)[7]; }
            internal static object GetFreezeFrame2Column(object table) { return ((DiagnosticsDataTable)table)[8]; }
            internal static object GetFreezeFrame3Column(object table) { return ((DiagnosticsDataTable)table)[9]; }
            internal static object GetFreezeFrame4Column(object table) { return ((DiagnosticsDataTable)table)[10]; }
            internal static object GetFreezeFrame5Column(object table) { return ((DiagnosticsDataTable)table)[11]; }
        }

        /// <summary>The package file of a software download.</summary>
        public partial class SoftwareDownloadDataTable
        {
            public SoftwareDownloadDataTable()
            {
                // Columns.Add returns the column it creates, which is kept here so callers can
                // reach it without a lookup by name.
                FileColumn = Columns.Add("File", typeof(string));
            }

            public DataColumn FileColumn { get; private set; }

            public SoftwareDownloadRow AddSoftwareDownloadRow(string file)
            {
                // NewRow goes through NewRowFromBuilder, so this cast holds, and File is set while
                // the row is still detached, before Rows.Add attaches it.
                SoftwareDownloadRow row = (SoftwareDownloadRow)NewRow();
                row.File = file;
                Rows.Add(row);
                return row;
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new SoftwareDownloadRow(builder);
            }

            protected override Type GetRowType()
            {
                return typeof(SoftwareDownloadRow);
            }
        }
    }
}
