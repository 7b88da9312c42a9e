/*
 * A WPF user control that runs a plugin's service screens: reading and writing ECU information and
 * parameters, reading and clearing diagnostics, downloading software packages from a watched
 * folder, and browsing and exporting action history grouped by VIN or ECU serial. Button handlers
 * confirm with a message box and then start an asynchronous plugin call, passing one of the
 * On...Read, On...Written or On...Loaded callbacks. Those callbacks rebuild the list's items,
 * restore its sort order and set button states, and call ResetControlStates on operation or facade
 * errors. Two FileSystemWatchers are started in OnDisplayLoaded and stopped in OnDisplayUnloaded.
 * An enabled write button also marks unsaved edits, which the tab-leaving handlers and
 * ConfirmWriteOperations check before letting the user move on.
 */
using CBCUHistoryRecording;
using Async;
using PluginErrors;
using Vallario.ServiceTool.Plugin.CBCU.Diagnostics;
using Vallario.ServiceTool.Plugin.CBCU.Download;
using Vallario.ServiceTool.Plugin.CBCU.EditParameters;
using Vallario.ServiceTool.Plugin.CBCU.History;
using Vallario.ServiceTool.Plugin.CBCU.Information;
using Vallario.ServiceTool.Plugin.CBCU.Threading;
using Vallario.ServiceTool.Plugin.ZR32A.Threading;
using Vallario.ZR32AFacade;
using Vallario.ServiceTool.Plugin.Common.Operations;
using Reporting.Problems;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using Vallario.ServiceTool.Plugin.CBCU.Facade;
using System.Linq;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Vallario.ServiceTool.Plugin.CBCU
{
    /// <summary>
    /// Interaction logic for CBCUDisplay.xaml
    /// </summary>
    public partial class CBCUDisplay : UserControl
    {
        /// <summary>
        /// Sentinel customer code. GetSelectedCustomerCode returns it when no code applies, and
        /// m_DefaultCustomerCode holds it when the customer combo box decides.
        /// </summary>
        private const int NoCustomerCode = -1;

        private CBCU m_Plugin;
        /// <summary>
        /// Tab recorded by OnTabControlSelectionChanged. OnTabPreviewMouseLeftButtonDown reads it
        /// to tell whether the user is leaving the parameters or information tab.
        /// </summary>
        private TabItem m_LastTabSelected;
        private string m_LastReportsFolderSelected;
        private string m_ReportFileExtension;
        /// <summary>
        /// Path of the last report written by ShowReport. It is kept so the next ShowReport can
        /// delete that file first.
        /// </summary>
        private string m_TempReportFile;
        /// <summary>
        /// Maps each VIN to the full paths of its history files. LoadHistoryGroups rebuilds it on
        /// every call, and the VIN combo box handler reads it.
        /// </summary>
        private Dictionary<string, List<string>> m_VinFileMap;
        /// <summary>
        /// Maps each ECU serial to the full paths of its history files. A file appears here and in
        /// m_VinFileMap at the same time.
        /// </summary>
        private Dictionary<string, List<string>> m_EcuSerialFileMap;
        /// <summary>
        /// True only while LoadHistoryGroups fills and preselects the combo boxes. It stops their
        /// SelectionChanged handlers from starting history loads of their own.
        /// </summary>
        private bool m_HistoryComboUpdating;
        /// <summary>
        /// Customer code used when the combo box is hidden. NoCustomerCode here means the combo
        /// selection, if any, decides.
        /// </summary>
        private int m_DefaultCustomerCode;
        /// <summary>
        /// Filled by ReadInformationAsync and then copied into the list by OnInformationRead. It is
        /// cleared before each read and in ResetControlStates.
        /// </summary>
        private List<CBCUInformation> m_Informations = new List<CBCUInformation>();
        string m_LastPackagesFolderSelected;
        FileSystemWatcher m_PackagesWatcher = new FileSystemWatcher();
        FileSystemWatcher m_HistoryWatcher = new FileSystemWatcher();
        /// <summary>
        /// False until the reports tab has loaded history, and set false again by
        /// OnHistoryFolderChanged. The next selection of the reports tab then reloads the groups.
        /// </summary>
        bool m_HistoryLoaded;

        public CBCUDisplay()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the XAML is built first, then reads the
        /// initial reports folder from the instance configuration and listens for the plugin's
        /// focus request.
        /// </summary>
        public CBCUDisplay(CBCU plugin) : this()
        {
            m_Plugin = plugin;
            m_ReportFileExtension = ".html";
            m_LastReportsFolderSelected = plugin.GetInstanceConfiguration().HistoryReportsFolder;
            m_Plugin.FocusFirstTabRequested += OnFocusFirstTabRequested;
        }

        private void OnLoadInformationButtonClick(object sender, RoutedEventArgs e)
        {
            // Cancel does nothing. OK starts the read.
            if (MessageBox.Show(Localizer.Find("DisplayMessage.ReadInfo.Message"), Localizer.Find("DisplayMessage.ReadInfo.Caption"), MessageBoxButton.OKCancel, 
                MessageBoxImage.Exclamation) == MessageBoxResult.OK)
            {
                try
                {
                    // The asynchronous read fills this same list, and OnInformationRead reads it,
                    // so stale rows from an earlier read must go first.
                    m_Informations.Clear();
                    // The catch blocks below only see exceptions raised while starting the call.
                    // Failures during the read reach OnInformationRead through the
                    // DeferredException.
                    m_Plugin.ReadInformationAsync(m_Informations, OnInformationRead);
                }
                catch (OperationException exception)
                {
                    ProblemReporter.ShowOperationError(exception);
                    ResetControlStates();
                }
                catch (FacadeException ex)
                {
                    ProblemReporter.ShowProblemDialog(ex.ErrorCode);
                    ResetControlStates();
                }
                catch (MessageException exception)
                {
                    ShowError(exception.Message);
                }
            }
        }

        /// <summary>
        /// Callback for the information read. It rebinds the list, selects the first row that can
        /// be written and enables the write button only if such a row exists.
        /// </summary>
        private void OnInformationRead(DeferredException result)
        {
            bool success = false;

            try
            {
                // The sort descriptions are saved before ItemsSource is replaced and added back
                // afterwards, so the user's column sort survives the refresh. Later callbacks that
                // rebind a list follow the same pattern.
                var items = new SortDescriptionCollection();

                foreach (var descr in informationList.Items.SortDescriptions)
                    items.Add(descr);

                // Raises any failure from the asynchronous read here, so it goes to the catch
                // blocks below and the list is not rebound.
                result.Rethrow();

                // Binds new CBCUInformation objects built from m_Informations, not the shared list
                // itself.
                var updatedItems = new List<CBCUInformation>();
                foreach (var item in m_Informations)
                    updatedItems.Add(new CBCUInformation(item));

                informationList.ItemsSource = updatedItems;

                foreach (var descr in items)
                    informationList.Items.SortDescriptions.Add(descr);

                // The index counts positions in updatedItems. For example, with CanBeWritten
                // values [false, true, true], row 1 is selected and success becomes true.
                int index = 0;

                foreach (var item in updatedItems)
                {
                    if (item.CanBeWritten) 
                    {
                        informationList.SelectedIndex = index;
                        success = true;
                        break;
                    }

                    index++;
                }
            }
            catch (OperationException exception)
            {
                ProblemReporter.ShowOperationError(exception);
                ResetControlStates();
            }
            catch (FacadeException ex)
            {
                ProblemReporter.ShowProblemDialog(ex.ErrorCode);
                ResetControlStates();
            }
            catch (MessageException exception)
            {
                ShowError(exception.Message);
            }

            // Runs after any error handling. Without a writable row, the load button stays the
            // default and the write button is disabled. The information write button is disabled
            // because freshly read data has no edits yet.
            loadInformationButton.IsDefault = !success;
            writeEcuButton.IsEnabled = success;
            writeEcuButton.IsDefault = success;
            writeInformationButton.IsEnabled = false;
        }

        private void OnEditInformationButtonClick(object sender, RoutedEventArgs e)
        {
            EditInformation(informationList.SelectedItem as CBCUInformation);
        }

        /// <summary>
        /// Returns on null, meaning nothing was selected. The editor dialog works on a Parameter,
        /// so a temporary Parameter is filled from the row and only the edited value is copied
        /// back.
        /// </summary>
        private void EditInformation(CBCUInformation item)
        {
            if (item == null)
                return;

            var parameter = new Parameter();

            parameter.Name = item.Description;
            parameter.NewValue = item.NewValue;
            parameter.ParameterType = item.Type;
            
            var editWindow = new EditParameter(parameter, (Window)m_Plugin.GetConfiguration().MainWindow);
            editWindow.Title = Localizer.Find("EditInfoParameters");

            editWindow.ShowDialog();
            Thread.Sleep(100);

            // Only a confirmed change is kept. Enabling writeInformationButton also marks the
            // information tab as having unsaved edits for the tab-leaving prompts.
            if (editWindow.ParamChanged)
            {
                item.NewValue = editWindow.Value;
                writeInformationButton.IsEnabled = m_Plugin.IsFunctionalityEnabled(new Functionality[] {
                    Functionality.ECUInstallationDateWrite,
                    Functionality.OdometerWrite,
                    Functionality.VINWrite });
                // Lets the columns grow to fit the new value.
                ResizeColumns((GridView)informationList.View);
            }
        }

        private void OnInformationListMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Walks up the visual tree from the clicked element to its ListViewItem. A
            // double-click on the header or an empty area finds none, reaches null and does
            // nothing.
            DependencyObject item = (DependencyObject)e.OriginalSource;

            while (item != null)
            {
                if (item is ListViewItem)
                {
                    break;
                }
                item = VisualTreeHelper.GetParent(item);
            }

            if (item != null)
                EditInformation((CBCUInformation)informationList.ItemContainerGenerator.ItemFromContainer(item));
        }

        private void OnWriteInformationButtonClick(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(Localizer.Find(""), Localizer.Find(""), MessageBoxButton.OKCancel,
                MessageBoxImage.Exclamation) == MessageBoxResult.OK)
            {
                // Sends the list built in OnInformationRead, with any NewValue edits, to be
                // written.
                m_Plugin.WriteInformationAsync((List<CBCUInformation>)informationList.ItemsSource, OnInformationWritten);
            }
        }

        /// <summary>
        /// Callback for the information write. Each written row is rebuilt with its NewValue moved
        /// into CurrentValue. The selection is carried over by matching Description, because every
        /// row object is replaced.
        /// </summary>
        private void OnInformationWritten(AsyncResult<List<CBCUInformation>> result)
        {
            try
            {
                var items = new SortDescriptionCollection();

                foreach (var descr in informationList.Items.SortDescriptions)
                    items.Add(descr);

                var selItem = informationList.SelectedItem as CBCUInformation;

                var updatedItems = new List<CBCUInformation>();
                foreach (var item in result.Result())
                {
                    var newInfo = new CBCUInformation(item);

                    // A null NewValue marks an unedited row, which keeps its CurrentValue.
                    if (item.NewValue != null)
                    {
                        newInfo.CurrentValue = item.NewValue;
                        newInfo.NewValue = null;
                    }

                    // For example, if the row described as VIN was selected, the new row with that
                    // Description becomes the selection.
                    if (selItem != null && selItem.Description == newInfo.Description)
                        selItem = newInfo;

                    updatedItems.Add(newInfo);
                }

                informationList.ItemsSource = updatedItems;

                foreach (var descr in items)
                    informationList.Items.SortDescriptions.Add(descr);

                informationList.SelectedItem = selItem;
                informationList.ScrollIntoView(selItem);

                // After a successful write nothing is pending, so the information write button,
                // which doubles as the unsaved-edits flag, is disabled.
                loadInformationButton.IsDefault = true;
                writeEcuButton.IsEnabled = m_Plugin.IsFunctionalityEnabled(new Functionality[] {
                    Functionality.ECUInstallationDateWrite,
                    Functionality.OdometerWrite,
                    Functionality.VINWrite });
                writeInformationButton.IsEnabled = false;

                ResizeColumns((GridView)informationList.View);
            }
            catch (OperationException exception)
            {
                // On failure, ResetControlStates clears the lists and both write buttons stay
                // disabled. The MessageException path below leaves the button states as they were.
                ProblemReporter.ShowOperationError(exception);
                ResetControlStates();

                loadInformationButton.IsDefault = true;
                writeEcuButton.IsEnabled = false;
                writeInformationButton.IsEnabled = false;
            }
            catch (FacadeException ex)
            {
                ProblemReporter.ShowProblemDialog(ex.ErrorCode);
                ResetControlStates();

                loadInformationButton.IsDefault = true;
                writeEcuButton.IsEnabled = false;
                writeInformationButton.IsEnabled = false;
            }
            catch (MessageException exception)
            {
                ShowError(exception.Message);
            }
        }

        /// <summary>
        /// Runs only when information edits are unsaved and the key is Left or Right, the keys that
        /// switch tabs. Setting Handled on Cancel blocks the key and so keeps the tab.
        /// </summary>
        private void OnInformationTabPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (!writeInformationButton.IsEnabled)
            {
                return;
            }
            if (e.Key != Key.Left && e.Key != Key.Right)
            {
                return;
            }

            // Runs for every Left or Right while edits are pending, before the check for whether
            // the key came from the tab header.
            m_Plugin.CheckIfHaspIsPresent();

            if (!(e.Source is TabItem) || (TabItem)e.Source != informationTab)
            {
                return;
            }
            MessageBoxResult result = MessageBox.Show(Localizer.Find(StringDecoder.DecodeBase64Unicode("VQBuAHMAYQB2AGUAZABQAGEAcgBhAG0AZQB0AGUAcgBzAA==")), Localizer.Find("EditParameters.Caption"), 
                MessageBoxButton.OKCancel, MessageBoxImage.Question);
            if (result == MessageBoxResult.Cancel)
            {
                e.Handled = true;
            }
        }

        private void OnReadDiagnosticsButtonClick(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(Localizer.Find("DisplayWarning.Diagnostics.Message"), Localizer.Find("DisplayWarning.Diagnostics.Caption"), MessageBoxButton.OKCancel,
                MessageBoxImage.Exclamation) == MessageBoxResult.OK)
            {
                // Both read and clear report the resulting list to OnDiagnosticItems.
                m_Plugin.ReadDiagnosticsAsync(OnDiagnosticItems);
            }
        }

        private void OnClearDiagnosticsButtonClick(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(Localizer.Find("DisplayWarning.Diagnostics.Message"), Localizer.Find("DisplayWarning.Diagnostics.Caption"), MessageBoxButton.OKCancel,
                MessageBoxImage.Exclamation) == MessageBoxResult.OK)
            {
                m_Plugin.ClearDiagnosticsAsync(OnDiagnosticItems);
            }
        }

        /// <summary>
        /// Shared callback for reading and clearing diagnostics. Result() raises any failure from
        /// the asynchronous call into the catch blocks.
        /// </summary>
        private void OnDiagnosticItems(AsyncResult<List<DiagnosticItem>> result)
        {
            try
            {
                diagnosticsControl.SetDiagnosticItems(result.Result());
            }
            catch (OperationException exception)
            {
                ProblemReporter.ShowOperationError(exception);
                ResetControlStates();
            }
            catch (FacadeException ex)
            {
                ProblemReporter.ShowProblemDialog(ex.ErrorCode);
                ResetControlStates();
            }
            catch (MessageException exception)
            {
                ShowError(exception.Message);
            }

            // Evaluated after any error handling. The clear button needs both the DiagnosticClear
            // functionality and a list that is not empty.
            clearDiagnosticsButton.IsEnabled = m_Plugin.IsFunctionalityEnabled(new Functionality[] { Functionality.DiagnosticClear }) &&
                diagnosticsControl.IsEmpty == false;
        }

        /// <summary>
        /// Callback for the parameter read. It works like OnInformationRead, but failures come from
        /// Result() instead of Rethrow.
        /// </summary>
        private void OnParametersRead(AsyncResult<List<Parameter>> result)
        {
            bool success = false;

            try
            {
                var items = new SortDescriptionCollection();

                foreach (var descr in parameterList.Items.SortDescriptions)
                    items.Add(descr);

                var updatedItems = new List<Parameter>();
                foreach (var item in result.Result())
                    updatedItems.Add(new Parameter(item));

                parameterList.ItemsSource = updatedItems;

                foreach (var descr in items)
                    parameterList.Items.SortDescriptions.Add(descr);

                int index = 0;

                foreach (var item in updatedItems)
                {
                    if (item.CanBeWritten)
                    {
                        parameterList.SelectedIndex = index;
                        success = true;
                        break;
                    }

                    index++;
                }
            }
            catch (OperationException exception)
            {
                ProblemReporter.ShowOperationError(exception);
                ResetControlStates();
            }
            catch (FacadeException ex)
            {
                ProblemReporter.ShowProblemDialog(ex.ErrorCode);
                ResetControlStates();
            }
            catch (MessageException exception)
            {
                ShowError(exception.Message);
            }

            // The read button is re-enabled from the read levels even after a failure. The change
            // button works only when a writable row was found.
            readParametersButton.IsDefault = !success;
            readParametersButton.IsEnabled = m_Plugin.IsFunctionalityEnabled(new Functionality[] {
                Functionality.ParameterReadLevel1, Functionality.ParameterReadLevel2, Functionality.ParameterReadLevel3,
                Functionality.ParameterReadLevel4, Functionality.ParameterReadLevel5 });
            changeParameterButton.IsEnabled = success;
            changeParameterButton.IsDefault = success;
            editParameterButton.IsEnabled = false;
        }

        /// <summary>
        /// Callback for the parameter write. Unlike OnInformationWritten, it takes the returned
        /// items as they are, without moving NewValue into a current value, and carries the
        /// selection over by Name.
        /// </summary>
        private void OnParametersWritten(AsyncResult<List<Parameter>> result)
        {
            try
            {
                var items = new SortDescriptionCollection();

                foreach (var descr in parameterList.Items.SortDescriptions)
                    items.Add(descr);

                var selItem = parameterList.SelectedItem as Parameter;

                var updatedItems = new List<Parameter>();
                foreach (var item in result.Result())
                {
                    var newParam = new Parameter(item);
                    updatedItems.Add(newParam);

                    if (selItem != null && selItem.Name == newParam.Name)
                        selItem = newParam;
                }

                parameterList.ItemsSource = updatedItems;

                foreach (var descr in items)
                    parameterList.Items.SortDescriptions.Add(descr);

                parameterList.SelectedItem = selItem;
                parameterList.ScrollIntoView(selItem);

                // After a write, changing parameters depends on the write levels.
                // editParameterButton, the unsaved-edits flag for this tab, is turned off.
                changeParameterButton.IsEnabled = m_Plugin.IsFunctionalityEnabled(new Functionality[] {
                    Functionality.ParameterWriteLevel1, Functionality.ParameterWriteLevel2, Functionality.ParameterWriteLevel3,
                    Functionality.ParameterWriteLevel4, Functionality.ParameterWriteLevel5 });

                changeParameterButton.IsDefault = true;

                editParameterButton.IsEnabled = false;

                ResizeColumns((GridView)parameterList.View);
            }
            catch (OperationException exception)
            {
                ProblemReporter.ShowOperationError(exception);
                ResetControlStates();

                // Failure leaves both parameter buttons disabled. The MessageException path leaves
                // them unchanged.
                changeParameterButton.IsEnabled = false;
                editParameterButton.IsEnabled = false;
            }
            catch (FacadeException ex)
            {
                ProblemReporter.ShowProblemDialog(ex.ErrorCode);
                ResetControlStates();

                changeParameterButton.IsEnabled = false;
                editParameterButton.IsEnabled = false;
            }
            catch (MessageException exception)
            {
                ShowError(exception.Message);
            }
        }

        private void OnReadParametersButtonClick(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(Localizer.Find("DisplayMessage.ReadInfo.Message"), Localizer.Find("DisplayMessage.ReadInfo.Caption"), MessageBoxButton.OKCancel,
                MessageBoxImage.Exclamation) == MessageBoxResult.OK)
            {
                m_Plugin.ReadParametersAsync(OnParametersRead);
                // Clears the unsaved-edits state right away, before the callback replaces the
                // rows.
                editParameterButton.IsEnabled = false;
            }
        }

        private void OnChangeParameterButtonClick(object sender, RoutedEventArgs e)
        {
            EditParameterValue((Parameter)parameterList.SelectedItem);
        }

        private void OnParameterListMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            DependencyObject item = (DependencyObject)e.OriginalSource;
            //iterate tree upto the ListViewItem
            while (item != null)
            {
                if (item is ListViewItem)
                {
                    break;
                }
                item = VisualTreeHelper.GetParent(item);
            }

            if (item == null)
            {
                return;
            }
            // Same visual-tree walk as the information list. The container is mapped back to its
            // Parameter row.
            EditParameterValue((Parameter)parameterList.ItemContainerGenerator.ItemFromContainer(item));
        }

        private void OnWriteParametersButtonClick(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(Localizer.Find("DisplayMessage.ReadInfo.Message"), Localizer.Find("DisplayMessage.ReadInfo.Caption"), MessageBoxButton.OKCancel,
                MessageBoxImage.Exclamation) == MessageBoxResult.OK)
            {
                // Sends the bound list, including rows edited in place by EditParameterValue.
                m_Plugin.WriteParametersAsync((List<Parameter>)parameterList.ItemsSource, OnParametersWritten);
            }
        }

        /// <summary>
        /// Setting a fixed width and then clearing the local value puts each column back on
        /// automatic width, so it measures again against its current content. Clearing alone would
        /// leave an auto column at its old measured width.
        /// </summary>
        private void ResizeColumns(GridView gridView)
        {
            //Resize the columns of the list to their content
            foreach (var column in gridView.Columns)
            {
                column.Width = 1;
                column.ClearValue(GridViewColumn.WidthProperty);
            }
        }

        /// <summary>
        /// Unlike EditInformation, the dialog gets the row's own Parameter. A confirmed change is
        /// stored on that row, and editParameterButton is enabled as the unsaved-edits flag.
        /// </summary>
        private void EditParameterValue(Parameter item)
        {
            if (item == null)
                return;

            var editWindow = new EditParameter(item, (Window)m_Plugin.GetConfiguration().MainWindow);
            editWindow.ShowDialog();

            if (editWindow.ParamChanged)
            {
                item.NewValue = editWindow.Value;
                editParameterButton.IsEnabled = m_Plugin.IsFunctionalityEnabled(new Functionality[] {
                    Functionality.ParameterWriteLevel1, Functionality.ParameterWriteLevel2, Functionality.ParameterWriteLevel3, 
                    Functionality.ParameterWriteLevel4, Functionality.ParameterWriteLevel5 });
                ResizeColumns((GridView)parameterList.View);
            }
        }

        /// <summary>
        /// Same guard as OnInformationTabPreviewKeyDown, keyed on editParameterButton and the
        /// parameters tab.
        /// </summary>
        private void OnParametersTabPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (!editParameterButton.IsEnabled)
            {
                return;
            }
            if (e.Key != Key.Left && e.Key != Key.Right)
            {
                return;
            }

            m_Plugin.CheckIfHaspIsPresent();

            if (!(e.Source is TabItem) || (TabItem)e.Source != parametersTab)
            {
                return;
            }
            MessageBoxResult result = MessageBox.Show(Localizer.Find(StringDecoder.DecodeBase64Unicode("VQBuAHMAYQB2AGUAZABQAGEAcgBhAG0AZQB0AGUAcgBzAA==")),
                Localizer.Find(StringDecoder.DecodeBase64Unicode("RQBkAGkAdABQAGEAcgBhAG0AZQB0AGUAcgBzAA==")), 
                MessageBoxButton.OKCancel, MessageBoxImage.Question);
            if (result == MessageBoxResult.Cancel)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Guards leaving a tab with unsaved edits by mouse. Cancel swallows the click. OK selects
        /// the clicked tab directly. m_LastTabSelected can match only one of the two edited tabs,
        /// so at most one prompt appears per click.
        /// </summary>
        private void OnTabPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.Source is TabItem && (TabItem)e.Source != parametersTab)
            {
                if (editParameterButton.IsEnabled && m_LastTabSelected == parametersTab)
                {
                    MessageBoxResult result = MessageBox.Show(Localizer.Find(StringDecoder.DecodeBase64Unicode("VQBuAHMAYQB2AGUAZABQAGEAcgBhAG0AZQB0AGUAcgBzAA==")),
                        Localizer.Find(StringDecoder.DecodeBase64Unicode("RQBkAGkAdABQAGEAcgBhAG0AZQB0AGUAcgBzAA==")),
                        MessageBoxButton.OKCancel, MessageBoxImage.Question);
                    if (result == MessageBoxResult.Cancel)
                    {
                        m_LastTabSelected = parametersTab;
                        e.Handled = true;
                    }
                    else
                    {
                        // Example: the parameters tab has edits and the user clicks the reports
                        // tab. On OK the reports tab is selected here, and
                        // OnTabControlSelectionChanged then records it.
                        tabControl.SelectedItem = e.Source as TabItem;
                    }
                }
            }

            if (e.Source is TabItem && (TabItem)e.Source != informationTab)
            {
                if (writeInformationButton.IsEnabled && m_LastTabSelected == informationTab)
                {
                    MessageBoxResult result = MessageBox.Show(Localizer.Find(StringDecoder.DecodeBase64Unicode("VQBuAHMAYQB2AGUAZABQAGEAcgBhAG0AZQB0AGUAcgBzAA==")),
                        Localizer.Find("EditParameters.Caption"),
                        MessageBoxButton.OKCancel, MessageBoxImage.Question);
                    if (result == MessageBoxResult.Cancel)
                    {
                        m_LastTabSelected = informationTab;
                        e.Handled = true;
                    }
                    else
                    {
                        tabControl.SelectedItem = e.Source as TabItem;
                    }
                }
            }

            // Clicking the reports tab calls CheckIfHaspIsPresent whether or not a prompt
            // appeared.
            if (e.Source is TabItem && (TabItem)e.Source == reportsTab)
            {
                m_Plugin.CheckIfHaspIsPresent();
            }
        }

        private void OnTabControlSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles up from the lists and combo boxes inside the tabs, so only
            // events raised by the tab control itself are handled.
            if (e.Source != tabControl)
            {
                return;
            }

            m_LastTabSelected = (TabItem)tabControl.SelectedItem;

            // History is loaded lazily: only when the reports tab is selected and m_HistoryLoaded
            // is false.
            if (m_LastTabSelected == reportsTab && !m_HistoryLoaded)
            {
                LoadHistoryGroups();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Rebuilds both maps from the history folder, fills the two combo boxes, and then loads
        /// history for the last action result if its serial or VIN has files. m_HistoryLoaded ends
        /// up true even when the folder is missing or nothing matched.
        /// </summary>
        private void LoadHistoryGroups()
        {
            m_VinFileMap = new Dictionary<string, List<string>>();
            m_EcuSerialFileMap = new Dictionary<string, List<string>>();

            string historyFolder = m_Plugin.GetInstanceConfiguration().HistoryFolder;

            if (Directory.Exists(historyFolder))
            {
                string[] fileEntries = Directory.GetFiles(historyFolder);

                foreach (string fileName in fileEntries)
                {
                    string ecuName = null;
                    string vin = null;
                    string ecuSerial = null;

                    // Each file name is split into ECU name, VIN and serial. Files whose ECU name
                    // differs from the plugin's Name are skipped.
                    HistoryManager.ParseHistoryFileName(Path.GetFileName(fileName), out ecuName, out vin, out ecuSerial);

                    if (ecuName != m_Plugin.Name)
                        continue;

                    if (m_VinFileMap.ContainsKey(vin) == false)
                        m_VinFileMap[vin] = new List<string>();

                    m_VinFileMap[vin].Add(fileName);

                    if (m_EcuSerialFileMap.ContainsKey(ecuSerial) == false)
                        m_EcuSerialFileMap[ecuSerial] = new List<string>();

                    m_EcuSerialFileMap[ecuSerial].Add(fileName);
                }
            }

            // Setting ItemsSource and SelectedIndex below fires the SelectionChanged handlers.
            // This flag keeps them from loading history on their own.
            m_HistoryComboUpdating = true;

            vinComboBox.ItemsSource = new ObservableCollection<string>(m_VinFileMap.Keys);
            // IndexOf gives -1 for a VIN with no files, which leaves the combo box unselected.
            vinComboBox.SelectedIndex = m_Plugin.LastActionCallResult != null
                ? m_VinFileMap.Keys.ToList().IndexOf(m_Plugin.LastActionCallResult.VIN)
                : -1;

            // If a serial gets selected here, its change handler clears the VIN selection made
            // just above. The serial combo box therefore wins, and at most one combo box stays
            // selected.
            historyGroupComboBox.ItemsSource = new ObservableCollection<string>(m_EcuSerialFileMap.Keys);
            historyGroupComboBox.SelectedIndex = m_Plugin.LastActionCallResult != null
                ? m_EcuSerialFileMap.Keys.ToList().IndexOf(m_Plugin.LastActionCallResult.ECUSN)
                : -1;

            if (historyGroupComboBox.SelectedIndex >= 0) historyGroupComboBox.Focus();
            else if (vinComboBox.SelectedIndex >= 0) vinComboBox.Focus();

            m_HistoryComboUpdating = false;

            // The serial is preferred over the VIN, matching the combo box preference above. If
            // neither has files, no load starts and the history list keeps whatever it showed.
            if (m_Plugin.LastActionCallResult != null)
            {
                if (!(String.IsNullOrEmpty(m_Plugin.LastActionCallResult.ECUSN)) &&
                    m_EcuSerialFileMap.Keys.Contains(m_Plugin.LastActionCallResult.ECUSN))
                {
                    m_Plugin.LoadHistoryAsync(m_EcuSerialFileMap[m_Plugin.LastActionCallResult.ECUSN], OnHistoryLoaded);
                }
                else if (!(String.IsNullOrEmpty(m_Plugin.LastActionCallResult.VIN)) && 
                    m_VinFileMap.Keys.Contains(m_Plugin.LastActionCallResult.VIN))
                {
                    m_Plugin.LoadHistoryAsync(m_VinFileMap[m_Plugin.LastActionCallResult.VIN], OnHistoryLoaded);
                }
            }

            m_HistoryLoaded = true;
        }

        /// <summary>
        /// Callback for the software download. Any caught exception clears success, and the
        /// download button is re-enabled by functionality in every case.
        /// </summary>
        private void OnSoftwareDownloaded(DeferredException result)
        {
            bool success = true;

            try
            {
                result.Rethrow();
            }
            catch (OperationException exception)
            {
                ProblemReporter.ShowOperationError(exception);
                ResetControlStates();
                success = false;
            }
            catch (FacadeException ex)
            {
                ProblemReporter.ShowProblemDialog(ex.ErrorCode);
                ResetControlStates();
                success = false;
            }
            catch (FormatException)
            {
                string message = Localizer.Find("");
                ShowError(message);
                success = false;
            }
            catch (MessageException exception)
            {
                ShowError(exception.Message);
                success = false;
            }

            softwareDownloadButton.IsEnabled = m_Plugin.IsFunctionalityEnabled(new Functionality[] { Functionality.SoftwareDownload });

            if (success)
            {
                // Only a successful download stores the customer code in settings.
                // InitializeCustomerSelection preselects that code on the next load.
                m_Plugin.GetSettingsStore().AltCustomerCode = GetSelectedCustomerCode();
                ResetControlStates();
            }
        }

        private void OnSoftwareDownloadButtonClick(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(Localizer.Find("DisplayWarning.SWDownload.Message"), Localizer.Find("DisplayWarning.SWDownload.Caption"), MessageBoxButton.OKCancel,
                MessageBoxImage.Exclamation) == MessageBoxResult.OK)
            {
                // Each list entry holds the package's full path in Object. With no selection,
                // nothing happens.
                var package = softwarePackagesList.SelectedItem as CustomItem<string>;

                if (package != null)
                {
                    // Disabled during the download. OnSoftwareDownloaded re-enables it.
                    softwareDownloadButton.IsEnabled = false;
                    m_Plugin.DownloadProgramAsync(package.Object, GetSelectedCustomerCode(), OnSoftwareDownloaded);
                }
            }
        }

        private void OnBrowseFolderButtonClick(object sender, RoutedEventArgs e)
        {
            var dialog = new System.Windows.Forms.FolderBrowserDialog();
            dialog.SelectedPath = m_LastPackagesFolderSelected;

            dialog.Description = Localizer.Find("FolderBrowserDescription");
            dialog.ShowNewFolderButton = false;

            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SetPackagesFolder(dialog.SelectedPath);
            }
        }

        /// <summary>
        /// FileSystemWatcher raises events off the UI thread, so the handler posts itself back to
        /// the dispatcher before touching controls. It then reloads the whole list from the current
        /// folder and does not use the event's path.
        /// </summary>
        void OnPackagesFolderChanged(object sender, FileSystemEventArgs e)
        {
            if (Dispatcher.CheckAccess() == false)
            {
                Dispatcher.BeginInvoke(new FileSystemEventHandler(OnPackagesFolderChanged),
                    sender, e);
            }
            else
            {
                LoadSoftwarePackages(m_LastPackagesFolderSelected);
            }
        }

        void OnPackagesFolderRenamed(object sender, RenamedEventArgs e)
        {
            // Converts the rename event to the Changed signature. The handler ignores the
            // arguments anyway.
            OnPackagesFolderChanged(sender, new FileSystemEventArgs(WatcherChangeTypes.Renamed,
                Path.GetDirectoryName(e.FullPath), e.Name));
        }

        public void packagesList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            softwareDownloadButton.IsEnabled = m_Plugin.IsFunctionalityEnabled(new Functionality[] { Functionality.SoftwareDownload })
                && (softwarePackagesList.SelectedItem != null);
        }

        /// <summary>
        /// Called on every Loaded. OnDisplayUnloaded removes these handlers, which keeps exactly
        /// one subscription per load cycle.
        /// </summary>
        private void InitializePackagesWatcher()
        {
            m_PackagesWatcher.Changed += new FileSystemEventHandler(OnPackagesFolderChanged);
            m_PackagesWatcher.Created += new FileSystemEventHandler(OnPackagesFolderChanged);
            m_PackagesWatcher.Deleted += new FileSystemEventHandler(OnPackagesFolderChanged);
            m_PackagesWatcher.Renamed += new RenamedEventHandler(OnPackagesFolderRenamed);

            m_LastPackagesFolderSelected = m_Plugin.GetInstanceConfiguration().SoftwarePackagesFolder;

            SetPackagesFolder(m_LastPackagesFolderSelected);
        }

        /// <summary>
        /// Stores the folder in the instance configuration, shows it and loads its packages. The
        /// list is loaded before a missing folder is created, so a new folder shows an empty list.
        /// </summary>
        private void SetPackagesFolder(string folder)
        {
            m_LastPackagesFolderSelected = folder;
            m_Plugin.GetInstanceConfiguration().SoftwarePackagesFolder = m_LastPackagesFolderSelected;

            packagesPathText.Text = folder;
            packagesPathText.ToolTip = folder;

            LoadSoftwarePackages(m_LastPackagesFolderSelected);

            if (!Directory.Exists(m_LastPackagesFolderSelected))
                Directory.CreateDirectory(m_LastPackagesFolderSelected);

            // FileSystemWatcher.Path requires an existing directory, so the watcher is pointed at
            // the folder only once it exists.
            if (Directory.Exists(m_LastPackagesFolderSelected))
            {
                m_PackagesWatcher.Path = m_LastPackagesFolderSelected;
                m_PackagesWatcher.EnableRaisingEvents = true;
            }
        }

        private void LoadSoftwarePackages(string folder)
        {
            var items = new SortDescriptionCollection();

            foreach (var descr in softwarePackagesList.Items.SortDescriptions)
                items.Add(descr);

            var packages = new List<CustomItem<string>>();

            if (Directory.Exists(folder))
            {
                // The files found by two searches are joined, in that order.
                var files = Directory.GetFiles(folder, StringDecoder.DecodeBase64Unicode("KgAuAEMAQgBDAFUAXwBBAA=="))
                    .Concat(Directory.GetFiles(folder, ""));

                foreach (var file in files)
                    packages.Add(new CustomItem<string>(Path.GetFileName(file), file));
            }

            softwarePackagesList.ItemsSource = packages;

            foreach (var descr in items)
                softwarePackagesList.Items.SortDescriptions.Add(descr);

            // With no packages, loadingLabel is shown and download is disabled, because no
            // selection can exist.
            if (softwarePackagesList.Items.Count > 0)
            {
                loadingLabel.Visibility = Visibility.Hidden;
            }
            else
            {
                loadingLabel.Visibility = Visibility.Visible;
                softwareDownloadButton.IsEnabled = false;
            }

            ResizeColumns((GridView)softwarePackagesList.View);
        }

        private void OnFocusFirstTabRequested(object sender, EventArgs e)
        {
            downloadTab.Focus();
        }

        /// <summary>
        /// Callback for history loading. It binds the returned list directly and selects the first
        /// row, which fills the details pane through actionList_SelectionChanged. Only
        /// MessageException is handled here.
        /// </summary>
        private void OnHistoryLoaded(AsyncResult<List<ActionItem>> result)
        {
            try
            {
                var items = new SortDescriptionCollection();

                foreach (var descr in actionHistoryList.Items.SortDescriptions)
                    items.Add(descr);

                actionHistoryList.ItemsSource = result.Result();

                foreach (var descr in items)
                    actionHistoryList.Items.SortDescriptions.Add(descr);

                m_HistoryLoaded = true;

                if (actionHistoryList.Items.Count > 0)
                    actionHistoryList.SelectedIndex = 0;
            }
            catch (MessageException exception)
            {
                ShowError(exception.Message);
            }
        }

        /// <summary>
        /// Shows the selected action's DataControl. Both report buttons need a selection, because
        /// the report handlers read SelectedItem.
        /// </summary>
        public void actionList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ActionItem item = actionHistoryList.SelectedItem as ActionItem;

            if (item != null)
            {
                actionDetailsGroup.Content = item.DataControl;
                generateReportButton.IsEnabled = true;
                exportReportButton.IsEnabled = true;
            }
            else
            {
                actionDetailsGroup.Content = null;
                generateReportButton.IsEnabled = false;
                exportReportButton.IsEnabled = false;
            }
        }

        private void OnTabPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Left || e.Key == Key.Right)
            {
                m_Plugin.CheckIfHaspIsPresent();
            }
        }

        /// <summary>
        /// Marshals to the UI thread like OnPackagesFolderChanged. It then only clears the list and
        /// marks history stale. The reload waits until the reports tab is selected again or a combo
        /// box selection changes.
        /// </summary>
        void OnHistoryFolderChanged(object sender, FileSystemEventArgs e)
        {
            if (Dispatcher.CheckAccess() == false)
            {
                Dispatcher.BeginInvoke(new FileSystemEventHandler(OnHistoryFolderChanged),
                    sender, e);
            }
            else
            {
                actionHistoryList.ItemsSource = null;
                m_HistoryLoaded = false;
            }
        }

        void OnHistoryFolderRenamed(object sender, RenamedEventArgs e)
        {
            OnHistoryFolderChanged(sender, new FileSystemEventArgs(WatcherChangeTypes.Renamed,
                Path.GetDirectoryName(e.FullPath), e.Name));
        }

        /// <summary>
        /// A null from AskForNotes means the dialog was cancelled. Otherwise the report goes to a
        /// temporary file, which Process.Start opens with the shell's default program.
        /// </summary>
        private void OnGenerateReportButtonClick(object sender, RoutedEventArgs e)
        {
            string notes = AskForNotes();

            if (notes == null)
                return;

            ActionItem item = actionHistoryList.SelectedItem as ActionItem;
            ReportGenerator generator = new ReportGenerator(item, m_Plugin);

            string reportHTMLContent = generator.GenerateHtml(notes, true);

            ShowReport(reportHTMLContent);

            System.Diagnostics.Process.Start(m_TempReportFile);
        }

        /// <summary>
        /// Builds the report, asks for a file name and writes it as UTF-8. Any I/O exception is
        /// shown as an error, and the chosen folder is remembered for the next export.
        /// </summary>
        private void OnExportReportButtonClick(object sender, RoutedEventArgs e)
        {
            string notes = AskForNotes();

            if (notes == null)
                return;

            // ShowDialog returns a nullable bool, and only true continues.
            Nullable<bool> result = false;

            ActionItem item = actionHistoryList.SelectedItem as ActionItem;
            ReportGenerator generator = new ReportGenerator(item, m_Plugin);

            string reportHTMLContent = generator.GenerateHtml(notes, false);
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.InitialDirectory = m_LastReportsFolderSelected;
            saveFileDialog.Title = Localizer.Find(StringDecoder.DecodeBase64Unicode("UwBlAGwAZQBjAHQASABpAHMAdABvAHIAeQBTAGEAdgBlAEYAbwBsAGQAZQByAA=="));
            saveFileDialog.DefaultExt = m_ReportFileExtension;
            saveFileDialog.Filter = "" + m_ReportFileExtension + StringDecoder.DecodeBase64Unicode("KQB8ACoA") + m_ReportFileExtension;
            saveFileDialog.RestoreDirectory = true;

            result = saveFileDialog.ShowDialog();

            if (result == true)
            {
                try
                {
                    string filename = Path.GetFullPath(saveFileDialog.FileName);

                    if (File.Exists(filename))
                        File.Delete(filename); // On ovewrite delete the current file

                    File.WriteAllText(filename, reportHTMLContent, Encoding.UTF8);

                    SetHistoryReportsFolder(Path.GetDirectoryName(saveFileDialog.FileName));
                    MessageBox.Show(Localizer.Find(StringDecoder.DecodeBase64Unicode("SABpAHMAdABvAHIAeQBSAGUAcABvAHIAdABTAGEAdgBlAGQA")),
                        Localizer.Find(StringDecoder.DecodeBase64Unicode("SABpAHMAdABvAHIAeQBSAGUAcABvAHIAdAA=")),
                        MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                catch (Exception ex)
                {
                    ShowError(ex.Message);
                }
            }
        }

        void SetHistoryReportsFolder(string s)
        {
            // The configuration is written only when the folder actually changed.
            if (m_LastReportsFolderSelected != s)
            {
                m_LastReportsFolderSelected = s;
                m_Plugin.GetInstanceConfiguration().HistoryReportsFolder = m_LastReportsFolderSelected;
            }
        }

        /// <summary>
        /// Selecting a VIN clears the serial combo box, so only one grouping is active. That
        /// clearing fires OnHistoryGroupSelectionChanged with a null value, which loads nothing.
        /// </summary>
        private void OnVinSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (((ComboBox)sender).SelectedIndex != -1)
                historyGroupComboBox.SelectedIndex = -1;

            object selectedVin = ((ComboBox)sender).SelectedValue;

            // Example: choosing a VIN with three files loads those three paths, unless
            // LoadHistoryGroups is filling the combo boxes.
            if (selectedVin != null && !m_HistoryComboUpdating)
            {
                m_Plugin.LoadHistoryAsync(m_VinFileMap[selectedVin.ToString()], OnHistoryLoaded);
                e.Handled = true;
            }
        }

        private void OnHistoryGroupSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (((ComboBox)sender).SelectedIndex != -1)
                vinComboBox.SelectedIndex = -1;

            object selectedSerial = ((ComboBox)sender).SelectedValue;

            if (selectedSerial != null && !m_HistoryComboUpdating)
            {
                // Mirror of OnVinSelectionChanged, keyed on m_EcuSerialFileMap.
                m_Plugin.LoadHistoryAsync(m_EcuSerialFileMap[selectedSerial.ToString()], OnHistoryLoaded);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Like the packages watcher, this is subscribed on every load and unsubscribed on unload.
        /// A missing history folder is created first, so the watcher's Path can be set.
        /// </summary>
        private void InitializeHistoryWatcher()
        {
            m_HistoryWatcher.Changed += new FileSystemEventHandler(OnHistoryFolderChanged);
            m_HistoryWatcher.Created += new FileSystemEventHandler(OnHistoryFolderChanged);
            m_HistoryWatcher.Deleted += new FileSystemEventHandler(OnHistoryFolderChanged);
            m_HistoryWatcher.Renamed += new RenamedEventHandler(OnHistoryFolderRenamed);

            string folder = m_Plugin.GetInstanceConfiguration().HistoryFolder;

            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);

            m_HistoryWatcher.Path = folder;
            m_HistoryWatcher.EnableRaisingEvents = true;
        }

        /// <summary>
        /// Deletes the previous temporary report, then writes the new one under a GUID name in the
        /// temp folder, so each call gets a file name of its own.
        /// </summary>
        private void ShowReport(string reportHTMLContent)
        {
            if (m_TempReportFile != null && File.Exists(m_TempReportFile))
                File.Delete(m_TempReportFile);

            string tempFolder = Path.GetFullPath(m_Plugin.GetConfiguration().TempFolder);

            if (!Directory.Exists(tempFolder))
                Directory.CreateDirectory(tempFolder);

            m_TempReportFile = Path.Combine(tempFolder, Guid.NewGuid().ToString() + m_ReportFileExtension);

            File.WriteAllText(m_TempReportFile, reportHTMLContent, Encoding.UTF8);
        }

        /// <summary>
        /// Returns null unless the dialog is confirmed. Both report handlers treat null as cancel.
        /// The confirmed text has one substring replaced before it is returned.
        /// </summary>
        private string AskForNotes()
        {
            string notes = null;

            var dialog = new NotesDialog(Localizer.Find(StringDecoder.DecodeBase64Unicode("SABpAHMAdABvAHIAeQBOAG8AdABlAHMA")),
                (Window)m_Plugin.GetConfiguration().MainWindow);

            if (dialog.ShowDialog() == true)
            {
                notes = dialog.GetText().Replace(StringDecoder.DecodeBase64Unicode("DQAKAA=="),
                    StringDecoder.DecodeBase64Unicode("PABiAHIAIAAvAD4ADQAKAA=="));
            }

            return notes;
        }

        public void Simulate()
        {
        }

        /// <summary>
        /// Starts both watchers and applies the functionality-based button states.
        /// changeParameterButton stays off until a parameter read finds a writable row. The
        /// double-click handlers are attached here and detached on Unloaded, so load cycles don't
        /// stack them.
        /// </summary>
        private void OnDisplayLoaded(object sender, RoutedEventArgs e)
        {
            InitializePackagesWatcher();
            InitializeHistoryWatcher();
            UpdateFunctionalityStates();

            changeParameterButton.IsEnabled = false;

            parameterList.MouseDoubleClick += OnParameterListMouseDoubleClick;
            informationList.MouseDoubleClick += OnInformationListMouseDoubleClick;
        }

        private void OnDisplayUnloaded(object sender, RoutedEventArgs e)
        {
            parameterList.MouseDoubleClick -= OnParameterListMouseDoubleClick;
            informationList.MouseDoubleClick -= OnInformationListMouseDoubleClick;

            // The next load adds the watchers' handlers again and turns the watchers back on.
            m_PackagesWatcher.EnableRaisingEvents = false;
            m_PackagesWatcher.Changed -= OnPackagesFolderChanged;
            m_PackagesWatcher.Created -= OnPackagesFolderChanged;
            m_PackagesWatcher.Deleted -= OnPackagesFolderChanged;
            m_PackagesWatcher.Renamed -= OnPackagesFolderRenamed;
            m_HistoryWatcher.EnableRaisingEvents = false;
            m_HistoryWatcher.Changed -= OnHistoryFolderChanged;
            m_HistoryWatcher.Created -= OnHistoryFolderChanged;
            m_HistoryWatcher.Deleted -= OnHistoryFolderChanged;
            m_HistoryWatcher.Renamed -= OnHistoryFolderRenamed;
        }

        /// <summary>
        /// Clears information, parameters and diagnostics, and disables their write buttons. This
        /// also drops both unsaved-edits flags. The packages and history views are left alone.
        /// </summary>
        internal void ResetControlStates()
        {
            m_Informations.Clear();
            informationList.ItemsSource = new List<CBCUInformation>();
            writeEcuButton.IsEnabled = false;
            writeInformationButton.IsEnabled = false;
            parameterList.ItemsSource = new List<Parameter>();
            changeParameterButton.IsEnabled = false;
            editParameterButton.IsEnabled = false;
            diagnosticsControl.ClearItems();
            clearDiagnosticsButton.IsEnabled = false;
        }

        /// <summary>
        /// Returns true when no edits are pending or the user confirms each prompt. Parameters are
        /// checked first, and a Cancel there skips the information prompt. Example: both tabs have
        /// edits and the user answers OK and then Cancel; the result is false and the information
        /// tab is focused.
        /// </summary>
        internal bool ConfirmWriteOperations()
        {
            bool result = true;

            if (editParameterButton.IsEnabled)
            {
                result = MessageBoxResult.OK == MessageBox.Show(
                    Localizer.Find(StringDecoder.DecodeBase64Unicode("VQBuAHMAYQB2AGUAZABQAGEAcgBhAG0AZQB0AGUAcgBzAA==")),
                    Localizer.Find(StringDecoder.DecodeBase64Unicode("RQBkAGkAdABQAGEAcgBhAG0AZQB0AGUAcgBzAA==")),
                    MessageBoxButton.OKCancel, MessageBoxImage.Question);

                if (!result)
                    parametersTab.Focus();
            }

            if (result && writeInformationButton.IsEnabled)
            {
                result = MessageBoxResult.OK == MessageBox.Show(
                    Localizer.Find(StringDecoder.DecodeBase64Unicode("VQBuAHMAYQB2AGUAZABQAGEAcgBhAG0AZQB0AGUAcgBzAA==")),
                    Localizer.Find("EditParameters.Caption"),
                    MessageBoxButton.OKCancel, MessageBoxImage.Question);

                if (!result)
                    informationTab.Focus();
            }

            return result;
        }

        private void ShowError(string message)
        {
            MessageBox.Show(message, Localizer.Find(StringDecoder.DecodeBase64Unicode("RQByAHIAbwByAA==")), MessageBoxButton.OK, MessageBoxImage.Hand);
        }

        private void UpdateFunctionalityStates()
        {
            // Only the read buttons are set here. Write and clear buttons are set by the callbacks
            // after data arrives.
            readDiagnosticsButton.IsEnabled = m_Plugin.IsFunctionalityEnabled(new Functionality[] { Functionality.DiagnosticRead });
            readParametersButton.IsEnabled = m_Plugin.IsFunctionalityEnabled(new Functionality[] {
                Functionality.ParameterReadLevel1, Functionality.ParameterReadLevel2, Functionality.ParameterReadLevel3,
                Functionality.ParameterReadLevel4, Functionality.ParameterReadLevel5 });

            InitializeCustomerSelection();
        }

        /// <summary>
        /// Merges the customer ids from both GetEnabledCustomerIds calls, leaving out 99, then
        /// removes duplicates and sorts them. Example: {3, 99} and {7, 3} give [3, 7], so the combo
        /// box shows with m_DefaultCustomerCode set to NoCustomerCode. {5} alone hides the combo
        /// box and makes 5 the default.
        /// </summary>
        private void InitializeCustomerSelection()
        {
            IEnumerable<int> disabledIds = m_Plugin.GetEnabledCustomerIds(false).Where(id => id != 99);
            IEnumerable<int> enabledIds = m_Plugin.GetEnabledCustomerIds(true).Where(id => id != 99);
            IOrderedEnumerable<int> customerIds = disabledIds.Concat(enabledIds).Distinct().OrderBy(id => id);

            if (customerIds.Count() >= 2)
            {
                m_DefaultCustomerCode = NoCustomerCode;

                customerComboBox.ItemsSource = new ObservableCollection<string>(
                    customerIds.Select(id => string.Format(StringDecoder.DecodeBase64Unicode("SwB7ADAAOgAwADAAMAB9AA=="), id)));

                // Preselects the entry for the saved AltCustomerCode when it is not negative, and
                // otherwise selects nothing.
                customerComboBox.SelectedValue = m_Plugin.GetSettingsStore().AltCustomerCode >= 0
                    ? string.Format(StringDecoder.DecodeBase64Unicode("SwB7ADAAOgAwADAAMAB9AA=="), m_Plugin.GetSettingsStore().AltCustomerCode)
                    : string.Empty;
            }
            else
            {
                customerLabel.Visibility = Visibility.Collapsed;
                customerComboBox.Visibility = Visibility.Collapsed;

                m_DefaultCustomerCode = customerIds.Count() == 1 ? customerIds.First() : NoCustomerCode;
            }
        }

        /// <summary>
        /// Precedence: a hidden combo box with no default gives NoCustomerCode, a default of zero
        /// or more wins, and otherwise the selected entry is parsed. Example: "K7" gives 7, while
        /// an empty entry, one not starting with K, or a non-numeric remainder gives
        /// NoCustomerCode.
        /// </summary>
        private int GetSelectedCustomerCode()
        {
            if (m_DefaultCustomerCode < 0 && customerComboBox.Visibility == Visibility.Collapsed)
                return NoCustomerCode;

            if (m_DefaultCustomerCode >= 0)
                return m_DefaultCustomerCode;

            string selected = customerComboBox.SelectedValue as string;

            if (string.IsNullOrEmpty(selected))
                return NoCustomerCode;

            if (selected[0] != 'K')
                return NoCustomerCode;

            int code;
            if (int.TryParse(selected.Substring(1), out code))
                return code;

            return NoCustomerCode;
        }

        /// <summary>
        /// Pairs display text with a value. ToString returns the text, so the packages list shows
        /// file names while holding full paths.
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

            public override string ToString()
            {
                return DisplayText;
            }
        }
    }
}
