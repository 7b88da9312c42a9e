/*
 * Tests the ZR32A history manager in a fresh temporary folder: StartAction opens an action,
 * AddActionRow adds rows and EndAction closes it. The ECU result passed to EndAction names the
 * unit's file. The files are then read back through HistoryManager.ParseFileName and
 * HistoryItem.Load. Action is the CBCU history enum, brought in by a using alias.
 */
using System;
using System.IO;
using System.Linq;
using Recording;
using Vallario.ServiceTool.Interface;
using Vallario.ServiceTool.Plugin.ZR32A;
using Vallario.ServiceTool.Plugin.ZR32A.History;
using Vallario.ZR32AFacade;
using Xunit;
using Action = Vallario.ServiceTool.Plugin.CBCU.History.Action;

namespace Tests.ZR32A
{
    public class ZR32AHistoryTests
    {
        // An action recorded through the history manager is saved under the unit's file name and
        // read back from it with its values (a separator inside a value survives).
        [Fact]
        public void RecordedActionIsLoadedBackFromTheUnitsHistoryFile()
        {
            // A GUID-named folder under the temp path keeps runs apart, and the finally block
            // deletes it recursively even when an assertion fails.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                HistoryManager manager = new HistoryManager(folder, null);
                manager.StartAction("ZR32A", Action.InformationWrite, new HostUser("tech", "T", "Ech"));
                manager.AddActionRow("VIN", "WVAL0000000000001", "WVAL0000000000002,x");
                // The file name comes from this result: its VIN is the one ending 0002 rather than
                // the row's old value, and its HSN is SN42.
                manager.EndAction(new EcuInfoCallResult { VIN = "WVAL0000000000002", ECUSN = "SN42", SSPLCSVN = "1.2" });

                string file = Directory.GetFiles(folder).Single();
                string name, vin, hsn;
                HistoryManager.ParseFileName(file, out name, out vin, out hsn);
                Assert.Equal(new[] { "ZR32A", "WVAL0000000000002", "SN42" }, new[] { name, vin, hsn });

                HistoryItem item = HistoryItem.Load(file, null);
                ActionItem action = item.Actions.Single();
                Assert.Equal(Action.InformationWrite, action.Action);
                Assert.Equal("tech", action.User);
                Assert.Equal("1.2", action.SoftwareVersion);
                // Each row holds the name, the old value and the new value, and the comma in the
                // new value must come back inside one cell.
                Assert.Equal(new object[] { "VIN", "WVAL0000000000001", "WVAL0000000000002,x" }, action.Data.Rows[0].ItemArray);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        // A unit whose history file exists is recorded into it, even after another unit was
        // recorded by the same manager; a manager with no action open lists and saves every file.
        [Fact]
        public void SecondUnitKeepsTheActionsAlreadyInItsFile()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                HostUser user = new HostUser("tech", "T", "Ech");
                // Each call records one action with no rows, and only the HSN varies, so each HSN
                // maps to its own file.
                System.Action<HistoryManager, string> record = (manager, hsn) =>
                {
                    manager.StartAction("ZR32A", Action.InformationRead, user);
                    manager.EndAction(new EcuInfoCallResult { VIN = "V", ECUSN = hsn, SSPLCSVN = "1" });
                };
                // This manager is dropped after one record, so B's file already exists when the
                // session starts.
                record(new HistoryManager(folder, null), "B");
                HistoryManager session = new HistoryManager(folder, null);
                record(session, "A");
                // This second record of B comes just after the session wrote A, and it must add to
                // B's file rather than replace it.
                record(session, "B");

                HistoryItem unitB = Directory.GetFiles(folder).Select(file => HistoryItem.Load(file, null)).Single(item => item.HSN == "B");
                // One action comes from the first manager and one from the session.
                Assert.Equal(2, unitB.Actions.Count);

                HistoryManager idle = new HistoryManager(folder, null);
                // OrderBy keeps the check independent of the order GetItems returns.
                Assert.Equal(new[] { "A", "B" }, idle.GetItems().Select(item => item.HSN).OrderBy(hsn => hsn));
                idle.SaveHistoryItems();
                // Saving everything must not create files beyond A's and B's.
                Assert.Equal(2, Directory.GetFiles(folder).Length);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
