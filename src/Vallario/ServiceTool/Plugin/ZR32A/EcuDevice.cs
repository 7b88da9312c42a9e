/*
 * Runs the ZR32A plug-in's ECU jobs for the display. Each Async method hands a private job to an
 * AsyncWorker or AsyncInvoker. Each job runs inside a HistoryScope that records history rows,
 * raises CommunicationStarted and CommunicationStopped through the SynchronizationContext captured
 * at construction, and on success stores the ECU identification in _lastEcuInfo. VIN writes, DTC
 * clearing and parameter writes pass that stored serial number and software version to the facade.
 * Rights combine the dongle's licensed functionality with the settings store's per-group grants,
 * checked again on each call.
 */
namespace Vallario.ServiceTool.Plugin.ZR32A
{
    using A2lParsing;
    using AsyncCalls;
    using Async;
    using CustomerPlugins;
    using Recording;
    using Reporting.Problems;
    using ServiceSupport;
    using SynchronizationExtensions;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using Vallario.ServiceTool.Interface;
    using DiagnosticsTranslator = Vallario.ServiceTool.Plugin.CBCU.Diagnostics.DiagnosticsTranslator;
    using Vallario.ServiceTool.Plugin.CBCU.Download;
    using Vallario.ServiceTool.Plugin.ZR32A.Diagnostics;
    using Vallario.ServiceTool.Plugin.ZR32A.History;
    using Vallario.ServiceTool.Plugin.ZR32A.Information;
    using Vallario.ServiceTool.Plugin.ZR32A.Settings;
    using Vallario.ServiceTool.Plugin.ZR32A.Threading;
    using Vallario.ServiceTool.SamtecObject;
    using Vallario.ZR32AFacade;
    using Action = Vallario.ServiceTool.Plugin.CBCU.History.Action;

    /// <summary>
    /// The ZR32A plug-in: it holds the host's services, the facade over the host's Samtec
    /// interface, the rights (dongle and user groups) and the history, and runs the display's
    /// jobs in the background. Its IPlugin side is in EcuDevice.Plugin.cs.
    /// </summary>
    public partial class EcuDevice
    {
        private readonly IConfiguration _configuration;
        private readonly ZR32AInstanceConfiguration _instanceConfiguration;
        private readonly ZR32ACustomerSettings _customerSettings;
        private readonly SettingsStore _settingsStore;
        private readonly HistoryManager _historyManager;
        private readonly IZR32AFacade _facade;
        private readonly SynchronizationContext _messageQueueContext;
        private DiagnosticsTranslator _translator;
        /// <summary>
        /// Identification of the ECU seen by the last completed job. It stays empty until a job
        /// completes, and it supplies the serial number and software version that write and clear
        /// calls send.
        /// </summary>
        private EcuInfoCallResult _lastEcuInfo = new EcuInfoCallResult();

        public EcuDevice(IConfiguration configuration, ILocalizer localizer, FormSamtec formSamtec, ZR32AInstanceConfiguration instanceConfiguration)
        {
            // Set before anything else, so later Localizer.Find calls in jobs and windows have a
            // source.
            Localizer.Initialize(localizer);
            _configuration = configuration;
            _instanceConfiguration = instanceConfiguration;
            // Captured from the thread that builds the plug-in; every event raised here, including
            // those from background jobs, is raised through this context.
            _messageQueueContext = SynchronizationContext.Current;
            _customerSettings = new ZR32ACustomerSettings();
            // The store gets the dongle's customer IDs and every Functionality value as an int.
            _settingsStore = new SettingsStore(configuration, instanceConfiguration.SettingsFile, _customerSettings.GetCustomerIds(), Enum.GetValues(typeof(Functionality)).Cast<int>().ToList());
            _historyManager = new HistoryManager(instanceConfiguration.HistoryFolder, this);
            Vallario.ZR32AFacade.ZR32AFacade facade = new Vallario.ZR32AFacade.ZR32AFacade(formSamtec);
            // The facade is initialised before it is published through the interface field.
            facade.Initialize(new PluginCustomerAccess(_customerSettings, this), new DeviceSelectionDummy());
            _facade = facade;
        }

        /// <summary>
        /// Signatures of the jobs: AsyncInvoker runs those without a result, and AsyncWorker runs
        /// those whose result comes back through AsyncResult.
        /// </summary>
        internal delegate void ReadInformationWork(List<ZR32AInformation> informationList);

        internal delegate void SoftwareDownloadWork(string packageFile);

        internal delegate List<ZR32AInformation> WriteInformationWork(List<ZR32AInformation> informationList);

        internal delegate List<DiagnosticItem> DiagnosticsWork();

        internal delegate List<Parameter> ParameterReadWork();

        internal delegate List<Parameter> ParameterWriteWork(List<Parameter> parameters);

        internal delegate List<ActionItem> HistoryReadWork(List<string> historyFiles);

        internal event EventHandler FocusFirstTabRequested;

        public event EventHandler<StartCommunicationEventsArgs> CommunicationStarted;

        public event EventHandler CommunicationStopped;

        public event EventHandler<ProgressEventArgs> ProgressChanged;

        public string Name
        {
            get { return _instanceConfiguration.Name; }
        }

        internal ZR32AInstanceConfiguration GetInstanceConfiguration()
        {
            return _instanceConfiguration;
        }

        internal IConfiguration GetConfiguration()
        {
            return _configuration;
        }

        internal ZR32ACustomerSettings GetCustomerSettings()
        {
            return _customerSettings;
        }

        internal SettingsStore GetSettingsStore()
        {
            return _settingsStore;
        }

        /// <summary>The texts of SPN, FMI and freeze frames, read from the translation files when first asked for.</summary>
        internal DiagnosticsTranslator GetDiagnosticsTranslator()
        {
            // Built on first use, so the translation files are read only once diagnostics are
            // needed; later calls share the same instance.
            if (_translator == null)
            {
                _translator = new DiagnosticsTranslator(_instanceConfiguration.SpnTranslationFile, _instanceConfiguration.FmiTranslationFile, _instanceConfiguration.FreezeFrameTranslationFile);
            }

            return _translator;
        }

        #region Rights

        /// <summary>True if any of the functionalities is licensed on the dongle and allowed to one of the user's groups.</summary>
        internal bool IsFunctionalityEnabled(params Functionality[] functionalities)
        {
            // GetEnabledFunctionality is called on each check and not cached here.
            List<Functionality> licensed = _customerSettings.GetEnabledFunctionality();
            IUser user = _configuration.LoggedInUser;
            // One matching functionality is enough; with no functionalities passed, the result is
            // false.
            return functionalities.Any(functionality => licensed.Contains(functionality) && _settingsStore.isFunctionalityEnabledForUser(functionality, user));
        }

        internal bool IsCustomerPluginEnabled(int customerPlugin)
        {
            return _settingsStore.isCustomerPluginAllowedForUser(customerPlugin, _configuration.LoggedInUser);
        }

        /// <summary>Reads the dongle again (a missing dongle shows when the licence is next asked for).</summary>
        internal void CheckIfHaspIsPresent()
        {
            // Only the call's side effect matters; the returned list is dropped.
            _customerSettings.GetEnabledFunctionality();
        }

        private static Functionality ReadFunctionality(Parameter parameter)
        {
            // Maps access level n to the nth read level counted from ParameterReadLevel1, so level
            // 3 gives ParameterReadLevel1 + 2. This needs the read levels to be consecutive in the
            // enum.
            return (Functionality)((int)parameter.AccessLevel + (int)Functionality.ParameterReadLevel1 - 1);
        }

        private static Functionality WriteFunctionality(Parameter parameter)
        {
            // Same mapping, counted from ParameterWriteLevel1, for write rights.
            return (Functionality)((int)parameter.AccessLevel + (int)Functionality.ParameterWriteLevel1 - 1);
        }

        #endregion

        #region Background jobs

        /// <summary>
        /// Each Async method wraps its job in the matching delegate and passes it, its argument and
        /// the callback to the worker. Nothing is returned, so results and exceptions arrive only
        /// through the callback.
        /// </summary>
        internal void ReadInformationAsync(List<ZR32AInformation> informationList, Action<DeferredException> completedCallback)
        {
            new AsyncInvoker(new ReadInformationWork(ReadInformation), informationList, completedCallback);
        }

        internal void WriteInformationAsync(List<ZR32AInformation> informationList, Action<AsyncResult<List<ZR32AInformation>>> completedCallback)
        {
            new AsyncWorker<List<ZR32AInformation>>(new WriteInformationWork(WriteInformation), informationList, completedCallback);
        }

        internal void ReadDiagnosticsAsync(Action<AsyncResult<List<DiagnosticItem>>> completedCallback)
        {
            new AsyncWorker<List<DiagnosticItem>>(new DiagnosticsWork(ReadDiagnostics), completedCallback);
        }

        internal void ClearDiagnosticsAsync(Action<AsyncResult<List<DiagnosticItem>>> completedCallback)
        {
            new AsyncWorker<List<DiagnosticItem>>(new DiagnosticsWork(ClearDiagnostics), completedCallback);
        }

        internal void ReadParametersAsync(Action<AsyncResult<List<Parameter>>> completedCallback)
        {
            new AsyncWorker<List<Parameter>>(new ParameterReadWork(ReadParameters), completedCallback);
        }

        internal void WriteParametersAsync(List<Parameter> parameters, Action<AsyncResult<List<Parameter>>> completedCallback)
        {
            new AsyncWorker<List<Parameter>>(new ParameterWriteWork(WriteParameters), parameters, completedCallback);
        }

        internal void DownloadSoftwareAsync(string packageFile, Action<DeferredException> completedCallback)
        {
            new AsyncInvoker(new SoftwareDownloadWork(DownloadSoftware), packageFile, completedCallback);
        }

        internal void ReadHistoryAsync(List<string> historyFiles, Action<AsyncResult<List<ActionItem>>> completedCallback)
        {
            new AsyncWorker<List<ActionItem>>(new HistoryReadWork(ReadHistory), historyFiles, completedCallback);
        }

        #endregion

        #region Jobs

        private void ReadInformation(List<ZR32AInformation> informationList)
        {
            using (HistoryScope history = new HistoryScope(this, Action.InformationRead))
            {
                // ReadEcuInfo fetches the identification from the ECU, and GetEcuInfo returns what
                // was fetched.
                _facade.ReadEcuInfo();
                EcuInfoCallResult ecuInfo = _facade.GetEcuInfo();
                informationList.Add(new ZR32AInformation(Localizer.Find("ECUSerialNumber"), ecuInfo.ECUSN, false, ParameterTypeEnum.STRING));
                informationList.Add(new ZR32AInformation(Localizer.Find("SoftwareVersion"), ecuInfo.SSPLCSVN, false, ParameterTypeEnum.STRING));
                // The VIN is the only editable row, and only when VINWrite is both licensed and
                // granted to the user.
                informationList.Add(new ZR32AInformation(Localizer.Find("VIN"), ecuInfo.VIN, IsFunctionalityEnabled(Functionality.VINWrite), ParameterTypeEnum.VIN));
                // Logs every item in the list, including any the caller added beforehand.
                foreach (ZR32AInformation information in informationList)
                {
                    history.AddRow(information.Description, information.CurrentValue, string.Empty);
                }

                // Complete reads the ECU info again and stores it in _lastEcuInfo, which a later
                // VIN write then targets.
                history.Complete();
            }
        }

        /// <summary>Writes the new VIN to the ECU last read (the facade checks that it is still the same one).</summary>
        private List<ZR32AInformation> WriteInformation(List<ZR32AInformation> informationList)
        {
            using (HistoryScope history = new HistoryScope(this, Action.InformationWrite))
            {
                // The row is found by its VIN type, which marks the row ReadInformation added.
                ZR32AInformation vin = informationList.Find(information => information.Type == ParameterTypeEnum.VIN);
                // Serial number and software version come from the last completed job, not from
                // the list.
                _facade.WriteEcuInfo(_lastEcuInfo.ECUSN, _lastEcuInfo.SSPLCSVN, vin.NewValue);
                // Only rows that received a new value are logged, each with its old and new value.
                foreach (ZR32AInformation information in informationList.Where(information => information.NewValue != null))
                {
                    history.AddRow(information.Description, information.CurrentValue, information.NewValue);
                }

                history.Complete();
            }

            return informationList;
        }

        private List<DiagnosticItem> ReadDiagnostics()
        {
            using (HistoryScope history = new HistoryScope(this, Action.DiagnosticsRead))
            {
                List<DiagnosticItem> items = ToDiagnosticItems(_facade.ReadExtendedDiagnostics(), history);
                history.Complete();
                return items;
            }
        }

        /// <summary>Clears the DTCs of the ECU last read and reads back what remains.</summary>
        private List<DiagnosticItem> ClearDiagnostics()
        {
            using (HistoryScope history = new HistoryScope(this, Action.DiagnosticsClear))
            {
                // The facade gets the identification of the ECU last read and returns the DTCs
                // still present after clearing.
                List<DiagnosticItem> items = ToDiagnosticItems(_facade.ClearExtendedDiagnostics(_lastEcuInfo.ECUSN, _lastEcuInfo.SSPLCSVN), history);
                history.Complete();
                return items;
            }
        }

        private List<DiagnosticItem> ToDiagnosticItems(IEnumerable<DTCData> dtcs, HistoryScope history)
        {
            DiagnosticsTranslator translator = GetDiagnosticsTranslator();
            List<DiagnosticItem> items = new List<DiagnosticItem>();
            foreach (DTCData dtc in dtcs)
            {
                // SPN and FMI become invariant-culture strings; the SPN also keys the additional
                // info and its translation.
                string spn = dtc.SuspectParameterNumber.ToString(CultureInfo.InvariantCulture);
                // The remaining text fields are empty strings, and the DTC's environment data is
                // passed along with the item.
                DiagnosticItem item = new DiagnosticItem(spn, dtc.FailureModeIdentifier.ToString(CultureInfo.InvariantCulture), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, new AdditionalInfoItem(string.Empty, spn, translator), translator, dtc.EnvDataList);
                history.AddRow(item.ToHistoryRow());
                items.Add(item);
            }

            return items;
        }

        /// <summary>
        /// Uploads the ASAM archive from the ECU, takes from its A2L files the parameters whose
        /// level the user may read, and reads their values from the EEPROM.
        /// </summary>
        private List<Parameter> ReadParameters()
        {
            using (HistoryScope history = new HistoryScope(this, Action.ParametersRead))
            {
                // A fixed file name in the temp folder, so each read overwrites the previous
                // archive.
                string asamFile = Path.Combine(_configuration.TempFolder, "ZR32A_ASAM.ZIP");
                _facade.ReadASAM(asamFile);
                List<Parameter> parameters;
                try
                {
                    // The archive is unzipped into the temp folder itself, and A2lParser reads the
                    // A2L files from there.
                    _configuration.unzipFile(asamFile, _configuration.TempFolder);
                    parameters = new A2lParser(_configuration.TempFolder, false).GetParameters();
                }
                catch (Exception)
                {
                    // Any unzip or parse failure is reported to the user, and the read goes on
                    // with no parameters instead of failing the job.
                    ProblemReporter.ShowReport(ProblemReporter.ReportKind.AsamFileError);
                    parameters = new List<Parameter>();
                }
                finally
                {
                    // Errors while removing the unzipped files are ignored, so the archive itself
                    // is still deleted.
                    try
                    {
                        _configuration.removeUnzippedFiles(asamFile, _configuration.TempFolder);
                    }
                    catch
                    {
                    }
                    File.Delete(asamFile);
                }

                // Parameters whose access level the user may not read are dropped before the
                // EEPROM is read.
                parameters = parameters.Where(parameter => IsFunctionalityEnabled(ReadFunctionality(parameter))).ToList();
                if (parameters.Count == 0)
                {
                    // A single placeholder row carries the message. Returning here skips Complete,
                    // so Dispose drops the history action and _lastEcuInfo keeps its previous
                    // value.
                    Parameter none = Parameter.Empty;
                    none.Name = Localizer.Find("NoParametersAvailable");
                    return new List<Parameter> { none };
                }

                // One EEPROM block per parameter: values[i] holds the bytes for parameters[i],
                // with the length taken from ReadLength.
                byte[][] values = _facade.ReadEepromAddress(parameters.Select(parameter => parameter.Address).ToArray(), parameters.Select(parameter => ReadLength(parameter)).ToArray());
                for (int i = 0; i < parameters.Count; i++)
                {
                    parameters[i].CanBeRead = true;
                    // The write right is decided per parameter from its own access level.
                    parameters[i].CanBeWritten = IsFunctionalityEnabled(WriteFunctionality(parameters[i]));
                    parameters[i].CurrentValue = ToText(parameters[i], values[i]);
                    // The history row records the name, the value read and the type.
                    history.AddRow(parameters[i].Name, parameters[i].CurrentValue, parameters[i].ParameterType.ToString());
                }

                history.Complete();
                return parameters;
            }
        }

        /// <summary>Writes the new values the user may write to the ECU last read, and reads all values back.</summary>
        private List<Parameter> WriteParameters(List<Parameter> parameters)
        {
            using (HistoryScope history = new HistoryScope(this, Action.ParametersWrite))
            {
                // Only parameters that have a new value and a write right for their level are
                // written; the others are left out without notice.
                List<Parameter> changed = parameters.Where(parameter => !string.IsNullOrEmpty(parameter.NewValueForWorker) && IsFunctionalityEnabled(WriteFunctionality(parameter))).ToList();
                foreach (Parameter parameter in changed)
                {
                    history.AddRow(parameter.Name, parameter.NewValueForWorker, parameter.ParameterType.ToString());
                }

                // The facade receives the changed addresses with their byte streams, plus every
                // parameter's address and length; it returns one block per parameter, so values[i]
                // matches parameters[i].
                byte[][] values = _facade.WriteEepromAddress(_lastEcuInfo.ECUSN, _lastEcuInfo.SSPLCSVN,
                    changed.Select(parameter => parameter.Address).ToArray(), changed.Select(parameter => parameter.ByteStream).ToArray(),
                    parameters.Select(parameter => parameter.Address).ToArray(), parameters.Select(parameter => ReadLength(parameter)).ToArray());
                for (int i = 0; i < parameters.Count; i++)
                {
                    parameters[i].CurrentValue = ToText(parameters[i], values[i]);
                    // Clearing NewValue marks the edit as done once the value has been read back.
                    parameters[i].NewValue = null;
                }

                history.Complete();
            }

            return parameters;
        }

        private static byte ReadLength(Parameter parameter)
        {
            // Bytes to read are the element size times the element count: an array of 4 with
            // NumBytes 2 gives 8, and a non-array reads NumBytes.
            return (byte)(parameter.NumBytes * (parameter.IsArray ? parameter.ArraySize : 1));
        }

        /// <summary>The values of an EEPROM block as text, separated by spaces (the block is reversed, each value little-endian).</summary>
        private static string ToText(Parameter parameter, byte[] block)
        {
            // The whole block is reversed, then each element is read with BitConverter in the
            // machine's byte order (little-endian on x86 and x64). For example, an INT array block
            // 00 01 00 02 becomes 02 00 01 00 and reads as "2 1".
            byte[] bytes = block.Reverse().ToArray();
            List<string> values = new List<string>();
            // Steps by the element size; trailing bytes shorter than one element are ignored, and
            // an empty block gives an empty string.
            for (int offset = 0; offset + parameter.NumBytes <= bytes.Length; offset += parameter.NumBytes)
            {
                switch (parameter.ParameterType)
                {
                    case ParameterTypeEnum.BOOL:
                        // Any non-zero byte counts as true.
                        values.Add(bytes[offset] > 0 ? "1" : "0");
                        break;
                    case ParameterTypeEnum.SINT:
                        values.Add(((sbyte)bytes[offset]).ToString(CultureInfo.InvariantCulture));
                        break;
                    case ParameterTypeEnum.INT:
                        values.Add(BitConverter.ToInt16(bytes, offset).ToString(CultureInfo.InvariantCulture));
                        break;
                    case ParameterTypeEnum.DINT:
                        values.Add(BitConverter.ToInt32(bytes, offset).ToString(CultureInfo.InvariantCulture));
                        break;
                    case ParameterTypeEnum.REAL:
                        values.Add(BitConverter.ToSingle(bytes, offset).ToString("R", CultureInfo.InvariantCulture));
                        break;
                    case ParameterTypeEnum.TIME:
                        values.Add(BitConverter.ToInt64(bytes, offset).ToString(CultureInfo.InvariantCulture));
                        break;
                    // Other types are read unsigned: one byte, two bytes, or four bytes for any
                    // other size.
                    default:
                        values.Add((parameter.NumBytes == 1 ? bytes[offset] : parameter.NumBytes == 2 ? BitConverter.ToUInt16(bytes, offset) : BitConverter.ToUInt32(bytes, offset)).ToString(CultureInfo.InvariantCulture));
                        break;
                }
            }

            return string.Join(" ", values);
        }

        /// <summary>Unpacks the software package into a working folder and downloads it to the ECU, reporting progress.</summary>
        private void DownloadSoftware(string packageFile)
        {
            using (HistoryScope history = new HistoryScope(this, Action.SoftwareDownload))
            {
                // The working folder sits under the full path of the temp folder and is named
                // after this instance.
                string folder = Path.Combine(Path.GetFullPath(_configuration.TempFolder), Name + "_Download");
                if (Directory.Exists(folder))
                {
                    // Leftovers from an earlier run are removed, so only this package's files
                    // reach the download.
                    Directory.Delete(folder, true);
                }

                try
                {
                    _configuration.unzipFile(packageFile, folder);
                }
                catch (Exception ex)
                {
                    // An unzip failure is rethrown as FormatException with the same message,
                    // keeping the original as the inner exception.
                    throw new FormatException(ex.Message, ex);
                }

                history.AddRow(packageFile);
                // Progress is forwarded only while this download runs; the finally removes the
                // handler and the unpacked folder even if the download throws.
                _facade.FacadeEvent += Facade_FacadeEvent;
                try
                {
                    _facade.DownloadProgram(folder);
                }
                finally
                {
                    _facade.FacadeEvent -= Facade_FacadeEvent;
                    Directory.Delete(folder, true);
                }

                history.Complete();
            }

            // This final progress is raised after the scope has raised CommunicationStopped, and
            // only when the download did not throw.
            _messageQueueContext.RaiseEvent(OnProgressChanged, new ProgressEventArgs(100, Localizer.Find("SoftwareDownloadSuccessful")));
        }

        private void Facade_FacadeEvent(object sender, FacadeEventArgs e)
        {
            // The facade's total percentage, part and action are placed into the localised
            // progress text.
            _messageQueueContext.RaiseEvent(OnProgressChanged, new ProgressEventArgs(e.TotalPercentage, Localizer.Find("SoftwareDownloadProgress", e.PartId, e.ActionId, e.TotalPercentage)));
        }

        /// <summary>The actions of the given history files of this plug-in, newest first.</summary>
        private List<ActionItem> ReadHistory(List<string> historyFiles)
        {
            List<ActionItem> actions = new List<ActionItem>();
            foreach (string file in historyFiles)
            {
                try
                {
                    HistoryItem item = HistoryItem.Load(file, this);
                    // Files written by other plug-ins are skipped by comparing the stored plug-in
                    // name.
                    if (item.PluginName == Name)
                    {
                        actions.AddRange(item.Actions);
                    }
                }
                catch (Exception ex)
                {
                    // One unreadable file aborts the whole read, with the file name and cause in
                    // the message; the original exception is not kept as an inner exception.
                    throw new HistoryException(Localizer.Find("ErrorLoadingHistory", file, ex.Message));
                }
            }

            // Actions from all files are merged and sorted by timestamp, newest first.
            return actions.OrderByDescending(action => action.Timestamp).ToList();
        }

        #endregion

        #region IO monitor

        /// <summary>The IO monitor is there for a ZR32A that the dongle licenses.</summary>
        internal bool IsIoMonitoringEnabled()
        {
            return _customerSettings.IsZR32APresentOnKey;
        }

        /// <summary>The logged-in user may monitor if one of the user's groups may use the plug-in.</summary>
        internal bool IsIoMonitoringAllowed()
        {
            // Same group test as IsAllowedToUsePlugin, applied to the logged-in user and stopping
            // at the first allowed group.
            return _configuration.LoggedInUser.Groups.Any(group => _settingsStore.isGroupAllowedToUsePlugin(group));
        }

        /// <summary>
        /// The memory calls go straight to the facade, with no history action, communication events
        /// or rights check here.
        /// </summary>
        internal void BeginReadMemory()
        {
            _facade.BeginReadMemory();
        }

        internal byte[][] ReadMemory(uint[] addresses, int[] sizes)
        {
            return _facade.DoReadMemory(addresses, sizes);
        }

        internal void EndReadMemory()
        {
            _facade.EndReadMemory();
        }

        #endregion

        #region Events

        /// <summary>
        /// These raisers are called from jobs only through the captured context.
        /// </summary>
        private void OnCommunicationStarted(StartCommunicationEventsArgs e)
        {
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

        #endregion

        /// <summary>
        /// One job on the ECU as a history action: its rows are recorded as they come, the action
        /// is saved with the ECU's identification once the job completes, and dropped if it fails.
        /// The identification of a completed job is what later writes verify. Its end tells the
        /// host that the communication stopped.
        /// </summary>
        private class HistoryScope : IDisposable
        {
            private readonly EcuDevice owner;
            private bool completed;

            public HistoryScope(EcuDevice owner, Action action)
            {
                this.owner = owner;
                // Starting the action first means each AddRow lands in it.
                owner._historyManager.StartAction(owner.Name, action, owner._configuration.LoggedInUser);
                // Each job announces the communication as it starts, and Dispose announces its
                // end.
                owner._messageQueueContext.RaiseEvent(owner.OnCommunicationStarted, new StartCommunicationEventsArgs());
            }

            public void AddRow(params string[] row)
            {
                owner._historyManager.AddActionRow(row);
            }

            public void Complete()
            {
                // The identification is read from the facade when the job completes; only VIN,
                // serial number and software version are copied into _lastEcuInfo.
                EcuInfoCallResult ecuInfo = owner._facade.GetEcuInfo();
                owner._lastEcuInfo = new EcuInfoCallResult { VIN = ecuInfo.VIN, ECUSN = ecuInfo.ECUSN, SSPLCSVN = ecuInfo.SSPLCSVN };
                // Completed is set before EndAction, so a failing save does not also trigger
                // ClearCurrent in Dispose; the failure surfaces as a HistoryException.
                completed = true;
                try
                {
                    owner._historyManager.EndAction(ecuInfo);
                }
                catch (Exception ex)
                {
                    throw new HistoryException(Localizer.Find("HistoryFailure", ex.Message));
                }
            }

            public void Dispose()
            {
                // A job that threw, or returned without calling Complete, has its action cleared
                // unsaved.
                if (!completed)
                {
                    owner._historyManager.ClearCurrent();
                }

                // CommunicationStopped is raised whether the job succeeded or failed.
                owner._messageQueueContext.RaiseEvent(owner.OnCommunicationStopped, EventArgs.Empty);
            }
        }
    }
}
