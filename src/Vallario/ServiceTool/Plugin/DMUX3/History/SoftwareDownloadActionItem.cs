/*
 * Keeps one software-download history entry: the constructor stores a flat array of strings, and
 * the first read of SoftwareDownloadData (directly or through Data) turns that array into a typed
 * table, one row per column-count-sized chunk. The table is built once and cached, so later AddRow
 * calls append to that same table.
 */
#region Using Directives

using System;
using System.Data;

#endregion

namespace Vallario.ServiceTool.Plugin.DMUX3.History {
    public class SoftwareDownloadActionItem : ActionItem {
        private string[] _data;
        private HistoryDataSet.SoftwareDownloadDataTable _softwareDownloadData;

        public SoftwareDownloadActionItem(Action action, string user, DateTime timestamp, string dmux3SerialNumber, string plcSoftwareNr, string plcSoftwareVersionNr, string ecuSoftwareNr, string ecuSoftwareVersionNr, string fldSoftwareNr, string fldSoftwareVersionNr, params string[] data)
            : base(action, user, timestamp, dmux3SerialNumber, plcSoftwareNr, plcSoftwareVersionNr, ecuSoftwareNr, ecuSoftwareVersionNr, fldSoftwareNr, fldSoftwareVersionNr) {
            this._data = data;
        }

        public HistoryDataSet.SoftwareDownloadDataTable SoftwareDownloadData {
            get {
                // Built lazily, so _data is only split into rows the first time either property is
                // read.
                if (null == _softwareDownloadData) {
                    _softwareDownloadData = new HistoryDataSet.SoftwareDownloadDataTable();
                    int i = 0;
                    // Only whole chunks become rows; if the table had 2 columns and _data held 5
                    // strings, rows come from indexes 0 and 2 and the last string is dropped.
                    while (i + _softwareDownloadData.Columns.Count <= _data.Length) {
                        // Only the first string of each chunk is passed to the row.
                        _softwareDownloadData.AddSoftwareDownloadRow(_data[i]);
                        i += _softwareDownloadData.Columns.Count;
                    }
                }
                return _softwareDownloadData;
            }
            // Any assignment through this setter throws.
            private set { throw new FieldAccessException(); }
        }

        public override DataTable Data {
            get { return SoftwareDownloadData; }
        }

        public override void AddRow(params string[] data) {
            int columnCount = this.SoftwareDownloadData.Columns.Count;
            // Requires exactly one value per column; as when splitting _data, only the first value
            // is stored.
            if (data.Length == columnCount) {
                this.SoftwareDownloadData.AddSoftwareDownloadRow(data[0]);
            } else
                throw new ApplicationException("Max one row per SystemBackupActionItem" + columnCount);
        }
    }
}
