using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using Vallario.ZR32AFacade;

namespace Vallario.ServiceTool.Plugin.CBCU.History
{
    /// <summary>
    /// One recorded action of a history file: who did what when on which unit, and the action's
    /// values, shown as the rows of the action's table. Save gives one line of the file: the
    /// properties, then the values of the table row by row; Load reads such a line back.
    /// </summary>
    public class ActionItem
    {
        private string[] values = new string[0];
        private DataTable table;

        public ActionItem(Action action, string user, DateTime timestamp, string vin, string hsn, string ecuInstallationDate, string odo, string swv)
        {
            Action = action;
            User = user;
            Timestamp = timestamp;
            VIN = vin;
            HSN = hsn;
            EcuInstallationDate = ecuInstallationDate;
            Odometer = odo;
            SoftwareVersion = swv;
        }

        public Action Action { get; private set; }

        public string User { get; private set; }

        /// <summary>The time of the action (UTC).</summary>
        public DateTime Timestamp { get; private set; }

        public string VIN { get; private set; }

        public string HSN { get; private set; }

        public string EcuInstallationDate { get; private set; }

        public string Odometer { get; private set; }

        public string SoftwareVersion { get; private set; }

        /// <summary>The action's values, one row per set of values (a table of the HistoryDataSet).</summary>
        public virtual DataTable Data
        {
            get
            {
                if (table == null)
                {
                    table = CreateTable(Action);
                    AddRow(values);
                }

                return table;
            }
        }

        /// <summary>
        /// The values shown as a grid. Not virtual: under Mono, which has no WPF, a class whose
        /// virtual members name a WPF type in their signature cannot be loaded.
        /// </summary>
        public UserControl DataControl
        {
            get { return new UserControl { Content = new DataGrid { ItemsSource = Data.DefaultView, IsReadOnly = true } }; }
        }

        public static ActionItem Create(Action action, string user, DateTime timestamp, string vin, string hsn, string ecuInstallationDate, string odo, string swv, CBCU plugin, string[] data)
        {
            if (action == Action.SoftwareDownload)
            {
                return new SoftwareDownloadActionItem(action, user, timestamp, vin, hsn, ecuInstallationDate, odo, swv, data);
            }

            return new ActionItem(action, user, timestamp, vin, hsn, ecuInstallationDate, odo, swv) { values = data };
        }

        public static ActionItem Load(string line, CBCU plugin)
        {
            List<string> fields = HistoryLine.Split(line, HistoryItem.CsvSeparator, HistoryItem.CsvEscape);
            return Create((Action)Enum.Parse(typeof(Action), fields[0]), fields[1], DateTime.Parse(fields[2], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind),
                fields[3], fields[4], fields[5], fields[6], fields[7], plugin, fields.GetRange(8, fields.Count - 8).ToArray());
        }

        public string Save()
        {
            List<string> fields = new List<string> { Action.ToString(), User, Timestamp.ToString("o", CultureInfo.InvariantCulture), VIN, HSN, EcuInstallationDate, Odometer, SoftwareVersion };
            foreach (DataRow row in Data.Rows)
            {
                foreach (object value in row.ItemArray)
                {
                    fields.Add(value.ToString());
                }
            }

            return HistoryLine.Join(fields, HistoryItem.CsvSeparator, HistoryItem.CsvEscape);
        }

        /// <summary>Adds the values as rows of the table; a call may carry several rows' values.</summary>
        public virtual void AddRow(params string[] data)
        {
            for (int i = 0; i + Data.Columns.Count <= data.Length; i += Data.Columns.Count)
            {
                Data.Rows.Add(data.Skip(i).Take(Data.Columns.Count).ToArray());
            }
        }

        /// <summary>Stamps the action with the unit it was done on.</summary>
        public void AddCBCUInfo(EcuInfoCallResult ecuInfo)
        {
            VIN = ecuInfo.VIN;
            HSN = ecuInfo.ECUSN;
            EcuInstallationDate = ecuInfo.EcuInstallationDate.ToString(StringDecoder.DecodeBase64Unicode("eQB5AHkAeQAtAE0ATQAtAGQAZAA="));
            Odometer = ecuInfo.ODO.ToString();
            SoftwareVersion = ecuInfo.SSPLCSVN;
        }

        public override string ToString()
        {
            return Timestamp.ToLocalTime() + " " + Localizer.Find(Action.ToString());
        }

        private static DataTable CreateTable(Action action)
        {
            switch (action)
            {
                case Action.DiagnosticsRead:
                case Action.DiagnosticsClear:
                    return new HistoryDataSet.DiagnosticsDataTable();
                case Action.ParametersRead:
                    return new HistoryDataSet.ParameterReadDataTable();
                case Action.ParametersWrite:
                    return new HistoryDataSet.ParameterWriteDataTable();
                case Action.InformationRead:
                    return new HistoryDataSet.InformationReadDataTable();
                case Action.InformationWrite:
                    return new HistoryDataSet.InformationWriteDataTable();
                default:
                    return new HistoryDataSet.SoftwareDownloadDataTable();
            }
        }

    }
}
