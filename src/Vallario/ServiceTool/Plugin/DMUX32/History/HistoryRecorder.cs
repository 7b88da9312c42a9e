using System;
using Vallario.ServiceTool.Interface;
using Vallario.ZR32AFacade;
using Action = Vallario.ServiceTool.Plugin.DMUX3.History.Action;

namespace Vallario.ServiceTool.Plugin.DMUX32.History
{
    /// <summary>
    /// Records DMUX32's software downloads: each is added to the history file of the unit it was
    /// done on (one file per plug-in and DMUX32 serial number; DMUX32 reads no VIN).
    /// </summary>
    internal class HistoryRecorder
    {
        private readonly string historyFolder;
        private readonly DMUX32 plugin;

        public HistoryRecorder(string historyFolder, DMUX32 plugin)
        {
            this.historyFolder = historyFolder;
            this.plugin = plugin;
        }

        /// <summary>The unit's item loads the actions already in its file; the new one is added and all are saved.</summary>
        public void RecordSoftwareDownload(string pluginName, IUser user, EcuInfoCallResult ecuInfo, string packageFile)
        {
            HistoryItem historyItem = new HistoryItem(pluginName, string.Empty, ecuInfo.ECUSN, historyFolder, plugin);
            historyItem.Actions.Add(new SoftwareDownloadActionItem(Action.SoftwareDownload, user.UserName, DateTime.UtcNow, ecuInfo.ECUSN, ecuInfo.SSPLCSN, ecuInfo.SSPLCSVN, ecuInfo.SSECUSN, ecuInfo.SSECUSVN, ecuInfo.SSFLDSN, ecuInfo.SSFLDSVN, packageFile));
            historyItem.Save(historyFolder);
        }
    }
}
