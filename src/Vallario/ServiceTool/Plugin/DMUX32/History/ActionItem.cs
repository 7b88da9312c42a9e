using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using Action = Vallario.ServiceTool.Plugin.DMUX3.History.Action;

namespace Vallario.ServiceTool.Plugin.DMUX32.History
{
    /// <summary>
    /// One recorded action of a history file: who did what when on which unit (its seven
    /// identification values), and the action's values as the rows of its table. Save gives one
    /// line of the file: the properties, then the table's values row by row; Load reads it back.
    /// </summary>
    public abstract class ActionItem
    {
        protected ActionItem(Action action, string user, DateTime timestamp, string dmux32SerialNumber, string plcSoftwareNr, string plcSoftwareVersionNr, string ecuSoftwareNr, string ecuSoftwareVersionNr, string fldSoftwareNr, string fldSoftwareVersionNr)
        {
            Action = action;
            User = user;
            Timestamp = timestamp;
            Dmux32SerialNumber = dmux32SerialNumber;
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

        public string Dmux32SerialNumber { get; private set; }

        public string PlcSoftwareNr { get; private set; }

        public string PlcSoftwareVersionNr { get; private set; }

        public string EcuSoftwareNr { get; private set; }

        public string EcuSoftwareVersionNr { get; private set; }

        public string FldSoftwareNr { get; private set; }

        public string FldSoftwareVersionNr { get; private set; }

        public abstract DataTable Data { get; }

        public abstract void AddRow(params string[] data);

        /// <summary>
        /// The values shown as a list. Declared after the other virtual members: Mono, which has no
        /// WPF, resolves a base member's signature while it looks for an override declared before
        /// it, and cannot load a UserControl.
        /// </summary>
        public virtual UserControl DataControl
        {
            get { return new HistoryDataControl(Data); }
        }

        /// <summary>
        /// Reads a line that Save wrote. DMUX32 records no action other than a software download,
        /// so each line is read as one.
        /// </summary>
        public static ActionItem Load(string line, DMUX32 plugin)
        {
            List<string> fields = HistoryLine.Split(line, HistoryItem.CsvSeparator, HistoryItem.CsvEscape);
            return new SoftwareDownloadActionItem((Action)Enum.Parse(typeof(Action), fields[0]), fields[1], DateTime.Parse(fields[2], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind),
                fields[3], fields[4], fields[5], fields[6], fields[7], fields[8], fields[9], fields.Skip(10).ToArray());
        }

        public string Save()
        {
            List<string> fields = new List<string> { Action.ToString(), User, Timestamp.ToString("o", CultureInfo.InvariantCulture), Dmux32SerialNumber, PlcSoftwareNr, PlcSoftwareVersionNr, EcuSoftwareNr, EcuSoftwareVersionNr, FldSoftwareNr, FldSoftwareVersionNr };
            foreach (DataRow row in Data.Rows)
            {
                fields.AddRange(row.ItemArray.Select(value => value.ToString()));
            }

            return HistoryLine.Join(fields, HistoryItem.CsvSeparator, HistoryItem.CsvEscape);
        }

        public override string ToString()
        {
            return Timestamp.ToLocalTime() + " " + Localizer.Find(Action.ToString());
        }

    }
}
