/*
 * Code-behind for a WPF view with three workflows: reading device information into a list,
 * installing software package files found in a watched folder, and browsing history files by group
 * and turning a selected action into an HTML report. Button handlers start asynchronous operations
 * on m_plugin and pass callbacks (IdentificationsReadDone, FlashFinished, HistoryActionsDone) that
 * fill the lists when the work completes. Two FileSystemWatchers keep the package list and the
 * history state in step with the disk, and their events are sent back to the UI thread through
 * Dispatcher. Loaded attaches the watchers and Unloaded detaches them. Clearing m_historyLoaded
 * makes the next selection of the history tab rebuild the group list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Vallario.DMUX32Facade;
using Vallario.ZR32AFacade;
using Vallario.ServiceTool.Interface;
using Vallario.ServiceTool.Plugin.DMUX32.History;
using Vallario.ServiceTool.Plugin.DMUX32.Information;
using Vallario.ServiceTool.Plugin.ZR32A.Threading;
using Microsoft.Win32;
using Async;
using Reporting.Problems;
using Functionality = Vallario.ServiceTool.Plugin.DMUX3.Functionality;
using ServiceException = PluginErrors.MessageException;

namespace Vallario.ServiceTool.Plugin.DMUX32
{
    public partial class DMUX32Display
    {
        /// <summary>
        /// Supplies configuration, the asynchronous device operations and functionality checks;
        /// only the plugin constructor assigns it.
        /// </summary>
        private DMUX32 m_plugin;
        private TabItem m_selectedTab;
        /// <summary>
        /// Starting directory of the save dialog; updated after each successful save and written
        /// back to the instance configuration.
        /// </summary>
        private string m_historyReportsFolder;
        private string m_reportExtension;
        /// <summary>
        /// Path of the latest preview report, which is deleted and replaced by the next preview.
        /// </summary>
        private string m_temporaryReportFile;
        /// <summary>
        /// Built alongside m_filesByGroup by LoadHistoryGroups, keyed by the identifier parsed from
        /// each file name.
        /// </summary>
        private Dictionary<string, List<string>> m_filesByIdentifier;
        /// <summary>
        /// History file paths keyed by parsed group; its keys feed GroupComboBox and its lists are
        /// passed to LoadHistoryAsync.
        /// </summary>
        private Dictionary<string, List<string>> m_filesByGroup;
        /// <summary>
        /// Buffer shared between readButton_Click, which clears it and hands it to
        /// ReadInformationAsync, and IdentificationsReadDone, which copies each entry it holds.
        /// </summary>
        private List<DMUX32Information> m_informations = new List<DMUX32Information>();
        /// <summary>
        /// True once the history groups are built; the history watcher clears it so the next
        /// selection of the history tab reloads them.
        /// </summary>
        private bool m_historyLoaded;

        public DMUX32Display()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the XAML is initialised before configuration
        /// values are read, then subscribes to the plugin's request to focus the summary tab.
        /// </summary>
        public DMUX32Display(DMUX32 plugin)
            : this()
        {
            m_plugin = plugin;
            m_reportExtension = ".html";
            m_historyReportsFolder = plugin.GetInstanceConfiguration().HistoryReportsFolder;
            plugin.FocusFirstTabRequested += FocusSummaryTab;
        }

        /// <summary>
        /// Pairs a display text with a value; ToString returns the text, so lists without item
        /// templates show it. Package entries use the file name as text and the full path as value.
        /// </summary>
        private class CustomItem<T>
        {
            public CustomItem(string displayText, T value)
            {
                DisplayText = displayText;
                Object = value;
            }

            public string DisplayText { get; private set; }
            public T Object { get; private set; }

            public override string ToString()
            {
                return DisplayText;
            }
        }

        /// <summary>
        /// Starts both watchers, creating their folders if missing. Unloaded removes exactly these
        /// subscriptions, so a later Loaded does not double them.
        /// </summary>
        private void DisplayView_Loaded(object sender, RoutedEventArgs e)
        {
            InitializeFileWatcher();
            InitializeHistoryWatcher();
            InformationListView.MouseDoubleClick += InformationListView_MouseDoubleClick;
        }

        private void DisplayView_Unloaded(object sender, RoutedEventArgs e)
        {
            InformationListView.MouseDoubleClick -= InformationListView_MouseDoubleClick;
            // Raising is switched off before the handlers are detached, so no event reaches a
            // half-detached watcher.
            m_downloadWatcher.EnableRaisingEvents = false;
            m_downloadWatcher.Changed -= m_downloadWatcher_Changed;
            m_downloadWatcher.Created -= m_downloadWatcher_Changed;
            m_downloadWatcher.Deleted -= m_downloadWatcher_Changed;
            m_downloadWatcher.Renamed -= m_downloadWatcher_Renamed;
            m_historyWatcher.EnableRaisingEvents = false;
            m_historyWatcher.Changed -= m_historyWatcher_Changed;
            m_historyWatcher.Created -= m_historyWatcher_Changed;
            m_historyWatcher.Deleted -= m_historyWatcher_Changed;
            m_historyWatcher.Renamed -= m_historyWatcher_Changed;
        }

        private void readButton_Click(object sender, RoutedEventArgs e)
        {
            // Any answer other than OK leaves the current list untouched.
            if (MessageBox.Show(Localizer.Find(StringDecoder.DecodeBase64Unicode("")), Localizer.Find(StringDecoder.DecodeBase64Unicode("")), MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) != MessageBoxResult.OK)
            {
                return;
            }

            // Cleared first so the callback sees only entries from this read.
            m_informations.Clear();

            m_plugin.ReadInformationAsync(m_informations, IdentificationsReadDone);
        }

        /// <summary>
        /// Completion callback of ReadInformationAsync. Sort descriptions are copied before
        /// ItemsSource is replaced and added back afterwards, keeping the user's column sort across
        /// reloads. If the read failed, hasWritable stays false and SubmitButton becomes the
        /// default button; if a writable entry is found it is selected and SubmitButton stops being
        /// the default.
        /// </summary>
        private void IdentificationsReadDone(DeferredException result)
        {
            var hasWritable = false;

            try
            {
                SortDescriptionCollection sortDescriptions = new SortDescriptionCollection();
                foreach (SortDescription sortDescription in InformationListView.Items.SortDescriptions)
                {
                    sortDescriptions.Add(sortDescription);
                }

                // Raises here any exception the background read captured, so the catch blocks
                // below handle it on the UI thread.
                result.Rethrow();

                var informations = new List<DMUX32Information>();

                foreach (var data in m_informations)
                {
                    // Each buffered entry is wrapped in a new DMUX32Information for display.
                    informations.Add(new DMUX32Information(data));
                }

                InformationListView.ItemsSource = informations;

                foreach (SortDescription sortDescription in sortDescriptions)
                {
                    InformationListView.Items.SortDescriptions.Add(sortDescription);
                }
                var i = 0;

                foreach (var info in informations)
                {
                    if (info.CanBeWritten)
                    {
                        InformationListView.SelectedIndex = i;
                        hasWritable = true;
                        break;
                    }

                    i++;
                }
            }
            catch (FacadeException ex)
            {
                // A facade error shows the problem dialog for its error code and empties the list;
                // a ServiceException only shows its message and keeps the previous list.
                ProblemReporter.ShowProblemDialog(ex.ErrorCode);
                ResetInformation();
            }
            catch (ServiceException ex)
            {
                ShowError(ex.Message);
            }

            SubmitButton.IsDefault = !hasWritable;
        }

        private void InformationListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var element = (DependencyObject)e.OriginalSource;

            while (element != null && !(element is ListViewItem))
            {
                element = VisualTreeHelper.GetParent(element);
            }
        }

        /// <summary>
        /// Setting a fixed width and then clearing it returns each column to automatic sizing, so
        /// it is measured again against the current rows instead of keeping a width from earlier
        /// content.
        /// </summary>
        private void ResizeColumns(GridView gridView)
        {
            foreach (var column in gridView.Columns)
            {
                column.Width = 1d;
                column.ClearValue(GridViewColumn.WidthProperty);
            }
        }

        /// <summary>
        /// Mouse down on any tab except ToolsTab selects it. A click on HistoryTab also calls
        /// CheckIfHaspIsPresent on the plugin.
        /// </summary>
        private void Tab_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.Source is TabItem && (TabItem)e.Source != ToolsTab)
            {
                MainTabs.SelectedItem = e.Source as TabItem;
            }

            if (e.Source is TabItem && (TabItem)e.Source == HistoryTab)
            {
                m_plugin.CheckIfHaspIsPresent();
            }
        }

        /// <summary>
        /// SelectionChanged bubbles up from nested selectors such as list views and the combo box;
        /// the source check ignores those and reacts only to MainTabs.
        /// </summary>
        private void MainTabs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.Source != MainTabs)
            {
                return;
            }

            m_selectedTab = (TabItem)MainTabs.SelectedItem;

            // History groups are built only on the first selection of the history tab, or again
            // after the watcher cleared m_historyLoaded.
            if (m_selectedTab != null && m_selectedTab == HistoryTab && !m_historyLoaded)
            {
                LoadHistoryGroups();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Rebuilds both dictionaries from the file names in HistoryFolder, keeping only files
        /// whose parsed device name equals m_plugin.Name. For example, two such files parsed into
        /// the same group give one combo entry whose list holds both paths. A missing folder yields
        /// an empty combo box.
        /// </summary>
        private void LoadHistoryGroups()
        {
            m_filesByIdentifier = new Dictionary<string, List<string>>();
            m_filesByGroup = new Dictionary<string, List<string>>();

            if (Directory.Exists(m_plugin.GetInstanceConfiguration().HistoryFolder))
            {
                var files = Directory.GetFiles(m_plugin.GetInstanceConfiguration().HistoryFolder);

                for (var i = 0; i < files.Length; i++)
                {
                    var file = files[i];
                    string deviceName = null;
                    string identifier = null;
                    string group = null;

                    Recording.HistoryManager.ParseFileName(Path.GetFileName(file), out deviceName, out identifier, out group);

                    if (deviceName == m_plugin.Name)
                    {
                        if (!m_filesByIdentifier.ContainsKey(identifier))
                        {
                            m_filesByIdentifier[identifier] = new List<string>();
                        }

                        m_filesByIdentifier[identifier].Add(file);

                        if (!m_filesByGroup.ContainsKey(group))
                        {
                            m_filesByGroup[group] = new List<string>();
                        }

                        m_filesByGroup[group].Add(file);
                    }
                }
            }

            GroupComboBox.ItemsSource = new ObservableCollection<string>(m_filesByGroup.Keys);
            // SelectedIndex is reset before the handler is attached, so this change starts no
            // history load; loading waits for the user to pick a group.
            GroupComboBox.SelectedIndex = -1;
            // Removing before adding keeps a single subscription when groups are rebuilt more than
            // once.
            GroupComboBox.SelectionChanged -= GroupComboBox_SelectionChanged;
            GroupComboBox.SelectionChanged += GroupComboBox_SelectionChanged;
            m_historyLoaded = true;
        }

        /// <summary>
        /// Completion callback of DownloadSoftwareAsync. A FormatException shows the localized
        /// FormatError text. The information list is cleared after success and after a facade
        /// error, but kept after the other two failures.
        /// </summary>
        private void FlashFinished(DeferredException result)
        {
            var success = true;

            try
            {
                result.Rethrow();
            }
            catch (FacadeException ex)
            {
                ProblemReporter.ShowProblemDialog(ex.ErrorCode);
                ResetInformation();
                success = false;
            }
            catch (System.FormatException)
            {
                var message = Localizer.Find("FormatError");
                ShowError(message);
                success = false;
            }
            catch (ServiceException ex)
            {
                ShowError(ex.Message);
                success = false;
            }

            // Re-enables installing according to the functionality check alone, undoing the
            // disable in installButton_Click.
            InstallButton.IsEnabled = m_plugin.IsFunctionalityEnabled(new[] { Functionality.SoftwareDownload });

            if (success)
            {
                ResetInformation();
            }
        }

        private void installButton_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(Localizer.Find(StringDecoder.DecodeBase64Unicode("")), Localizer.Find(StringDecoder.DecodeBase64Unicode("")), MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) != MessageBoxResult.OK)
            {
                return;
            }

            // The selected item's value is the package's full path, as built by
            // RefreshPackageList.
            DMUX32Display.CustomItem<string> package = PackagesListView.SelectedItem as CustomItem<string>;

            if (package != null)
            {
                // Disabled while the download runs so it cannot be started twice; FlashFinished
                // enables it again.
                InstallButton.IsEnabled = false;
                m_plugin.DownloadSoftwareAsync(package.Object, FlashFinished);
            }
        }

        private void browseButton_Click(object sender, RoutedEventArgs e)
        {
            var folderDialog = new System.Windows.Forms.FolderBrowserDialog();

            // The dialog opens at the current folder and offers no new-folder button. The chosen
            // folder is persisted by SetDownloadFolder.
            folderDialog.SelectedPath = m_downloadFolder;
            folderDialog.Description = Localizer.Find("HistoryFoldersSave");
            folderDialog.ShowNewFolderButton = false;

            if (folderDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SetDownloadFolder(folderDialog.SelectedPath);
            }
        }

        /// <summary>
        /// Rebuilds the package list from four GetFiles searches: the first pattern as it stands,
        /// then that pattern with three replacement extensions. The results are appended in that
        /// order. Sort descriptions are saved and added back around the ItemsSource change, as in
        /// IdentificationsReadDone.
        /// </summary>
        private void RefreshPackageList(string folder)
        {
            var sortDescriptions = new SortDescriptionCollection();
            foreach (var sortDescription in PackagesListView.Items.SortDescriptions)
            {
                sortDescriptions.Add(sortDescription);
            }

            var packages = new List<CustomItem<string>>();

            if (Directory.Exists(folder))
            {
                foreach (var fileName in Directory.GetFiles(folder, StringDecoder.DecodeBase64Unicode("KgAuAEQATQBVAFgAMwAyAEMAXwBBAA==")))
                {
                    packages.Add(new CustomItem<string>(Path.GetFileName(fileName), fileName));
                }

                foreach (var fileName in Directory.GetFiles(folder, Path.ChangeExtension(StringDecoder.DecodeBase64Unicode("KgAuAEQATQBVAFgAMwAyAEMAXwBBAA=="), StringDecoder.DecodeBase64Unicode("TQBPAEsASQAzADIAQwBfAEEA"))))
                {
                    packages.Add(new CustomItem<string>(Path.GetFileName(fileName), fileName));
                }

                foreach (var fileName in Directory.GetFiles(folder, Path.ChangeExtension(StringDecoder.DecodeBase64Unicode("KgAuAEQATQBVAFgAMwAyAEMAXwBBAA=="), StringDecoder.DecodeBase64Unicode("TQBPAEsASQAzADIATQBfAEEA"))))
                {
                    packages.Add(new CustomItem<string>(Path.GetFileName(fileName), fileName));
                }

                foreach (var fileName in Directory.GetFiles(folder, Path.ChangeExtension(StringDecoder.DecodeBase64Unicode("KgAuAEQATQBVAFgAMwAyAEMAXwBBAA=="), StringDecoder.DecodeBase64Unicode("RABNAFUAWAAzADIATQBfAEEA"))))
                {
                    packages.Add(new CustomItem<string>(Path.GetFileName(fileName), fileName));
                }
            }

            PackagesListView.ItemsSource = packages;

            foreach (var sortDescription in sortDescriptions)
            {
                PackagesListView.Items.SortDescriptions.Add(sortDescription);
            }

            // An empty list shows EmptyLabel and disables installing. A non-empty list does not
            // enable it; that is left to packagesList_SelectionChanged.
            if (PackagesListView.Items.Count > 0)
            {
                EmptyLabel.Visibility = Visibility.Hidden;
            }
            else
            {
                EmptyLabel.Visibility = Visibility.Visible;
                InstallButton.IsEnabled = false;
            }

            ResizeColumns((GridView)PackagesListView.View);
        }

        public void packagesList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Installing needs both the SoftwareDownload functionality and a selected package.
            InstallButton.IsEnabled = m_plugin.IsFunctionalityEnabled(new[] { Functionality.SoftwareDownload }) && (PackagesListView.SelectedItem != null);
        }

        private FileSystemWatcher m_downloadWatcher = new FileSystemWatcher();
        private string m_downloadFolder;

        /// <summary>
        /// Reads the configured packages folder; SetDownloadFolder writes the same value back,
        /// creates the folder and starts watching it.
        /// </summary>
        private void InitializeFileWatcher()
        {
            m_downloadWatcher.Changed += m_downloadWatcher_Changed;
            m_downloadWatcher.Created += m_downloadWatcher_Changed;
            m_downloadWatcher.Deleted += m_downloadWatcher_Changed;
            m_downloadWatcher.Renamed += m_downloadWatcher_Renamed;

            m_downloadFolder = m_plugin.GetInstanceConfiguration().SoftwarePackagesFolder;
            SetDownloadFolder(m_downloadFolder);
        }

        /// <summary>
        /// Persists the folder, shows it, refreshes the list and then points the watcher at it. The
        /// refresh runs before the folder is created, so a missing folder shows as an empty list.
        /// </summary>
        private void SetDownloadFolder(string folder)
        {
            m_downloadFolder = folder;
            m_plugin.GetInstanceConfiguration().SoftwarePackagesFolder = m_downloadFolder;

            FolderTextBlock.Text = folder;
            FolderTextBlock.ToolTip = folder;

            RefreshPackageList(m_downloadFolder);

            if (!Directory.Exists(m_downloadFolder))
            {
                Directory.CreateDirectory(m_downloadFolder);
            }

            // FileSystemWatcher.Path rejects a directory that does not exist, so the watcher is
            // only pointed at the folder after the existence check.
            if (Directory.Exists(m_downloadFolder))
            {
                m_downloadWatcher.Path = m_downloadFolder;
                m_downloadWatcher.EnableRaisingEvents = true;
            }
        }

        private void m_downloadWatcher_Renamed(object sender, RenamedEventArgs e)
        {
            // Turns a rename into plain event arguments with change type Renamed, so one handler
            // serves all four watcher events.
            m_downloadWatcher_Changed(sender, new FileSystemEventArgs(WatcherChangeTypes.Renamed, System.IO.Path.GetDirectoryName(e.FullPath), e.Name));
        }

        private void m_downloadWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            // Watcher events arrive on worker threads. BeginInvoke queues this same method on the
            // UI thread, where CheckAccess passes and the refresh runs. Each event causes a full
            // rescan, so one file copy that raises several events rescans several times.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new FileSystemEventHandler(m_downloadWatcher_Changed), sender, e);
                return;
            }

            RefreshPackageList(m_downloadFolder);
        }

        private void FocusSummaryTab(object sender, EventArgs e)
        {
            SummaryTab.Focus();
        }

        /// <summary>
        /// Saves a report for the selected action. A null note means the dialog was cancelled. The
        /// report is generated with false as the second argument, while the preview passes true. An
        /// existing target file is deleted, the new one is written as UTF-8, and its folder becomes
        /// the next starting directory. Any exception while writing is shown as an error.
        /// </summary>
        private void saveHistoryButton_Click(object sender, RoutedEventArgs e)
        {
            var note = AskForNote();

            if (note == null)
            {
                return;
            }

            var action = HistoryListView.SelectedItem as ActionItem;
            var generator = new ReportGenerator(action, m_plugin);
            
            var report = generator.GenerateHtml(note, false);

            SaveFileDialog saveFileDialog = new SaveFileDialog
                                            {
                                                InitialDirectory = m_historyReportsFolder, 
                                                Title = Localizer.Find(StringDecoder.DecodeBase64Unicode("UwBlAGwAZQBjAHQASABpAHMAdABvAHIAeQBTAGEAdgBlAEYAbwBsAGQAZQByAA==")), 
                                                DefaultExt = m_reportExtension, 
                                                Filter = StringDecoder.DecodeBase64Unicode("") + m_reportExtension + StringDecoder.DecodeBase64Unicode("KQB8ACoA") + m_reportExtension, 
                                                RestoreDirectory = true
                                            };

            if (saveFileDialog.ShowDialog() == true)
            {
                try
                {
                    var fileName = Path.GetFullPath(saveFileDialog.FileName);

                    if (File.Exists(fileName))
                    {
                        File.Delete(fileName);
                    }

                    File.WriteAllText(fileName, report, Encoding.UTF8);

                    SetHistoryReportsFolder(Path.GetDirectoryName(saveFileDialog.FileName));
                    MessageBox.Show(Localizer.Find(StringDecoder.DecodeBase64Unicode("SABpAHMAdABvAHIAeQBSAGUAcABvAHIAdABTAGEAdgBlAGQA")), Localizer.Find(StringDecoder.DecodeBase64Unicode("SABpAHMAdABvAHIAeQBSAGUAcABvAHIAdAA=")), MessageBoxButton.OK, MessageBoxImage.Information);
                }
                catch (Exception exception)
                {
                    ShowError(exception.Message);
                }
            }
        }

        /// <summary>
        /// Writes to the configuration only when the folder really changes.
        /// </summary>
        private void SetHistoryReportsFolder(string folder)
        {
            if (m_historyReportsFolder != folder)
            {
                m_historyReportsFolder = folder;
                m_plugin.GetInstanceConfiguration().HistoryReportsFolder = m_historyReportsFolder;
            }
        }

        /// <summary>
        /// The selected value is a group key from m_filesByGroup. It is null when the selection is
        /// cleared, for example by the SelectedIndex reset in LoadHistoryGroups. Its files are
        /// loaded asynchronously and delivered to HistoryActionsDone.
        /// </summary>
        private void GroupComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var group = ((ComboBox)sender).SelectedValue;

            if (group == null)
            {
                return;
            }

            m_plugin.LoadHistoryAsync(m_filesByGroup[group.ToString()], HistoryActionsDone);
            // Stops the routed event from bubbling further.
            e.Handled = true;
        }

        private FileSystemWatcher m_historyWatcher = new FileSystemWatcher();

        /// <summary>
        /// Creates the history folder before assigning Path, since FileSystemWatcher refuses a
        /// directory that does not exist.
        /// </summary>
        private void InitializeHistoryWatcher()
        {
            m_historyWatcher.Changed += m_historyWatcher_Changed;
            m_historyWatcher.Created += m_historyWatcher_Changed;
            m_historyWatcher.Deleted += m_historyWatcher_Changed;
            m_historyWatcher.Renamed += m_historyWatcher_Changed;

            var historyFolder = m_plugin.GetInstanceConfiguration().HistoryFolder;

            if (!Directory.Exists(historyFolder))
            {
                Directory.CreateDirectory(historyFolder);
            }

            m_historyWatcher.Path = historyFolder;
            m_historyWatcher.EnableRaisingEvents = true;
        }

        /// <summary>
        /// Preview: the report is generated with true as the second argument, written to a new
        /// temporary file and opened through Process.Start.
        /// </summary>
        private void generateButton_Click(object sender, RoutedEventArgs e)
        {
            var note = AskForNote();

            if (note == null)
            {
                return;
            }

            var action = HistoryListView.SelectedItem as ActionItem;
            var generator = new ReportGenerator(action, m_plugin);

            var report = generator.GenerateHtml(note, true);

            WriteTemporaryReport(report);
            Process.Start(m_temporaryReportFile);
        }

        /// <summary>
        /// Deletes the previous preview so this view leaves at most one behind, then writes the
        /// report as UTF-8 under a new GUID file name in the configured temp folder.
        /// </summary>
        private void WriteTemporaryReport(string report)
        {
            if (m_temporaryReportFile != null && File.Exists(m_temporaryReportFile))
            {
                File.Delete(m_temporaryReportFile);
            }

            var tempFolder = Path.GetFullPath(m_plugin.GetConfiguration().TempFolder);

            if (!Directory.Exists(tempFolder))
            {
                Directory.CreateDirectory(tempFolder);
            }

            m_temporaryReportFile = Path.Combine(tempFolder, Guid.NewGuid().ToString() + m_reportExtension);
            File.WriteAllText(m_temporaryReportFile, report, Encoding.UTF8);
        }

        /// <summary>
        /// Shows the notes dialog owned by the main window. On confirm the text goes through a
        /// string replacement before it is returned. On cancel it returns null, which both report
        /// handlers treat as abort.
        /// </summary>
        private string AskForNote()
        {
            string note = null;

            var dialog = new NotesDialog(Localizer.Find(StringDecoder.DecodeBase64Unicode("SABpAHMAdABvAHIAeQBOAG8AdABlAHMA")), (Window)m_plugin.GetConfiguration().MainWindow);

            if (dialog.ShowDialog() == true)
            {
                note = dialog.GetText().Replace(StringDecoder.DecodeBase64Unicode("DQAKAA=="), StringDecoder.DecodeBase64Unicode("PABiAHIAIAAvAD4ADQAKAA=="));
            }

            return note;
        }

        /// <summary>
        /// Empties the shared buffer and gives the list a new empty source instead of only clearing
        /// the buffer.
        /// </summary>
        internal void ResetInformation()
        {
            m_informations.Clear();
            InformationListView.ItemsSource = new List<DMUX32Information>();
        }

        internal bool IsAvailable()
        {
            return true;
        }

        private void ShowError(string message)
        {
            MessageBox.Show(message, Localizer.Find(StringDecoder.DecodeBase64Unicode("RQByAHIAbwByAA==")), MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// Completion callback of LoadHistoryAsync. Result() is inside the try block, so a
        /// ServiceException raised there is shown as an error. After a load the first row in view
        /// order is selected, which fills the details panel through actionList_SelectionChanged.
        /// </summary>
        private void HistoryActionsDone(AsyncResult<List<ActionItem>> result)
        {
            try
            {
                var sortDescriptions = new SortDescriptionCollection();
                foreach (var sortDescription in HistoryListView.Items.SortDescriptions)
                {
                    sortDescriptions.Add(sortDescription);
                }

                HistoryListView.ItemsSource = result.Result();

                foreach (var sortDescription in sortDescriptions)
                {
                    HistoryListView.Items.SortDescriptions.Add(sortDescription);
                }

                m_historyLoaded = true;

                if (HistoryListView.Items.Count > 0)
                    HistoryListView.SelectedIndex = 0;
            }
            catch (ServiceException e)
            {
                ShowError(e.Message);
            }
        }

        /// <summary>
        /// With no action selected, the details panel is emptied and both report buttons are
        /// disabled, so the report handlers run only with a selected action.
        /// </summary>
        public void actionList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var action = HistoryListView.SelectedItem as ActionItem;

            if (action == null)
            {
                DetailsGroupBox.Content = null;
                GenerateButton.IsEnabled = false;
                SaveButton.IsEnabled = false;
                return;
            }

            DetailsGroupBox.Content = action.DataControl;
            GenerateButton.IsEnabled = true;
            SaveButton.IsEnabled = true;
        }

        /// <summary>
        /// Pressing the Left or Right arrow key calls CheckIfHaspIsPresent on the plugin.
        /// </summary>
        private void HandleKeys(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Right || e.Key == System.Windows.Input.Key.Left)
            {
                m_plugin.CheckIfHaspIsPresent();
            }
        }

        /// <summary>
        /// Any change in the history folder empties the action list and clears m_historyLoaded, so
        /// the groups are rebuilt the next time MainTabs selects the history tab. The combo box
        /// keeps its old groups until then.
        /// </summary>
        private void m_historyWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new FileSystemEventHandler(m_historyWatcher_Changed), sender, e);
                return;
            }

            HistoryListView.ItemsSource = null;
            m_historyLoaded = false;
        }

        /// <summary>
        /// Overload for Renamed events; it passes the rename on as a plain event with change type
        /// Renamed.
        /// </summary>
        private void m_historyWatcher_Changed(object sender, RenamedEventArgs e)
        {
            m_historyWatcher_Changed(sender, new FileSystemEventArgs(WatcherChangeTypes.Renamed, System.IO.Path.GetDirectoryName(e.FullPath), e.Name));
        }
    }
}
