/*
 * A WPF control for one DMUX3 plug-in instance that drives all its work through the plug-in object
 * it is given. Reading information and downloading software run asynchronously: the button is
 * disabled, the plug-in works in the background, and a callback re-enables the button and shows
 * the outcome through Succeeded, which turns a deferred exception into an error box. The history
 * tab groups this plug-in's history files by the hsn part of their names. Picking an hsn loads its
 * actions. Picking an action fills the data grid and enables the report buttons, which both go
 * through GenerateReport.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Async;
using HistoryRecords;
using Microsoft.Win32;
using Vallario.ServiceTool.Plugin.DMUX3.History;
using Vallario.ServiceTool.Plugin.DMUX3.Information;
using Vallario.ZR32AFacade;

namespace Vallario.ServiceTool.Plugin.DMUX3
{
    /// <summary>
    /// DMUX3's jobs: read the unit's information, download a software package (a sub-folder of
    /// the packages folder holding the download files), browse the history and print or save an
    /// action's report.
    /// </summary>
    public partial class DMUX3Display : UserControl
    {
        /// <summary>
        /// Used for the temporary report file name and for the save dialog's default extension and
        /// filter.
        /// </summary>
        private const string ReportExtension = ".html";

        private readonly DMUX3 m_plugin;
        private readonly List<DMUX3Information> m_informations = new List<DMUX3Information>();
        /// <summary>
        /// Rebuilt each time the history tab is entered. The key is the hsn parsed from a file name
        /// and the value is the full paths of that unit's files; for example, files A and B both
        /// parsing to hsn X give X → [A, B].
        /// </summary>
        private readonly Dictionary<string, List<string>> m_filesByHsn = new Dictionary<string, List<string>>();
        /// <summary>
        /// Path of the last report opened for viewing; the next Show Report deletes it before
        /// writing a new one.
        /// </summary>
        private string m_temporaryReportFile;

        public DMUX3Display(DMUX3 plugin)
        {
            m_plugin = plugin;
            InitializeComponent();
            // Going through SetPackagesFolder also fills the packages list at start-up.
            SetPackagesFolder(m_plugin.GetInstanceConfiguration().SoftwarePackagesFolder);
        }

        internal void FocusFirstTab()
        {
            MainTabs.SelectedItem = InformationTab;
            InformationTab.Focus();
        }

        internal void ResetInformation()
        {
            m_informations.Clear();
            // The list view shows copies of the rows, so its source has to be cleared apart from
            // the backing list.
            InformationListView.ItemsSource = null;
        }

        private void ReadButton_Click(object sender, RoutedEventArgs e)
        {
            // Cancelling or closing the box returns before the reset, so the rows already shown
            // stay.
            if (MessageBox.Show(Localizer.Find("ReadInformationQuestion"), Localizer.Find("Information"), MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) != MessageBoxResult.OK)
                return;
            // Stays disabled until InformationRead runs, so no second read starts while the first
            // is filling m_informations.
            ReadButton.IsEnabled = false;
            ResetInformation();
            // The plug-in fills m_informations in the background and then calls InformationRead
            // with the outcome.
            m_plugin.ReadInformationAsync(m_informations, InformationRead);
        }

        // The rows were made on the worker thread; the list shows copies made here.
        private void InformationRead(DeferredException error)
        {
            // Re-enabled on failure as well as on success.
            ReadButton.IsEnabled = true;
            if (Succeeded(error))
                InformationListView.ItemsSource = m_informations.ConvertAll(i => new DMUX3Information { Description = i.Description, CurrentValue = i.CurrentValue });
        }

        private void BrowseButton_Click(object sender, RoutedEventArgs e)
        {
            // Opens at the folder now shown; choosing a folder makes it the configured one and
            // refreshes the list.
            var dialog = new System.Windows.Forms.FolderBrowserDialog { SelectedPath = FolderTextBlock.Text, ShowNewFolderButton = false };
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                SetPackagesFolder(dialog.SelectedPath);
        }

        private void SetPackagesFolder(string folder)
        {
            // Stored even when the folder does not exist; in that case the list gets a null source
            // and is emptied instead of throwing.
            m_plugin.GetInstanceConfiguration().SoftwarePackagesFolder = folder;
            FolderTextBlock.Text = folder;
            // Each sub-folder is one package; InstallButton_Click downloads the full path of the
            // selected DirectoryInfo.
            PackagesListBox.ItemsSource = Directory.Exists(folder) ? new DirectoryInfo(folder).GetDirectories() : null;
        }

        private void PackagesListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Install needs both the SoftwareDownload functionality and a selected package.
            // Marking the event handled stops it from bubbling up to the tab control's handler.
            InstallButton.IsEnabled = m_plugin.IsFunctionalityEnabled(new[] { Functionality.SoftwareDownload }) && PackagesListBox.SelectedItem != null;
            e.Handled = true;
        }

        private void InstallButton_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(Localizer.Find("SoftwareDownloadQuestion"), Localizer.Find("Information"), MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) != MessageBoxResult.OK)
                return;
            // SoftwareDownloaded recomputes this state afterwards.
            InstallButton.IsEnabled = false;
            m_plugin.DownloadSoftwareAsync(((DirectoryInfo)PackagesListBox.SelectedItem).FullName, SoftwareDownloaded);
        }

        private void SoftwareDownloaded(DeferredException error)
        {
            if (Succeeded(error))
                MessageBox.Show(Localizer.Find("SoftwareDownloadSuccessful"), Localizer.Find("Information"), MessageBoxButton.OK, MessageBoxImage.Information);
            // Uses the same rule as on selection rather than simply enabling the button again.
            InstallButton.IsEnabled = m_plugin.IsFunctionalityEnabled(new[] { Functionality.SoftwareDownload }) && PackagesListBox.SelectedItem != null;
        }

        // Entering the history tab reads the dongle again and lists the serial numbers recorded by this plug-in.
        private void MainTabs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection changes of inner lists reach this handler too; only a change of MainTabs
            // itself to the history tab goes on.
            if (e.Source != MainTabs || MainTabs.SelectedItem != HistoryTab)
                return;
            m_plugin.CheckIfHaspIsPresent();
            m_filesByHsn.Clear();
            string historyFolder = m_plugin.GetInstanceConfiguration().HistoryFolder;
            // A missing history folder gives an empty loop instead of an exception.
            foreach (string file in Directory.Exists(historyFolder) ? Directory.GetFiles(historyFolder) : new string[0])
            {
                string plugin, vin, hsn;
                HistoryStore.ParseFileName(file, out plugin, out vin, out hsn);
                // Files of other plug-ins in the same folder are skipped by the plug-in part of
                // their name.
                if (plugin != m_plugin.Name)
                    continue;
                if (!m_filesByHsn.ContainsKey(hsn))
                    m_filesByHsn[hsn] = new List<string>();
                m_filesByHsn[hsn].Add(file);
            }
            // A copy of the keys, so clearing the dictionary on the next visit leaves the bound
            // list unchanged.
            HsnComboBox.ItemsSource = new List<string>(m_filesByHsn.Keys);
        }

        private void HsnComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            e.Handled = true;
            // The selection is null after the source is replaced, and the actions list is cleared
            // in that case.
            ActionsListView.ItemsSource = HsnComboBox.SelectedItem == null ? null : m_plugin.LoadHistory(m_filesByHsn[(string)HsnComboBox.SelectedItem]);
        }

        private void ActionsListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            e.Handled = true;
            // With as, a missing or other item clears the grid and disables both report buttons.
            ActionItem action = ActionsListView.SelectedItem as ActionItem;
            ActionDataGrid.ItemsSource = action == null ? null : action.Data.DefaultView;
            ShowReportButton.IsEnabled = SaveReportButton.IsEnabled = action != null;
        }

        private void ShowReportButton_Click(object sender, RoutedEventArgs e)
        {
            // Passes forcePrint as true. Null means the note dialog was cancelled or generation
            // failed, and any error has already been shown.
            string report = GenerateReport(true);
            if (report == null)
                return;
            // The previous temporary report is deleted before the new one is made.
            if (m_temporaryReportFile != null && File.Exists(m_temporaryReportFile))
                File.Delete(m_temporaryReportFile);
            string tempFolder = Path.GetFullPath(m_plugin.GetConfiguration().TempFolder);
            Directory.CreateDirectory(tempFolder);
            // A new GUID name each time gives a fresh file in the temp folder.
            m_temporaryReportFile = Path.Combine(tempFolder, Guid.NewGuid().ToString() + ReportExtension);
            File.WriteAllText(m_temporaryReportFile, report, Encoding.UTF8);
            // Opens the file with the program associated with its extension.
            Process.Start(m_temporaryReportFile);
        }

        private void SaveReportButton_Click(object sender, RoutedEventArgs e)
        {
            string report = GenerateReport(false);
            if (report == null)
                return;
            // Starts in the folder the last report was saved to.
            SaveFileDialog dialog = new SaveFileDialog { InitialDirectory = m_plugin.GetInstanceConfiguration().HistoryReportsFolder, DefaultExt = ReportExtension, Filter = "HTML|*" + ReportExtension };
            if (dialog.ShowDialog() != true)
                return;
            try
            {
                File.WriteAllText(dialog.FileName, report, Encoding.UTF8);
                // The folder is remembered only after the write succeeds.
                m_plugin.GetInstanceConfiguration().HistoryReportsFolder = Path.GetDirectoryName(dialog.FileName);
            }
            catch (Exception ex)
            {
                ShowError(ex.Message);
            }
        }

        /// <summary>Asks for the note and makes the selected action's report; null if cancelled or failed.</summary>
        private string GenerateReport(bool forcePrint)
        {
            // The dialog is owned by the host's main window.
            NotesDialog dialog = new NotesDialog(Localizer.Find("HistoryNotes"), (Window)m_plugin.GetConfiguration().MainWindow);
            if (dialog.ShowDialog() != true)
                return null;
            try
            {
                return new ReportGenerator((ActionItem)ActionsListView.SelectedItem, m_plugin).GenerateHtml(dialog.GetText(), forcePrint);
            }
            catch (Exception ex)
            {
                // GetBaseException gives the message of the innermost cause.
                ShowError(ex.GetBaseException().Message);
                return null;
            }
        }

        /// <summary>
        /// Rethrow raises the captured exception, if any; reaching the return means nothing was
        /// captured. Facade errors show ErrorCode as eight hex digits before the message, e.g. 0x1A
        /// gives 0000001A.
        /// </summary>
        private bool Succeeded(DeferredException error)
        {
            try
            {
                error.Rethrow();
                return true;
            }
            catch (FacadeException ex)
            {
                ShowError(string.Format("{0:X8} {1}", ex.ErrorCode, ex.Message));
            }
            catch (Exception ex)
            {
                ShowError(ex.Message);
            }
            return false;
        }

        private void ShowError(string message)
        {
            MessageBox.Show(message, Localizer.Find("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
