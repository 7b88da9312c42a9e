using System;
using System.IO;
using Vallario.ServiceTool.Interface;
using Vallario.ServiceTool.Plugin.DMUX3;
using Vallario.ServiceTool.Plugin.DMUX3.History;
using Vallario.ZR32AFacade;
using Action = Vallario.ServiceTool.Plugin.DMUX3.History.Action;

namespace HistoryRecords
{
    /// <summary>
    /// Records DMUX3's actions: StartAction opens one, AddActionRow gives its values, EndAction
    /// stamps it with the unit read and appends it to that unit's history file (one file per
    /// plug-in and serial number; DMUX3 reads no VIN).
    /// </summary>
    internal class HistoryStore
    {
        private readonly string historyFolder;
        private readonly DMUX3 plugin;
        private string currentPluginName;
        private ActionItem currentActionItem;

        public HistoryStore(string historyFolder, DMUX3 plugin)
        {
            this.historyFolder = historyFolder;
            this.plugin = plugin;
        }

        public static void ParseFileName(string fileName, out string pluginName, out string vin, out string hsn)
        {
            Recording.HistoryManager.ParseFileName(fileName, out pluginName, out vin, out hsn);
        }

        public void StartAction(string pluginName, Action action, IUser user)
        {
            currentPluginName = pluginName;
            currentActionItem = ActionItem.Create(action, user.UserName, DateTime.UtcNow, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, new string[0]);
        }

        public void AddActionRow(params string[] row)
        {
            currentActionItem.AddRow(row);
        }

        /// <summary>The unit's item loads the actions already in its file; the new one is added and all are saved.</summary>
        public void EndAction(EcuInfoCallResult ecuInfo)
        {
            currentActionItem.AddDMUX3Info(ecuInfo);
            HistoryItem historyItem = new HistoryItem(currentPluginName, string.Empty, ecuInfo.ECUSN, historyFolder, plugin);
            historyItem.Actions.Add(currentActionItem);
            Directory.CreateDirectory(historyFolder);
            historyItem.Save(historyFolder);
        }
    }
}
