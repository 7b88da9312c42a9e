using System;
using System.IO;
using System.Linq;
using Vallario.ServiceTool.Interface;
using Vallario.ServiceTool.Plugin.DMUX32.History;
using Vallario.ZR32AFacade;
using Xunit;
using HistoryAction = Vallario.ServiceTool.Plugin.DMUX3.History.Action;

namespace Tests.DMUX32
{
    public class DMUX32HistoryTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "Dmux32History" + Guid.NewGuid().ToString("N"));

        public DMUX32HistoryTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        // Two downloads on one unit go into its history file, the second added to the first; they
        // load back with the unit's identification and the package, a package name holding the
        // separator and the escape included.
        [Fact]
        public void RecordedDownloadsAreSavedAndLoadedBack()
        {
            EcuInfoCallResult unit = new EcuInfoCallResult { ECUSN = "SN1", SSPLCSN = "PLC-SN", SSPLCSVN = "PLC-V2", SSECUSN = "ECU-SN", SSECUSVN = "ECU-V", SSFLDSN = "FL-SN", SSFLDSVN = "FL-V" };
            HostUser user = new HostUser("jdoe", "John", "Doe");
            string oddPackage = "/packages/a" + HistoryItem.CsvSeparator + "b" + HistoryItem.CsvEscape + "c.pkg";
            HistoryRecorder recorder = new HistoryRecorder(folder, null);
            recorder.RecordSoftwareDownload("DMUX32", user, unit, oddPackage);
            recorder.RecordSoftwareDownload("DMUX32", user, unit, "/packages/second.pkg");

            HistoryItem item = HistoryItem.Load(Directory.GetFiles(folder).Single(), null);
            Assert.Equal(new[] { "DMUX32", "", "SN1" }, new[] { item.PluginName, item.VIN, item.HSN });
            Assert.Equal(2, item.Actions.Count);

            ActionItem first = item.Actions[0];
            Assert.Equal(HistoryAction.SoftwareDownload, first.Action);
            Assert.Equal("jdoe", first.User);
            Assert.Equal(DateTimeKind.Utc, first.Timestamp.Kind);
            Assert.Equal(new[] { "SN1", "PLC-SN", "PLC-V2", "ECU-SN", "ECU-V", "FL-SN", "FL-V" },
                new[] { first.Dmux32SerialNumber, first.PlcSoftwareNr, first.PlcSoftwareVersionNr, first.EcuSoftwareNr, first.EcuSoftwareVersionNr, first.FldSoftwareNr, first.FldSoftwareVersionNr });
            Assert.Equal(new object[] { oddPackage }, first.Data.Rows.Cast<System.Data.DataRow>().Single().ItemArray);
            Assert.Equal("/packages/second.pkg", item.Actions[1].Data.Rows[0]["File"]);
        }

        // A unit's item loaded from its file tells the file's time and, merged into a new item of
        // the same unit, hands over the actions it holds there.
        [Fact]
        public void LoadedItemTellsItsFileTimeAndMergesItsActions()
        {
            EcuInfoCallResult unit = new EcuInfoCallResult { ECUSN = "SN1" };
            new HistoryRecorder(folder, null).RecordSoftwareDownload("DMUX32", new HostUser("jdoe", "John", "Doe"), unit, "/packages/one.pkg");
            string file = Directory.GetFiles(folder).Single();

            HistoryItem loaded = HistoryItem.Load(file, null);
            Assert.Equal(File.GetLastWriteTimeUtc(file), loaded.LastModifiedTime);

            HistoryItem merged = new HistoryItem("DMUX32", "", "SN2", folder, null);
            merged.CopyHistoryItemData(loaded, folder);
            Assert.Equal("/packages/one.pkg", merged.Actions.Single().Data.Rows[0]["File"]);
        }
    }
}
