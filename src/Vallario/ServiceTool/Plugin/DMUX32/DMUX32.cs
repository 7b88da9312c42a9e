/*
 * The host-facing plug-in for a DMUX32 unit. Its settings store, facade, history recorder and the
 * creating thread's synchronization context are set up once in the constructor. Information reads,
 * software downloads and history loads run on pool threads through RunInBackground, which posts
 * the callback back to the caller's context. While the work runs, communication and progress
 * events go to the creating context through RaiseOnContext. A functionality is usable only if the
 * dongle lists it for the DMUX32 product and the settings store allows it to the logged-in user;
 * both are read again on every check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Async;
using FeatureToggles;
using Hasp;
using SynchronizationExtensions;
using Vallario.DMUX32Facade;
using Vallario.ServiceTool.Interface;
using Vallario.ServiceTool.Plugin.DMUX32.History;
using Vallario.ServiceTool.Plugin.DMUX32.Information;
using Vallario.ServiceTool.Plugin.DMUX32.Settings;
using Vallario.ServiceTool.Plugin.ZR32A.Threading;
using Vallario.ServiceTool.SamtecObject;
using Vallario.ZR32AFacade;
using Action = Vallario.ServiceTool.Plugin.DMUX3.History.Action;
using Functionality = Vallario.ServiceTool.Plugin.DMUX3.Functionality;
using ParameterTypeEnum = Vallario.ServiceTool.Plugin.DMUX3.Download.ParameterTypeEnum;

namespace Vallario.ServiceTool.Plugin.DMUX32
{
    /// <summary>
    /// The DMUX32 plug-in that the host creates: it reads the unit's identification and downloads
    /// software packages through the DMUX32 facade on the host's Samtec interface, records each
    /// download in the history and answers the host from the rights of the settings store.
    /// </summary>
    public class DMUX32 : IPlugin
    {
        /// <summary>
        /// Each functionality check reads the dongle again for this product.
        /// </summary>
        private const string HaspProduct = "DMUX32";

        private readonly IConfiguration configuration;
        private readonly DMUX32InstanceConfiguration instanceConfiguration;
        /// <summary>
        /// Holds the group and user rights; it is reloaded each time SettingsUI is fetched.
        /// </summary>
        private readonly SettingsStore settingsStore;
        private readonly IDMUX32Facade facade;
        private readonly HistoryRecorder historyRecorder;
        private readonly SynchronizationContext messageQueueContext;
        private DMUX32Display pluginDisplay;

        public DMUX32(IConfiguration configuration, ILocalizer localizer, DMUX32InstanceConfiguration instanceConfiguration, FormSamtec formSamtec)
        {
            Localizer.Initialize(localizer);
            this.configuration = configuration;
            this.instanceConfiguration = instanceConfiguration;
            // DMUX32 has no customer plug-ins: its facade never asks its customer access.
            settingsStore = new SettingsStore(configuration, instanceConfiguration.SettingsFile, new List<int>(), Enum.GetValues(typeof(Functionality)).Cast<int>().ToList());
            facade = new Vallario.DMUX32Facade.DMUX32Facade(formSamtec);
            facade.Initialize(null, new Vallario.DMUX32Facade.DeviceSelectionDummy());
            historyRecorder = new HistoryRecorder(instanceConfiguration.HistoryFolder, this);
            // Read once here; RaiseOnContext posts every event of the plug-in to this context.
            messageQueueContext = SynchronizationContext.Current;
        }

        internal event EventHandler FocusFirstTabRequested;

        public event EventHandler<StartCommunicationEventsArgs> CommunicationStarted;
        public event EventHandler CommunicationStopped;
        public event EventHandler<ProgressEventArgs> ProgressChanged;

        /// <summary>DMUX32 has no plug-in id.</summary>
        public int PluginId { get { throw new NotSupportedException(); } }

        /// <summary>
        /// Taken from the instance configuration. LoadHistory compares against it, and the recorder
        /// is given it with each download.
        /// </summary>
        public string Name { get { return instanceConfiguration.Name; } }

        public UserControl PluginUI
        {
            get
            {
                // Created on first request and then reused; ClearContents does nothing until then.
                if (pluginDisplay == null)
                {
                    pluginDisplay = new DMUX32Display(this);
                }

                return pluginDisplay;
            }
        }

        public StatusBar PluginStatusBar { get { throw new NotSupportedException(); } }

        public UserControl SettingsUI
        {
            get
            {
                // Reloads the store before each new settings control is made.
                settingsStore.LoadSettingsStore();
                return new DMUX32Settings(this);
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

        /// <summary>True if at least one of the user's groups may use DMUX32; an unknown group is stored as denied.</summary>
        public bool IsAllowedToUsePlugin(IUser user)
        {
            // Starts false, so a user with no groups is not allowed. With |= every group is
            // checked, even after one allows.
            bool allowed = false;
            foreach (IGroup group in user.Groups)
            {
                allowed |= settingsStore.isGroupAllowedToUsePlugin(group);
            }

            return allowed;
        }

        public void KeyboardFocusFirstTab()
        {
            // Does nothing when there is no subscriber.
            if (FocusFirstTabRequested != null)
            {
                FocusFirstTabRequested(this, EventArgs.Empty);
            }
        }

        public void ClearContents()
        {
            if (pluginDisplay != null)
            {
                // Before the UI exists there are no contents to clear.
                pluginDisplay.ResetInformation();
            }
        }

        public bool CanNavigateAway()
        {
            return true;
        }

        internal IConfiguration GetConfiguration()
        {
            return configuration;
        }

        internal DMUX32InstanceConfiguration GetInstanceConfiguration()
        {
            return instanceConfiguration;
        }

        internal SettingsStore GetSettingsStore()
        {
            return settingsStore;
        }

        /// <summary>True if one of the functionalities is enabled on the dongle and allowed to the logged-in user.</summary>
        internal bool IsFunctionalityEnabled(Functionality[] functionalities)
        {
            // An empty array gives false. Once one toggle is fully enabled, || stops building
            // further toggles, so the dongle is not read for them.
            bool available = false;
            foreach (Functionality functionality in functionalities)
            {
                available = available || GetFunctionalityToggle(functionality).IsFullyEnabled();
            }

            return available;
        }

        /// <summary>Reads the dongle again.</summary>
        internal void CheckIfHaspIsPresent()
        {
            // The toggle is built only for the dongle read it makes, and the result is discarded.
            GetFunctionalityToggle(Functionality.SoftwareDownload);
        }

        internal void ReadInformationAsync(List<DMUX32Information> infoList, System.Action<DeferredException> completedCallback)
        {
            // Returning true only gives the work a result type; ReadInformation fills infoList
            // itself.
            RunInBackground(() => { ReadInformation(infoList); return true; }, completedCallback);
        }

        internal void DownloadSoftwareAsync(string packageFile, System.Action<DeferredException> completedCallback)
        {
            RunInBackground(() => { DownloadSoftware(packageFile); return true; }, completedCallback);
        }

        internal void LoadHistoryAsync(List<string> files, System.Action<AsyncResult<List<ActionItem>>> completedCallback)
        {
            // The callback gets either the loaded, sorted actions or the exception.
            RunInBackground(() => LoadHistory(files), completedCallback);
        }

        private FeatureToggle GetFunctionalityToggle(Functionality functionality)
        {
            // Reads the dongle on every call; the customer enables a functionality when its
            // integer value is among those the dongle lists for DMUX32.
            bool enabledByCustomer = HaspDongle.ReadEnabledFunctionalities(HaspProduct).Contains((int)functionality);
            // Pairs the customer flag with the logged-in user's right from the settings store;
            // callers then ask IsFullyEnabled.
            return new FeatureToggle(enabledByCustomer, settingsStore.isFunctionalityEnabledForUser(functionality, configuration.LoggedInUser));
        }

        /// <summary>
        /// Runs the work on a pool thread; its result, or the exception it ended with, goes to the
        /// callback on the context of the caller.
        /// </summary>
        private static void RunInBackground<T>(Func<T> work, System.Action<AsyncResult<T>> callback)
        {
            // Captured on the calling thread before the work starts; on a thread without a
            // context, AsyncOperationManager gives a default one that posts to the thread pool.
            SynchronizationContext context = AsyncOperationManager.SynchronizationContext;
            // The delegate's BeginInvoke runs the work on a pool thread; this lambda is its
            // completion callback and runs there too.
            work.BeginInvoke(pending =>
            {
                AsyncResult<T> result;
                try
                {
                    // EndInvoke returns the work's result or rethrows its exception, which is
                    // caught here and carried in the result instead.
                    result = new AsyncResult<T>(work.EndInvoke(pending));
                }
                catch (Exception ex)
                {
                    result = new AsyncResult<T>(ex);
                }

                // The result travels as Post's state and is cast back inside, on the caller's
                // context.
                context.Post(state => callback((AsyncResult<T>)state), result);
            }, null);
        }

        /// <summary>A row per identification value of the unit.</summary>
        private void ReadInformation(List<DMUX32Information> infoList)
        {
            // Started is raised before the facade call and Stopped in the finally block, so the
            // host gets Stopped even when the read throws.
            RaiseOnContext(OnCommunicationStarted, new StartCommunicationEventsArgs());
            try
            {
                // Reads from the unit first, then takes the values that were read.
                facade.ReadEcuInfo();
                EcuInfoCallResult info = facade.GetEcuInfo();
                // Seven rows in this order; each key is looked up with Localizer.Find to give the
                // row's description.
                AddInformation(infoList, "Dmux32SerialNumber", info.ECUSN);
                AddInformation(infoList, "PlcSoftwareNr", info.SSPLCSN);
                AddInformation(infoList, "PlcSoftwareVersionNr", info.SSPLCSVN);
                AddInformation(infoList, "EcuSoftwareNr", info.SSECUSN);
                AddInformation(infoList, "EcuSoftwareVersionNr", info.SSECUSVN);
                AddInformation(infoList, "FldSoftwareNr", info.SSFLDSN);
                AddInformation(infoList, "FldSoftwareVersionNr", info.SSFLDSVN);
            }
            finally
            {
                RaiseOnContext(OnCommunicationStopped, EventArgs.Empty);
            }
        }

        private static void AddInformation(List<DMUX32Information> infoList, string key, string value)
        {
            // Every row is read-only and typed STRING.
            infoList.Add(new DMUX32Information(Localizer.Find(key), DMUX32Information.Access.Readonly, value, ParameterTypeEnum.STRING));
        }

        /// <summary>
        /// Unpacks the package into the emptied temporary folder and downloads it; the package kind is
        /// its file extension. The download is recorded in the unit's history; the unpacked files are
        /// removed whether it succeeds or fails.
        /// </summary>
        private void DownloadSoftware(string packageFile)
        {
            // The host's temp folder, made absolute; its files are deleted before unpacking.
            string folder = Path.GetFullPath(configuration.TempFolder);
            RaiseOnContext(OnCommunicationStarted, new StartCommunicationEventsArgs());
            // Subscribed only for this download; the finally block unsubscribes so a later
            // download does not add a second handler.
            facade.FacadeEvent += OnFacadeEvent;
            try
            {
                // Only the files at the top of the folder are deleted; sub-folders stay.
                if (Directory.Exists(folder))
                {
                    foreach (string file in Directory.GetFiles(folder))
                    {
                        File.Delete(file);
                    }
                }

                try
                {
                    configuration.unzipFile(packageFile, folder);
                }
                catch (Exception ex)
                {
                    // Any unpack failure becomes a FormatException whose message is the package
                    // path, with the cause as the inner exception.
                    throw new FormatException(packageFile, ex);
                }

                // The package kind is the extension without its dot, e.g. update.bin gives bin.
                facade.DownloadProgram(folder, Path.GetExtension(packageFile).TrimStart('.'));
                // Recorded only after DownloadProgram returns, so a download that throws leaves no
                // history entry; GetEcuInfo supplies the unit's numbers.
                historyRecorder.RecordSoftwareDownload(Name, configuration.LoggedInUser, facade.GetEcuInfo(), packageFile);
            }
            finally
            {
                try
                {
                    // Clean-up errors are swallowed so they do not replace the download's own
                    // outcome or exception.
                    configuration.removeUnzippedFiles(packageFile, folder);
                }
                catch
                {
                }

                facade.FacadeEvent -= OnFacadeEvent;
                // Stopped is raised last, after unsubscribing, so no progress event follows it.
                RaiseOnContext(OnCommunicationStopped, EventArgs.Empty);
            }
        }

        /// <summary>The recorded actions of the given history files of this plug-in, newest first.</summary>
        private List<ActionItem> LoadHistory(List<string> files)
        {
            List<ActionItem> actions = new List<ActionItem>();
            foreach (string file in files)
            {
                HistoryItem item = HistoryItem.Load(file, this);
                // Files whose loaded plug-in name differs from Name add no actions.
                if (item.PluginName == Name)
                {
                    actions.AddRange(item.Actions);
                }
            }

            // Sorts all files' actions together by Timestamp, newest first; for example, an action
            // at 11:00 in one file comes before one at 10:00 in another.
            return actions.OrderByDescending(action => action.Timestamp).ToList();
        }

        private void OnFacadeEvent(object sender, FacadeEventArgs e)
        {
            // Every facade event becomes a progress event with its total percentage, labelled with
            // the localized SoftwareDownload action name.
            RaiseOnContext(OnProgressChanged, new ProgressEventArgs(e.TotalPercentage, Localizer.Find(Action.SoftwareDownload.ToString())));
        }

        /// <summary>The work runs on a pool thread; the host gets its events on the thread that created the plug-in.</summary>
        private void RaiseOnContext<T>(System.Action<T> raise, T args) where T : EventArgs
        {
            messageQueueContext.RaiseEvent(raise, args);
        }

        private void OnCommunicationStarted(StartCommunicationEventsArgs e)
        {
            // Each On method checks for handlers first, because raising an event that has none
            // throws NullReferenceException.
            if (CommunicationStarted != null)
            {
                CommunicationStarted(this, e);
            }
        }

        private void OnCommunicationStopped(EventArgs e)
        {
            if (CommunicationStopped != null)
            {
                CommunicationStopped(this, e);
            }
        }

        private void OnProgressChanged(ProgressEventArgs e)
        {
            if (ProgressChanged != null)
            {
                ProgressChanged(this, e);
            }
        }
    }
}
