/*
 * Keeps the flat values read from a history line and turns them into a two-column table on first
 * use, pairing them as description and value.
 */
using System;
using System.Data;

namespace Vallario.ServiceTool.Plugin.DMUX3.History
{
    /// <summary>An information read: one row (description, value) per identification read.</summary>
    public class InformationReadActionItem : ActionItem
    {
        /// <summary>
        /// Flat values in the order description, value, description, value and so on.
        /// </summary>
        private string[] _data;
        private HistoryDataSet.InformationReadDataTable _informationReadData;

        public InformationReadActionItem(Action action, string user, DateTime timestamp, string dmux3SerialNumber, string plcSoftwareNr, string plcSoftwareVersionNr, string ecuSoftwareNr, string ecuSoftwareVersionNr, string fldSoftwareNr, string fldSoftwareVersionNr, params string[] data)
            : base(action, user, timestamp, dmux3SerialNumber, plcSoftwareNr, plcSoftwareVersionNr, ecuSoftwareNr, ecuSoftwareVersionNr, fldSoftwareNr, fldSoftwareVersionNr)
        {
            _data = data;
        }

        public override DataTable Data
        {
            get
            {
                if (_informationReadData == null)
                {
                    _informationReadData = new HistoryDataSet.InformationReadDataTable();
                    // Pairs the values two by two and drops an odd trailing value; for example,
                    // five values give two rows and the fifth is ignored.
                    for (int i = 0; i + 2 <= _data.Length; i += 2)
                        _informationReadData.Rows.Add(_data[i], _data[i + 1]);
                }
                return _informationReadData;
            }
        }

        public override void AddRow(params string[] data)
        {
            // Goes through Data so that the stored values are turned into rows first; only the
            // first two arguments are used.
            Data.Rows.Add(data[0], data[1]);
        }
    }
}
