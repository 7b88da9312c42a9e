/*
 * Holds one diagnostics action of the history as a flat string array, 13 values per DTC in the
 * order of ToHistoryRow, and builds three views of it on demand. Data turns the array into a
 * DiagnosticsDataTable, DiagnosticItems turns it into DiagnosticItem objects, and DataControl
 * shows those items; each view is built on first read and cached in its field. The translator
 * given to the constructor fills in the description and attached document of any row that recorded
 * none.
 */
namespace Vallario.ServiceTool.Plugin.ZR32A.History
{
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Windows.Controls;
    using global::System.Data;
    using global::Vallario.ServiceTool.Plugin.ZR32A.Diagnostics;
    using DiagnosticsTranslator = global::Vallario.ServiceTool.Plugin.CBCU.Diagnostics.DiagnosticsTranslator;
    using Action = global::Vallario.ServiceTool.Plugin.CBCU.History.Action;
    public class DiagnosticsActionItem : ActionItem
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private HistoryDataSet.DiagnosticsDataTable BuildDataTable()
        {
            HistoryDataSet.DiagnosticsDataTable table = new HistoryDataSet.DiagnosticsDataTable();
            int i = 0;
            // Only whole rows are read: with 13 columns and 27 values, rows start at 0 and 13,
            // then 26 + 13 > 27 stops the loop and the last value is ignored.
            while ((i + table.Columns.Count) <= this.rawData.Length)
            {
                table.AddDiagnosticsRow((string) this.rawData[i], (string) this.rawData[i + 1], (string) this.rawData[i + 2], (string) this.rawData[i + 3], (string) this.rawData[i + 4], (string) this.rawData[i + 5], (string) this.rawData[i + 6], (string) this.rawData[i + 7], (string) this.rawData[i + 8], (string) this.rawData[i + 9], (string) this.rawData[i + 10], (string) this.rawData[i + 11], (string) this.rawData[i + 12]);
                i += table.Columns.Count;
            }
            return table;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<DiagnosticItem> BuildDiagnosticItems(string[] values)
        {
            List<DiagnosticItem> list = new List<DiagnosticItem>();
            // This table is built only to read its column count, so the row width here matches the
            // one BuildDataTable uses.
            HistoryDataSet.DiagnosticsDataTable diagnosticsDataTable = new HistoryDataSet.DiagnosticsDataTable();
            int i = 0;
            while ((i + diagnosticsDataTable.Columns.Count) <= values.Length)
            {
                // Stored rows begin with status and priority, while the DiagnosticItem constructor
                // takes SPN and FMI first, hence the reordered indexes; values 8 to 12 are not
                // used by the items.
                list.Add(new DiagnosticItem(values[i + 2], values[i + 3], values[i], values[i + 1], values[i + 4], values[i + 5], values[i + 6], new AdditionalInfoItem(values[i + 7], values[i + 2], this.GetTranslator()), this.GetTranslator()));
                i += diagnosticsDataTable.Columns.Count;
            }
            return list;
        }

        static DiagnosticsActionItem()
        {
        }

        internal DiagnosticsActionItem(Action action, string user, global::System.DateTime timestamp, string vin, string hsn, string softwareVersion, string[] data, DiagnosticsTranslator translator)
            : base(action, user, timestamp, vin, hsn, softwareVersion)
        {
            this.rawData = data;
            this.SetTranslator(translator);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void AddRow(params string[] data)
        {
            // A row must have exactly one value per column; otherwise the exception message ends
            // with the expected count.
            if (data.Length != this.Data.Columns.Count)
            {
                throw new global::System.ApplicationException(StringDecoder.DecodeBase64Unicode("RABpAGEAZwBuAG8AcwB0AGkAYwBzACAAZABhAHQAYQAgAG0AdQBzAHQAIABjAG8AbgBzAGkAcwB0ACAAbwBmACAA") + this.Data.Columns.Count + "");
            }
            (this.Data as HistoryDataSet.DiagnosticsDataTable).AddDiagnosticsRow(data[0], data[1], data[2], data[3], data[4], data[5], data[6], data[7], data[8], data[9], data[10], data[11], data[12]);
        }

        public List<DiagnosticItem> DiagnosticItems
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (this.diagnosticItems == null)
                {
                    // The cast succeeds because rawData holds the string array passed to the
                    // constructor.
                    this.diagnosticItems = this.BuildDiagnosticItems((string[]) this.rawData);
                }
                return (this.diagnosticItems as List<DiagnosticItem>);
            }
        }

        public override DataTable Data
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (this.dataTable == null)
                {
                    this.dataTable = this.BuildDataTable();
                }
                return (this.dataTable as DataTable);
            }
        }

        public override UserControl DataControl
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (this.dataControl == null)
                {
                    this.dataControl = new DiagnosticsControl();
                }
                (this.dataControl as DiagnosticsControl).SetDiagnosticItems(this.DiagnosticItems);
                return (this.dataControl as UserControl);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private DiagnosticsTranslator GetTranslator()
        {
            return this.diagnosticsTranslator;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetTranslator(DiagnosticsTranslator translator)
        {
            this.diagnosticsTranslator = translator;
        }

        private object[] rawData;
        private DataTable dataTable;
        private List<DiagnosticItem> diagnosticItems;
        private UserControl dataControl;
        private DiagnosticsTranslator diagnosticsTranslator;
    }
}
