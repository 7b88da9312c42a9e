/*
 * Shows a plug-in's settings as a tree and handles focus, selection and keyboard toggling for it.
 * The constructor fills the tree from the plug-in's name, configuration, settings store and
 * customer settings. When the control gains focus with nothing selected, the first item is
 * selected, and pressing Space flips the checked state of the selected item.
 */
using System.Reflection;
using System.Windows.Controls;

namespace Vallario.ServiceTool.Plugin.CBCU
{
/// <summary>
    /// Interaction logic for CBCUSettings.xaml
    /// </summary>
    public partial class CBCUSettings : UserControl
    {
        public CBCUSettings(CBCU plugin)
        {
            InitializeComponent();
            settingsTree.ItemsSource = SettingsViewModel.CreateSettingsList(plugin.Name, plugin.GetConfiguration(), plugin.GetSettingsStore(), plugin.GetCustomerSettings());
        }

        private void UserControl_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            // Runs only when nothing is selected, so focus coming back keeps the earlier
            // selection.
            if (settingsTree.SelectedItem == null && settingsTree.Items.Count > 0)
            {
                SetSelectedItem(ref settingsTree, settingsTree.Items[0]);
            }
        }

        private void TreeView_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            // Marking the focus events handled stops them bubbling from the tree to its ancestors'
            // ordinary handlers, such as the control-level focus handler.
            e.Handled = true;
        }
        private void TreeView_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            e.Handled = true;
        }
        private void TreeView_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            var item = settingsTree.SelectedItem as SettingsViewModel;

            if ((item != null) && (e.Key == System.Windows.Input.Key.Space))
            {
                item.IsChecked = !item.IsChecked;
            }
        }
        /// <summary>
        /// Selects by invoking TreeViewItem's non-public Select(bool) through reflection. If the
        /// item's container has not been generated yet, nothing is selected, and any exception is
        /// swallowed, so the call never throws.
        /// </summary>
        public static void SetSelectedItem(ref TreeView control, object item)
        {
            try
            {
                var container = control.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
                if (container != null)
                {
                    var method = typeof(TreeViewItem).GetMethod("Select", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    method.Invoke(container, new object[] { true });
                }
            }
            catch { }
        }
    }
}
