/*
 * Drives one ECU device from a tabbed WPF control. Each device action first asks the user to
 * confirm, then starts an asynchronous call on the EcuDevice, and the matching callback rebuilds
 * the list with new item objects, puts the saved sort order back and sets the buttons. An enabled
 * Write button is the only record that parameter or information edits are still pending, and the
 * tab-switch handlers and ConfirmUnsavedParameters rely on it. Two FileSystemWatchers keep the
 * software packages list and the history groups current; they are wired in Plugin_Loaded and
 * disposed and replaced in Plugin_Unloaded. History files are grouped by the VIN and HSN values
 * parsed from their names, and the chosen group's action items can be turned into an HTML report
 * that is either opened from the temp folder or saved.
 */
namespace Vallario.ServiceTool.Plugin.ZR32A
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Text;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    using Vallario.ServiceTool.Interface;
    using Vallario.ServiceTool.Plugin.ZR32A;
    using Vallario.ServiceTool.Plugin.ZR32A.Diagnostics;
    using Vallario.ServiceTool.Plugin.CBCU.Download;
    using Vallario.ServiceTool.Plugin.CBCU.EditParameters;
    using Vallario.ServiceTool.Plugin.ZR32A.History;
    using Vallario.ServiceTool.Plugin.ZR32A.Information;
    using Vallario.ServiceTool.Plugin.ZR32A.IO;
    using Vallario.ServiceTool.Plugin.ZR32A.Threading;
    using Vallario.ZR32AFacade;
    using Reporting.Problems;
    using Async;
    using Recording;
    using ServiceSupport;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Interaction logic for ZR32ADisplay.xaml
    /// </summary>
    public partial class ZR32ADisplay : UserControl
    {
        #region Fields

        /// <summary>
        /// Device behind every read, write, configuration lookup and functionality check in this
        /// control; set once in the constructor.
        /// </summary>
        private EcuDevice _plugin;
        /// <summary>
        /// Tab selected most recently, kept by MainTabs_SelectionChanged. The mouse handler checks
        /// it to decide whether leaving the current tab would drop pending edits, and writes it
        /// back when the user cancels the switch.
        /// </summary>
        private TabItem _currentTab;
        /// <summary>
        /// Starting folder for the report save dialog. It comes from the instance configuration and
        /// is replaced by the folder of each successful save.
        /// </summary>
        private string _historyReportsFolder;
        /// <summary>
        /// One extension used for the temp report file name and for the save dialog's default
        /// extension and filter, so the two always agree.
        /// </summary>
        private string _reportExtension;
        /// <summary>
        /// Full path of the newest temp report. WriteReportFile deletes that file before writing
        /// the next one.
        /// </summary>
        private string _reportFile;
        /// <summary>
        /// Lazily loaded cache behind the EnvDataInfoManager property. Null means the file is read
        /// again on the next access, which LoadEnvData_Click forces after it replaces the file.
        /// </summary>
        private EnvDataInfoManager _envDataInfoManager;
        /// <summary>
        /// Maps each VIN parsed from a history file name to the full paths of this plugin's history
        /// files with that VIN; rebuilt from scratch by LoadHistoryGroups.
        /// </summary>
        private Dictionary<string, List<string>> _historyFilesByVin;
        /// <summary>
        /// Same grouping as the VIN map, keyed by HSN. Each history file is listed in both maps.
        /// </summary>
        private Dictionary<string, List<string>> _historyFilesByHsn;
        /// <summary>
        /// List the device fills during ReadInformationAsync. The grid is bound to new objects
        /// built from these entries, not to this list, and the list is cleared before each read and
        /// in ResetControlStates.
        /// </summary>
        private List<ZR32AInformation> _information;
        /// <summary>
        /// Packages folder shown in the UI. SetPackagesFolder writes it back to the instance
        /// configuration each time it changes.
        /// </summary>
        private string _softwarePackagesFolder;
        /// <summary>
        /// Watches the packages folder so the list follows files being added, removed or renamed.
        /// It is only configured once the control has loaded.
        /// </summary>
        private FileSystemWatcher _packagesWatcher;
        /// <summary>
        /// Watches the history folder. Any change marks the history groups as stale so they are
        /// scanned again the next time the History tab is selected.
        /// </summary>
        private FileSystemWatcher _historyWatcher;
        /// <summary>
        /// When true, selecting the History tab does not scan the history folder again.
        /// LoadHistoryGroups and OnHistoryRead set it, and HistoryFolder_Changed clears it, so the
        /// folder is scanned only after a change on disk.
        /// </summary>
        private bool _ignoreSelectionChanges;

        #endregion

        /// <summary>
        /// Does the setup that does not need the loaded visual tree. The watchers are created here
        /// without a path, and Plugin_Loaded attaches their handlers and starts them.
        /// </summary>
        public ZR32ADisplay(EcuDevice plugin)
        {
            InitializeComponent();
            _plugin = plugin;
            _information = new List<ZR32AInformation>();
            _packagesWatcher = new FileSystemWatcher();
            _historyWatcher = new FileSystemWatcher();
            _reportExtension = ".html";
            // The report save folder is read once here; after that only SetHistoryReportsFolder
            // changes it.
            _historyReportsFolder = plugin.GetInstanceConfiguration().HistoryReportsFolder;
            // Lets the device ask for focus to go to the overview tab.
            _plugin.FocusFirstTabRequested += new EventHandler(Plugin_FirstTabFocusRequested);
            // These two subscriptions live for the whole life of the control, unlike the
            // double-click handlers, which are attached and detached on load and unload.
            PackagesList.SelectionChanged += new SelectionChangedEventHandler(packagesList_SelectionChanged);
            ActionsList.SelectionChanged += new SelectionChangedEventHandler(actionList_SelectionChanged);
        }

        /// <summary>
        /// Gets the EnvDataInfoManager
        /// </summary>
        public EnvDataInfoManager EnvDataInfoManager
        {
            // Loads the manager from the configured EnvDataFilePath on first access and reuses it
            // after that. An exception thrown while loading reaches the caller, and TestData_Click
            // shows it in a message box.
            get
            {
                if (_envDataInfoManager == null)
                {
                    _envDataInfoManager = EnvDataInfoManager.FromFile(_plugin.GetInstanceConfiguration().EnvDataFilePath);
                }
                return _envDataInfoManager;
            }
        }

        /// <summary>
        /// Gets the plugin.
        /// </summary>
        public EcuDevice Plugin
        {
            get
            {
                return _plugin;
            }
        }

        /// <summary>
        /// Asks for confirmation and then starts the information read. The device fills
        /// _information and then calls OnInformationRead with any error packed in a
        /// DeferredException.
        /// </summary>
        private void ReadInformation_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(Localizer.Find(StringDecoder.DecodeBase64Unicode("")), Localizer.Find(StringDecoder.DecodeBase64Unicode("")), MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) != MessageBoxResult.OK)
            {
                return;
            }
            // Clears the shared list so the device starts from an empty one and rows from an
            // earlier read cannot be mixed in.
            _information.Clear();
            _plugin.ReadInformationAsync(_information, new Action<DeferredException>(OnInformationRead));
        }

        /// <summary>
        /// Rebuilds the information grid after a read. The grid gets new item objects, the earlier
        /// column sort is put back, and the first writable row is selected. The button states at
        /// the end run on every path, including after a handled error.
        /// </summary>
        private void OnInformationRead(DeferredException error)
        {
            bool writable = false;
            try
            {
                // The sort descriptions are copied before ItemsSource is replaced and added again
                // afterwards, so the user's column sort applies to the new list.
                SortDescriptionCollection sortDescriptions = new SortDescriptionCollection();
                foreach (SortDescription sortDescription in InformationList.Items.SortDescriptions)
                {
                    sortDescriptions.Add(sortDescription);
                }
                // Rethrows the read error only after the sort state is saved and before the grid
                // is touched, so a failed read leaves writable false. FacadeException and
                // HistoryException are handled below; any other exception type propagates.
                error.Rethrow();
                // Builds a new ZR32AInformation from each read entry, so the grid holds its own
                // objects and edits made there do not touch the entries in _information.
                List<ZR32AInformation> items = new List<ZR32AInformation>();
                foreach (ZR32AInformation information in _information)
                {
                    items.Add(new ZR32AInformation(information));
                }
                InformationList.ItemsSource = items;
                foreach (SortDescription sortDescription in sortDescriptions)
                {
                    InformationList.Items.SortDescriptions.Add(sortDescription);
                }
                // Finds the first item whose CanBeWritten is true by walking the list in order,
                // and selects it by its position. For example, if only the third of five items is
                // writable, index 2 is selected and writable becomes true.
                int index = 0;
                foreach (ZR32AInformation information in items)
                {
                    if (information.CanBeWritten)
                    {
                        InformationList.SelectedIndex = index;
                        writable = true;
                        break;
                    }
                    index++;
                }
            }
            catch (FacadeException ex)
            {
                ProblemReporter.ShowProblemMessage(ex.ErrorCode, ex.Message);
                ResetControlStates();
            }
            catch (HistoryException ex)
            {
                ShowError(ex.Message);
            }
            // With a writable row, Edit becomes enabled and the default button; without one, Read
            // stays the default. Write is always disabled after a read because nothing is pending
            // yet.
            ReadInformationButton.IsDefault = !writable;
            EditInformationButton.IsEnabled = writable;
            EditInformationButton.IsDefault = writable;
            WriteInformationButton.IsEnabled = false;
        }

        /// <summary>
        /// SelectedItem may be null when no row is selected; OpenInformationEditor returns without
        /// doing anything in that case.
        /// </summary>
        private void EditInformation_Click(object sender, RoutedEventArgs e)
        {
            OpenInformationEditor((ZR32AInformation)InformationList.SelectedItem);
        }

        /// <summary>
        /// Reuses the shared parameter editor for an information row by copying its description,
        /// pending value and type into a new Parameter. A changed value is stored as the row's
        /// NewValue, which counts as a pending edit.
        /// </summary>
        private void OpenInformationEditor(ZR32AInformation information)
        {
            if (information == null)
            {
                return;
            }
            Parameter parameter = new Parameter();
            parameter.Name = information.Description;
            parameter.NewValue = information.NewValue;
            parameter.ParameterType = information.Type;
            EditParameter editor = new EditParameter(parameter, (Window)_plugin.GetConfiguration().MainWindow);
            editor.Title = Localizer.Find(StringDecoder.DecodeBase64Unicode(""));
            editor.ShowDialog();
            Thread.Sleep(100);
            if (editor.ParamChanged)
            {
                information.NewValue = editor.Value;
                // Turning on Write is how the pending edit is recorded, and it depends on the
                // VINWrite functionality being enabled. The tab-leave warnings and
                // ConfirmUnsavedParameters check this button.
                WriteInformationButton.IsEnabled = _plugin.IsFunctionalityEnabled(new Functionality[] { Functionality.VINWrite });
                // The new value can be wider than the column, so the columns are sized again.
                ResizeColumns((GridView)InformationList.View);
            }
        }

        /// <summary>
        /// Walks up the visual tree from the clicked element to the ListViewItem that holds it.
        /// Double-clicks on headers or on empty space find no row and do nothing.
        /// </summary>
        private void InformationList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            DependencyObject source = (DependencyObject)e.OriginalSource;
            while (source != null && !(source is ListViewItem))
            {
                source = VisualTreeHelper.GetParent(source);
            }
            if (source != null)
            {
                // Maps the row container back to its data item, so the item that was
                // double-clicked is edited even when it is not the selected one.
                OpenInformationEditor((ZR32AInformation)InformationList.ItemContainerGenerator.ItemFromContainer(source));
            }
        }

        private void WriteInformation_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(Localizer.Find(StringDecoder.DecodeBase64Unicode("")), Localizer.Find(StringDecoder.DecodeBase64Unicode("")), MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.OK)
            {
                // Sends the whole bound list to the device, including rows that have no pending
                // value.
                _plugin.WriteInformationAsync((List<ZR32AInformation>)InformationList.ItemsSource, new Action<AsyncResult<List<ZR32AInformation>>>(OnInformationWritten));
            }
        }

        /// <summary>
        /// Rebuilds the information grid from the list the device returns after a write. A
        /// FacadeException or HistoryException thrown while taking the result or rebuilding is
        /// caught below.
        /// </summary>
        private void OnInformationWritten(AsyncResult<List<ZR32AInformation>> result)
        {
            try
            {
                SortDescriptionCollection sortDescriptions = new SortDescriptionCollection();
                foreach (SortDescription sortDescription in InformationList.Items.SortDescriptions)
                {
                    sortDescriptions.Add(sortDescription);
                }
                // The selection is remembered before the list is replaced. It is then moved to the
                // new copy with the same Description; if several copies share a Description, the
                // last one in the list is selected.
                ZR32AInformation selected = InformationList.SelectedItem as ZR32AInformation;
                List<ZR32AInformation> written = result.Result();
                List<ZR32AInformation> items = new List<ZR32AInformation>();
                foreach (ZR32AInformation information in written)
                {
                    ZR32AInformation copy = new ZR32AInformation(information);
                    // A written value becomes the current value and the pending value is cleared.
                    // For example, current "A" with new "B" becomes current "B" with no new value,
                    // so the grid stops showing it as pending.
                    if (information.NewValue != null)
                    {
                        copy.CurrentValue = information.NewValue;
                        copy.NewValue = null;
                    }
                    if (selected != null && selected.Description == copy.Description)
                    {
                        selected = copy;
                    }
                    items.Add(copy);
                }
                InformationList.ItemsSource = items;
                foreach (SortDescription sortDescription in sortDescriptions)
                {
                    InformationList.Items.SortDescriptions.Add(sortDescription);
                }
                InformationList.SelectedItem = selected;
                InformationList.ScrollIntoView(selected);
                // After a successful write nothing is pending: Write is disabled, Read becomes the
                // default, and Edit follows the VINWrite functionality.
                ReadInformationButton.IsDefault = true;
                EditInformationButton.IsEnabled = _plugin.IsFunctionalityEnabled(new Functionality[] { Functionality.VINWrite });
                WriteInformationButton.IsEnabled = false;
                ResizeColumns((GridView)InformationList.View);
            }
            catch (FacadeException ex)
            {
                // On a device failure, ResetControlStates empties every device view, and the
                // information buttons are then set so that only a new read is offered.
                ProblemReporter.ShowProblemMessage(ex.ErrorCode, ex.Message);
                ResetControlStates();
                ReadInformationButton.IsDefault = true;
                EditInformationButton.IsEnabled = false;
                WriteInformationButton.IsEnabled = false;
            }
            catch (HistoryException ex)
            {
                ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Left and Right can move between tab headers, so an arrow key pressed on the Information
        /// tab header while edits are pending asks the user first. Choosing Cancel marks the key as
        /// handled and the tab stays selected.
        /// </summary>
        private void InformationTab_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (WriteInformationButton.IsEnabled && (e.Key == Key.Left || e.Key == Key.Right))
            {
                // This call runs for any arrow key while information edits are pending, whether or
                // not the key came from the tab header.
                _plugin.CheckIfHaspIsPresent();
                if (e.Source is TabItem && (TabItem)e.Source == InformationTab)
                {
                    MessageBoxResult answer = MessageBox.Show(Localizer.Find(StringDecoder.DecodeBase64Unicode("VQBuAHMAYQB2AGUAZABQAGEAcgBhAG0AZQB0AGUAcgBzAA==")), Localizer.Find(StringDecoder.DecodeBase64Unicode("")), MessageBoxButton.OKCancel, MessageBoxImage.Question);
                    if (answer == MessageBoxResult.Cancel)
                    {
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Confirms first, then reads diagnostics; OnDiagnosticsRead shows the items that come
        /// back.
        /// </summary>
        private void ReadDiagnostics_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(Localizer.Find(StringDecoder.DecodeBase64Unicode("")), Localizer.Find(StringDecoder.DecodeBase64Unicode("")), MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.OK)
            {
                _plugin.ReadDiagnosticsAsync(new Action<AsyncResult<List<DiagnosticItem>>>(OnDiagnosticsRead));
            }
        }

        /// <summary>
        /// Clearing the fault memory uses the same callback as reading, so the list the device
        /// returns after clearing replaces the diagnostics view.
        /// </summary>
        private void DeleteFaultMemory_Clicked(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(Localizer.Find(StringDecoder.DecodeBase64Unicode("")), Localizer.Find(StringDecoder.DecodeBase64Unicode("")), MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.OK)
            {
                _plugin.ClearDiagnosticsAsync(new Action<AsyncResult<List<DiagnosticItem>>>(OnDiagnosticsRead));
            }
        }

        /// <summary>
        /// Reading the property may load the environment data file on first use, so a load failure
        /// is also shown here as a plain message.
        /// </summary>
        private void TestData_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                EnvDataViewer.ShowTestData(EnvDataInfoManager);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Replaces the configured environment data file with the text of a file the user picks,
        /// then drops the cached manager so the next use loads the new content. Nothing happens
        /// when no path is configured.
        /// </summary>
        private void LoadEnvData_Click(object sender, RoutedEventArgs e)
        {
            string envDataFilePath = _plugin.GetInstanceConfiguration().EnvDataFilePath;
            if (envDataFilePath == null || envDataFilePath.Trim().Length == 0)
            {
                return;
            }
            try
            {
                System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
                dialog.Title = Localizer.Find(StringDecoder.DecodeBase64Unicode("TABvAGEAZABFAG4AdgBEAGEAdABhAE0AZQB0AGEAVABpAHQAbABlAA=="));
                dialog.CheckFileExists = true;
                dialog.CheckPathExists = true;
                dialog.Filter = StringDecoder.DecodeBase64Unicode("RQBuAHYAaQByAG8AbgBtAGUAbgB0AGEAbAAgAEQAYQB0AGEAIABYAE0ATAAgAGYAaQBsAGUAIAAoACoALgB4AG0AbAApAHwAKgAuAHgAbQBsAA==");
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Reads the chosen file completely and writes that text over the configured
                    // file (append is false), so the old content does not survive.
                    using (StreamReader reader = new StreamReader(dialog.FileName))
                    {
                        using (StreamWriter writer = new StreamWriter(_plugin.GetInstanceConfiguration().EnvDataFilePath, false))
                        {
                            writer.Write(reader.ReadToEnd());
                        }
                    }
                    // Clearing the cache makes the EnvDataInfoManager property load the replaced
                    // file on its next access.
                    _envDataInfoManager = null;
                    MessageBox.Show(Localizer.Find(StringDecoder.DecodeBase64Unicode("TABvAGEAZABFAG4AdgBEAGEAdABhAE0AZQB0AGEAUwB1AGMAYwBlAHMAcwA=")));
                }
            }
            catch (Exception ex)
            {
                // Any failure in the dialog, the read or the write is reported through a localized
                // format string that is given the exception message.
                MessageBox.Show(Localizer.Find(StringDecoder.DecodeBase64Unicode("TABvAGEAZABFAG4AdgBEAGEAdABhAE0AZQB0AGEARQByAHIAbwByAA=="), new object[] { ex.Message }));
            }
        }

        /// <summary>
        /// Shows the diagnostic items from a read or a clear. Whatever the outcome, the clear
        /// button is enabled only when the DiagnosticClear functionality is enabled and the view
        /// holds items; after a reset the view is empty, so the button ends up disabled.
        /// </summary>
        private void OnDiagnosticsRead(AsyncResult<List<DiagnosticItem>> result)
        {
            try
            {
                DiagnosticsView.SetDiagnosticItems(result.Result());
            }
            catch (FacadeException ex)
            {
                ProblemReporter.ShowProblemMessage(ex.ErrorCode, ex.Message);
                ResetControlStates();
            }
            catch (HistoryException ex)
            {
                ShowError(ex.Message);
            }
            ClearDiagnosticsButton.IsEnabled = _plugin.IsFunctionalityEnabled(new Functionality[] { Functionality.DiagnosticClear }) && !DiagnosticsView.IsEmpty;
        }

        /// <summary>
        /// Works like OnInformationRead for parameters: it saves the sort, binds new Parameter
        /// objects built from the result and selects the first writable one. Here the error comes
        /// out of result.Result() instead of a DeferredException.
        /// </summary>
        private void OnParametersRead(AsyncResult<List<Parameter>> result)
        {
            bool writable = false;
            try
            {
                SortDescriptionCollection sortDescriptions = new SortDescriptionCollection();
                foreach (SortDescription sortDescription in ParametersList.Items.SortDescriptions)
                {
                    sortDescriptions.Add(sortDescription);
                }
                List<Parameter> parameters = result.Result();
                List<Parameter> items = new List<Parameter>();
                foreach (Parameter parameter in parameters)
                {
                    items.Add(new Parameter(parameter));
                }
                ParametersList.ItemsSource = items;
                foreach (SortDescription sortDescription in sortDescriptions)
                {
                    ParametersList.Items.SortDescriptions.Add(sortDescription);
                }
                int index = 0;
                foreach (Parameter parameter in items)
                {
                    if (parameter.CanBeWritten)
                    {
                        ParametersList.SelectedIndex = index;
                        writable = true;
                        break;
                    }
                    index++;
                }
            }
            catch (FacadeException ex)
            {
                ProblemReporter.ShowProblemMessage(ex.ErrorCode, ex.Message);
                ResetControlStates();
            }
            catch (HistoryException ex)
            {
                ShowError(ex.Message);
            }
            ReadParametersButton.IsDefault = !writable;
            // The Read button state is checked again against the five parameter read levels,
            // because ReadParameters_Click does not disable it but the state may need refreshing
            // after a read.
            ReadParametersButton.IsEnabled = _plugin.IsFunctionalityEnabled(new Functionality[] { Functionality.ParameterReadLevel1, Functionality.ParameterReadLevel2, Functionality.ParameterReadLevel3, Functionality.ParameterReadLevel4, Functionality.ParameterReadLevel5 });
            EditParameterButton.IsEnabled = writable;
            EditParameterButton.IsDefault = writable;
            WriteParametersButton.IsEnabled = false;
        }

        /// <summary>
        /// Rebuilds the parameter grid from the list the device returns after a write. Unlike the
        /// information path, values are not moved from new to current here; the items are bound as
        /// they come back.
        /// </summary>
        private void OnParametersWritten(AsyncResult<List<Parameter>> result)
        {
            try
            {
                SortDescriptionCollection sortDescriptions = new SortDescriptionCollection();
                foreach (SortDescription sortDescription in ParametersList.Items.SortDescriptions)
                {
                    sortDescriptions.Add(sortDescription);
                }
                // The selection is carried over by Name; because every matching copy replaces it,
                // the last copy with that Name ends up selected.
                Parameter selected = ParametersList.SelectedItem as Parameter;
                List<Parameter> written = result.Result();
                List<Parameter> items = new List<Parameter>();
                foreach (Parameter parameter in written)
                {
                    Parameter copy = new Parameter(parameter);
                    items.Add(copy);
                    if (selected != null && selected.Name == copy.Name)
                    {
                        selected = copy;
                    }
                }
                ParametersList.ItemsSource = items;
                foreach (SortDescription sortDescription in sortDescriptions)
                {
                    ParametersList.Items.SortDescriptions.Add(sortDescription);
                }
                ParametersList.SelectedItem = selected;
                ParametersList.ScrollIntoView(selected);
                // After a successful write, Edit follows the five write levels and becomes the
                // default button, and Write is disabled because nothing is pending.
                EditParameterButton.IsEnabled = _plugin.IsFunctionalityEnabled(new Functionality[] { Functionality.ParameterWriteLevel1, Functionality.ParameterWriteLevel2, Functionality.ParameterWriteLevel3, Functionality.ParameterWriteLevel4, Functionality.ParameterWriteLevel5 });
                EditParameterButton.IsDefault = true;
                WriteParametersButton.IsEnabled = false;
                ResizeColumns((GridView)ParametersList.View);
            }
            catch (FacadeException ex)
            {
                // On a device failure everything is reset, and both parameter edit buttons stay
                // off until a new read succeeds.
                ProblemReporter.ShowProblemMessage(ex.ErrorCode, ex.Message);
                ResetControlStates();
                EditParameterButton.IsEnabled = false;
                WriteParametersButton.IsEnabled = false;
            }
            catch (HistoryException ex)
            {
                ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Confirms first, then starts the parameter read.
        /// </summary>
        private void ReadParameters_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(Localizer.Find(StringDecoder.DecodeBase64Unicode("")), Localizer.Find(StringDecoder.DecodeBase64Unicode("")), MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) != MessageBoxResult.OK)
            {
                return;
            }
            _plugin.ReadParametersAsync(new Action<AsyncResult<List<Parameter>>>(OnParametersRead));
            // Write is disabled as soon as the read starts, so any pending parameter edits are
            // dropped from the pending state even before the new values arrive.
            WriteParametersButton.IsEnabled = false;
        }

        private void EditParameter_Click(object sender, RoutedEventArgs e)
        {
            OpenParameterEditor((Parameter)ParametersList.SelectedItem);
        }

        private void ParametersList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            DependencyObject source = (DependencyObject)e.OriginalSource;
            while (source != null && !(source is ListViewItem))
            {
                source = VisualTreeHelper.GetParent(source);
            }
            if (source != null)
            {
                OpenParameterEditor((Parameter)ParametersList.ItemContainerGenerator.ItemFromContainer(source));
            }
        }

        private void WriteParameters_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(Localizer.Find(StringDecoder.DecodeBase64Unicode("")), Localizer.Find(StringDecoder.DecodeBase64Unicode("")), MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.OK)
            {
                // Sends the whole bound parameter list, including unchanged rows, to the device.
                _plugin.WriteParametersAsync((List<Parameter>)ParametersList.ItemsSource, new Action<AsyncResult<List<Parameter>>>(OnParametersWritten));
            }
        }

        /// <summary>
        /// Setting each column to a fixed width and then clearing it back to its default automatic
        /// width makes the GridView size the column to its current content again. An auto-width
        /// column would not do this by itself when the content changes.
        /// </summary>
        private void ResizeColumns(GridView view)
        {
            foreach (GridViewColumn column in view.Columns)
            {
                column.Width = 1d;
                column.ClearValue(GridViewColumn.WidthProperty);
            }
        }

        /// <summary>
        /// Opens the editor on the bound Parameter itself. A confirmed change is stored in its
        /// NewValue, and Write is enabled according to the five write levels, which marks the edit
        /// as pending.
        /// </summary>
        private void OpenParameterEditor(Parameter parameter)
        {
            if (parameter == null)
            {
                return;
            }
            EditParameter editor = new EditParameter(parameter, (Window)_plugin.GetConfiguration().MainWindow);
            editor.ShowDialog();
            if (editor.ParamChanged)
            {
                parameter.NewValue = editor.Value;
                WriteParametersButton.IsEnabled = _plugin.IsFunctionalityEnabled(new Functionality[] { Functionality.ParameterWriteLevel1, Functionality.ParameterWriteLevel2, Functionality.ParameterWriteLevel3, Functionality.ParameterWriteLevel4, Functionality.ParameterWriteLevel5 });
                ResizeColumns((GridView)ParametersList.View);
            }
        }

        /// <summary>
        /// Works like the Information tab key handler, for the Parameters tab header: when
        /// parameter edits are pending, an arrow key asks first, and Cancel keeps the tab.
        /// </summary>
        private void ParametersTab_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (WriteParametersButton.IsEnabled && (e.Key == Key.Left || e.Key == Key.Right))
            {
                _plugin.CheckIfHaspIsPresent();
                if (e.Source is TabItem && (TabItem)e.Source == ParametersTab)
                {
                    MessageBoxResult answer = MessageBox.Show(Localizer.Find(StringDecoder.DecodeBase64Unicode("VQBuAHMAYQB2AGUAZABQAGEAcgBhAG0AZQB0AGUAcgBzAA==")), Localizer.Find(StringDecoder.DecodeBase64Unicode("RQBkAGkAdABQAGEAcgBhAG0AZQB0AGUAcgBzAA==")), MessageBoxButton.OKCancel, MessageBoxImage.Question);
                    if (answer == MessageBoxResult.Cancel)
                    {
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Runs before a tab header handles the click. When edits are pending on the tab being
        /// left, it asks the user; Cancel keeps _currentTab and consumes the click, and OK selects
        /// the clicked tab directly.
        /// </summary>
        private void Plugin_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TabItem tab = e.Source as TabItem;
            // This only applies when the click lands on a different tab header while the
            // Parameters tab is current and parameter edits are pending.
            if (tab != null && tab != ParametersTab && _currentTab == ParametersTab && WriteParametersButton.IsEnabled)
            {
                MessageBoxResult answer = MessageBox.Show(Localizer.Find(StringDecoder.DecodeBase64Unicode("VQBuAHMAYQB2AGUAZABQAGEAcgBhAG0AZQB0AGUAcgBzAA==")), Localizer.Find(StringDecoder.DecodeBase64Unicode("RQBkAGkAdABQAGEAcgBhAG0AZQB0AGUAcgBzAA==")), MessageBoxButton.OKCancel, MessageBoxImage.Question);
                if (answer == MessageBoxResult.Cancel)
                {
                    _currentTab = ParametersTab;
                    e.Handled = true;
                }
                else
                {
                    MainTabs.SelectedItem = tab;
                }
            }
            // Same check for the Information tab. Since _currentTab can only be one tab, at most
            // one of these two prompts appears for a single click.
            if (tab != null && tab != InformationTab && _currentTab == InformationTab && WriteInformationButton.IsEnabled)
            {
                MessageBoxResult answer = MessageBox.Show(Localizer.Find(StringDecoder.DecodeBase64Unicode("VQBuAHMAYQB2AGUAZABQAGEAcgBhAG0AZQB0AGUAcgBzAA==")), Localizer.Find(StringDecoder.DecodeBase64Unicode("")), MessageBoxButton.OKCancel, MessageBoxImage.Question);
                if (answer == MessageBoxResult.Cancel)
                {
                    _currentTab = InformationTab;
                    e.Handled = true;
                }
                else
                {
                    MainTabs.SelectedItem = tab;
                }
            }
            // Clicking the History tab header calls the device check before the tab opens.
            if (tab != null && tab == HistoryTab)
            {
                _plugin.CheckIfHaspIsPresent();
            }
        }

        /// <summary>
        /// Handles a change of the selected tab.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
        private void MainTabs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged also bubbles up from lists and combo boxes inside the tabs, so only
            // events raised by MainTabs itself count as a tab change.
            if (e.Source == MainTabs)
            {
                _currentTab = (TabItem)MainTabs.SelectedItem;
                if (_currentTab == null)
                {
                    return;
                }

                // Selecting the History tab scans the history folder only when the flag says the
                // groups are stale; otherwise the combo boxes keep their current groups and
                // selection.
                if (_currentTab == HistoryTab)
                {
                    if (_ignoreSelectionChanges)
                    {
                        return;
                    }
                    LoadHistoryGroups();
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Scans the history folder and groups the files that belong to this plugin by VIN and by
        /// HSN, then fills the two combo boxes with the group keys and no selection. For example,
        /// two files with the same VIN but different HSNs give one VIN entry listing both files and
        /// two HSN entries. A missing folder gives two empty combo boxes.
        /// </summary>
        private void LoadHistoryGroups()
        {
            _historyFilesByVin = new Dictionary<string, List<string>>();
            _historyFilesByHsn = new Dictionary<string, List<string>>();
            string historyFolder = _plugin.GetInstanceConfiguration().HistoryFolder;
            if (Directory.Exists(historyFolder))
            {
                string[] files = Directory.GetFiles(historyFolder);
                for (int index = 0; index < files.Length; index++)
                {
                    string file = files[index];
                    string pluginName = null;
                    string vin = null;
                    string hsn = null;
                    HistoryManager.ParseFileName(Path.GetFileName(file), out pluginName, out vin, out hsn);
                    // ParseFileName takes the plugin name, VIN and HSN from the file name; files
                    // of other plugins are skipped.
                    if (pluginName == _plugin.Name)
                    {
                        if (!_historyFilesByVin.ContainsKey(vin))
                        {
                            _historyFilesByVin[vin] = new List<string>();
                        }
                        _historyFilesByVin[vin].Add(file);
                        if (!_historyFilesByHsn.ContainsKey(hsn))
                        {
                            _historyFilesByHsn[hsn] = new List<string>();
                        }
                        _historyFilesByHsn[hsn].Add(file);
                    }
                }
            }
            VinComboBox.ItemsSource = new ObservableCollection<string>(_historyFilesByVin.Keys);
            VinComboBox.SelectedIndex = -1;
            HsnComboBox.ItemsSource = new ObservableCollection<string>(_historyFilesByHsn.Keys);
            HsnComboBox.SelectedIndex = -1;
            // Each handler is removed before it is added, so repeated loads leave exactly one
            // subscription on each combo box.
            VinComboBox.SelectionChanged -= new SelectionChangedEventHandler(VinComboBox_SelectionChanged);
            VinComboBox.SelectionChanged += new SelectionChangedEventHandler(VinComboBox_SelectionChanged);
            HsnComboBox.SelectionChanged -= new SelectionChangedEventHandler(HsnComboBox_SelectionChanged);
            HsnComboBox.SelectionChanged += new SelectionChangedEventHandler(HsnComboBox_SelectionChanged);
            // Marks the groups as current; HistoryFolder_Changed clears this when the folder
            // changes on disk.
            _ignoreSelectionChanges = true;
        }

        /// <summary>
        /// Handles the end of a software download. Download is re-enabled according to its
        /// functionality on every path. Device views are reset after success and after a
        /// FacadeException, but not after a FormatException or HistoryException.
        /// </summary>
        private void OnSoftwareDownloaded(DeferredException error)
        {
            bool succeeded = true;
            try
            {
                error.Rethrow();
            }
            catch (FacadeException ex)
            {
                ProblemReporter.ShowProblemMessage(ex.ErrorCode, ex.Message);
                ResetControlStates();
                succeeded = false;
            }
            catch (FormatException)
            {
                string message = Localizer.Find(StringDecoder.DecodeBase64Unicode(""));
                ShowError(message);
                succeeded = false;
            }
            catch (HistoryException ex)
            {
                ShowError(ex.Message);
                succeeded = false;
            }
            DownloadButton.IsEnabled = _plugin.IsFunctionalityEnabled(new Functionality[] { Functionality.SoftwareDownload });
            if (succeeded)
            {
                // After a successful download, the values read from the device before it are
                // cleared.
                ResetControlStates();
            }
        }

        /// <summary>
        /// Confirms first, then needs a selected package. The button is disabled while the download
        /// runs so it cannot be started twice; OnSoftwareDownloaded turns it back on.
        /// </summary>
        private void Download_Clicked(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(Localizer.Find(StringDecoder.DecodeBase64Unicode("")), Localizer.Find(StringDecoder.DecodeBase64Unicode("")), MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) != MessageBoxResult.OK)
            {
                return;
            }
            CustomItem<string> package = PackagesList.SelectedItem as CustomItem<string>;
            if (package == null)
            {
                return;
            }
            DownloadButton.IsEnabled = false;
            // The item's Object is the package's full file path.
            _plugin.DownloadSoftwareAsync(package.Object, new Action<DeferredException>(OnSoftwareDownloaded));
        }

        /// <summary>
        /// Opens the folder browser at the current packages folder and applies the chosen folder
        /// through SetPackagesFolder.
        /// </summary>
        private void Browse_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            dialog.SelectedPath = _softwarePackagesFolder;
            dialog.Description = Localizer.Find(StringDecoder.DecodeBase64Unicode(""));
            dialog.ShowNewFolderButton = false;
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SetPackagesFolder(dialog.SelectedPath);
            }
        }

        /// <summary>
        /// FileSystemWatcher raises its events on a worker thread, so the handler sends itself to
        /// the UI thread through the Dispatcher. On the UI thread it rescans the whole folder and
        /// does not use the event details.
        /// </summary>
        private void PackagesFolder_Changed(object sender, FileSystemEventArgs e)
        {
            if (Dispatcher.CheckAccess())
            {
                LoadPackages(_softwarePackagesFolder);
                return;
            }
            Dispatcher.BeginInvoke(new FileSystemEventHandler(PackagesFolder_Changed), new object[] { sender, e });
        }

        /// <summary>
        /// Turns the rename event into a plain change event so it goes through the same UI-thread
        /// rescan.
        /// </summary>
        private void PackagesFolder_Renamed(object sender, RenamedEventArgs e)
        {
            PackagesFolder_Changed(sender, new FileSystemEventArgs(WatcherChangeTypes.Renamed, Path.GetDirectoryName(e.FullPath), e.Name));
        }

        /// <summary>
        /// Download is enabled only when the functionality allows it and a package is selected.
        /// UpdateFunctionalityStates calls this directly with null event arguments, which is fine
        /// because the arguments are not used.
        /// </summary>
        public void packagesList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DownloadButton.IsEnabled = _plugin.IsFunctionalityEnabled(new Functionality[] { Functionality.SoftwareDownload }) && PackagesList.SelectedItem != null;
        }

        /// <summary>
        /// Called from Plugin_Loaded. Handlers are attached here to whichever watcher instance is
        /// current, and Plugin_Unloaded replaces that instance, so every load wires a fresh
        /// watcher.
        /// </summary>
        private void InitializePackagesWatcher()
        {
            _packagesWatcher.Changed += new FileSystemEventHandler(PackagesFolder_Changed);
            _packagesWatcher.Created += new FileSystemEventHandler(PackagesFolder_Changed);
            _packagesWatcher.Deleted += new FileSystemEventHandler(PackagesFolder_Changed);
            _packagesWatcher.Renamed += new RenamedEventHandler(PackagesFolder_Renamed);
            _softwarePackagesFolder = _plugin.GetInstanceConfiguration().SoftwarePackagesFolder;
            SetPackagesFolder(_softwarePackagesFolder);
        }

        /// <summary>
        /// Stores the folder in the field and in the instance configuration, shows it, and lists
        /// its packages. It then creates the folder if needed and points the watcher at it.
        /// </summary>
        private void SetPackagesFolder(string folder)
        {
            _softwarePackagesFolder = folder;
            _plugin.GetInstanceConfiguration().SoftwarePackagesFolder = _softwarePackagesFolder;
            PackagesFolderText.Text = folder;
            PackagesFolderText.ToolTip = folder;
            // The list is loaded before the folder is created, so a folder that did not exist yet
            // shows the no-packages label.
            LoadPackages(_softwarePackagesFolder);
            if (!Directory.Exists(_softwarePackagesFolder))
            {
                Directory.CreateDirectory(_softwarePackagesFolder);
            }
            // The watcher is pointed at the folder only if it exists, because a watcher path must
            // be an existing directory.
            if (Directory.Exists(_softwarePackagesFolder))
            {
                _packagesWatcher.Path = _softwarePackagesFolder;
                _packagesWatcher.EnableRaisingEvents = true;
            }
        }

        /// <summary>
        /// Rebuilds the packages list from the files that match two search patterns, first pattern
        /// first, and keeps the user's sort. Each item shows the file name and holds the full path.
        /// </summary>
        private void LoadPackages(string folder)
        {
            SortDescriptionCollection sortDescriptions = new SortDescriptionCollection();
            foreach (SortDescription sortDescription in PackagesList.Items.SortDescriptions)
            {
                sortDescriptions.Add(sortDescription);
            }
            List<CustomItem<string>> packages = new List<CustomItem<string>>();
            if (Directory.Exists(folder))
            {
                foreach (string file in Directory.GetFiles(folder, StringDecoder.DecodeBase64Unicode("KgAuAFoAUgAzADIAQQBfAEEA")))
                {
                    packages.Add(new CustomItem<string>(Path.GetFileName(file), file));
                }
                foreach (string file in Directory.GetFiles(folder, StringDecoder.DecodeBase64Unicode("KgAuAFoAUgAzADIAQQBfAFAA")))
                {
                    packages.Add(new CustomItem<string>(Path.GetFileName(file), file));
                }
            }
            PackagesList.ItemsSource = packages;
            foreach (SortDescription sortDescription in sortDescriptions)
            {
                PackagesList.Items.SortDescriptions.Add(sortDescription);
            }
            // An empty list shows the no-packages label and disables Download. A non-empty list
            // hides the label and leaves Download as the selection handler last set it.
            if (PackagesList.Items.Count > 0)
            {
                NoPackagesLabel.Visibility = Visibility.Hidden;
            }
            else
            {
                NoPackagesLabel.Visibility = Visibility.Visible;
                DownloadButton.IsEnabled = false;
            }
            ResizeColumns((GridView)PackagesList.View);
        }

        private void Plugin_FirstTabFocusRequested(object sender, EventArgs e)
        {
            OverviewTab.Focus();
        }

        /// <summary>
        /// Binds the action items read from the chosen history files and keeps the sort. It selects
        /// the first item so its data and the report buttons appear straight away.
        /// </summary>
        private void OnHistoryRead(AsyncResult<List<ActionItem>> result)
        {
            try
            {
                SortDescriptionCollection sortDescriptions = new SortDescriptionCollection();
                foreach (SortDescription sortDescription in ActionsList.Items.SortDescriptions)
                {
                    sortDescriptions.Add(sortDescription);
                }
                ActionsList.ItemsSource = result.Result();
                foreach (SortDescription sortDescription in sortDescriptions)
                {
                    ActionsList.Items.SortDescriptions.Add(sortDescription);
                }
                // The groups stay marked as current after a read, so returning to the History tab
                // does not rescan or reset the combo boxes.
                _ignoreSelectionChanges = true;
                if (ActionsList.Items.Count > 0)
                {
                    ActionsList.SelectedIndex = 0;
                }
            }
            catch (HistoryException ex)
            {
                ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Shows the data control of the selected action and enables the report buttons. With no
        /// selection, for example after the list is cleared, the content is emptied and both report
        /// buttons are disabled.
        /// </summary>
        public void actionList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ActionItem action = ActionsList.SelectedItem as ActionItem;
            if (action == null)
            {
                ActionGroup.Content = null;
                GenerateReportButton.IsEnabled = false;
                SaveReportButton.IsEnabled = false;
                return;
            }
            ActionGroup.Content = action.DataControl;
            GenerateReportButton.IsEnabled = true;
            SaveReportButton.IsEnabled = true;
        }

        /// <summary>
        /// Every Left or Right key pressed anywhere in the control calls the device check.
        /// </summary>
        private void Plugin_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Left || e.Key == Key.Right)
            {
                _plugin.CheckIfHaspIsPresent();
            }
        }

        /// <summary>
        /// Runs on the UI thread, sending itself there through the Dispatcher when needed. Any
        /// change to the history folder clears the actions list and marks the groups as stale, so
        /// the next selection of the History tab scans the folder again.
        /// </summary>
        private void HistoryFolder_Changed(object sender, FileSystemEventArgs e)
        {
            if (Dispatcher.CheckAccess())
            {
                ActionsList.ItemsSource = null;
                _ignoreSelectionChanges = false;
                return;
            }
            Dispatcher.BeginInvoke(new FileSystemEventHandler(HistoryFolder_Changed), new object[] { sender, e });
        }

        /// <summary>
        /// Turns the rename event into a change event so it goes through the same handler.
        /// </summary>
        private void HistoryFolder_Renamed(object sender, RenamedEventArgs e)
        {
            HistoryFolder_Changed(sender, new FileSystemEventArgs(WatcherChangeTypes.Renamed, Path.GetDirectoryName(e.FullPath), e.Name));
        }

        /// <summary>
        /// Asks for notes (null means the user cancelled), builds the HTML for the selected action
        /// and writes it to a new temp file, which is then started with Process.Start.
        /// </summary>
        private void GenerateReport_Click(object sender, RoutedEventArgs e)
        {
            string notes = AskForNotes();
            if (notes == null)
            {
                return;
            }
            ActionItem action = ActionsList.SelectedItem as ActionItem;
            ReportGenerator generator = new ReportGenerator(action, _plugin);
            string html = generator.GenerateHtml(notes, true);
            WriteReportFile(html);
            Process.Start(_reportFile);
        }

        /// <summary>
        /// Asks for notes, builds the HTML with the second argument false, and lets the user pick
        /// where to save it. A successful save also makes that folder the starting folder next
        /// time.
        /// </summary>
        private void SaveReport_Click(object sender, RoutedEventArgs e)
        {
            string notes = AskForNotes();
            if (notes == null)
            {
                return;
            }
            ActionItem action = ActionsList.SelectedItem as ActionItem;
            ReportGenerator generator = new ReportGenerator(action, _plugin);
            string html = generator.GenerateHtml(notes, false);
            Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();
            dialog.InitialDirectory = _historyReportsFolder;
            dialog.Title = Localizer.Find(StringDecoder.DecodeBase64Unicode("UwBlAGwAZQBjAHQASABpAHMAdABvAHIAeQBTAGEAdgBlAEYAbwBsAGQAZQByAA=="));
            dialog.DefaultExt = _reportExtension;
            // The filter is joined from fixed pieces around _reportExtension, so it always matches
            // the default extension.
            dialog.Filter = string.Concat(StringDecoder.DecodeBase64Unicode(""), _reportExtension, StringDecoder.DecodeBase64Unicode("KQB8ACoA"), _reportExtension);
            dialog.RestoreDirectory = true;
            if (dialog.ShowDialog() == true)
            {
                try
                {
                    string file = Path.GetFullPath(dialog.FileName);
                    // Any existing file at the chosen path is deleted before the report is
                    // written.
                    if (File.Exists(file))
                    {
                        File.Delete(file);
                    }
                    File.WriteAllText(file, html, Encoding.UTF8);
                    SetHistoryReportsFolder(Path.GetDirectoryName(dialog.FileName));
                    MessageBox.Show(Localizer.Find(StringDecoder.DecodeBase64Unicode("SABpAHMAdABvAHIAeQBSAGUAcABvAHIAdABTAGEAdgBlAGQA")), Localizer.Find(StringDecoder.DecodeBase64Unicode("SABpAHMAdABvAHIAeQBSAGUAcABvAHIAdAA=")), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                catch (Exception ex)
                {
                    ShowError(ex.Message);
                }
            }
        }

        /// <summary>
        /// Writes the folder to the instance configuration only when it differs from the current
        /// one.
        /// </summary>
        private void SetHistoryReportsFolder(string folder)
        {
            if (_historyReportsFolder != folder)
            {
                _historyReportsFolder = folder;
                _plugin.GetInstanceConfiguration().HistoryReportsFolder = _historyReportsFolder;
            }
        }

        /// <summary>
        /// Choosing a VIN clears the HSN selection so only one grouping drives the actions list.
        /// Clearing the other box raises its handler, which sees no selected value and returns. The
        /// chosen key then loads its history files asynchronously.
        /// </summary>
        private void VinComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
            if (comboBox.SelectedIndex != -1)
            {
                HsnComboBox.SelectedIndex = -1;
            }
            object selected = comboBox.SelectedValue;
            if (selected == null)
            {
                return;
            }
            _plugin.ReadHistoryAsync(_historyFilesByVin[selected.ToString()], new Action<AsyncResult<List<ActionItem>>>(OnHistoryRead));
            e.Handled = true;
        }

        /// <summary>
        /// Mirror of the VIN handler: choosing an HSN clears the VIN selection and loads that HSN's
        /// files.
        /// </summary>
        private void HsnComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
            if (comboBox.SelectedIndex != -1)
            {
                VinComboBox.SelectedIndex = -1;
            }
            object selected = comboBox.SelectedValue;
            if (selected == null)
            {
                return;
            }
            _plugin.ReadHistoryAsync(_historyFilesByHsn[selected.ToString()], new Action<AsyncResult<List<ActionItem>>>(OnHistoryRead));
            e.Handled = true;
        }

        /// <summary>
        /// Attaches the history change handlers to the current watcher and starts it. The folder is
        /// created first because the watcher's Path must be an existing directory.
        /// </summary>
        private void InitializeHistoryWatcher()
        {
            _historyWatcher.Changed += new FileSystemEventHandler(HistoryFolder_Changed);
            _historyWatcher.Created += new FileSystemEventHandler(HistoryFolder_Changed);
            _historyWatcher.Deleted += new FileSystemEventHandler(HistoryFolder_Changed);
            _historyWatcher.Renamed += new RenamedEventHandler(HistoryFolder_Renamed);
            string historyFolder = _plugin.GetInstanceConfiguration().HistoryFolder;
            if (!Directory.Exists(historyFolder))
            {
                Directory.CreateDirectory(historyFolder);
            }
            _historyWatcher.Path = historyFolder;
            _historyWatcher.EnableRaisingEvents = true;
        }

        /// <summary>
        /// Deletes the previous temp report, makes sure the temp folder exists, and writes the HTML
        /// in UTF-8 to a file with a new GUID name, so every report gets its own path.
        /// </summary>
        private void WriteReportFile(string html)
        {
            if (_reportFile != null && File.Exists(_reportFile))
            {
                File.Delete(_reportFile);
            }
            string tempFolder = Path.GetFullPath(_plugin.GetConfiguration().TempFolder);
            if (!Directory.Exists(tempFolder))
            {
                Directory.CreateDirectory(tempFolder);
            }
            _reportFile = Path.Combine(tempFolder, Guid.NewGuid().ToString() + _reportExtension);
            File.WriteAllText(_reportFile, html, Encoding.UTF8);
        }

        /// <summary>
        /// Shows the notes dialog and returns null if it is not confirmed. Otherwise it returns the
        /// typed text after replacing one fixed character sequence with another before the notes go
        /// into the HTML.
        /// </summary>
        private string AskForNotes()
        {
            string notes = null;
            NotesDialog dialog = new NotesDialog(Localizer.Find(StringDecoder.DecodeBase64Unicode("SABpAHMAdABvAHIAeQBOAG8AdABlAHMA")), (Window)_plugin.GetConfiguration().MainWindow);
            if (dialog.ShowDialog() == true)
            {
                notes = dialog.GetText().Replace(StringDecoder.DecodeBase64Unicode("DQAKAA=="), StringDecoder.DecodeBase64Unicode("PABiAHIAIAAvAD4ADQAKAA=="));
            }
            return notes;
        }

        /// <summary>
        /// Setup that needs the loaded control: both watchers are started, the functionality-based
        /// button states are set, and Edit starts disabled until a read has run.
        /// </summary>
        private void Plugin_Loaded(object sender, RoutedEventArgs e)
        {
            InitializePackagesWatcher();
            InitializeHistoryWatcher();
            UpdateFunctionalityStates();
            EditParameterButton.IsEnabled = false;
            // The double-click handlers are added here and removed in Plugin_Unloaded, so loading
            // the control again does not attach them twice.
            ParametersList.MouseDoubleClick += new MouseButtonEventHandler(ParametersList_MouseDoubleClick);
            InformationList.MouseDoubleClick += new MouseButtonEventHandler(InformationList_MouseDoubleClick);
        }

        /// <summary>
        /// Undoes what Plugin_Loaded did. The disposed watchers are replaced with fresh ones so the
        /// next load can configure and start them again.
        /// </summary>
        private void Plugin_Unloaded(object sender, RoutedEventArgs e)
        {
            ParametersList.MouseDoubleClick -= new MouseButtonEventHandler(ParametersList_MouseDoubleClick);
            InformationList.MouseDoubleClick -= new MouseButtonEventHandler(InformationList_MouseDoubleClick);
            _packagesWatcher.Dispose();
            _historyWatcher.Dispose();
            _packagesWatcher = new FileSystemWatcher();
            _historyWatcher = new FileSystemWatcher();
        }

        /// <summary>
        /// Empties everything taken from the device (information, parameters and diagnostics) and
        /// disables their edit, write and clear buttons, which also drops any pending edits.
        /// Packages and history are not affected.
        /// </summary>
        internal void ResetControlStates()
        {
            _information.Clear();
            InformationList.ItemsSource = new List<ZR32AInformation>();
            EditInformationButton.IsEnabled = false;
            WriteInformationButton.IsEnabled = false;
            ParametersList.ItemsSource = new List<Parameter>();
            EditParameterButton.IsEnabled = false;
            WriteParametersButton.IsEnabled = false;
            DiagnosticsView.ClearItems();
            ClearDiagnosticsButton.IsEnabled = false;
        }

        /// <summary>
        /// Lets a caller check for unsaved edits. Each kind of pending edit gets its own prompt,
        /// and the result is true only if every prompt shown was answered OK, or if nothing was
        /// pending. For example, pending parameter edits answered with Cancel give false and move
        /// focus to the Parameters tab.
        /// </summary>
        internal bool ConfirmUnsavedParameters()
        {
            bool confirmed = true;
            if (WriteParametersButton.IsEnabled)
            {
                confirmed = MessageBoxResult.OK == MessageBox.Show(Localizer.Find(StringDecoder.DecodeBase64Unicode("VQBuAHMAYQB2AGUAZABQAGEAcgBhAG0AZQB0AGUAcgBzAA==")), Localizer.Find(StringDecoder.DecodeBase64Unicode("RQBkAGkAdABQAGEAcgBhAG0AZQB0AGUAcgBzAA==")), MessageBoxButton.OKCancel, MessageBoxImage.Question);
                if (!confirmed)
                {
                    ParametersTab.Focus();
                }
            }
            if (WriteInformationButton.IsEnabled)
            {
                confirmed &= MessageBoxResult.OK == MessageBox.Show(Localizer.Find(StringDecoder.DecodeBase64Unicode("VQBuAHMAYQB2AGUAZABQAGEAcgBhAG0AZQB0AGUAcgBzAA==")), Localizer.Find(StringDecoder.DecodeBase64Unicode("")), MessageBoxButton.OKCancel, MessageBoxImage.Question);
                if (!confirmed)
                {
                    InformationTab.Focus();
                }
            }
            return confirmed;
        }

        /// <summary>
        /// Shows the message as an error box with a localized caption.
        /// </summary>
        private void ShowError(string message)
        {
            MessageBox.Show(message, Localizer.Find(StringDecoder.DecodeBase64Unicode("RQByAHIAbwByAA==")), MessageBoxButton.OK, MessageBoxImage.Hand);
        }

        /// <summary>
        /// Sets the button states that depend only on functionality checks. The Download state goes
        /// through the selection handler so the selection rule is applied as well, and the device
        /// is handed to the IoMonitor.
        /// </summary>
        private void UpdateFunctionalityStates()
        {
            ReadDiagnosticsButton.IsEnabled = _plugin.IsFunctionalityEnabled(new Functionality[] { Functionality.DiagnosticRead });
            ReadParametersButton.IsEnabled = _plugin.IsFunctionalityEnabled(new Functionality[] { Functionality.ParameterReadLevel1, Functionality.ParameterReadLevel2, Functionality.ParameterReadLevel3, Functionality.ParameterReadLevel4, Functionality.ParameterReadLevel5 });
            packagesList_SelectionChanged(PackagesList, null);
            IoMonitor.Device = _plugin;
        }

        /// <summary>
        /// Pairs the text shown for a list entry with the value behind it; the packages list uses
        /// it to show a file name while holding the full path.
        /// </summary>
        private class CustomItem<T>
        {
            public CustomItem(string displayText, T obj)
            {
                DisplayText = displayText;
                Object = obj;
            }

            public string DisplayText { get; private set; }

            public T Object { get; private set; }

            /// <summary>
            /// Returns the display text, for anything that shows the item without a binding.
            /// </summary>
            public override string ToString()
            {
                return DisplayText;
            }
        }
    }
}
