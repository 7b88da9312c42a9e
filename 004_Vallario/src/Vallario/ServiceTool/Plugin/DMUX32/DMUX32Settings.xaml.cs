namespace Vallario.ServiceTool.Plugin.DMUX32 {
    using System.Reflection;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Controls;
    using System.Windows.Markup;
    
    /// <summary>
    /// Settings.xaml interface logic.
    /// </summary>
    public partial class DMUX32Settings : UserControl {
        
        #region Public methods
        
        /// <summary>
        /// Selects TreeViewItem for specific model item.
        /// </summary>
        /// <param name="control">TreeView.</param>
        /// <param name="item">Model item.</param>
        public static void SetSelectedItem(ref TreeView control, object item) {
            try {
                var container = control.ItemContainerGenerator.ContainerFromItem(item) as System.Windows.DependencyObject;
                var method = typeof(TreeViewItem).GetMethod(StringDecoder.Decode(""), BindingFlags.NonPublic | BindingFlags.Instance);
                method.Invoke(container, new object[] { true });
            }
            catch {
            }
        }
        
        #endregion
        
        #region Event handlers
        
        private void OnSearchClicked(object sender, RoutedEventArgs e) {
            e.Handled = true;
        }
        
        private void OnKeyboardFocusChanged(object sender, KeyboardFocusChangedEventArgs e) {
            e.Handled = true;
        }
        
        private void OnKeyUpOnTreeView(object sender, KeyEventArgs e) {
            SettingsViewModel vm = this.settingsTree.SelectedItem as SettingsViewModel;
            if ((vm != null)) {
                if ((e.Key == Key.Space)) {
                    vm.IsChecked = (vm.IsChecked == false);
                }
            }
        }
        
        #endregion
    }
}
