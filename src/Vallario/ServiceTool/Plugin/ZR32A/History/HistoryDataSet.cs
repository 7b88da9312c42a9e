/*
 * Defines the typed tables that hold a recorded action's values as text columns. Each table's
 * constructor sets its name and adds its columns. The information table also makes NewRow produce
 * its own row type. The diagnostics table adds a row from thirteen strings given in column order.
 * The parameter table's static helpers each cast plain object arguments to the ADO.NET types and
 * perform one table, row, column or delegate operation.
 */
namespace Vallario.ServiceTool.Plugin.ZR32A.History
{
    using System;
    using System.Data;

    /// <summary>
    /// The tables that hold a recorded action's values: the ECU information (description, old and
    /// new value), the parameters (name, value, type) and the DTCs (13 values a row).
    /// </summary>
    public partial class HistoryDataSet
    {
        public delegate void ParameterReadRowChangeEventHandler(object sender, DataRowChangeEventArgs e);

        public partial class InformationWriteDataTable
        {
            /// <summary>
            /// Columns.Add with only a name makes a string column; the three properties keep the
            /// created columns so rows can be read by column object instead of by name.
            /// </summary>
            public InformationWriteDataTable()
            {
                TableName = "InformationWrite";
                DescriptionColumn = Columns.Add("Description");
                Old_ValueColumn = Columns.Add("Old_Value");
                New_ValueColumn = Columns.Add("New_Value");
            }

            public DataColumn DescriptionColumn { get; private set; }

            public DataColumn Old_ValueColumn { get; private set; }

            public DataColumn New_ValueColumn { get; private set; }

            /// <summary>
            /// NewRow builds rows through this override, so every row of this table is an
            /// InformationWriteRow; GetRowType has to name the same class.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new InformationWriteRow(builder);
            }

            protected override Type GetRowType()
            {
                return typeof(InformationWriteRow);
            }
        }

        public partial class ParameterReadDataTable
        {
            public ParameterReadDataTable()
            {
                TableName = "ParameterRead";
                CreateColumns();
            }

            /// <summary>
            /// Each helper below casts its object arguments to the expected table, collection, row
            /// or delegate type, so passing anything else throws InvalidCastException.
            /// </summary>
            internal static void InitVars(object table)
            {
                ((ParameterReadDataTable)table).InitializeColumns();
            }

            internal static object GetRows(object table)
            {
                return ((DataTable)table).Rows;
            }

            internal static object GetColumns(object table)
            {
                return ((DataTable)table).Columns;
            }

            internal static int GetCount(object rows)
            {
                return ((DataRowCollection)rows).Count;
            }

            internal static object GetRowAt(object rows, int index)
            {
                return ((DataRowCollection)rows)[index];
            }

            internal static void AddRow(object rows, object row)
            {
                ((DataRowCollection)rows).Add((DataRow)row);
            }

            internal static object CreateRow(object table)
            {
                return ((DataTable)table).NewRow();
            }

            /// <summary>
            /// Setting ItemArray replaces the row's values in column order; an array longer than
            /// the column count throws.
            /// </summary>
            internal static void SetItemArray(object row, object[] values)
            {
                ((DataRow)row).ItemArray = values;
            }

            /// <summary>
            /// Clone copies the schema (name, columns, constraints) but no rows.
            /// </summary>
            internal static object CloneTable(object table)
            {
                return ((DataTable)table).Clone();
            }

            internal static void AddColumn(object columns, object column)
            {
                ((DataColumnCollection)columns).Add((DataColumn)column);
            }

            /// <summary>
            /// Combine returns the other delegate when one is null, and null when both are.
            /// </summary>
            internal static object CombineDelegates(object first, object second)
            {
                return Delegate.Combine((Delegate)first, (Delegate)second);
            }

            internal static Type GetRuntimeType(RuntimeTypeHandle handle)
            {
                return Type.GetTypeFromHandle(handle);
            }
        }

        public class ParameterReadRow : DataRow
        {
            internal ParameterReadRow(DataRowBuilder builder)
                : base(builder)
            {
            }
        }

        public class DiagnosticsDataTable : DataTable
        {
            /// <summary>
            /// The order of these names is the column order, and AddDiagnosticsRow relies on it.
            /// </summary>
            private static readonly string[] ColumnNames =
            {
                "Status", "Priority", "SPN", "FMI", "Occurrence", "Timestamp", "Description",
                "AttachedDocument", "Mileage", "FreezeFrame1", "FreezeFrame2", "FreezeFrame3", "FreezeFrame4"
            };

            public DiagnosticsDataTable()
            {
                TableName = "Diagnostics";
                foreach (string name in ColumnNames)
                {
                    Columns.Add(name);
                }
            }

            /// <summary>
            /// Rows.Add places the values by position, so each argument lands in the column of the
            /// same index in ColumnNames; for example spn goes into the third column, SPN. Swapping
            /// two arguments silently swaps the stored values.
            /// </summary>
            public void AddDiagnosticsRow(string status, string priority, string spn, string fmi, string occurrence, string timestamp, string description, string attachedDocument, string mileage, string freezeFrame1, string freezeFrame2, string freezeFrame3, string freezeFrame4)
            {
                Rows.Add(status, priority, spn, fmi, occurrence, timestamp, description, attachedDocument, mileage, freezeFrame1, freezeFrame2, freezeFrame3, freezeFrame4);
            }
        }
    }
}
