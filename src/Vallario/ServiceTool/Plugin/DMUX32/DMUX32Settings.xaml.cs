/*
 * Builds a tree of settings view models from the plugin's groups and settings store, binds it to
 * the settingsTree control, and lets the space key toggle the check state of the selected node.
 * Several routed events are marked handled so they stop routing further. A static helper tries to
 * select the tree item that shows a given model object.
 */
namespace Vallario.ServiceTool.Plugin.DMUX32 {
    using System.Reflection;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Collections.Generic;
    using Vallario.ServiceTool.Interface;
    using Vallario.ServiceTool.Plugin.DMUX32.Settings;
    using Functionality = Vallario.ServiceTool.Plugin.DMUX3.Functionality;
    using SettingsViewModel = Vallario.ServiceTool.Plugin.DMUX3.SettingsViewModel;
    
    /// <summary>
    /// Settings.xaml interface logic.
    /// </summary>
    public partial class DMUX32Settings : UserControl {
        
        /// <summary>
        /// A node per group of the host: whether it may use DMUX32, and under it its
        /// functionalities, as stored.
        /// </summary>
        public DMUX32Settings(DMUX32 plugin) {
            // Must run first because it creates settingsTree, which the end of the constructor
            // binds.
            InitializeComponent();
            SettingsStore store = plugin.GetSettingsStore();
            List<SettingsViewModel> groups = new List<SettingsViewModel>();
            foreach (IGroup group in plugin.GetConfiguration().Groups) {
                SettingsViewModel groupSetting = new SettingsViewModelDMUX32(group.Name, group.Name, store.isGroupAllowedToUsePlugin(group), store);
                foreach (KeyValuePair<int, bool> functionality in store.getFunctionality(group)) {
                    // The stored integer key is cast to the Functionality enum, and its member
                    // name is localized for display; a key with no enum member yields its digits,
                    // so key 99 looks up "99".
                    groupSetting.Children.Add(new SettingsViewModelDMUX32Functionality(Localizer.Find(((Functionality)functionality.Key).ToString()), functionality.Key, group.Name, functionality.Value, store));
                }
                groups.Add(groupSetting);
            }
            this.settingsTree.ItemsSource = groups;
        }
        
        #region Public methods
        
        /// <summary>
        /// Selects TreeViewItem for specific model item.
        /// </summary>
        /// <param name="control">TreeView.</param>
        /// <param name="item">Model item.</param>
        public static void SetSelectedItem(ref TreeView control, object item) {
            // Any failure in the lookup or the call, including a null container or method, is
            // swallowed by the empty catch, so the call returns without selecting anything.
            try {
                // ContainerFromItem finds only generated containers of this control's own items;
                // otherwise container is null and the invoke below throws.
                var container = control.ItemContainerGenerator.ContainerFromItem(item) as System.Windows.DependencyObject;
                var method = typeof(TreeViewItem).GetMethod(StringDecoder.DecodeBase64Unicode(""), BindingFlags.NonPublic | BindingFlags.Instance);
                method.Invoke(container, new object[] { true });
            }
            catch {
            }
        }
        
        #endregion
        
        #region Event handlers
        
        /// <summary>
        /// Marking these events handled stops them from routing further up the element tree; the
        /// three handlers do nothing else.
        /// </summary>
        private void OnControlGotFocus(object sender, RoutedEventArgs e) {
            e.Handled = true;
        }
        
        private void OnSearchClicked(object sender, RoutedEventArgs e) {
            e.Handled = true;
        }
        
        private void OnKeyboardFocusChanged(object sender, KeyboardFocusChangedEventArgs e) {
            e.Handled = true;
        }
        
        /// <summary>
        /// Only the space key acts, and only when the selected item is a SettingsViewModel; with no
        /// selection the key is ignored.
        /// </summary>
        private void OnKeyUpOnTreeView(object sender, KeyEventArgs e) {
            SettingsViewModel viewModel = this.settingsTree.SelectedItem as SettingsViewModel;
            if ((viewModel != null)) {
                if ((e.Key == Key.Space)) {
                    viewModel.IsChecked = (viewModel.IsChecked == false);
                }
            }
        }
        
        #endregion
    }
}
