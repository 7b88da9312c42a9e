/*
 * Builds and drives a WPF tree of per-group rights for the ZR32A plug-in. CreateSettingsList reads
 * the settings store and customer settings once. For each user group it makes a root node holding
 * a plug-in access tick, with customer and functionality ticks below it. Each tick is a
 * SettingsNode whose changes go straight to the store. The focus handlers select the first node
 * when the control gains focus with nothing selected, and the Space key toggles the selected node.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.Reflection;
using Vallario.ServiceTool.Interface;
using System.Collections.Generic;
using Vallario.ServiceTool.Plugin.DMUX3;
using Vallario.ServiceTool.Plugin.ZR32A.Settings;

namespace Vallario.ServiceTool.Plugin.ZR32A
{
	/// <summary>
	/// Interaction logic for ZR32ASettings.xaml
	/// </summary>
	public partial class ZR32ASettings : UserControl
	{
		/// <summary>Shows per user group the right to use the plug-in, the licensed customer ids and the functionalities.</summary>
		public ZR32ASettings(EcuDevice plugin)
		{
			InitializeComponent();
			settingsTree.ItemsSource = CreateSettingsList(plugin);
		}

		private static List<SettingsViewModel> CreateSettingsList(EcuDevice plugin)
		{
			SettingsStore store = plugin.GetSettingsStore();
			List<Functionality> licensed = plugin.GetCustomerSettings().GetEnabledFunctionality();
			List<int> customerIds = plugin.GetCustomerSettings().GetCustomerIds();
			List<SettingsViewModel> groups = new List<SettingsViewModel>();
			foreach (IGroup group in plugin.GetConfiguration().Groups)
			{
				string groupName = group.Name;
				// groupName is a per-iteration local, so each lambda writes to its own group's
				// key.
				SettingsViewModel pluginNode = new SettingsNode(Localizer.Find("EnablePlugin", plugin.Name), store.isGroupAllowedToUsePlugin(group), allowed => store.changeZR32AAllowedSetting(groupName, allowed));
				foreach (KeyValuePair<int, bool> customer in store.getCustomerPluginSettings(group))
				{
					int id = customer.Key;
					// Customers missing from the customer settings' id list get no node at all.
					if (customerIds.Contains(id))
					{
						pluginNode.Children.Add(new SettingsNode(Localizer.Find("CustomerPlugin", id), customer.Value, allowed => store.changeCustomerPluginSetting(new CBCU.Settings.SettingKey(groupName, id), allowed)));
					}
				}
				foreach (KeyValuePair<int, bool> functionality in store.getFunctionality(group))
				{
					int id = functionality.Key;
					SettingsViewModel node = new SettingsNode(Localizer.Find(((Functionality)id).ToString()), functionality.Value, allowed => store.changeFunctionalitySetting(new CBCU.Settings.SettingKey(groupName, id), allowed));
					// Unlicensed functionalities still show with their stored tick but are
					// disabled.
					node.Enabled = licensed.Contains((Functionality)id);
					pluginNode.Children.Add(node);
				}
				// The group node is a plain SettingsViewModel, so ticking it writes nothing to the
				// store.
				SettingsViewModel groupNode = new SettingsViewModel(groupName, false);
				groupNode.Children.Add(pluginNode);
				groups.Add(groupNode);
			}
			return groups;
		}

		private void RootSettings_GotFocus(object sender, RoutedEventArgs e)
		{
			if (settingsTree.SelectedItem == null && settingsTree.Items.Count > 0)
			{
				SetSelectedItem(ref settingsTree, settingsTree.Items[0]);
			}
		}

		private void SettingsTree_GotFocus(object sender, RoutedEventArgs e)
		{
			// Marking the event handled stops it from bubbling to handlers on ancestor elements
			// that don't ask for handled events.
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
				// On a SettingsNode this also writes the new tick to the store.
				item.IsChecked = !item.IsChecked;
			}
		}

       public static void SetSelectedItem(ref TreeView control, object item)
        {
            try
            {
                // This is null when the item's container hasn't been generated yet; Invoke then
                // throws, and the empty catch swallows it, leaving nothing selected.
                DependencyObject container = control.ItemContainerGenerator.ContainerFromItem(item) as DependencyObject;
                // Calls TreeViewItem's non-public Select(bool) through reflection.
                MethodInfo selectMethod = typeof(TreeViewItem).GetMethod("Select", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                selectMethod.Invoke(container, new object[] { true });
            }
            catch { }
        }
	}

	/// <summary>A node of the rights tree that stores its tick in the ZR32A settings store.</summary>
	internal class SettingsNode : SettingsViewModel
	{
		/// <summary>
		/// Callback that saves a new tick; the constructor's initial value is never passed to it.
		/// </summary>
		private readonly System.Action<bool> store;

		public SettingsNode(string name, bool isChecked, System.Action<bool> store)
			: base(name, isChecked)
		{
			this.store = store;
		}

		public override bool IsChecked
		{
			get { return base.IsChecked; }
			set
			{
				// Unchanged values return early, so the store is written only on a real change;
				// store runs before the base set, so if it throws, the tick keeps its old value.
				if (value == base.IsChecked)
					return;
				store(value);
				base.IsChecked = value;
			}
		}
	}
}
