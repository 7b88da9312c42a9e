using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.Reflection;
using Vallario.ServiceTool.Interface;

namespace Vallario.ServiceTool.Plugin.ZR32A
{
	/// <summary>
	/// Interaction logic for ZR32ASettings.xaml
	/// </summary>
	public partial class ZR32ASettings : UserControl
	{
		private void SettingsTree_GotFocus(object sender, RoutedEventArgs e)
		{
			e.Handled = true;
		}

		private void SettingsTree_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			e.Handled = true;
		}

		private void SettingsTree_KeyUp(object sender, KeyEventArgs e)
		{
			SettingsViewModel item = settingsTree.SelectedItem as SettingsViewModel;
			if (item != null && e.Key == Key.Space)
			{
				item.IsChecked = !item.IsChecked;
			}
		}

       public static void SetSelectedItem(ref TreeView control, object item)
        {
            try
            {
                DependencyObject dep = control.ItemContainerGenerator.ContainerFromItem(item) as DependencyObject;
                MethodInfo mi = typeof(TreeViewItem).GetMethod("Select", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                mi.Invoke(dep, new object[] { true });
            }
            catch { }
        }
	}
}
