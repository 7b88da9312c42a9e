/*
 * Loads a dBASE file through ODBC into in-memory lists of column names and records, then answers
 * column lookups over them. Load clears both lists, connects to the file's folder and selects
 * every row of the file by name. It records the column names from the reader and wraps each row's
 * values in a DbfDataRecord that also receives this object. FromFile creates an instance and calls
 * Load once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Odbc;

namespace Vallario.DMUX32Facade.DbfImport
{
    /// <summary>
    /// DbfDataクラスは、.NET FrameworkのOdbcを使用してdBASE(*.dbf)ファイルを操作する機能を提供します。
    /// </summary>
    public class DbfData
    {
        public IEnumerable<string> Columns
        {
            get
            {
                return this._Columns;
            }
        }

        public IEnumerable<DbfDataRecord> Records
        {
            get
            {
                return this._Records;
            }
        }

        public static DbfData FromFile(string filePath)
        {
            DbfData dbfData = new DbfData();
            dbfData.Load(filePath);
            return dbfData;
        }

        public void Load(string filePath)
        {
            // Clearing first means a second Load replaces the earlier columns and records instead
            // of appending to them.
            this.Clear();
            // The decoded text serves as a format string whose {0} receives the folder, so the
            // connection targets the directory and the file is named only in the query.
            string connectionFormat = StringDecoder.DecodeBase64Unicode("RAByAGkAdgBlAHIAPQB7AHsATQBpAGMAcgBvAHMAbwBmAHQAIABkAEIAYQBzAGUAIABEAHIAaQB2AGUAcgAgACgAKgAuAGQAYgBmACkAfQB9ADsAUwBvAHUAcgBjAGUAVAB5AHAAZQA9AEQAQgBGADsARABiAHEAPQB7ADAAfQA7AEUAeABjAGwAdQBzAGkAdgBlAD0ATgBvADsAIABDAG8AbABsAGEAdABlAD0ATQBhAGMAaABpAG4AZQA7AE4AVQBMAEwAPQBOAE8AOwBEAEUATABFAFQARQBEAD0ATgBPADsAQgBBAEMASwBHAFIATwBVAE4ARABGAEUAVABDAEgAPQBOAE8AOwA=");
            string folder = System.IO.Path.GetDirectoryName(filePath);
            string connectionString = string.Format(connectionFormat, folder);
            string fileName = System.IO.Path.GetFileName(filePath);
            string selectStr = string.Format(StringDecoder.DecodeBase64Unicode("UwBFAEwARQBDAFQAIAAqACAARgBSAE8ATQAgAHsAMAB9AA=="), fileName);

            OdbcConnection odbcConnection = new OdbcConnection(connectionString);
            using (odbcConnection)
            {
                odbcConnection.Open();
                OdbcCommand odbcCommand = new OdbcCommand(selectStr, odbcConnection);
                OdbcDataReader odbcDataReader = odbcCommand.ExecuteReader();

                for (int i = 0; i < odbcDataReader.FieldCount; i++)
                {
                    this._Columns.Add(odbcDataReader.GetName(i));
                }

                object[] values = new object[odbcDataReader.FieldCount];
                while (odbcDataReader.Read())
                {
                    // GetValues fills the reused buffer and returns how many fields it wrote, and
                    // Take keeps only that many for the record.
                    int count = odbcDataReader.GetValues(values);
                    this._Records.Add(new DbfDataRecord(this, values.Take(count)));
                }
            }
        }

        /// <summary>
        /// Compares names with case-sensitive ordinal equality and returns the first matching
        /// position, or -1 when nothing matches, as before any Load.
        /// </summary>
        public int GetColumnIndex(string columnName)
        {
            for (int index = 0; index < this.Columns.Count(); index++)
            {
                if (this.Columns.ElementAt(index) == columnName)
                {
                    return index;
                }
            }
            return -1;
        }

        private void Clear()
        {
            this._Columns.Clear();
            this._Records.Clear();
        }

        private List<string> _Columns = new List<string>();

        private List<DbfDataRecord> _Records = new List<DbfDataRecord>();
    }
}
