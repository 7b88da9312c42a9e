using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using Vallario.ZR32AFacade;

namespace Vallario.ServiceTool.Plugin.DMUX3.History
{
    /// <summary>
    /// One recorded action of a history file: who did what when on which unit (its serial number
    /// and the PLC, ECU and flash software numbers and versions), and the action's values as the
    /// rows of its table. Save gives one line of the file; Load reads such a line back.
    /// </summary>
    public abstract class ActionItem
    {
        protected ActionItem(Action action, string user, DateTime timestamp, string dmux3SerialNumber, string plcSoftwareNr, string plcSoftwareVersionNr, string ecuSoftwareNr, string ecuSoftwareVersionNr, string fldSoftwareNr, string fldSoftwareVersionNr)
        {
            Action = action;
            User = user;
            Timestamp = timestamp;
            DMUX3SerialNumber = dmux3SerialNumber;
            PlcSoftwareNr = plcSoftwareNr;
            PlcSoftwareVersionNr = plcSoftwareVersionNr;
            EcuSoftwareNr = ecuSoftwareNr;
            EcuSoftwareVersionNr = ecuSoftwareVersionNr;
            FldSoftwareNr = fldSoftwareNr;
            FldSoftwareVersionNr = fldSoftwareVersionNr;
        }

        public Action Action { get; private set; }
        public string User { get; private set; }
        /// <summary>The time of the action (UTC).</summary>
        public DateTime Timestamp { get; private set; }
        /// <summary>The time of the action as the history list shows it (local time).</summary>
        public DateTime LocalTimestamp { get { return Timestamp.ToLocalTime(); } }
        public string DMUX3SerialNumber { get; private set; }
        public string PlcSoftwareNr { get; private set; }
        public string PlcSoftwareVersionNr { get; private set; }
        public string EcuSoftwareNr { get; private set; }
        public string EcuSoftwareVersionNr { get; private set; }
        public string FldSoftwareNr { get; private set; }
        public string FldSoftwareVersionNr { get; private set; }

        public abstract DataTable Data { get; }

        public abstract void AddRow(params string[] data);

        public static ActionItem Create(Action action, string user, DateTime timestamp, string dmux3SerialNumber, string plcSoftwareNr, string plcSoftwareVersionNr, string ecuSoftwareNr, string ecuSoftwareVersionNr, string fldSoftwareNr, string fldSoftwareVersionNr, string[] data)
        {
            if (action == Action.SoftwareDownload)
                return new SoftwareDownloadActionItem(action, user, timestamp, dmux3SerialNumber, plcSoftwareNr, plcSoftwareVersionNr, ecuSoftwareNr, ecuSoftwareVersionNr, fldSoftwareNr, fldSoftwareVersionNr, data);
            return new InformationReadActionItem(action, user, timestamp, dmux3SerialNumber, plcSoftwareNr, plcSoftwareVersionNr, ecuSoftwareNr, ecuSoftwareVersionNr, fldSoftwareNr, fldSoftwareVersionNr, data);
        }

        public static ActionItem Load(string line, DMUX3 theDMUX3)
        {
            List<string> fields = HistoryLine.Split(line, HistoryItem.CsvSeparator, HistoryItem.CsvEscape);
            return Create((Action)Enum.Parse(typeof(Action), fields[0]), fields[1], DateTime.Parse(fields[2], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind),
                fields[3], fields[4], fields[5], fields[6], fields[7], fields[8], fields[9], fields.GetRange(10, fields.Count - 10).ToArray());
        }

        /// <summary>Stamps the action with the unit it was done on.</summary>
        public void AddDMUX3Info(EcuInfoCallResult ecuInfo)
        {
            DMUX3SerialNumber = ecuInfo.ECUSN;
            PlcSoftwareNr = ecuInfo.SspLcsNumber;
            PlcSoftwareVersionNr = ecuInfo.SspLcsVersionNumber;
            EcuSoftwareNr = ecuInfo.SSECUSN;
            EcuSoftwareVersionNr = ecuInfo.SSECUSVN;
            FldSoftwareNr = ecuInfo.FlashSerialNumber;
            FldSoftwareVersionNr = ecuInfo.FlashVersionNumber;
        }

        /// <summary>The properties, then the table's values row by row, escaped and separated.</summary>
        public string Save()
        {
            List<string> fields = new List<string> { Action.ToString(), User, Timestamp.ToString("o", CultureInfo.InvariantCulture), DMUX3SerialNumber, PlcSoftwareNr, PlcSoftwareVersionNr, EcuSoftwareNr, EcuSoftwareVersionNr, FldSoftwareNr, FldSoftwareVersionNr };
            foreach (DataRow row in Data.Rows)
            {
                foreach (object value in row.ItemArray)
                    fields.Add(value.ToString());
            }

            return HistoryLine.Join(fields, HistoryItem.CsvSeparator, HistoryItem.CsvEscape);
        }

    }
}
