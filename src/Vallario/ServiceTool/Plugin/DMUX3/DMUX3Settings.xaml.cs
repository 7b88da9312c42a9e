/*
 * Shows a DMUX3 plugin's settings as a checkable tree and handles focus and keyboard input for it.
 * The constructor fills the tree from view models built from the plugin's name, configuration,
 * settings store and customer settings. Focus events are marked handled so they stop here instead
 * of bubbling to parent elements. Pressing Space toggles the check state of the selected item.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Vallario.ServiceTool.Interface;
using Vallario.ServiceTool.SamtecObject;
using SAMDIAXLib;
using Microsoft.Win32;

namespace Vallario.ServiceTool.Plugin.DMUX3
{
    /// <summary>
    /// Interaction logic for DMUX3Settings.xaml
    /// </summary>
    public partial class DMUX3Settings : UserControl
    {
        #region Fields

        private bool m_isInitialized = false;
        #endregion Fields

        #region Constructors

        public DMUX3Settings(DMUX3 plugin)
        {
            InitializeComponent();
            itemTree.ItemsSource = SettingsViewModel.CreateSettingsList(plugin.Name, plugin.GetConfiguration(), plugin.GetSettingsStore(), plugin.GetCustomerSettings());
        }

        private void UserControl_GotFocus(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
        }

        private void Grid_GotFocus(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
        }

        void _clearTreeAndMenu_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            e.Handled = true;
        }

        private void OnTreeViewItemKey(object sender, KeyEventArgs e)
        {
            SettingsViewModel model = itemTree.SelectedItem as SettingsViewModel;
            // Only Space toggles, and only when the selection is a SettingsViewModel; other keys
            // are left unhandled.
            if (model != null && e.Key == System.Windows.Input.Key.Space)
            {
                model.IsChecked = !model.IsChecked;
            }
        }

        /// <summary>
        /// Selects an item by invoking TreeViewItem's non-public Select(bool) through reflection.
        /// ContainerFromItem on the TreeView finds only top-level items whose containers already
        /// exist, and any failure, including a null container, is silently swallowed.
        /// </summary>
        public static void SetSelectedItem(ref TreeView control, object item)
        {
            try
            {
                TreeViewItem treeViewItem = (TreeViewItem)control.ItemContainerGenerator.ContainerFromItem(item);
                //Reflection d'''une methode protegee. Peut etre source de bug par la suite.
                var methodInfo = typeof(TreeViewItem).GetMethod(
                    "Select", 
                    System.Reflection.BindingFlags.NonPublic | 
                    System.Reflection.BindingFlags.Instance);
                    methodInfo.Invoke(treeViewItem, new object[] { true });
            }
            catch { }
        }
        #endregion Constructors
    }
}
