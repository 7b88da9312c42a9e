/*
 * Holds a software download action whose values arrive as one flat string array and shows them as
 * a typed table that is built on first access. CreateData cuts the array into chunks as wide as
 * the table's column count. AddRow appends to that same cached table, so rows added later sit next
 * to the rows built from the constructor data.
 */
using System;
using System.Linq;

namespace Vallario.ServiceTool.Plugin.CBCU.History
{
    public class SoftwareDownloadActionItem : ActionItem
    {
        private string[] downloadValues;
        private HistoryDataSet.SoftwareDownloadDataTable softwareDownloadData;

        public SoftwareDownloadActionItem(Action action, string user, DateTime timestamp, string vin, string hsn, string ecuInstallationDate,
            string odo, string swv, params string[] data
            )
            : base(action, user, timestamp, vin, hsn, ecuInstallationDate, odo, swv)
        {
            // Kept as given and parsed only when SoftwareDownloadData is first read; a null array
            // would throw there.
            downloadValues = data;
        }

        public HistoryDataSet.SoftwareDownloadDataTable SoftwareDownloadData
        {
            get
            {
                if (softwareDownloadData == null)
                {
                    softwareDownloadData = CreateData();
                }
                return softwareDownloadData;
            }
        }

        private HistoryDataSet.SoftwareDownloadDataTable CreateData()
        {
            var table = new HistoryDataSet.SoftwareDownloadDataTable();
            // Each step jumps one row width, and a trailing chunk shorter than a row is dropped.
            // For example, with three columns and seven values, rows start at indices 0 and 3 and
            // the seventh value is ignored.
            for (int i = 0; i < downloadValues.Length; i += table.Columns.Count)
            {
                if (i + table.Columns.Count > downloadValues.Length)
                {
                    break;
                }
                table.AddSoftwareDownloadRow(downloadValues[i]);
            }

            return table;
        }

        public override System.Data.DataTable Data
        {
            get
            {
                return SoftwareDownloadData;
            }
        }

        public override void AddRow(params string[] data)
        {
            // Requires exactly one value per column, yet only the first value is stored, the same
            // value CreateData keeps from each chunk.
            if (data.Length != SoftwareDownloadData.Columns.Count)
            {
                throw new ApplicationException("Wrong Datasize: " + SoftwareDownloadData.Columns.Count + " = ");
            }

            SoftwareDownloadData.AddSoftwareDownloadRow(data[0]);
        }
    }
}
