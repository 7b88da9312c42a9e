/*
 * Hand-written halves of the typed dataset's nested tables and rows. InformationReadDataTable gets
 * Description and Value string columns and keeps them as properties. SoftwareDownloadDataTable
 * gets one File column and a method to add a file row. The other tables and rows get only the
 * constructors, column set-up, event types and column lookups they refer to, and DiagnosticsRow
 * finds each column by name in the table it is given.
 */
using System.Data;

namespace Vallario.ServiceTool.Plugin.DMUX3.History
{
    /// <summary>
    /// The parts of the typed tables that the generated files lack: the columns of the two
    /// tables DMUX3 records, and what the compiler asks of the leftover tables.
    /// </summary>
    public partial class HistoryDataSet
    {
        /// <summary>
        /// Handler types for the row-change events of three tables; their event argument classes
        /// below carry no data.
        /// </summary>
        public delegate void InformationReadRowChangeEventHandler(object sender, InformationReadRowChangeEvent e);

        public delegate void ParameterReadRowChangeEventHandler(object sender, ParameterReadRowChangeEvent e);

        public delegate void DiagnosticsRowChangeEventHandler(object sender, DiagnosticsRowChangeEvent e);

        public partial class InformationReadDataTable
        {
            /// <summary>
            /// The columns are added before InitializeColumns, which looks them up by the same
            /// names; in the other order both properties would be null.
            /// </summary>
            public InformationReadDataTable()
            {
                Columns.Add("Description", typeof(string));
                Columns.Add("Value", typeof(string));
                InitializeColumns();
            }

            public DataColumn DescriptionColumn { get; private set; }

            public DataColumn ValueColumn { get; private set; }

            internal void InitializeColumns()
            {
                DescriptionColumn = Columns["Description"];
                ValueColumn = Columns["Value"];
            }
        }

        public partial class SoftwareDownloadDataTable
        {
            public SoftwareDownloadDataTable()
            {
                // Columns.Add returns the new column, so no separate lookup is needed.
                FileColumn = Columns.Add("File", typeof(string));
            }

            public DataColumn FileColumn { get; private set; }

            public void AddSoftwareDownloadRow(string file)
            {
                // A single value fills the first column, which is File, the only column this
                // constructor adds.
                Rows.Add(file);
            }
        }

        public partial class InformationWriteDataTable
        {
            private void InitVars()
            {
                // Looked up by name; a name the table lacks leaves its field null, because the
                // string indexer returns null.
                descriptionColumn = Columns["Description"];
                oldValueColumn = Columns["Old_Value"];
                newValueColumn = Columns["New_Value"];
            }
        }

        public partial class ParameterReadDataTable
        {
            public ParameterReadDataTable()
            {
                CreateColumns();
            }
        }

        public class ParameterReadRow : DataRow
        {
            /// <summary>
            /// The table supplies the DataRowBuilder when it creates a row.
            /// </summary>
            internal ParameterReadRow(DataRowBuilder rb) : base(rb)
            {
            }
        }

        public class ParameterReadRowChangeEvent : System.EventArgs
        {
        }

        public partial class DiagnosticsDataTable
        {
            internal void InitColumns()
            {
            }
        }

        public class DiagnosticsRowChangeEvent : System.EventArgs
        {
        }

        /// <summary>The row's columns are looked up by name in its table.</summary>
        public partial class DiagnosticsRow
        {
            private static object GetColumnValue(DataRow row, DataColumn column) { return row[column]; }
            private static void SetColumnValue(DataRow row, DataColumn column, object value) { row[column] = value; }
            private static bool IsColumnNull(DataRow row, DataColumn column) { return row.IsNull(column); }
            /// <summary>
            /// Each getter returns null when the table has no column of that name.
            /// </summary>
            private static DataColumn GetStatusColumn(DataTable table) { return table.Columns["Status"]; }
            private static DataColumn GetPriorityColumn(DataTable table) { return table.Columns["Priority"]; }
            private static DataColumn GetSpnColumn(DataTable table) { return table.Columns["Spn"]; }
            private static DataColumn GetFmiColumn(DataTable table) { return table.Columns["Fmi"]; }
            private static DataColumn GetOccurrenceColumn(DataTable table) { return table.Columns["Occurrence"]; }
            private static DataColumn GetTimestampColumn(DataTable table) { return table.Columns["Timestamp"]; }
            private static DataColumn GetMileageColumn(DataTable table) { return table.Columns["Mileage"]; }
            private static DataColumn GetFreezeFrame1Column(DataTable table) { return table.Columns["FreezeFrame1"]; }
            private static DataColumn GetFreezeFrame2Column(DataTable table) { return table.Columns["FreezeFrame2"]; }
            private static DataColumn GetFreezeFrame3Column(DataTable table) { return table.Columns["FreezeFrame3"]; }
            private static DataColumn GetFreezeFrame4Column(DataTable table) { return table.Columns["FreezeFrame4"]; }
            private static DataColumn GetFreezeFrame5Column(DataTable table) { return table.Columns["FreezeFrame5"]; }
        }
    }
}
