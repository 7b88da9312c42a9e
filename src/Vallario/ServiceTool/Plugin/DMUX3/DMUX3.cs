/*
 * The DMUX3 plug-in answers the host's permission, settings and UI queries from the settings store
 * and runs information reads and software downloads on the facade. ReadInformationAsync and
 * DownloadSoftwareAsync hand ReadInformation or DownloadSoftware to a DMUX3AsyncOperation. Each
 * job raises CommunicationStarted, opens a history action, records rows while it talks to the
 * facade, closes the action with the unit's info and always raises CommunicationStopped. Events
 * reach the host through the SynchronizationContext captured at construction. LoadHistory reads
 * recorded actions back, keeping only those whose plug-in name equals Name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Async;
using Downloads;
using HistoryRecords;
using SynchronizationExtensions;
using Vallario.DMUX3Facade;
using Vallario.ServiceTool.Interface;
using Vallario.ServiceTool.Plugin.DMUX3.Download;
using Vallario.ServiceTool.Plugin.DMUX3.History;
using Vallario.ServiceTool.Plugin.DMUX3.Information;
using Vallario.ServiceTool.Plugin.DMUX3.Settings;
using Vallario.ServiceTool.SamtecObject;
using Vallario.ZR32AFacade;
using Action = Vallario.ServiceTool.Plugin.DMUX3.History.Action;

namespace Vallario.ServiceTool.Plugin.DMUX3
{
    /// <summary>
    /// The DMUX3 plug-in that the host creates: it reads the unit's identification and downloads
    /// software through the DMUX3 facade on the host's Samtec interface, records each action in
    /// the history and answers the host from the permissions of the settings store.
    /// </summary>
    public class DMUX3 : IPlugin, ICustomerAccess, IDeviceSelection
    {
        /// <summary>
        /// These are the signatures of the two jobs, so that ReadInformation and DownloadSoftware
        /// can be passed to DMUX3AsyncOperation.
        /// </summary>
        internal delegate void InformationReader(List<DMUX3Information> infoList);

        internal delegate void SoftwareDownloader(string packageFolder);

        private readonly IConfiguration _Configuration;
        private readonly DMUX3InstanceConfiguration creationConfiguration;
        private readonly DMUX3CustomerSettings customerSetting;
        private readonly SettingsStore settingsStore;
        private readonly IDMUX3Facade facade;
        private readonly HistoryStore historyStore;
        /// <summary>
        /// Set by the constructor; every event of this plug-in is raised through this context.
        /// </summary>
        private readonly SynchronizationContext messageQueueContext;
        private DMUX3Display pluginDisplay;

        /// <summary>
        /// The settings store gets every Functionality value as an int. The facade receives this
        /// plug-in as both of its Initialize arguments. The SynchronizationContext is read last,
        /// from the thread running the constructor, and that thread is the one that later receives
        /// the events.
        /// </summary>
        public DMUX3(IConfiguration configuration, ILocalizer localizer, DMUX3InstanceConfiguration instanceConfiguration, FormSamtec formSamtec)
        {
            Localizer.Initialize(localizer);
            _Configuration = configuration;
            creationConfiguration = instanceConfiguration;
            customerSetting = new DMUX3CustomerSettings();
            settingsStore = new SettingsStore(configuration, instanceConfiguration.SettingsFile, customerSetting.GetCustomerIds(), Enum.GetValues(typeof(Functionality)).Cast<int>().ToList());
            facade = new Vallario.DMUX3Facade.DMUX3Facade(formSamtec);
            facade.Initialize(this, this);
            historyStore = new HistoryStore(instanceConfiguration.HistoryFolder, this);
            messageQueueContext = SynchronizationContext.Current;
        }

        public event EventHandler<StartCommunicationEventsArgs> CommunicationStarted;
        public event EventHandler CommunicationStopped;
        public event EventHandler<ProgressEventArgs> ProgressChanged;

        /// <summary>The DMUX3 code names no plug-in id.</summary>
        public int PluginId { get { throw new NotSupportedException(); } }

        /// <summary>
        /// Name also labels the history: StartAction receives it and LoadHistory filters on it. Two
        /// instances with the same configured name therefore see each other's entries.
        /// </summary>
        public string Name { get { return creationConfiguration.Name; } }

        /// <summary>
        /// The display is created on first use and then reused; KeyboardFocusFirstTab and
        /// ClearContents do nothing until it exists.
        /// </summary>
        public UserControl PluginUI
        {
            get
            {
                if (pluginDisplay == null)
                    pluginDisplay = new DMUX3Display(this);
                return pluginDisplay;
            }
        }

        public StatusBar PluginStatusBar { get { throw new NotSupportedException(); } }

        public UserControl SettingsUI
        {
            get
            {
                // The store is reloaded each time a settings control is requested, before the
                // control is built.
                settingsStore.LoadSettingsStore();
                return new DMUX3Settings(this);
            }
        }

        public bool SettingsChanged { get { return settingsStore.SettingsChanged; } }

        public void SaveSettingsData()
        {
            settingsStore.SaveSettingsStore();
        }

        public void LoadSettingsData()
        {
            settingsStore.LoadSettingsStore();
        }

        /// <summary>True if at least one of the user's groups may use DMUX3; an unknown group is stored as denied.</summary>
        public bool IsAllowedToUsePlugin(IUser user)
        {
            // A user is allowed if any of their groups is, and a user with no groups is refused.
            // Example: group A denied and group B allowed give false | true = true.
            bool allowed = false;
            foreach (IGroup group in user.Groups)
                allowed |= settingsStore.isGroupAllowedToUsePlugin(group);
            return allowed;
        }

        public void KeyboardFocusFirstTab()
        {
            if (pluginDisplay != null)
                pluginDisplay.FocusFirstTab();
        }

        public void ClearContents()
        {
            if (pluginDisplay != null)
                pluginDisplay.ResetInformation();
        }

        /// <summary>
        /// The plug-in never stops the host from leaving it.
        /// </summary>
        public bool CanNavigateAway()
        {
            return true;
        }

        public int GetDeviceID()
        {
            return _Configuration.DeviceId;
        }

        // The DMUX3 facade keeps its customer access but never asks it.
        List<int> ICustomerAccess.GetECUCustomerPlugins() { throw new NotSupportedException(); }

        List<int> ICustomerAccess.GetInterfaceCustomerCodes() { throw new NotSupportedException(); }

        internal IConfiguration GetConfiguration() { return _Configuration; }

        internal DMUX3InstanceConfiguration GetInstanceConfiguration() { return creationConfiguration; }

        internal SettingsStore GetSettingsStore() { return settingsStore; }

        internal DMUX3CustomerSettings GetCustomerSettings() { return customerSetting; }

        /// <summary>True if one of the functionalities is on the dongle and allowed to the logged-in user.</summary>
        internal bool IsFunctionalityEnabled(Functionality[] functionalities)
        {
            // The loop ORs over the array, so an empty array gives false. Each entry needs both
            // the dongle and the user's right: SoftwareDownload present on the dongle but not
            // granted to the logged-in user counts as false.
            bool available = false;
            foreach (Functionality functionality in functionalities)
                available |= customerSetting.GetEnabledFunctionality().Contains(functionality) && settingsStore.isFunctionalityEnabledForUser(functionality, _Configuration.LoggedInUser);
            return available;
        }

        /// <summary>Reads the dongle again.</summary>
        internal void CheckIfHaspIsPresent()
        {
            // The returned value is discarded. What remains is the call to
            // GetEnabledFunctionality, which && evaluates before the user check.
            IsFunctionalityEnabled(new[] { Functionality.SoftwareDownload });
        }

        internal void ReadInformationAsync(List<DMUX3Information> infoList, System.Action<DeferredException> completedCallback)
        {
            // The created operation is not kept here; the caller learns the outcome through
            // completedCallback.
            new DMUX3AsyncOperation(new InformationReader(ReadInformation), infoList, completedCallback);
        }

        internal void DownloadSoftwareAsync(string packageFolder, System.Action<DeferredException> completedCallback)
        {
            new DMUX3AsyncOperation(new SoftwareDownloader(DownloadSoftware), packageFolder, completedCallback);
        }

        /// <summary>The recorded actions of the given history files of this plug-in, newest first.</summary>
        internal List<ActionItem> LoadHistory(List<string> files)
        {
            // Files whose plug-in name differs from Name are skipped. An exception from
            // HistoryItem.Load is not caught here and ends the whole call. Sorting by Timestamp,
            // which is kept in UTC, puts the newest action first across all files.
            List<ActionItem> actions = new List<ActionItem>();
            foreach (string file in files)
            {
                HistoryItem item = HistoryItem.Load(file, this);
                if (item.PluginName == Name)
                    actions.AddRange(item.Actions);
            }
            return actions.OrderByDescending(action => action.Timestamp).ToList();
        }

        private void ReadInformation(List<DMUX3Information> infoList)
        {
            // This is raised before the try, so the finally raises a stop event after it even when
            // the facade fails.
            RaiseOnContext(OnCommunicationStarted, new StartCommunicationEventsArgs());
            try
            {
                // The action is opened before the unit is contacted so that AddInformation can add
                // rows to it. If the facade throws, EndAction is skipped and the exception leaves
                // the job.
                historyStore.StartAction(Name, Action.InformationRead, _Configuration.LoggedInUser);
                facade.ReadEcuInfo();
                EcuInfoCallResult info = facade.GetEcuInfo();
                // Seven entries in a fixed order. Each one goes both to the caller's list and to
                // the history as one row of description and value.
                AddInformation(infoList, "DMUX3SerialNumber", info.ECUSN);
                AddInformation(infoList, "PlcSoftwareNr", info.SspLcsNumber);
                AddInformation(infoList, "PlcSoftwareVersionNr", info.SspLcsVersionNumber);
                AddInformation(infoList, "EcuSoftwareNr", info.SSECUSN);
                AddInformation(infoList, "EcuSoftwareVersionNr", info.SSECUSVN);
                AddInformation(infoList, "FldSoftwareNr", info.FlashSerialNumber);
                AddInformation(infoList, "FldSoftwareVersionNr", info.FlashVersionNumber);
                historyStore.EndAction(info);
            }
            finally
            {
                RaiseOnContext(OnCommunicationStopped, EventArgs.Empty);
            }
        }

        private void AddInformation(List<DMUX3Information> infoList, string key, string value)
        {
            // The history row stores the localized description, so the recorded text depends on
            // the language active when the read ran.
            DMUX3Information information = new DMUX3Information { Description = Localizer.Find(key), CurrentValue = value, WriteAccess = DMUX3Information.Access.Readonly, Type = ParameterTypeEnum.STRING };
            infoList.Add(information);
            historyStore.AddActionRow(information.Description, value);
        }

        private void DownloadSoftware(string packageFolder)
        {
            RaiseOnContext(OnCommunicationStarted, new StartCommunicationEventsArgs());
            // Subscribed only for this download and removed in the finally, so facade progress
            // outside a download is not forwarded.
            facade.FacadeEvent += OnFacadeEvent;
            try
            {
                historyStore.StartAction(Name, Action.SoftwareDownload, _Configuration.LoggedInUser);
                // The package folder is recorded as a row of the action before the download
                // starts.
                historyStore.AddActionRow(packageFolder);
                facade.DownloadProgram(packageFolder);
                // The unit's info is taken from the facade after DownloadProgram returns, and it
                // closes the action.
                historyStore.EndAction(facade.GetEcuInfo());
            }
            finally
            {
                facade.FacadeEvent -= OnFacadeEvent;
                RaiseOnContext(OnCommunicationStopped, EventArgs.Empty);
            }
        }

        private void OnFacadeEvent(object sender, FacadeEventArgs e)
        {
            // The facade's total percentage goes to the host, labelled with the localized
            // SoftwareDownload name and raised on the captured context.
            RaiseOnContext(OnProgressChanged, new ProgressEventArgs(e.TotalPercentage, Localizer.Find(Functionality.SoftwareDownload.ToString())));
        }

        /// <summary>The jobs run on a worker thread; the host gets their events on the thread that created the plug-in.</summary>
        private void RaiseOnContext<T>(System.Action<T> raise, T args) where T : EventArgs
        {
            messageQueueContext.RaiseEvent(raise, args);
        }

        private void OnCommunicationStarted(StartCommunicationEventsArgs e)
        {
            // Raised only if the host has subscribed.
            if (CommunicationStarted != null)
                CommunicationStarted(this, e);
        }

        private void OnCommunicationStopped(EventArgs e)
        {
            if (CommunicationStopped != null)
                CommunicationStopped(this, e);
        }

        private void OnProgressChanged(ProgressEventArgs e)
        {
            if (ProgressChanged != null)
                ProgressChanged(this, e);
        }
    }
}
