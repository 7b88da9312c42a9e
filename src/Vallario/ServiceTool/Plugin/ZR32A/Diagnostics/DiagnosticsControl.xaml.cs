/*
 * Hosts a list of diagnostic items for a ZR32A display and opens their attached documents or
 * environmental data. Services such as the plugin and the environmental data manager come from the
 * nearest ZR32ADisplay ancestor in the logical tree, found afresh on each access.
 * SetDiagnosticItems fills the list, and a single Empty placeholder stands in when nothing is
 * shown. Hyperlink clicks and the Ctrl+A and Ctrl+E keys both lead to GoToLink or GoToDataSource,
 * which report each problem in a localized warning box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.ComponentModel;
using Vallario.ServiceTool.Interface;
using System.Diagnostics;

namespace Vallario.ServiceTool.Plugin.ZR32A.Diagnostics {
    /// <summary>
    /// Interaction logic for DiagnosticsControl.xaml
    /// </summary>
    public partial class DiagnosticsControl : UserControl {
        public DiagnosticsControl() {
            InitializeComponent();
        }

        /// <summary>
        /// Walks up the logical tree on every read and returns null when no ZR32ADisplay encloses
        /// the control, for example before it is loaded into a display.
        /// </summary>
        public ZR32ADisplay DisplayParent {
            get {
                DependencyObject element = this;
                while ((element != null) && !(element is ZR32ADisplay)) {
                    element = LogicalTreeHelper.GetParent(element);
                }
                return element as ZR32ADisplay;
            }
        }

        /// <summary>
        /// Both this property and Plugin read DisplayParent twice, so each call walks the tree
        /// twice.
        /// </summary>
        public EnvDataInfoManager EnvDataInfoManager {
            get {
                if (DisplayParent == null) {
                    return null;
                }
                return DisplayParent.EnvDataInfoManager;
            }
        }

        public EcuDevice Plugin {
            get {
                if (DisplayParent == null) {
                    return null;
                }
                return DisplayParent.Plugin;
            }
        }

        public void ClearItems() {
            DiagnosticsListView.ItemsSource = null;
        }

        /// <summary>
        /// Replacing ItemsSource gives Items a new view, so the current sort descriptions are
        /// copied first and put back afterwards to keep the user's sort order.
        /// </summary>
        public void SetDiagnosticItems(List<DiagnosticItem> diagnosticItems) {
            var sortDescriptions = new SortDescriptionCollection();
            foreach (var item in DiagnosticsListView.Items.SortDescriptions) {
                sortDescriptions.Add(item);
            }
            DiagnosticsListView.ItemsSource = diagnosticItems;
            foreach (var item in sortDescriptions) {
                DiagnosticsListView.Items.SortDescriptions.Add(item);
            }
            // The placeholder source is set after the sort is restored, so the view that shows
            // only the Empty item carries no sort descriptions.
            if (IsEmpty) {
                DiagnosticsListView.ItemsSource = new DiagnosticItem[] { DiagnosticItem.Empty };
            }
            // Setting a fixed width and then clearing it returns each column to automatic width,
            // so the columns fit the new content and not the old.
            foreach (var column in ((GridView)(DiagnosticsListView.View)).Columns) {
                column.Width = 1;
                column.ClearValue(GridViewColumn.WidthProperty);
            }
        }

        public Boolean IsEmpty {
            get {
                // True for zero items or for exactly one item that is the Empty sentinel, so the
                // placeholder list counts as empty.
                return (DiagnosticsListView.Items.Count < 1) || ((DiagnosticsListView.Items.Count == 1) && ((DiagnosticsListView.Items[0] as DiagnosticItem) == DiagnosticItem.Empty));
            }
        }

        private Window GetParentWindow() {
            DependencyObject parent = this;
            while (parent != null) {
                // Matches only a type whose direct base is Window; if no ancestor qualifies, null
                // is returned and the message boxes get no owner.
                if (parent.GetType().BaseType == typeof(Window)) {
                    return parent as Window;
                }
                parent = LogicalTreeHelper.GetParent(parent);
            }
            return null;
        }

        private void Hyperlink_OnRequestNavigate(object sender, RoutedEventArgs e) {
            var uri = ((Hyperlink)e.Source).NavigateUri;
            // A hyperlink without a NavigateUri becomes an empty string, so GoToLink shows its
            // no-document warning.
            GoToLink(uri != null ? uri.OriginalString : string.Empty);
        }

        private void GoToLink(String link) {
            // The non-short-circuit & evaluates both sides, and String.Compare accepts null, so a
            // null or empty link reaches the else branch.
            if (link != null & String.Compare(link, string.Empty) != 0) {
                try {
                    // Process.Start hands the link to the operating system shell, and any failure
                    // to open it shows a warning that also receives the link.
                    System.Diagnostics.Process.Start(link);
                } catch {
                    MessageBox.Show(GetParentWindow(), Localizer.Find(StringDecoder.DecodeBase64Unicode("QQB0AHQAYQBjAGgAZQBkAEQAbwBjAHUAbQBlAG4AdABGAGEAaQBsAHUAcgBlAA=="), link), Localizer.Find(string.Empty), MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            } else {
                MessageBox.Show(GetParentWindow(), Localizer.Find(StringDecoder.DecodeBase64Unicode("QQB0AHQAYQBjAGgAZQBkAEQAbwBjAHUAbQBlAG4AdABOAG8AbgBlAA==")), Localizer.Find(string.Empty), MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void GoToDataSource(DiagnosticItem selectedDiagnosticItem) {
            try {
                if (Plugin != null) {
                    // The checks run in order: a disabled feature or a missing plugin gives one
                    // message, a null item, null list or empty list gives another, and only a
                    // non-empty list opens the viewer.
                    if (!Plugin.IsFunctionalityEnabled(Functionality.EnvironmentalData)) {
                        MessageBox.Show(GetParentWindow(), Localizer.Find(StringDecoder.DecodeBase64Unicode("RQBuAHYARABhAHQAYQBEAGkAcwBhAGIAbABlAGQA")), Localizer.Find(string.Empty), MessageBoxButton.OK, MessageBoxImage.Warning);
                    } else if (selectedDiagnosticItem == null || selectedDiagnosticItem.EnvDataList == null) {
                        MessageBox.Show(GetParentWindow(), Localizer.Find(StringDecoder.DecodeBase64Unicode("RQBuAHYARABhAHQAYQBOAG8AbgBlAA==")), Localizer.Find(string.Empty), MessageBoxButton.OK, MessageBoxImage.Warning);
                    } else if (selectedDiagnosticItem.EnvDataList.Count() == 0) {
                        MessageBox.Show(GetParentWindow(), Localizer.Find(StringDecoder.DecodeBase64Unicode("RQBuAHYARABhAHQAYQBOAG8AbgBlAA==")), Localizer.Find(string.Empty), MessageBoxButton.OK, MessageBoxImage.Warning);
                    } else {
                        EnvDataViewer.ShowData(selectedDiagnosticItem.DTC, selectedDiagnosticItem.EnvDataList, EnvDataInfoManager);
                    }
                } else {
                    MessageBox.Show(GetParentWindow(), Localizer.Find(StringDecoder.DecodeBase64Unicode("RQBuAHYARABhAHQAYQBEAGkAcwBhAGIAbABlAGQA")), Localizer.Find(String.Empty), MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            } catch (Exception ex) {
                // Any exception from the checks or the viewer is caught here, and its full text is
                // appended to the failure message.
                MessageBox.Show(GetParentWindow(), Localizer.Find(StringDecoder.DecodeBase64Unicode("RQBuAHYARABhAHQAYQBGAGEAaQBsAHUAcgBlAA==")) + string.Empty + ex.ToString(), Localizer.Find(string.Empty), MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void GoToDataSourceCommand_OnRequestNavigate(object sender, RoutedEventArgs e) {
            GoToDataSource(((Hyperlink)e.Source).DataContext as DiagnosticItem);
        }

        /// <summary>
        /// Does nothing without a selected DiagnosticItem; keys it does not handle stay unhandled.
        /// </summary>
        public void diagnosticsListView_KeyUp(object sender, KeyEventArgs e) {
            var selectedItem = DiagnosticsListView.SelectedItem as DiagnosticItem;
            if (selectedItem == null) {
                return;
            }
            switch (e.Key) {
                case Key.A: {
                        // The exact equality means Ctrl with another modifier, such as
                        // Ctrl+Shift+A, does not match; the key is still marked handled when the
                        // additional information is hidden.
                        if (e.KeyboardDevice.Modifiers == ModifierKeys.Control) {
                            if (selectedItem.ShowAdditionalInformation) {
                                GoToLink(((AdditionalInfoItem)(selectedItem.AdditionalInformation)).AttachedDocument);
                            }
                            e.Handled = true;
                        }
                        break;
                    }
                case Key.Left: {
                        // Left and Right collapse and expand the selected item's additional
                        // information, which Ctrl+A and Ctrl+E require.
                        selectedItem.ShowAdditionalInformation = false;
                        e.Handled = true;
                        break;
                    }
                case Key.Right: {
                        selectedItem.ShowAdditionalInformation = true;
                        e.Handled = true;
                        break;
                    }
                case Key.E: {
                        if (e.KeyboardDevice.Modifiers == ModifierKeys.Control) {
                            if (selectedItem.ShowAdditionalInformation) {
                                GoToDataSource(selectedItem);
                            }
                            e.Handled = true;
                        }
                        break;
                    }
            }
        }
    }
}
