/*
 * Checks the DMUX3 HistoryStore. Each action is started, given rows and ended with the unit's
 * identification, and the store writes it to a per-unit file in a temporary folder. ParseFileName
 * and HistoryItem.Load then read that file back. The test never creates the folder itself, so
 * cleanup first checks that the folder exists.
 */
using System;
using System.IO;
using System.Linq;
using HistoryRecords;
using Vallario.ServiceTool.Interface;
using Vallario.ServiceTool.Plugin.DMUX3.History;
using Vallario.ZR32AFacade;
using Xunit;
using Action = Vallario.ServiceTool.Plugin.DMUX3.History.Action;

namespace Tests.DMUX3
{
    public class DMUX3HistoryTests
    {
        /// <summary>
        /// Both actions pass the same identification, so both belong to one unit and one file.
        /// </summary>
        private static EcuInfoCallResult Unit()
        {
            return new EcuInfoCallResult
            {
                ECUSN = "HSN-042", FlashSerialNumber = "FLASH-SN-001010203", FlashVersionNumber = "10111213 141516",
                SSECUSN = "SSECU-SN-002040506", SSECUSVN = "1718191A 1B1C1D", SspLcsNumber = "SSPLC-SN-003070809", SspLcsVersionNumber = "1E1F2021 222324"
            };
        }

        // An information read and a download on one unit go into that unit's file (named by
        // plug-in and serial number) and load back with the unit's numbers, their rows and the
        // file's time; a value holding the separator and the escape survives.
        [Fact]
        public void RecordedActionsAreSavedAndLoadedBack()
        {
            string folder = Path.Combine(Path.GetTempPath(), "Dmux3History" + Guid.NewGuid().ToString("N"));
            HostUser user = new HostUser("tech", "T", "Ech");
            // The value holds the CSV separator and escape, so a break in the quoting would split
            // or alter it on load.
            string oddValue = "A" + HistoryItem.CsvSeparator + HistoryItem.CsvEscape + "B";
            try
            {
                HistoryStore store = new HistoryStore(folder, null);
                store.StartAction("DMUX3", Action.InformationRead, user);
                store.AddActionRow("Serial number", "HSN-042");
                store.AddActionRow("Flash", oddValue);
                // EndAction receives the unit whose serial chooses the file. With the same serial
                // twice, GetFiles must find exactly one file.
                store.EndAction(Unit());
                store.StartAction("DMUX3", Action.SoftwareDownload, user);
                store.AddActionRow("/packages/dmux3-2.1");
                store.EndAction(Unit());

                string file = Directory.GetFiles(folder).Single();
                string plugin, vin, hsn;
                HistoryStore.ParseFileName(file, out plugin, out vin, out hsn);
                // No VIN is given, so the VIN part of the name is empty.
                Assert.Equal(new[] { "DMUX3", "", "HSN-042" }, new[] { plugin, vin, hsn });

                HistoryItem item = HistoryItem.Load(file, null);
                // LastModifiedTime equals the file's UTC last-write time, not the time of either
                // action.
                Assert.Equal(File.GetLastWriteTimeUtc(file), item.LastModifiedTime);
                Assert.Equal(new[] { Action.InformationRead, Action.SoftwareDownload }, item.Actions.Select(a => a.Action).ToArray());
                ActionItem read = item.Actions[0];
                Assert.Equal("tech", read.User);
                Assert.Equal(DateTimeKind.Utc, read.Timestamp.Kind);
                // The action's fields come from the unit: DMUX3SerialNumber from ECUSN,
                // PlcSoftwareNr from SspLcsNumber and EcuSoftwareVersionNr from SSECUSVN.
                Assert.Equal(new[] { "HSN-042", "SSPLC-SN-003070809", "1718191A 1B1C1D" }, new[] { read.DMUX3SerialNumber, read.PlcSoftwareNr, read.EcuSoftwareVersionNr });
                // A two-part row loads as label and value, with the odd value intact.
                Assert.Equal(new object[] { "Flash", oddValue }, read.Data.Rows[1].ItemArray);
                // A row added with a single value keeps it in the first column.
                Assert.Equal("/packages/dmux3-2.1", item.Actions[1].Data.Rows[0][0]);
            }
            finally
            {
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
            }
        }
    }
}
