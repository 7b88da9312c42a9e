/*
 * Records one action of a history file and turns it to and from one separated line. Load splits
 * the line, parses the first six fields into the action's properties and hands the rest to Create.
 * Create picks the action's table through CreateTable and regroups the flat values into rows of
 * that table's width; diagnostics actions go instead to a DiagnosticsActionItem built with the
 * device's translator. Save writes the same six properties and then every row's values in column
 * order, so a saved line loads back into the same rows.
 */
namespace Vallario.ServiceTool.Plugin.ZR32A.History
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Windows.Controls;
    using Vallario.ZR32AFacade;
    using Action = Vallario.ServiceTool.Plugin.CBCU.History.Action;

    /// <summary>
    /// One recorded action of a history file: who did what when on which unit, and the action's
    /// values as the rows of its table. Save gives one line of the file: the properties, then the
    /// values row by row; Load reads such a line back.
    /// </summary>
    public class ActionItem
    {
        /// <summary>
        /// Built on first use of Data and then kept, so the rows added by AddRow are the ones Save
        /// writes out.
        /// </summary>
        private DataTable table;

        protected ActionItem(Action action, string user, DateTime timestamp, string vin, string hsn, string softwareVersion)
        {
            Action = action;
            User = user;
            Timestamp = timestamp;
            VIN = vin;
            HSN = hsn;
            SoftwareVersion = softwareVersion;
        }

        public Action Action { get; private set; }

        public string User { get; private set; }

        /// <summary>The time of the action (UTC).</summary>
        public DateTime Timestamp { get; private set; }

        public string VIN { get; private set; }

        public string HSN { get; private set; }

        public string SoftwareVersion { get; private set; }

        /// <summary>
        /// The table's shape depends only on Action, which is fixed after construction, so the
        /// lazily built table never has to be replaced.
        /// </summary>
        public virtual DataTable Data
        {
            get
            {
                if (table == null)
                {
                    table = CreateTable(Action);
                }

                return table;
            }
        }

        public virtual UserControl DataControl
        {
            // A new view is created on every read, each over the same Data table.
            get { return new HistoryDataControl(Data); }
        }

        /// <summary>The action with its values (whole rows, one after the other).</summary>
        public static ActionItem Create(Action action, string user, DateTime timestamp, string vin, string hsn, string softwareVersion, EcuDevice device, string[] data)
        {
            if (action == Action.DiagnosticsRead || action == Action.DiagnosticsClear)
            {
                return CreateDiagnostics(action, user, timestamp, vin, hsn, softwareVersion, device, data);
            }

            ActionItem item = new ActionItem(action, user, timestamp, vin, hsn, softwareVersion);
            // Takes the values in whole rows: with 3 columns and 7 values, the rows get values 0-2
            // and 3-5, and the seventh value, which can't fill a row, is dropped.
            for (int i = 0; i + item.Data.Columns.Count <= data.Length; i += item.Data.Columns.Count)
            {
                item.AddRow(data.Skip(i).Take(item.Data.Columns.Count).ToArray());
            }

            return item;
        }

        // Apart from Create, so that other actions load without the diagnostics view and the device (WPF-bound).
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static ActionItem CreateDiagnostics(Action action, string user, DateTime timestamp, string vin, string hsn, string softwareVersion, EcuDevice device, string[] data)
        {
            return new DiagnosticsActionItem(action, user, timestamp, vin, hsn, softwareVersion, data, device == null ? null : device.GetDiagnosticsTranslator());
        }

        public static ActionItem Load(string line, EcuDevice device)
        {
            // Fields 0 to 5 are the properties in the order Save writes them; everything from
            // field 6 on is row data, possibly none.
            List<string> fields = HistoryLine.Split(line, HistoryItem.CsvSeparator, HistoryItem.CsvEscape);
            // The timestamp was written with the round-trip format, and RoundtripKind keeps its
            // UTC kind on reading.
            return Create((Action)Enum.Parse(typeof(Action), fields[0]), fields[1], DateTime.Parse(fields[2], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind),
                fields[3], fields[4], fields[5], device, fields.GetRange(6, fields.Count - 6).ToArray());
        }

        public string Save()
        {
            // The "o" format keeps the full precision and the kind of Timestamp, which Load relies
            // on to read it back unchanged.
            List<string> fields = new List<string> { Action.ToString(), User, Timestamp.ToString("o", CultureInfo.InvariantCulture), VIN, HSN, SoftwareVersion };
            foreach (DataRow row in Data.Rows)
            {
                fields.AddRange(row.ItemArray.Select(value => value.ToString()));
            }

            return HistoryLine.Join(fields, HistoryItem.CsvSeparator, HistoryItem.CsvEscape);
        }

        /// <summary>Adds one row of values.</summary>
        public virtual void AddRow(params string[] data)
        {
            // DataRowCollection.Add throws if there are more values than columns; with fewer
            // values, the remaining columns keep their defaults.
            Data.Rows.Add(data);
        }

        /// <summary>Stamps the action with the unit it was done on.</summary>
        public void AddZR32AInfo(EcuInfoCallResult ecuInfo)
        {
            // Replaces the unit identity given at creation with the values read from the connected
            // unit; the next Save writes these.
            VIN = ecuInfo.VIN;
            HSN = ecuInfo.ECUSN;
            SoftwareVersion = ecuInfo.SSPLCSVN;
        }

        public override string ToString()
        {
            // Shown in local time, while Timestamp itself stays UTC.
            return Timestamp.ToLocalTime() + " " + Localizer.Find(Action.ToString());
        }

        private static DataTable CreateTable(Action action)
        {
            switch (action)
            {
                case Action.ParametersRead:
                case Action.ParametersWrite:
                    return new HistoryDataSet.ParameterReadDataTable();
                case Action.DiagnosticsRead:
                case Action.DiagnosticsClear:
                    return new HistoryDataSet.DiagnosticsDataTable();
                case Action.InformationRead:
                case Action.InformationWrite:
                    return new HistoryDataSet.InformationWriteDataTable();
                default:
                    // Any other action gets a table named after it with a single File column, so
                    // each value of the line becomes its own row.
                    DataTable download = new DataTable(action.ToString());
                    download.Columns.Add("File");
                    return download;
            }
        }
    }
}
