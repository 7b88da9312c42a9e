/*
 * Holds a software-download history action whose extra string values are turned lazily into a
 * one-column table. The constructor passes the common fields to ActionItem and keeps the rest as a
 * flat array. On the first read of SoftwareDownloadData, which Data also returns, that array is
 * cut into rows with as many values as the table has columns. AddRow appends one more row after
 * checking its width, and the table is created only once and shared by all later reads and
 * additions.
 */
using System;
using Vallario.ServiceTool.Plugin.DMUX32.History.HistoryDataSetTableAdapters;
using System.Data;
using Action = Vallario.ServiceTool.Plugin.DMUX3.History.Action;

namespace Vallario.ServiceTool.Plugin.DMUX32.History
{
    public class SoftwareDownloadActionItem : ActionItem
    {
        /// <summary>
        /// Holds the values in row order, one group per row; only ConvertData reads it.
        /// </summary>
        private string[] data;

        private HistoryDataSet.SoftwareDownloadDataTable softwareDownloadData;

        #region Construction

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SoftwareDownloadActionItem(Action action, string user, DateTime timestamp, string dmux32SerialNumber, string plcSoftwareNr, string plcSoftwareVersionNr, string ecuSoftwareNr, string ecuSoftwareVersionNr, string fldSoftwareNr, string fldSoftwareVersionNr, params string[] data)
            : base(action, user, timestamp, dmux32SerialNumber, plcSoftwareNr, plcSoftwareVersionNr, ecuSoftwareNr, ecuSoftwareVersionNr, fldSoftwareNr, fldSoftwareVersionNr)
        {
            // Stored as given; because the parameter uses params, a call with no extra values
            // yields an empty array and therefore an empty table.
            this.data = data;
        }

        #endregion Construction

        #region Public properties

        public HistoryDataSet.SoftwareDownloadDataTable SoftwareDownloadData
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                if (softwareDownloadData == null)
                {
                    softwareDownloadData = ConvertData();
                }
                return softwareDownloadData;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private set
            {
                throw new System.FieldAccessException();
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private HistoryDataSet.SoftwareDownloadDataTable ConvertData()
        {
            HistoryDataSet.SoftwareDownloadDataTable dataTable;
            dataTable = new HistoryDataSet.SoftwareDownloadDataTable();
            int index = 0;
            // Takes whole groups only, so a trailing group shorter than the column count is
            // skipped; with the single column, data of length 2 gives rows from index 0 and index
            // 1.
            while (index + dataTable.Columns.Count <= this.data.Length)
            {
                // Only the first value of each group is stored, since the table has just the file
                // column.
                dataTable.AddSoftwareDownloadRow(this.data[index]);
                index += dataTable.Columns.Count;
            }
            return dataTable;
        }

        #endregion Public properties

        #region Public methods

        public override System.Data.DataTable Data
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return SoftwareDownloadData;
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void AddRow(params string[] data)
        {
            int columns = SoftwareDownloadData.Columns.Count;
            // The width check uses the table's column count, which is one, so exactly one value is
            // accepted; passing two values throws ApplicationException.
            if (data.Length != columns)
            {
                throw new System.ApplicationException("Data needs to have " + columns + " values");
            }
            // Reading SoftwareDownloadData converts the constructor data first if that has not
            // happened yet, so the new row comes after those rows.
            SoftwareDownloadData.AddSoftwareDownloadRow(data[0]);
        }
        #endregion Public methods


    }
}
