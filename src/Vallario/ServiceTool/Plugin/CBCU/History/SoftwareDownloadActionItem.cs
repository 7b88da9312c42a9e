using System;
using System.Linq;

namespace Vallario.ServiceTool.Plugin.CBCU.History
{
    public class SoftwareDownloadActionItem : ActionItem
    {
        private string[] pdsData;
        private HistoryDataSet.SoftwareDownloadDataTable softwareDownloadData;

        public SoftwareDownloadActionItem(Action action, string user, DateTime timestamp, string vin, string hsn, string ecuInstallationDate,
            string odo, string swv, params string[] data
            )
            : base(action, user, timestamp, vin, hsn, ecuInstallationDate, odo, swv)
        {
            pdsData = data;
        }

        public HistoryDataSet.SoftwareDownloadDataTable SoftwareDownloadData
        {
            get
            {
                if (softwareDownloadData == null)
                {
                    softwareDownloadData = initData();
                }
                return softwareDownloadData;
            }
        }

        private HistoryDataSet.SoftwareDownloadDataTable initData()
        {
            var res = new HistoryDataSet.SoftwareDownloadDataTable();
            for (int i = 0; i < pdsData.Length; i += res.Columns.Count)
            {
                if (i + res.Columns.Count > pdsData.Length)
                {
                    break;
                }
                res.AddSoftwareDownloadRow(pdsData[i]);
            }

            return res;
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
            if (data.Length != SoftwareDownloadData.Columns.Count)
            {
                throw new ApplicationException("Wrong Datasize: " + SoftwareDownloadData.Columns.Count + " = ");
            }

            SoftwareDownloadData.AddSoftwareDownloadRow(data[0]);
        }
    }
}
