// Outside the namespace, so that CBCU's own AsyncWorker (imported below) comes before ZR32A's.
using Vallario.ServiceTool.Plugin.ZR32A.Threading;

namespace Vallario.ServiceTool.Plugin.CBCU
{
    using A2lParsing;
    using Async;
    using CBCUHistoryRecording;
    using Config.DeviceSelection;
    using CustomerAccessAdapters;
    using FeatureToggles;
    using Vallario.ServiceTool.Interface;
    using Vallario.ServiceTool.Plugin.CBCU.Diagnostics;
    using Vallario.ServiceTool.Plugin.CBCU.Download;
    using Vallario.ServiceTool.Plugin.CBCU.Facade;
    using Vallario.ServiceTool.Plugin.CBCU.History;
    using Vallario.ServiceTool.Plugin.CBCU.Information;
    using Vallario.ServiceTool.Plugin.CBCU.Settings;
    using Vallario.ServiceTool.Plugin.CBCU.Threading;
    using Vallario.ServiceTool.Plugin.Common.Helpers;
    using Vallario.ServiceTool.SamtecObject;
    using Vallario.ZR32AFacade;
    using Reporting.Problems;
    using Support.AsyncInvocation;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Security;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Threading;
    using SynchronizationExtensions;
    using Action = Vallario.ServiceTool.Plugin.CBCU.History.Action;
    using HistoryRecorder = CBCUHistoryRecording.HistoryManager;

    public partial class CBCU : IPlugin
    {
        /// <summary>
        /// Used in two places: as the interval of the timer that delays CommunicationStopped, and
        /// as the sleep at the end of each BusyScope. A finished action therefore keeps the plug-in
        /// busy for at least this long before the stop event can follow.
        /// </summary>
        private const int PostActionLockTimeInMillis = 1000;

        private const string ASAMFILENAME = "ASAM.ZIP";

        /// <summary>
        /// Returned by PluginId; being static, it is shared by every instance of the plug-in.
        /// </summary>
        internal static byte pluginId = 16;

        private ILocalizer _Localizer;
        private FormSamtec formSamtec;

        private CBCUDisplay pluginDisplay;

        private CBCUCustomerSettings customerSetting;
        private SettingsStore settingsStore;
        private IConfiguration _Configuration;

        private object _FacadeLock;
        /// <summary>
        /// Guards SpnTranslatedCulture, which is written on the constructing thread and read by
        /// worker threads through GetUiCulture.
        /// </summary>
        private object _SpnTranslatedCultureLock;
        private CBCUInstanceConfiguration creationConfiguration;
        private HistoryRecorder historyRecorder;
        private ICustomerAccess customerAccess;
        private IDeviceSelection deviceSelection;
        /// <summary>
        /// UI culture of the thread that built the plug-in; each worker method copies it onto its
        /// own thread so that localized text follows the interface language.
        /// </summary>
        private CultureInfo SpnTranslatedCulture = null;
        /// <summary>
        /// Created lazily by CurrentFacade and set back to null by ClearContents, so the next
        /// access builds and initializes a fresh facade.
        /// </summary>
        private ICBCUFacade FacadeObj = null; // Stores the facade object.
        /// <summary>
        /// Set by SetLastActionEcuInfo to the ECU information of whichever action completed last,
        /// whatever its kind; it stays null until some history scope completes.
        /// </summary>
        private EcuInfoCallResult EcuInfoObj = null; // Stores the ECU information from the last action.
        /// <summary>
        /// Four slots, indexed by GetLastActionEcuInfoSlot: information, diagnostics, parameters
        /// and download. A write or clear takes its serial numbers from the slot filled by the last
        /// completed action of the same kind.
        /// </summary>
        private object[] LastActionEcuInfos = null; // Stores the ECU information of the last action of each kind (required for history).
        private DiagnosticsTranslator TranslatorObj = null;
        /// <summary>
        /// Context of the constructing thread; the _Execute helpers hand it to RaiseEvent together
        /// with the event method and its arguments.
        /// </summary>
        private SynchronizationContext messageQueueContext = null;
        /// <summary>
        /// Delays CommunicationStopped: OnCommunicationStopped starts it, and OnActionEnded stops
        /// it and raises the event.
        /// </summary>
        private DispatcherTimer timerCommunicationStopped;

        internal event EventHandler FocusFirstTabRequested;

        public event EventHandler<StartCommunicationEventsArgs> CommunicationStarted;
        public event EventHandler CommunicationStopped;

        public event EventHandler<ProgressEventArgs> ProgressChanged;

        /// <summary>
        /// Starts the plug-in with what the host hands in: its configuration and localizer, the form
        /// carrying the diagnostic interface, and this plug-in's entry of the host's configuration file.
        /// </summary>
        public CBCU(IConfiguration configuration, ILocalizer localizer, FormSamtec formSamtec, CBCUInstanceConfiguration instanceConfiguration)
        {
            // The static Localizer is initialized from the host's localizer before the customer
            // settings, history recorder and other helpers below are built.
            Localizer.Initialize(localizer);
            this._Localizer = localizer;
            this._Configuration = configuration;
            this.formSamtec = formSamtec;
            this.creationConfiguration = instanceConfiguration;
            this._SpnTranslatedCultureLock = new object();
            // Captures the constructing thread's UI culture for later copying onto worker threads.
            this.SetUiCulture(Thread.CurrentThread.CurrentUICulture);
            // Size four matches the slot indexes 0 to 3 that GetLastActionEcuInfoSlot returns.
            this.LastActionEcuInfos = new object[4];
            // This is null when the constructing thread has no synchronization context; whatever
            // is captured here is what every later event raise is handed.
            this.messageQueueContext = SynchronizationContext.Current;
            // A DispatcherTimer belongs to the dispatcher of the thread that creates it, so its
            // Tick handler runs on the constructing thread.
            this.timerCommunicationStopped = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(PostActionLockTimeInMillis) };
            this.timerCommunicationStopped.Tick += this.CommunicationStoppedHandler;
            this.customerSetting = new CBCUCustomerSettings();
            // Union merges the ids of both device families and drops duplicates, so an id listed
            // for both appears once.
            List<int> customerIds = this.customerSetting.GetCustomerIds(false).Union(this.customerSetting.GetCustomerIds(true)).ToList();
            // The store receives every customer id and every defined Functionality value as an
            // integer, the same sets the permission checks later ask about.
            this.settingsStore = new SettingsStore(configuration, instanceConfiguration.SettingsFile, customerIds, Enum.GetValues(typeof(Functionality)).Cast<int>().ToList());
            this.historyRecorder = new HistoryRecorder(instanceConfiguration.HistoryFolder, this);
            this.customerAccess = new CustomerAccess(this.customerSetting, this);
            this.deviceSelection = new ConfigDeviceSelector(configuration);
            // Built once from the three translation files of the instance configuration and shared
            // by every DiagnosticItem that ParseDiagnosticList creates.
            this.TranslatorObj = new DiagnosticsTranslator(instanceConfiguration.SpnTranslationFile, instanceConfiguration.FmiTranslationFile, instanceConfiguration.FreezeFrameTranslationFile);
        }

        /// <summary>
        /// ECU information of the last completed action of any kind; null until one completes.
        /// </summary>
        public EcuInfoCallResult LastActionCallResult { get { return this.EcuInfoObj; } }

        public DiagnosticsTranslator TheDiagnosticsTranslator { get { return this.TranslatorObj; } }

        internal SettingsStore GetSettingsStore()
        {
            return this.settingsStore;
        }

        /// <summary>
        /// Replaces the store used by every permission check; with a null store those checks report
        /// false and saving or loading does nothing.
        /// </summary>
        internal void SetSettingsStore(SettingsStore value)
        {
            this.settingsStore = value;
        }

        internal IConfiguration GetConfiguration()
        {
            return this._Configuration;
        }

        internal CBCUCustomerSettings GetCustomerSettings()
        {
            return this.customerSetting;
        }

        internal CBCUInstanceConfiguration GetInstanceConfiguration()
        {
            return this.creationConfiguration;
        }

        internal string GetTranslationFile()
        {
            return this.creationConfiguration.SpnTranslationFile;
        }

        internal HistoryRecorder GetHistoryRecorder()
        {
            return this.historyRecorder;
        }

        /// <summary>
        /// Reads under the same lock that SetUiCulture writes under, because worker threads call
        /// this while the constructing thread may set it.
        /// </summary>
        internal CultureInfo GetUiCulture()
        {
            lock (this._SpnTranslatedCultureLock)
            {
                return this.SpnTranslatedCulture;
            }
        }

        private void SetUiCulture(CultureInfo value)
        {
            lock (this._SpnTranslatedCultureLock)
            {
                this.SpnTranslatedCulture = value;
            }
        }

        /// <summary>
        /// Builds the facade on first access and returns the same object until ClearContents clears
        /// FacadeObj.
        /// </summary>
        private ICBCUFacade CurrentFacade
        {
            get
            {
                if (this.FacadeObj == null)
                {
                    this.FacadeObj = this.GetFacade(this.customerAccess, this.deviceSelection);
                }

                return this.FacadeObj;
            }
        }

        public int PluginId { get { return pluginId; } }
        public string Name { get { return this.creationConfiguration.Name; } }

        /// <summary>
        /// Each access re-runs the version check, which can end the process. It then requires the
        /// key's CBCU flag and throws SecurityException without it. The display is built once and
        /// reused.
        /// </summary>
        public UserControl PluginUI
        {
            get
            {
                this.SetCustomerSettings(this.customerSetting);

                if (!this.customerSetting.IsCBCUPresentOnKey)
                {
                    throw new SecurityException(StringDecoder.DecodeBase64Unicode("RwBlAHQAIABvAGYAIABQAGwAdQBnAGkAbgBVAEkAIABuAG8AdAAgAGEAbABsAG8AdwBlAGQALgAgAEMAQgBDAFUAIABpAHMAIABuAG8AdAAgAGUAbgBhAGIAbABlAGQAIABvAG4AIAB0AGgAZQAgAGQAbwBuAGcAbABlAC4A"));
                }

                if (this.pluginDisplay == null)
                {
                    this.pluginDisplay = new CBCUDisplay(this);
                }

                return this.pluginDisplay;
            }
        }

        private void SetCustomerSettings(CBCUCustomerSettings customerSettings)
        {
            Version assemblyVersion = typeof(CBCU).Assembly.GetName().Version;
            // The revision is dropped so that it never affects the comparison.
            Version currentVersion = new Version(assemblyVersion.Major, assemblyVersion.Minor, assemblyVersion.Build, 0);
            Version firstUnsupportedVersion = null;
            try
            {
                Version maximumVersion = customerSettings.GetMaximumVersion();
                // Only the major and minor parts of the maximum count, so every build of the
                // maximum's minor release is accepted.
                firstUnsupportedVersion = new Version(maximumVersion.Major, maximumVersion.Minor + 1, 0, 0);
            }
            catch
            {
                // If the maximum can't be read, the version is treated as unsupported, which leads
                // to the exit below.
                firstUnsupportedVersion = null;
            }

            if (firstUnsupportedVersion == null || currentVersion >= firstUnsupportedVersion)
            {
                MessageBox.Show(Localizer.Find(""), Localizer.Find(StringDecoder.DecodeBase64Unicode("RgBhAHQAYQBsAEUAcgByAG8AcgBUAGkAdABsAGUA")), MessageBoxButton.OK, MessageBoxImage.Hand);
                // Once the message box is closed the process ends with exit code 1, so the caller
                // never gets control back in this case.
                Environment.Exit(1);
            }
        }

        /// <summary>
        /// Provides the plugin's <see cref="StatusBar"/>.
        /// </summary>
        public StatusBar PluginStatusBar
        {
            get
            {
                // Every access throws, so a host has to be prepared for this plug-in to offer no
                // status bar.
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Provides the plugin's settings <see cref="UserControl"/>, e.g. used by the Settings panel
        /// within the main window to provide/receive settings data to/from this plugin.
        /// </summary>
        public UserControl SettingsUI
        {
            get
            {
                // Runs the same version and key checks as PluginUI before anything is loaded.
                this.SetCustomerSettings(this.customerSetting);

                if (!this.customerSetting.IsCBCUPresentOnKey)
                {
                    throw new SecurityException(StringDecoder.DecodeBase64Unicode("RwBlAHQAIABvAGYAIABTAGUAdAB0AGkAbgBnAHMAVQBJACAAbgBvAHQAIABhAGwAbABvAHcAZQBkAC4AIABDAEIAQwBVACAAaQBzACAAbgBvAHQAIABlAG4AYQBiAGwAZQBkACAAbwBuACAAdABoAGUAIABkAG8AbgBnAGwAZQAuAA=="));
                }

                // The store is reloaded on every access, and each access returns a new settings
                // control built on it.
                this.settingsStore.LoadSettingsStore();
                return new CBCUSettings(this);
            }
        }

        /// <summary>
        /// Saves the settings data of this plugin.
        /// </summary>
        public void SaveSettingsData()
        {
            if (this.settingsStore != null)
            {
                this.settingsStore.SaveSettingsStore();
            }
        }

        /// <summary>
        /// Reloads the settings data of this plugin.
        /// </summary>
        public void LoadSettingsData()
        {
            if (this.settingsStore != null)
            {
                this.settingsStore.LoadSettingsStore();
            }
        }

        public bool SettingsChanged
        {
            // False when there is no store.
            get { return settingsStore != null && settingsStore.SettingsChanged; }
        }

        /// <summary>
        /// Check if the plugin is allowed to be used by the current user.
        /// </summary>
        /// <returns>True, if the plugin is allowed to be used by the user</returns>
        public bool IsAllowedToUsePlugin(IUser user)
        {
            // The user is allowed if any one of their groups is allowed; with no groups or no
            // store the result stays false. The |= keeps an earlier true while the loop finishes.
            bool userIsAllowedToUseThisPlugin = false;

            foreach (IGroup tmpGroup in user.Groups)
            {
                if (settingsStore != null)
                {
                    userIsAllowedToUseThisPlugin |= this.settingsStore.isGroupAllowedToUsePlugin(tmpGroup);
                }
            }

            return userIsAllowedToUseThisPlugin;
        }

        public void KeyboardFocusFirstTab()
        {
            if (this.FocusFirstTabRequested != null)
            {
                this.FocusFirstTabRequested(this, new EventArgs());
            }
        }

        public void ClearContents()
        {
            // Nothing is reset before the display exists. In that case the facade is also kept, so
            // only a cleared display leads to a new facade.
            if (this.pluginDisplay != null)
            {
                this.pluginDisplay.ResetControlStates();
                this.FacadeObj = null;
            }
        }

        public bool CanNavigateAway()
        {
            // Without a display there is nothing pending to confirm; otherwise the display's
            // ConfirmWriteOperations decides.
            return this.pluginDisplay == null || this.pluginDisplay.ConfirmWriteOperations();
        }

        #region private functions
        /// <summary>
        /// Sets CanBeRead and CanBeWritten on the parameter from the toggles of its access level
        /// and reports whether it passes the requested check. The two lookups cache the answer per
        /// level so each level's toggles are evaluated once per call of ReadParameters or
        /// WriteParameters.
        /// </summary>
        private bool AddParameterToAccessDictionary(Parameter param, ref List<Functionality> functionalityList,
            bool read, ref Dictionary<AccessLevelEnum, bool> readPossibleLookup,
            ref Dictionary<AccessLevelEnum, bool> writePossibleLookup)
        {
            AccessLevelEnum accessLevel = param.AccessLevel;

            // In read mode only the read cache is checked. This suffices because the first
            // read-mode call for a level fills the write cache as well.
            bool availabilityCacheIsThere = (read && readPossibleLookup.ContainsKey(accessLevel)) ||
                (!read && writePossibleLookup.ContainsKey(accessLevel));
            // Cached branch: nothing is added to functionalityList, because the first call for
            // this level already added the functionality if it was enabled.
            if (availabilityCacheIsThere)
            {
                // In write mode CanBeRead is set to true so that the write check never marks a
                // parameter as unreadable.
                param.CanBeRead = read ? readPossibleLookup[accessLevel] : true; // if read, take the value from the lookup table. Otherwise use some value that won't hide the read state
                param.CanBeWritten = writePossibleLookup[accessLevel];
                return read ? param.CanBeRead : param.CanBeWritten;
            }

            // no availability cache, add functionality to the list and cache results after call is made
            Functionality readFunctionality = (Functionality)((int)accessLevel + 2 - 1);
            Functionality writeFunctionality = (Functionality)((int)accessLevel + 7 - 1);
            bool readEnabled = false;
            if (read)
            {
                readEnabled = this.GetFunctionalityToggle(readFunctionality).IsFullyEnabled();
                if (readEnabled)
                {
                    // Added once per level and only when enabled, so the list names each readable
                    // level once and feeds the history scope of the read.
                    functionalityList.Add(readFunctionality); // request the availability status of the required functionality
                }

                param.CanBeRead = readEnabled;
                // Add is safe here because this branch only runs when the level is not cached yet.
                readPossibleLookup.Add(accessLevel, readEnabled); // cache the availability status
            }

            // The write permission is evaluated and cached in both modes. In read mode this is
            // what guarantees the write cache entry that the cached branch reads.
            param.CanBeWritten = this.GetFunctionalityToggle(writeFunctionality).IsFullyEnabled();
            writePossibleLookup.Add(accessLevel, param.CanBeWritten);
            // The write functionality is listed only in write mode, so a parameter read never
            // records write permissions in the history.
            if (param.CanBeWritten && !read)
            {
                functionalityList.Add(writeFunctionality);
            }

            // Read mode keeps the parameter when reading is enabled; write mode keeps it when
            // writing is enabled.
            return read ? readEnabled : param.CanBeWritten;
        }

        /// <summary>Creates a new instance of a facade operation implementation.</summary>
        /// <returns>The instance.</returns>
        private ICBCUFacade GetFacade(ICustomerAccess customerAccess, IDeviceSelection deviceSelection)
        {
            // A new facade is built and initialized on each call; CurrentFacade is what makes one
            // facade serve all actions.
            CBCUFacade facade = new CBCUFacade(formSamtec);
            facade.Initialize(customerAccess, deviceSelection, this._Localizer);
            return facade;
        }

        /// <summary>
        /// Returns the slot in which the ECU information of the given action is kept.
        /// </summary>
        /// <param name="historyAction">The type of action that occured</param>
        /// <returns>The slot index, -1 for an unknown action.</returns>
        private int GetLastActionEcuInfoSlot(Action historyAction)
        {
            int historyActionId;
            switch (historyAction)
            {
                case Action.DiagnosticsClear:
                case Action.DiagnosticsRead:
                    historyActionId = 1;
                    break;
                case Action.ParametersWrite:
                case Action.ParametersRead:
                    historyActionId = 2;
                    break;
                case Action.SoftwareDownload:
                    historyActionId = 3;
                    break;
                case Action.InformationRead:
                case Action.InformationWrite:
                    historyActionId = 0;
                    break;
                default:
                    // The two users of this slot index the array with it directly, so only the
                    // actions listed above may be passed to them.
                    historyActionId = -1;
                    break;
            }

            return historyActionId;
        }

        private void SetLastActionEcuInfo(Action historyAction, EcuInfoCallResult ecuInfo)
        {
            int historyActionId = this.GetLastActionEcuInfoSlot(historyAction);
            // Besides its own slot, the most recent information is also kept in EcuInfoObj for
            // LastActionCallResult.
            this.LastActionEcuInfos[historyActionId] = ecuInfo;

            this.EcuInfoObj = ecuInfo; // Any ECU information required for the last operation
        }

        private EcuInfoCallResult GetLastActionEcuInfo(Action historyAction)
        {
            int historyActionId = this.GetLastActionEcuInfoSlot(historyAction);
            // Returns null when no action of this kind has completed since construction, for
            // example a clear before any diagnostics read.
            return (EcuInfoCallResult)this.LastActionEcuInfos[historyActionId];
        }

        #endregion

        #region events

        /// <summary>
        /// Call this method to raise a <see cref="CommunicationStarted"/> event.
        /// </summary>
        protected virtual void OnCommunicationStarted(StartCommunicationEventsArgs e)
        {
            if (this.CommunicationStarted != null)
            {
                this.CommunicationStarted(this, e);
            }
        }

        /// <summary>
        /// Starts the delay after which the <see cref="CommunicationStopped"/> event is raised.
        /// </summary>
        protected virtual void OnCommunicationStopped(EventArgs e)
        {
            // Only starts the delay. The event follows when the timer ticks, unless OnActionEnded
            // runs first.
            this.timerCommunicationStopped.Start();
        }

        private void CommunicationStoppedHandler(object sender, EventArgs e)
        {
            // The tick goes through OnActionEnded, which stops the timer, so each start raises the
            // event at most once.
            this.OnActionEnded();
        }

        /// <summary>
        /// Call this method to raise a <see cref="CommunicationStopped"/> event.
        /// </summary>
        protected virtual void OnActionEnded()
        {
            // Stopping first also cancels a pending tick when a worker's completion calls this
            // directly, so that path does not raise a second event later.
            this.timerCommunicationStopped.Stop();
            if (this.CommunicationStopped != null)
            {
                this.CommunicationStopped(this, EventArgs.Empty);
            }
        }

        protected virtual void OnProgressChanged(ProgressEventArgs e)
        {
            if (this.ProgressChanged != null)
            {
                this.ProgressChanged(this, e);
            }
        }

        private void CommunicationStarted_Execute(StartCommunicationEventsArgs args)
        {
            // BusyScope calls these three helpers from worker threads; each passes the matching On
            // method, its arguments and the context captured in the constructor to RaiseEvent.
            SynchronizationContextExtensions.RaiseEvent<StartCommunicationEventsArgs>(this.messageQueueContext, new Action<StartCommunicationEventsArgs>(this.OnCommunicationStarted), args);
        }

        private void CommunicationStopped_Execute(EventArgs args)
        {
            SynchronizationContextExtensions.RaiseEvent<EventArgs>(this.messageQueueContext, new Action<EventArgs>(this.OnCommunicationStopped), args);
        }

        private void ProgressChanged_Execute(ProgressEventArgs args)
        {
            SynchronizationContextExtensions.RaiseEvent<ProgressEventArgs>(this.messageQueueContext, new Action<ProgressEventArgs>(this.OnProgressChanged), args);
        }

        #endregion

        #region Access control
        /// <summary>
        /// Returns a list of customerids
        /// </summary>
        /// <param name="isCBCU3">Indicates if this customer is for CBCU2 or CBCU3.<br />
        /// <b>True - </b>This customer is for CBCU3.<br />
        /// <b>False - </b>This customer is for CBCU2.
        /// </param>
        /// <returns>A list of customerids</returns>
        public List<int> GetCustomerIds(bool isCBCU3)
        {
            return this.customerSetting.GetCustomerIds(isCBCU3);
        }

        /// <summary>
        /// Returns a list of enabled customerids
        /// </summary>
        /// <param name="isCBCU3">Indicates if this customer is for CBCU2 or CBCU3.<br />
        /// <b>True - </b>This customer is for CBCU3.<br />
        /// <b>False - </b>This customer is for CBCU2.
        /// </param>
        /// <returns>A list of customerids</returns>
        public List<int> GetEnabledCustomerIds(bool isCBCU3)
        {
            // The cast holds because the constructor assigns a CustomerAccess to customerAccess
            // and nothing shown reassigns it.
            return ((CustomerAccess)this.customerAccess).GetECUCustomerPlugins(isCBCU3);
        }

        public bool IsFunctionalityEnabled(Functionality[] functionalities)
        {
            // True if any one of the functionalities is fully enabled; an empty array gives false.
            // After the first true, || skips the remaining toggle lookups.
            bool available = false;
            foreach (Functionality currentFunctionality in functionalities)
            {
                available = available || this.GetFunctionalityToggle(currentFunctionality).IsFullyEnabled();
            }

            return available;
        }

        public bool IsCustomerPluginEnabled(int customerPlugin)
        {
            return this.IsCustomerPluginActive(customerPlugin);
        }

        /// <summary>
        /// Combines two sources: whether the key's customer settings enable the functionality and
        /// whether the stored settings enable it for the logged-in user. Both are looked up again
        /// on every call; without a store the user part is false.
        /// </summary>
        private FeatureToggle GetFunctionalityToggle(Functionality functionality)
        {
            List<Functionality> enabledFunctionalities = this.customerSetting.GetEnabledFunctionality();
            bool enabledByCustomer = enabledFunctionalities.Contains(functionality);
            IUser user = this._Configuration.LoggedInUser;
            bool enabledForUser = false;
            if (this.settingsStore != null)
            {
                enabledForUser = this.settingsStore.isFunctionalityEnabledForUser(functionality, user);
            }

            return new FeatureToggle(enabledByCustomer, enabledForUser);
        }

        private bool IsCustomerPluginActive(int customerPlugin)
        {
            // Only the stored per-user settings decide; without a store the plug-in is not active.
            IUser user = this._Configuration.LoggedInUser;
            bool allowed = false;
            if (this.settingsStore != null)
            {
                allowed = this.settingsStore.isCustomerPluginAllowedForUser(customerPlugin, user);
            }

            return allowed;
        }
        #endregion

        #region validation
        public void CheckIfHaspIsPresent()
        {
            // The toggle is discarded; only the lookups inside GetFunctionalityToggle run.
            this.GetFunctionalityToggle(Functionality.DiagnosticClear);
        }

        #endregion

        #region information
        private void OutputEcuInfo(CBCU.HistoryScope historyObject, EcuInfoCallResult output)
        {
            // One history row with five ECU fields. The installation date uses the same fixed
            // format string as the information list built in ReadInformation.
            historyObject.AddDetails(new string[] { output.ECUSN, output.SSPLCSVN, output.EcuInstallationDate.ToString(StringDecoder.DecodeBase64Unicode("eQB5AHkAeQAtAE0ATQAtAGQAZAA=")), output.ODO.ToString(), output.VIN });
        }

        private void OutputInformationData(CBCU.HistoryScope historyObject, List<CBCUInformation> output)
        {
            // Each changed entry adds a triple of index, current value and new value to one flat
            // row. Example: if entries 2 and 4 changed, the row is "2", old date, new date, "4",
            // old value, new value.
            List<string> changedInformations = new List<string>();
            for (int i = 0; i < output.Count; i++)
            {
                if (output[i].NewValueForWorker != null)
                {
                    changedInformations.Add(i.ToString());
                    changedInformations.Add(output[i].CurrentValue);
                    changedInformations.Add(output[i].NewValueForWorker);
                }
            }

            // The row is added even when nothing changed, in which case it is empty.
            historyObject.AddDetails(changedInformations.ToArray());
        }

        /// <summary>
        /// Reads the ECU information in the background.
        /// </summary>
        /// <param name="infoList">The list receiving the information entries.</param>
        /// <param name="completedCallback">The method thats's to call once the worker has finished or faulted.</param>
        internal void ReadInformationAsync(List<CBCUInformation> infoList, Action<DeferredException> completedCallback)
        {
            InformationReadRunner reader = new InformationReadRunner(this.ReadInformation);
            // No reference to the runner is kept; it is given the worker method, the list, the
            // callback and OnActionEnded.
            new AsyncOperationRunner(reader, infoList, completedCallback, this.OnActionEnded);
        }

        /// <summary>
        /// Fills the list with five entries in a fixed order and records the read in the history.
        /// The history scope is nested inside the busy scope, so it is disposed first and stores
        /// the ECU information in slot 0 before the busy scope's one-second sleep.
        /// </summary>
        internal void ReadInformation(List<CBCUInformation> infoList)
        {
            using (new BusyScope(this, Localizer.Find("JMj+w6SrsL2kv7Sou8E=")))
            {
                // ReadEcuInfo has to come first; GetEcuInfo then returns what that read obtained.
                this.CurrentFacade.ReadEcuInfo();
                EcuInfoCallResult output = this.CurrentFacade.GetEcuInfo();

                List<Functionality> functionalities = new List<Functionality>();
                functionalities.Add(Functionality.ECUInstallationDateWrite);
                functionalities.Add(Functionality.OdometerWrite);
                functionalities.Add(Functionality.VINWrite);
                using (CBCU.HistoryScope historyObject = new CBCU.HistoryScope(this, Action.InformationRead, functionalities.ToArray()))
                {
                    // Write access is decided per field from its toggle at read time; the two
                    // serial-number entries are always read-only.
                    CBCUInformation.Access ecuInstallationDateAccess = this.GetFunctionalityToggle(Functionality.ECUInstallationDateWrite).IsFullyEnabled() ? CBCUInformation.Access.Writable : CBCUInformation.Access.Readonly;
                    CBCUInformation.Access odometerAccess = this.GetFunctionalityToggle(Functionality.OdometerWrite).IsFullyEnabled() ? CBCUInformation.Access.Writable : CBCUInformation.Access.Readonly;
                    CBCUInformation.Access vinAccess = this.GetFunctionalityToggle(Functionality.VINWrite).IsFullyEnabled() ? CBCUInformation.Access.Writable : CBCUInformation.Access.Readonly;

                    // The entry order must stay: WriteInformation reads indexes 2, 3 and 4 as
                    // installation date, odometer and VIN.
                    infoList.Add(new CBCUInformation(Localizer.Find(StringDecoder.DecodeBase64Unicode("QwBCAEMAVQBTAGUAcgBpAGEAbABOAHUAbQBiAGUAcgA=")), CBCUInformation.Access.Readonly
                        , output.ECUSN, ParameterTypeEnum.STRING));
                    infoList.Add(new CBCUInformation(Localizer.Find("JMj+x7CkssWix7eyy7W4pqKyqqW4vKaq"), CBCUInformation.Access.Readonly
                        , output.SSPLCSVN, ParameterTypeEnum.STRING));
                    infoList.Add(new CBCUInformation(Localizer.Find("JMj+w6WqxMq6wMzQxq62tKKy"), ecuInstallationDateAccess
                        , output.EcuInstallationDate.ToString(StringDecoder.DecodeBase64Unicode("eQB5AHkAeQAtAE0ATQAtAGQAZAA=")), ParameterTypeEnum.DATE));
                    infoList.Add(new CBCUInformation(Localizer.Find(StringDecoder.DecodeBase64Unicode("TwBkAG8AbQBlAHQAZQByAFYAYQBsAHUAZQA=")), odometerAccess
                        , output.ODO.ToString(), ParameterTypeEnum.DWORD));
                    infoList.Add(new CBCUInformation(Localizer.Find("JMj+xMC9sLy6vA"), vinAccess
                        , output.VIN, ParameterTypeEnum.VIN));

                    // set output for history
                    OutputEcuInfo(historyObject, output);

                    // Marked only after the rows are written. An exception before this point makes
                    // the scope's Dispose discard the rows and leave slot 0 unchanged.
                    historyObject.MarkCompleted();
                }
            }
        }

        /// <summary>
        /// Sends the new values of entries 2 to 4 to the device together with the serial numbers of
        /// the last information action, logs the changed entries and returns the same list.
        /// </summary>
        internal List<CBCUInformation> WriteInformation(List<CBCUInformation> infoList)
        {
            // set culture stuff regarding multithreading and the specific worker's thread
            Thread.CurrentThread.CurrentUICulture = this.GetUiCulture();

            using (new BusyScope(this, Localizer.Find("MPK3xNC3s7Kikrbxx9K+yJS9rxyozLSq")))
            {
                // Add all functionalities for calling the history
                List<Functionality> functionalityList = new List<Functionality>();
                functionalityList.Add(Functionality.ECUInstallationDateWrite);
                functionalityList.Add(Functionality.OdometerWrite);
                functionalityList.Add(Functionality.VINWrite);
                using (CBCU.HistoryScope historyObject = new CBCU.HistoryScope(this, Action.InformationWrite, functionalityList.ToArray()))
                {
                    // Call the facade to do the writing
                    EcuInfoCallResult ecuInfo = GetLastActionEcuInfo(Action.InformationWrite);

                    string ECUSN = ecuInfo.ECUSN;
                    string SSPLCSVN = ecuInfo.SSPLCSVN;
                    // A null NewValueForWorker is passed on as null for that field, as it is for
                    // the odometer and date below.
                    string newVIN = infoList[4].NewValueForWorker;
                    uint? newODO = null;
                    if (infoList[3].NewValueForWorker != null)
                    {
                        // Convert.ToUInt32 throws FormatException or OverflowException for text
                        // such as "abc" or "4294967296"; the scope then disposes without
                        // completion and nothing is written.
                        newODO = Convert.ToUInt32(infoList[3].NewValueForWorker);
                    }

                    DateTime? newInstallDate = null;
                    if (infoList[2].NewValueForWorker != null)
                    {
                        // DateTime.Parse follows the thread's CurrentCulture, not the
                        // CurrentUICulture set at the top of this method.
                        newInstallDate = DateTime.Parse(infoList[2].NewValueForWorker);
                    }

                    this.CurrentFacade.WriteEcuInfo(ECUSN, SSPLCSVN, newVIN, newInstallDate, newODO);

                    // set output for history
                    OutputInformationData(historyObject, infoList);

                    historyObject.MarkCompleted();
                }
            }

            return infoList;
        }

        /// <summary>
        /// Writes the ECU information in the background.
        /// </summary>
        /// <param name="infoList">The information entries to write.</param>
        /// <param name="completedCallback">The method thats's to call once the worker has finished or faulted.</param>
        internal void WriteInformationAsync(List<CBCUInformation> infoList, Action<AsyncResult<List<CBCUInformation>>> completedCallback)
        {
            InformationWriteRunner writer = new InformationWriteRunner(this.WriteInformation);
            // Same pattern as the information read, but with a worker that returns the written
            // list to the callback.
            new AsyncWorker<List<CBCUInformation>>(writer, infoList, completedCallback, this.OnActionEnded);
        }

        #endregion

        #region diagnostics

        private List<DiagnosticItem> ParseDiagnosticList(string[] diagnosticList)
        {
            // A null array from the facade yields an empty list.
            List<DiagnosticItem> dia = new List<DiagnosticItem>();
            if (diagnosticList != null)
            {
                foreach (string error in diagnosticList)
                {
                    // Each raw entry becomes one DiagnosticItem using the shared translator.
                    DiagnosticItem item = new DiagnosticItem(error, this.TranslatorObj);
                    dia.Add(item);
                }
            }

            return dia;
        }

        private void OutputDiagnosticsResult(CBCU.HistoryScope historyObject, DiagnosticItem diag)
        {
            // Each diagnostic fills one history row of twelve fields, the six main values followed
            // by the additional information.
            historyObject.AddDetails(
                        new string[] {
                            diag.Status, diag.Priority, diag.Spn, diag.Fmi, diag.Occ, diag.Timestamp,
                            diag.AdditionalInformation.Mileage, diag.AdditionalInformation.FreezeFrame1, diag.AdditionalInformation.FreezeFrame2,
                            diag.AdditionalInformation.FreezeFrame3, diag.AdditionalInformation.FreezeFrame4, diag.AdditionalInformation.FreezeFrame5
                        });
        }

        /// <summary>
        /// Reads the diagnostics in the background.
        /// </summary>
        /// <param name="completedCallback">The method thats's to call once the worker has finished or faulted.</param>
        internal void ReadDiagnosticsAsync(Action<AsyncResult<List<DiagnosticItem>>> completedCallback)
        {
            DiagnosticsRunner reader = new DiagnosticsRunner(ReadDiagnostics);
            new AsyncWorker<List<DiagnosticItem>>(reader, completedCallback, OnActionEnded);
        }

        /// <summary>
        /// Reads the diagnostics list from the device, logs one row per entry and returns the
        /// parsed items.
        /// </summary>
        internal List<DiagnosticItem> ReadDiagnostics()
        {
            // set culture stuff regarding multithreading and the specific worker's thread
            Thread.CurrentThread.CurrentUICulture = this.GetUiCulture();

            // store whatever list is calculated
            List<DiagnosticItem> dia = new List<DiagnosticItem>();

            // Created before the try, so the finally disposes it just as a using block would,
            // after the busy scope inside has already ended.
            CBCU.HistoryScope historyObject = new CBCU.HistoryScope(this, Action.DiagnosticsRead, new Functionality[] { Functionality.DiagnosticRead });
            try
            {
                using (new BusyScope(this, Localizer.Find(StringDecoder.DecodeBase64Unicode("UgBlAGEAZABEAGkAYQBnAG4AbwBzAHQAaQBjAHMA"))))
                {
                    string[] diagnosticList = this.CurrentFacade.ReadDiagnostics();

                    dia = ParseDiagnosticList(diagnosticList);

                    foreach (DiagnosticItem diag in dia)
                    {
                        this.OutputDiagnosticsResult(historyObject, diag);
                    }

                    // An empty list still completes the scope, so slot 1 is filled even when the
                    // device reports nothing.
                    historyObject.MarkCompleted();
                }
            }
            finally
            {
                if (historyObject != null)
                {
                    historyObject.Dispose();
                }
            }

            return dia;
        }

        /// <summary>
        /// Clears the diagnostics in the background.
        /// </summary>
        /// <param name="completedCallback">The method thats's to call once the worker has finished or faulted.</param>
        internal void ClearDiagnosticsAsync(Action<AsyncResult<List<DiagnosticItem>>> completedCallback)
        {
            DiagnosticsRunner reader = new DiagnosticsRunner(ClearDiagnostics);
            new AsyncWorker<List<DiagnosticItem>>(reader, completedCallback, OnActionEnded);
        }

        /// <summary>
        /// Clears the diagnostics on the device and returns the list the facade reports afterwards,
        /// parsed and logged like a read.
        /// </summary>
        internal List<DiagnosticItem> ClearDiagnostics()
        {
            // store whatever list is calculated
            List<DiagnosticItem> dia = new List<DiagnosticItem>();

            // set culture stuff regarding multithreading and the specific worker's thread
            Thread.CurrentThread.CurrentUICulture = this.GetUiCulture();

            CBCU.HistoryScope historyObject = new CBCU.HistoryScope(this, Action.DiagnosticsClear, new Functionality[] { Functionality.DiagnosticClear });
            try
            {
                using (new BusyScope(this, Localizer.Find("SpaT6Me3tq21w6muuaq7sQ")))
                {
                    // Call the facade to do the clearing
                    EcuInfoCallResult ecuInfo = GetLastActionEcuInfo(Action.DiagnosticsClear);
                    string ECUSN = ecuInfo.ECUSN;
                    string SSPLCSVN = ecuInfo.SSPLCSVN;
                    string[] diagnosticList = this.CurrentFacade.ClearDiagnostics(ECUSN, SSPLCSVN);

                    dia = this.ParseDiagnosticList(diagnosticList);
                    foreach (DiagnosticItem diag in dia)
                    {
                        this.OutputDiagnosticsResult(historyObject, diag);
                    }

                    historyObject.MarkCompleted();
                }
            }
            finally
            {
                if (historyObject != null)
                {
                    historyObject.Dispose();
                }
            }

            return dia;
        }
        #endregion

        #region download

        /// <summary>
        /// Loads the EEPROM file and initializes all download parameters.
        /// </summary>
        /// <param name="readInfo">An information object which holds the reading adresses and thus which parameters to combine according to the customer settings.</param>
        /// <returns>The list of download parameters matching reading presumptions and customer settings.</returns>
        private List<Parameter> InitializeDownloadParameters(out EEPROMDataInfo[] readInfo, out List<Functionality> functionalityList)
        {
            List<Parameter> returnList = new List<Parameter>();
            readInfo = new EEPROMDataInfo[0];
            functionalityList = new List<Functionality>();
            // The temporary file always sits in the configured temp folder under a fixed file
            // name.
            string asamFilePath = Path.Combine(this._Configuration.TempFolder, StringDecoder.DecodeBase64Unicode("QQBTAEEATQAuAFoASQBQAA=="));
            // A relative temp folder is resolved against the entry assembly: the relative Uri
            // replaces the last segment of the executable's path. Example: C:\Tool\App.exe with
            // Temp\File gives C:\Tool\Temp\File.
            if (!Path.IsPathRooted(asamFilePath))
            {
                Uri entryAssembly = new Uri(new Uri(Assembly.GetEntryAssembly().Location), asamFilePath);
                asamFilePath = entryAssembly.LocalPath;
            }

            // A leftover file is removed before the facade writes a new one. If it can't be
            // deleted, a warning is shown and an empty list with an empty readInfo is returned.
            if (File.Exists(asamFilePath))
            {
                try
                {
                    File.Delete(asamFilePath);
                }
                catch (Exception)
                {
                    MessageBox.Show(Localizer.Find("JMj+y9Cptbmqw7SkuaW5yrrDp7KoxqO5tgCwqsG4pcO4z+Klvrm2yK6q", new object[] { asamFilePath }), Localizer.Find("JMj++Me3usih"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return returnList;
                }
            }

            bool settingsCheckEnabled;
            // The facade writes the ASAM data to this path and reports whether the settings check
            // is enabled; that flag is passed to the parser.
            this.CurrentFacade.ReadASAM(asamFilePath, out settingsCheckEnabled);

            A2lParser parser;
            try
            {
                // Any failure to unzip or to build the parser is reported, and an empty list is
                // returned.
                this._Configuration.unzipFile(asamFilePath, this._Configuration.TempFolder);
                parser = new A2lParser(this._Configuration.TempFolder, settingsCheckEnabled);
            }
            catch (Exception)
            {
                ProblemReporter.ShowReport(ProblemReporter.ReportKind.AsamFileError);
                return returnList;
            }

            List<Parameter> parsedParameters = parser.GetParameters();

            Dictionary<AccessLevelEnum, bool> readPossibleDictionary = new Dictionary<AccessLevelEnum, bool>();
            Dictionary<AccessLevelEnum, bool> writePossibleDictionary = new Dictionary<AccessLevelEnum, bool>();
            foreach (Parameter tmpParam in parsedParameters)
            {
                // Read mode keeps only parameters whose access level may be read and collects the
                // read functionalities that ReadParameters passes to the history.
                if (this.AddParameterToAccessDictionary(tmpParam, ref functionalityList, true, ref readPossibleDictionary, ref writePossibleDictionary))
                {
                    returnList.Add(tmpParam);
                }
            }

            int addressCounter = 0;

            // One entry per kept parameter, in the same order, because FillParametersWithData
            // pairs them by position.
            readInfo = new EEPROMDataInfo[returnList.Count];
            foreach (Parameter item in returnList)
            {
                // The buffer holds NumBytes times ArraySize for arrays, otherwise NumBytes.
                // Example: a 2-byte array of 5 entries gets 10 bytes.
                readInfo[addressCounter++] = new EEPROMDataInfo(item.Address, item.IsVariable, new byte[item.NumBytes * (item.IsArray ? item.ArraySize : 1)]);
            }

            try
            {
                // If removing the unzipped files fails, the problem is reported and the controls
                // are reset. The list and readInfo built so far are still returned.
                this._Configuration.removeUnzippedFiles(asamFilePath, this._Configuration.TempFolder);
            }
            catch (Exception)
            {
                ProblemReporter.ShowReport(ProblemReporter.ReportKind.AsamFileError);
                this.pluginDisplay.ResetControlStates();
                return returnList;
            }

            // The temporary file is removed again once parsing is done; a failure here shows the
            // same warning.
            if (File.Exists(asamFilePath))
            {
                try
                {
                    File.Delete(asamFilePath);
                }
                catch (Exception)
                {
                    MessageBox.Show(Localizer.Find("JMj+y9Cptbmqw7SkuaW5yrrDp7KoxqO5tgCwqsG4pcO4z+Klvrm2yK6q", new object[] { asamFilePath }), Localizer.Find("JMj++Me3usih"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return returnList;
                }
            }

            return returnList;
        }

        /// <summary>
        /// Fills all parameters with the required data read from the device.
        /// </summary>
        /// <param name="parameters">The parameters to fill.</param>
        /// <param name="readInfo">The array receiving all relevant information, ordered exactly like the parameters.</param>
        private void FillParametersWithData(ref List<Parameter> parameters, EEPROMDataInfo[] readInfo)
        {
            int arrayCounter = 0;
            foreach (Parameter item in parameters)
            {
                item.CurrentValue = this.GetCurrentLineNumericValue(item, readInfo[arrayCounter++].Data);
                item.NewValueForWorker = string.Empty;
            }
        }

        /// <summary>
        /// Tries to interpret the data of the passed parameter using the EEPROM data.
        /// </summary>
        /// <param name="currentParameter">The parameter to evaluate.</param>
        /// <param name="currentByteBlock">The EEPROM data to get the data of the parameter from.</param>
        /// <returns>A string containing the parameter value calculated from the EEPROM data.</returns>
        private string GetCurrentLineNumericValue(Parameter currentParameter, byte[] currentByteBlock)
        {
            string currentValue = "";
            CultureInfo local = new CultureInfo(StringDecoder.DecodeBase64Unicode("ZQBuAC0AVQBTAA=="));
            byte[] byteParameter = new byte[currentByteBlock.Length];
            for (int i = 0; i < currentByteBlock.Length; i++)
            {
                // The whole block is reversed, so for arrays the entry order flips too. Example:
                // block 01 02 03 04 as two UINT entries becomes 04 03 02 01; on a little-endian
                // host this yields 772 (0x0304) and then 258 (0x0102), so the block's last entry
                // comes first.
                byteParameter[currentByteBlock.Length - (i + 1)] = currentByteBlock[i];
            }

            int bytesPerEntry = currentParameter.NumBytes;
            // Integer division ignores trailing bytes that don't fill an entry, and a NumBytes of
            // zero throws DivideByZeroException.
            int numberofEntries = byteParameter.Length / bytesPerEntry;
            for (int j = 0; j < numberofEntries; j++)
            {
                float floatParameter;
                string tmpValue;
                int offset = j * bytesPerEntry;
                ParameterTypeEnum parameterTypeToEnum = currentParameter.ParameterType;
                switch (parameterTypeToEnum)
                {
                    case ParameterTypeEnum.BOOL:
                        // The single-byte types index with j, which equals offset only because an
                        // entry is one byte. BOOL maps any non-zero byte to one fixed string and
                        // zero to the other.
                        tmpValue = byteParameter[j] > 0 ? StringDecoder.DecodeBase64Unicode("MQA=") : StringDecoder.DecodeBase64Unicode("MAA=");
                        break;
                    case ParameterTypeEnum.BYTE:
                    case ParameterTypeEnum.USINT:
                        tmpValue = Convert.ToString(byteParameter[j]);
                        break;
                    case ParameterTypeEnum.SINT:
                        tmpValue = Convert.ToString((sbyte)byteParameter[j]);
                        break;
                    case ParameterTypeEnum.INT:
                        // BitConverter throws ArgumentException when the type is wider than the
                        // bytes left at offset, for example DINT with NumBytes 2 on the last
                        // entry.
                        tmpValue = Convert.ToString(BitConverter.ToInt16(byteParameter, offset));
                        break;
                    case ParameterTypeEnum.WORD:
                    case ParameterTypeEnum.UINT:
                        tmpValue = Convert.ToString(BitConverter.ToUInt16(byteParameter, offset));
                        break;
                    case ParameterTypeEnum.DINT:
                        tmpValue = Convert.ToString(BitConverter.ToInt32(byteParameter, offset));
                        break;
                    case ParameterTypeEnum.DWORD:
                    case ParameterTypeEnum.UDINT:
                        tmpValue = Convert.ToString(BitConverter.ToUInt32(byteParameter, offset));
                        break;
                    case ParameterTypeEnum.REAL:
                        floatParameter = BitConverter.ToSingle(byteParameter, offset);
                        // The REAL value uses a fixed format string and a culture built from a
                        // fixed name, so its text does not depend on the user's culture.
                        tmpValue = floatParameter.ToString(StringDecoder.DecodeBase64Unicode("UgA="), local);
                        break;
                    case ParameterTypeEnum.TIME:
                        tmpValue = Convert.ToString(BitConverter.ToInt64(byteParameter, offset));
                        break;
                    default:
                        // Types not listed produce an empty entry but still get a separator.
                        tmpValue = "";
                        break;
                }

                currentValue = currentValue + tmpValue + StringDecoder.DecodeBase64Unicode("IAA=");
            }

            // Spaces are trimmed from both ends of the joined text.
            return currentValue.Trim(new char[] { ' ' });
        }

        /// <summary>
        /// Reads the parameters in the background.
        /// </summary>
        /// <param name="completedCallback">The method thats's to call once the worker has finished or faulted.</param>
        internal void ReadParametersAsync(Action<AsyncResult<List<Parameter>>> completedCallback)
        {
            ParameterReadRunner reader = new ParameterReadRunner(ReadParameters);
            new AsyncWorker<List<Parameter>>(reader, completedCallback, this.OnActionEnded);
        }

        /// <summary>
        /// The worker function implementing what's to do in the background to read the parameter list.
        /// </summary>
        /// <returns>The filled parameter list.</returns>
        internal List<Parameter> ReadParameters()
        {
            // set culture stuff regarding multithreading and the specific worker's thread
            Thread.CurrentThread.CurrentUICulture = this.GetUiCulture();

            List<Parameter> returnList = new List<Parameter>();

            using (new BusyScope(this, Localizer.Find(StringDecoder.DecodeBase64Unicode("UgBlAGEAZABQAGEAcgBhAG0AZQB0AGUAcgBzAA=="))))
            {
                EEPROMDataInfo[] availableData;
                List<Functionality> functionalityList;
                returnList = InitializeDownloadParameters(out availableData, out functionalityList);

                // The placeholder carries a localized name and level 5. Adding ParameterReadLevel5
                // makes the history scope below record the attempt.
                if (returnList.Count == 0)
                {
                    Parameter tmpParameter = Parameter.Empty;
                    tmpParameter.Name = Localizer.Find(StringDecoder.DecodeBase64Unicode("TgBvAFAAYQByAGEAbQBlAHQAZQByAHMAQQB2AGEAaQBsAGEAYgBsAGUA"));
                    tmpParameter.AccessLevel = AccessLevelEnum.Level5;
                    returnList.Add(tmpParameter);
                    functionalityList.Add(Functionality.ParameterReadLevel5);
                }
                else
                {
                    // If the EEPROM read fails, the parameters keep their unfilled values and are
                    // still returned and logged.
                    if (this.CurrentFacade.ReadFromEeprom(availableData))
                    {
                        this.FillParametersWithData(ref returnList, availableData);
                    }
                }

                // When the scope completes, the ECU information is stored in slot 2, which
                // WriteParameters needs for its serial numbers.
                if (functionalityList.Count > 0)
                {
                    using (CBCU.HistoryScope historyObject = new CBCU.HistoryScope(this, Action.ParametersRead, functionalityList.ToArray()))
                    {
                        foreach (Parameter currentParameter in returnList)
                        {
                            this.OutputParameterRead(historyObject, currentParameter);
                        }

                        historyObject.MarkCompleted();
                    }
                }
            }

            return returnList;
        }

        private void OutputParameterRead(CBCU.HistoryScope historyObject, Parameter currentParameter)
        {
            string identifier = currentParameter.Identifier;
            if (currentParameter.IsArray)
            {
                // Array parameters have their identifier wrapped in a localized template before it
                // is logged.
                identifier = Localizer.Find(StringDecoder.DecodeBase64Unicode("YQByAHIAYQB5AE8AZgA="), new object[] { identifier });
            }

            historyObject.AddDetails(
            new string[] {
                    currentParameter.Name,
                    currentParameter.CurrentValue,
                    identifier
                });
        }

        /// <summary>
        /// Compares given parameters (new values and old values), sends them to EEPROM if necessary and reads back the values.
        /// </summary>
        /// <param name="paramList">List of parameters</param>
        /// <returns>List of parameters with read data</returns>
        internal List<Parameter> WriteParameters(List<Parameter> paramList)
        {
            // set culture stuff regarding multithreading and the specific worker's thread
            Thread.CurrentThread.CurrentUICulture = this.GetUiCulture();

            List<Functionality> functionalityList = new List<Functionality>();
            Dictionary<AccessLevelEnum, bool> readPossibleDictionary = new Dictionary<AccessLevelEnum, bool>();
            Dictionary<AccessLevelEnum, bool> writePossibleDictionary = new Dictionary<AccessLevelEnum, bool>();

            using (new BusyScope(this, Localizer.Find(StringDecoder.DecodeBase64Unicode("VwByAGkAdABlAFAAYQByAGEAbQBlAHQAZQByAHMA"))))
            {
                List<Parameter> arrangedParameterList = new List<Parameter>();
                foreach (Parameter currentParameter in paramList)
                {
                    // The write-mode check uses fresh per-call caches. Parameters that may not be
                    // written are left out of the write but are still read back below.
                    if (this.AddParameterToAccessDictionary(currentParameter, ref functionalityList, false, ref readPossibleDictionary, ref writePossibleDictionary))
                    {
                        arrangedParameterList.Add(currentParameter);
                    }
                }

                using (CBCU.HistoryScope historyObject = new CBCU.HistoryScope(this, Action.ParametersWrite, functionalityList.ToArray()))
                {
                    List<EEPROMDataInfo> valuesToWrite = new List<EEPROMDataInfo>();
                    foreach (Parameter currentParameter in arrangedParameterList)
                    {
                        // A null or empty new value means no change, so that parameter is neither
                        // written nor logged.
                        if (currentParameter.NewValueForWorker != null && currentParameter.NewValueForWorker != "")
                        {
                            valuesToWrite.Add(new EEPROMDataInfo(currentParameter.Address, currentParameter.IsVariable, currentParameter.ByteStream));
                            historyObject.AddDetails(new string[] { currentParameter.Name, currentParameter.CurrentValue, currentParameter.Identifier, currentParameter.NewValueForWorker });
                        }
                    }

                    // Call the facade to do the writing
                    EcuInfoCallResult ecuInfo = GetLastActionEcuInfo(Action.ParametersWrite);
                    string ECUSN = ecuInfo.ECUSN;
                    string SSPLCSVN = ecuInfo.SSPLCSVN;

                    // Read-back buffers are made for every parameter in paramList, in list order,
                    // whether or not it was written.
                    EEPROMDataInfo[] readInfo = new EEPROMDataInfo[paramList.Count];
                    int addressCounter = 0;
                    foreach (Parameter currentParameter in paramList)
                    {
                        readInfo[addressCounter++] = new EEPROMDataInfo(currentParameter.Address, currentParameter.IsVariable, new byte[currentParameter.NumBytes * (currentParameter.IsArray ? currentParameter.ArraySize : 1)]);
                    }

                    // On success every parameter is refreshed from the device, which also clears
                    // its new value. On failure the list is returned as given, and the scope is
                    // still marked completed.
                    if (this.CurrentFacade.WriteToEeprom(ECUSN, SSPLCSVN, valuesToWrite.ToArray(), readInfo))
                    { // only parseable if writing was successful
                        this.FillParametersWithData(ref paramList, readInfo);
                    }

                    historyObject.MarkCompleted();
                }
            }

            return paramList;
        }

        internal void WriteParametersAsync(List<Parameter> paramList, Action<AsyncResult<List<Parameter>>> completedCallback)
        {
            ParameterWriteRunner writer = new ParameterWriteRunner(this.WriteParameters);
            new AsyncWorker<List<Parameter>>(writer, paramList, completedCallback, this.OnActionEnded);
        }
        #endregion

        #region ASAM downloader

        /// <summary>
        /// reprogram the ECU
        /// </summary>
        /// <param name="filePath">filepath to the downloaded programfile</param>
        internal void DownloadProgram(string filePath, int altCustomerCode)
        {
            Thread.CurrentThread.CurrentUICulture = this.GetUiCulture();

            // Created outside the try, so the finally disposes it after the busy scope and the
            // final file cleanup.
            CBCU.HistoryScope historyObject = new CBCU.HistoryScope(this, Action.SoftwareDownload, new Functionality[] { Functionality.SoftwareDownload });
            try
            {
                string workDir = this._Configuration.TempFolder;
                // Same relative-path resolution against the entry assembly's location as for the
                // ASAM file.
                if (!Path.IsPathRooted(workDir))
                {
                    Uri entryAssembly = new Uri(new Uri(Assembly.GetEntryAssembly().Location), workDir);
                    workDir = entryAssembly.LocalPath;
                }

                using (new BusyScope(this))
                {
                    // Only files directly in the work folder are deleted. If that fails, a warning
                    // is shown and returning here leaves the history incomplete, so its Dispose
                    // discards the rows.
                    if (Directory.Exists(workDir))
                    {
                        try
                        {
                            string[] files = Directory.GetFiles(workDir);
                            foreach (string element in files)
                            {
                                File.Delete(element);
                            }
                        }
                        catch
                        {
                            if (MessageBox.Show(Localizer.Find(StringDecoder.DecodeBase64Unicode("VABlAG0AcABGAG8AbABkAGUAcgBOAG8AdABFAG0AcAB0AHkA")), Localizer.Find("JMj+z6ygs7mzsswJ"), MessageBoxButton.OK, MessageBoxImage.Exclamation) == MessageBoxResult.OK)
                            {
                                return;
                            }
                        }
                    }

                    if (!Directory.Exists(workDir))
                    {
                        Directory.CreateDirectory(workDir);
                    }

                    // The fixed suffix is appended only when the folder path lacks it, so it is
                    // never doubled.
                    string folder = workDir.EndsWith(StringDecoder.DecodeBase64Unicode("XAA=")) ? workDir : workDir + StringDecoder.DecodeBase64Unicode("XAA=");
                    try
                    {
                        this._Configuration.unzipFile(filePath, folder);
                    }
                    catch
                    {
                        // Any unzip failure surfaces as a FormatException, and both scopes then
                        // end without completion.
                        throw new FormatException(string.Format("JMj+yKusq6ekupWohLyt+8uzr6yop8C/sqiskrC6", filePath));
                    }

                    historyObject.AddDetails(new string[] { filePath });
                    // The handler is attached only while the download runs. The finally detaches
                    // it even on failure, so later facade events don't produce progress from it.
                    this.CurrentFacade.FacadeEvent += this.CBCU_FacadeEvent;
                    try
                    {
                        this.CurrentFacade.DownloadProgram(folder, altCustomerCode);
                    }
                    finally
                    {
                        this.CurrentFacade.FacadeEvent -= this.CBCU_FacadeEvent;
                    }

                    try
                    {
                        // Errors while removing the unzipped files are ignored and don't stop the
                        // download from counting as completed.
                        this._Configuration.removeUnzippedFiles(filePath, folder);
                    }
                    catch
                    {
                    }

                    // Completion is marked before the busy scope ends, so the history scope's
                    // Dispose records the ECU information in slot 3.
                    historyObject.MarkCompleted();
                }

                // This second cleanup runs outside the busy scope and without a try; an exception
                // here reaches the caller even though the history was already completed.
                if (Directory.Exists(workDir))
                {
                    string[] files = Directory.GetFiles(workDir);
                    foreach (string element in files)
                    {
                        File.Delete(element);
                    }
                }

                // A final 100 percent event is sent before the confirmation message box.
                this.ProgressChanged_Execute(new ProgressEventArgs(100, Localizer.Find(StringDecoder.DecodeBase64Unicode("UwBvAGYAdAB3AGEAcgBlAEQAbwB3AG4AbABvAGEAZABTAHUAYwBjAGUAcwBzAGYAdQBsAA=="))));
                MessageBox.Show(Localizer.Find("JMj+1b7K0rXDvajK1MDyuJ2jrLG5wrbHytO9r8DzucS/t6Ks0EnSnCM="), Localizer.Find(StringDecoder.DecodeBase64Unicode("SQBuAGYAbwByAG0AYQB0AGkAbwBuAA==")), MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            finally
            {
                if (historyObject != null)
                {
                    historyObject.Dispose();
                }
            }
        }

        /// <summary>
        /// Turns facade progress events into ProgressChanged events. PartId picks a fixed label,
        /// left empty for unknown ids, and ActionId picks the localized template that receives the
        /// label and the total percentage.
        /// </summary>
        private void CBCU_FacadeEvent(object sender, FacadeEventArgs e)
        {
            string state = string.Empty;

            switch (e.PartId)
            {
                case 0x01:
                    state = StringDecoder.DecodeBase64Unicode("IABHAEUATgBFAFIAQQBMAA==");
                    break;
                case 0x02:
                    state = StringDecoder.DecodeBase64Unicode("IABCAEEAUwBFAA==");
                    break;
                case 0x03:
                    state = StringDecoder.DecodeBase64Unicode("IABBAFMAQQBNAA==");
                    break;
                case 0x04:
                    state = StringDecoder.DecodeBase64Unicode("IABQAEwAQQBUAEYATwBSAE0A");
                    break;
                case 0x05:
                    state = StringDecoder.DecodeBase64Unicode("IABFAEUAUABSAE8ATQA=");
                    break;
                case 0x06:
                    state = StringDecoder.DecodeBase64Unicode("IABQAEwAQwA=");
                    break;
                case 0x07:
                    state = StringDecoder.DecodeBase64Unicode("IABQAEEAUgBBAE0ARQBUAEUAUgAtAFMARQBUAFMA");
                    break;
                case 0x08:
                    state = StringDecoder.DecodeBase64Unicode("IABFAEUAUABSAE8ATQAtAFYAQQBSAEkAQQBCAEwARQBTAA==");
                    break;
                case 0x09:
                    state = StringDecoder.DecodeBase64Unicode("IABFAEUAUABSAE8ATQAtAFAAQQBSAEEATQBFAFQARQBSAFMA");
                    break;
            }

            // An ActionId not listed raises no progress event; the template for ActionId 9
            // receives only the percentage.
            switch (e.ActionId)
            {
                case 0x01:
                    this.ProgressChanged_Execute(new ProgressEventArgs(e.TotalPercentage, Localizer.Find(StringDecoder.DecodeBase64Unicode("SQBtAHAAbwByAHQAaQBuAGcA"), new object[] { state, e.TotalPercentage })));
                    break;
                case 0x02:
                    this.ProgressChanged_Execute(new ProgressEventArgs(e.TotalPercentage, Localizer.Find(StringDecoder.DecodeBase64Unicode("RQByAGEAcwBlAEYAbABhAHMAaAA="), new object[] { state, e.TotalPercentage })));
                    break;
                case 0x03:
                    this.ProgressChanged_Execute(new ProgressEventArgs(e.TotalPercentage, Localizer.Find("JMj+w6yvs/G1/8PWvPXAz668ISI7vLu71410vLXGLTgtx8rUDA", new object[] { state, e.TotalPercentage })));
                    break;
                case 0x04:
                    this.ProgressChanged_Execute(new ProgressEventArgs(e.TotalPercentage, Localizer.Find("JMj+13mypL/2t8qx4dejaqOsxb+8s6SsyqWwtKO5tqK9uKi3", new object[] { state, e.TotalPercentage })));
                    break;
                case 0x05:
                    this.ProgressChanged_Execute(new ProgressEventArgs(e.TotalPercentage, Localizer.Find(StringDecoder.DecodeBase64Unicode("UgBlAHMAZQB0AHQAaQBuAGcARQBDAFUA"), new object[] { state, e.TotalPercentage })));
                    break;
                case 0x06:
                    this.ProgressChanged_Execute(new ProgressEventArgs(e.TotalPercentage, Localizer.Find("JMj+xMCzvbyoxsrppMLstbQhpCaqucGk", new object[] { state, e.TotalPercentage })));
                    break;
                case 0x07:
                    this.ProgressChanged_Execute(new ProgressEventArgs(e.TotalPercentage, Localizer.Find("JMj+xMCzvbyoxsrlyqbKsrSk", new object[] { state, e.TotalPercentage })));
                    break;
                case 0x08:
                    this.ProgressChanged_Execute(new ProgressEventArgs(e.TotalPercentage, Localizer.Find("JMj+w82zv8DLuqSz+7WguKW5yrrDIA", new object[] { state, e.TotalPercentage })));
                    break;
                case 0x09:
                    this.ProgressChanged_Execute(new ProgressEventArgs(e.TotalPercentage, Localizer.Find("JMj+w82zv8DIpq3CIA==", new object[] { e.TotalPercentage })));
                    break;
            }
        }

        /// <summary>
        /// Start a downloadtask in background
        /// </summary>
        /// <param name="pathAndFilename">The program file to download.</param>
        internal void DownloadProgramAsync(string pathAndFilename, int altCustomerCode, Action<DeferredException> completedCallback)
        {
            DownloadRunner downloader = new DownloadRunner(this.DownloadProgram);
            // Same as ReadInformationAsync, with the file path and the customer code passed on to
            // DownloadProgram.
            new AsyncOperationRunner(downloader, pathAndFilename, altCustomerCode, completedCallback, this.OnActionEnded);
        }

        #endregion

        #region History
        /// <summary>
        /// Loads the history data of the given files in the background.
        /// </summary>
        /// <param name="paramList">The history files to load</param>
        /// <param name="completedCallback">callback</param>
        internal void LoadHistoryAsync(List<string> paramList, Action<AsyncResult<List<ActionItem>>> completedCallback)
        {
            HistoryLoadRunner reader = new HistoryLoadRunner(LoadHistory);
            new AsyncWorker<List<ActionItem>>(reader, paramList, completedCallback, this.OnActionEnded);
        }

        /// <summary>
        /// Loads every listed history file from the configured history folder and returns the
        /// actions recorded under this plug-in's name, newest first.
        /// </summary>
        private List<ActionItem> LoadHistory(List<string> paramList)
        {
            // set culture stuff regarding multithreading and the specific worker's thread
            Thread.CurrentThread.CurrentUICulture = this.GetUiCulture();

            List<ActionItem> returnList = new List<ActionItem>();

            using (new BusyScope(this, Localizer.Find(StringDecoder.DecodeBase64Unicode("TABvAGEAZABIAGkAcwB0AG8AcgB5AA=="))))
            {
                foreach (string currentFile in paramList)
                {
                    try
                    {
                        string completeName = Path.Combine(this.creationConfiguration.HistoryFolder, currentFile);
                        // A file that doesn't exist is skipped without a message.
                        if (File.Exists(completeName))
                        {
                            HistoryItem fileData = HistoryItem.Load(completeName, this);

                            // Files written by other plug-ins are loaded but contribute no
                            // actions.
                            if (fileData.PluginName == this.Name)
                            {
                                foreach (ActionItem action in fileData.Actions)
                                {
                                    returnList.Add(action);
                                }
                            }

                            // The whole list is re-sorted after each file, so the result ends
                            // newest first whatever the file order. OrderByDescending is stable,
                            // so equal timestamps keep their loading order.
                            returnList = returnList.OrderByDescending(o => o.Timestamp).ToList();
                        }
                    }
                    catch
                    {
                        // A file that fails to load shows a message naming it, and the loop
                        // continues with the next file.
                        MessageBox.Show(Localizer.Find(StringDecoder.DecodeBase64Unicode("RQByAHIAbwByAEwAbwBhAGQAaQBuAGcASABpAHMAdABvAHIAeQA="), new object[] { currentFile }), Localizer.Find("JMj+z6ygsbakyGujxg=="), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                }
            }

            return returnList;
        }
        #endregion

        private partial class BusyScope : IDisposable
        {
            private CBCU owner;

            public BusyScope(CBCU cbcu) : this(cbcu, string.Empty)
            {
            }

            public BusyScope(CBCU cbcu, string text)
            {
                this.SetOwner(cbcu);
                cbcu.CommunicationStarted_Execute(new StartCommunicationEventsArgs());
            }

            public CBCU GetOwner()
            {
                return this.owner;
            }

            private void SetOwner(CBCU value)
            {
                this.owner = value;
            }

            /// <summary>
            /// Sleeps on the calling thread, usually a worker, for one second before starting the
            /// stop delay. CommunicationStopped therefore follows at least two seconds after the
            /// work ends, unless OnActionEnded raises it earlier.
            /// </summary>
            public void Dispose()
            {
                Thread.Sleep(PostActionLockTimeInMillis);
                this.GetOwner().CommunicationStopped_Execute(EventArgs.Empty);
            }
        }

        private partial class HistoryScope : IDisposable
        {
            private CBCU owner;
            private bool storeEcuInfo;
            private bool completed;
            private Action action;

            public HistoryScope(CBCU owner, Action action, Functionality[] functionalities)
            {
                this.owner = owner;
                this.action = action;
                this.storeEcuInfo = true;
                // The action is opened in the recorder under the plug-in's name and the logged-in
                // user.
                owner.GetHistoryRecorder().StartAction(owner.Name, action, owner.GetConfiguration().LoggedInUser);
            }

            /// <summary>
            /// A recorder failure is shown in a message box and not rethrown, so the device action
            /// continues without that row.
            /// </summary>
            public void AddDetails(params string[] details)
            {
                try
                {
                    this.owner.GetHistoryRecorder().AddActionRow(details);
                }
                catch
                {
                    MessageBox.Show(Localizer.Find(StringDecoder.DecodeBase64Unicode("SABpAHMAdABvAHIAeQBGAGEAaQBsAHUAcgBlAA==")), Localizer.Find("JMj+z6ygsbakyGujxg=="), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }

            public void MarkCompleted()
            {
                this.completed = true;
            }

            public void Dispose()
            {
                try
                {
                    if (this.storeEcuInfo && this.completed)
                    {
                        // The ECU information is fetched from the facade again at disposal, so it
                        // reflects the device state after the action. It then goes into the
                        // action's slot, EcuInfoObj and the history record.
                        EcuInfoCallResult ecuInfo = this.owner.CurrentFacade.GetEcuInfo();
                        this.owner.SetLastActionEcuInfo(this.action, ecuInfo);
                        this.owner.GetHistoryRecorder().RecordEcuInfo(ecuInfo);
                    }
                    else if (!this.completed)
                    {
                        // An action that never reached MarkCompleted, for example because of an
                        // exception, has its collected rows discarded.
                        this.owner.GetHistoryRecorder().ClearCurrentItems();
                    }
                }
                catch
                {
                    MessageBox.Show(Localizer.Find(StringDecoder.DecodeBase64Unicode("SABpAHMAdABvAHIAeQBGAGEAaQBsAHUAcgBlAA==")), Localizer.Find("JMj+z6ygsbakyGujxg=="), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }
        }
    }
}
