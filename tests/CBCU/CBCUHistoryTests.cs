/*
 * Exercises the CBCU history code on a temporary folder. HistoryManager records actions per unit
 * into CSV files named after the serial number, HistoryItem loads such a file back with its
 * actions and rows, and ReportGenerator renders one action as an HTML page. Each recording calls
 * StartAction, then AddActionRow, then RecordEcuInfo; the tests load the file right after that
 * last call, so it is on disk by then.
 */
using System;
using System.IO;
using System.Linq;
using CBCUHistoryRecording;
using Vallario.ServiceTool.Interface;
using Vallario.ServiceTool.Plugin;
using Vallario.ServiceTool.Plugin.CBCU.History;
using Vallario.ZR32AFacade;
using Xunit;
using HistoryAction = Vallario.ServiceTool.Plugin.CBCU.History.Action;

namespace Tests.CBCU
{
    public class CBCUHistoryTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets a GUID-named folder, which Dispose deletes with its files.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "CbcuHistory" + Guid.NewGuid().ToString("N"));
        private readonly HostUser user = new HostUser("jdoe", "John", "Doe");

        public CBCUHistoryTests()
        {
            Directory.CreateDirectory(folder);
            // The localizer is set before any history or report code runs.
            Localizer.Initialize(new HostLocalizer());
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private static EcuInfoCallResult Unit(string serialNumber)
        {
            // Only the serial number varies; the other fields fill the properties each recorded
            // action stores.
            return new EcuInfoCallResult { VIN = "WDB9634031L123456", ECUSN = serialNumber, SSPLCSVN = "PLC 2.1", EcuInstallationDate = new DateTime(2020, 1, 2), ODO = 1200 };
        }

        private static void Record(HistoryManager manager, HistoryAction action, string serialNumber, params string[] values)
        {
            // One call records one action: it opens the action for the user, adds the values, then
            // gives the unit's information.
            manager.StartAction("CBCU", action, new HostUser("jdoe", "John", "Doe"));
            manager.AddActionRow(values);
            manager.RecordEcuInfo(Unit(serialNumber));
        }

        // Two actions recorded on one unit go into its history file and load back with their
        // properties and values; an information write of two changes gives two rows, and a value
        // holding the separator and the escape survives.
        [Fact]
        public void RecordedActionsAreSavedAndLoadedBack()
        {
            HistoryManager manager = new HistoryManager(folder, null);
            // The value holds both the CSV separator and the escape character, so its quoting must
            // survive a save and load.
            string oddValue = "A" + HistoryItem.CsvSeparator + HistoryItem.CsvEscape + "B";
            // Six values for an information write become two rows of three columns, as the Rows
            // count and ItemArray checks show.
            Record(manager, HistoryAction.InformationWrite, "SN1", "3", "1000", "1200", "4", oddValue, "WDB9634031L123456");
            Record(manager, HistoryAction.SoftwareDownload, "SN1", "/packages/cbcu.zip");

            // Both actions belong to SN1, so exactly one file exists.
            HistoryItem item = HistoryItem.Load(Directory.GetFiles(folder).Single(), null);
            Assert.Equal("CBCU", item.PluginName);
            Assert.Equal("SN1", item.HSN);
            Assert.Equal("WDB9634031L123456", item.VIN);
            Assert.Equal(2, item.Actions.Count);

            ActionItem write = item.Actions[0];
            Assert.Equal(HistoryAction.InformationWrite, write.Action);
            Assert.Equal("jdoe", write.User);
            // Timestamps load back as UTC.
            Assert.Equal(DateTimeKind.Utc, write.Timestamp.Kind);
            // The action keeps the serial number, odometer and software version given by
            // RecordEcuInfo.
            Assert.Equal(new[] { "SN1", "1200", "PLC 2.1" }, new[] { write.HSN, write.Odometer, write.SoftwareVersion });
            Assert.Equal(2, write.Data.Rows.Count);
            Assert.Equal(new object[] { "4", oddValue, "WDB9634031L123456" }, write.Data.Rows[1].ItemArray);

            ActionItem download = item.Actions[1];
            Assert.Equal(HistoryAction.SoftwareDownload, download.Action);
            Assert.Equal("/packages/cbcu.zip", download.Data.Rows[0][0]);
        }

        // A second unit recorded in the same run keeps the history it already had.
        [Fact]
        public void SecondUnitInOneRunKeepsItsEarlierHistory()
        {
            // A separate manager writes SN2's earlier history first. The second manager then
            // records SN1 and SN2, and SN2's file must hold both its actions in order.
            Record(new HistoryManager(folder, null), HistoryAction.DiagnosticsRead, "SN2", "05", "1", "100", "3", "2", "", "", "", "", "", "", "");

            HistoryManager manager = new HistoryManager(folder, null);
            Record(manager, HistoryAction.ParametersRead, "SN1", "Speed limit", "80", "SPD_LIM");
            Record(manager, HistoryAction.InformationRead, "SN2", "SN2", "PLC 2.1", "2020-01-02", "1200", "WDB9634031L123456");

            // History files end in the serial number followed by .csv.
            string secondFile = Directory.GetFiles(folder).Single(file => file.EndsWith("SN2.csv", StringComparison.Ordinal));
            Assert.Equal(new[] { HistoryAction.DiagnosticsRead, HistoryAction.InformationRead }, HistoryItem.Load(secondFile, null).Actions.Select(a => a.Action).ToArray());
        }

        // An item loaded from its file gives that file's write time and, merged into another
        // item, the actions stored in its file.
        [Fact]
        public void LoadedItemGivesItsFileTimeAndActions()
        {
            Record(new HistoryManager(folder, null), HistoryAction.DiagnosticsRead, "SN1", "05", "1", "100", "3", "2", "", "", "", "", "", "", "");
            Record(new HistoryManager(folder, null), HistoryAction.ParametersRead, "SN2", "Speed limit", "80", "SPD_LIM");
            string first = Directory.GetFiles(folder).Single(file => file.EndsWith("SN1.csv", StringComparison.Ordinal));
            HistoryItem second = HistoryItem.Load(Directory.GetFiles(folder).Single(file => file.EndsWith("SN2.csv", StringComparison.Ordinal)), null);

            // LastModifiedTime equals the file's last write time in UTC.
            Assert.Equal(File.GetLastWriteTimeUtc(first), HistoryItem.Load(first, null).LastModifiedTime);
            // Merging appends the loaded SN1 action after SN2's own action.
            second.CopyHistoryItemData(HistoryItem.Load(first, null), folder);
            Assert.Equal(new[] { HistoryAction.ParametersRead, HistoryAction.DiagnosticsRead }, second.Actions.Select(a => a.Action).ToArray());
        }

        // The report shows the action's properties (HTML-encoded), its values with their column
        // names, and the note as given; printing is asked for only when forced.
        [Fact]
        public void ReportHoldsPropertiesValuesAndNote()
        {
            // The four values form one row under the four column names checked below. The VIN
            // holds angle brackets to test HTML encoding.
            ActionItem item = ActionItem.Create(HistoryAction.ParametersWrite, "jdoe", new DateTime(2021, 5, 6, 7, 8, 9, DateTimeKind.Utc), "VIN<1>", "SN1", "2020-01-02", "1200", "PLC 2.1", null,
                new[] { "Speed limit", "80", "SPD_LIM", "90" });

            // True adds the window.print onload handler; false leaves it out.
            string printed = new ReportGenerator(item, null).GenerateHtml("first line<br />\r\nsecond line", true);
            string exported = new ReportGenerator(item, null).GenerateHtml("note", false);

            Assert.Contains("onload=\"window.print()\"", printed);
            Assert.DoesNotContain("window.print", exported);
            Assert.Contains("<h1>ParametersWrite</h1>", printed);
            Assert.Contains("<tr><th>VIN</th><td>VIN&lt;1&gt;</td></tr>", printed);
            Assert.Contains("<tr><th>Name</th><th>Old Value</th><th>Type</th><th>New Value</th></tr>", printed);
            Assert.Contains("<tr><td>Speed limit</td><td>80</td><td>SPD_LIM</td><td>90</td></tr>", printed);
            // The note is inserted as given, with its markup and line break, unlike the encoded
            // property values.
            Assert.Contains("<p>first line<br />\r\nsecond line</p>", printed);
        }
    }
}
