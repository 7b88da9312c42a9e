/*
 * Builds a two-level checkbox tree over the CBCU settings store. Each configuration group becomes
 * a label root holding one plugin switch, and under it come customer and functionality switches.
 * Each checkable node carries a store delegate, and IsChecked calls it with the new state before
 * the node changes and raises PropertyChanged. A change then spreads: ticking a node ticks its
 * parent, and unticking one unticks its children. CreateSettingsList reads the dongle's customer
 * ids and licensed functionalities, and reads the current values from SettingsStore.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Vallario.ServiceTool.Interface;
using Vallario.ServiceTool.Plugin.CBCU.Settings;

namespace Vallario.ServiceTool.Plugin.CBCU
{
    /// <summary>
    /// A node of the CBCU settings tree (as DMUX3's): per user group the switch that allows the
    /// plug-in, under it one switch per customer id on the dongle and per functionality (disabled if
    /// the dongle does not enable it). Each switch writes its setting to the store; ticking one
    /// ticks its parent, unticking one unticks its children.
    /// </summary>
    public class SettingsViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Null for label nodes: their checkbox is collapsed and their IsChecked changes are not
        /// written anywhere.
        /// </summary>
        private readonly Action<bool> store;
        /// <summary>
        /// Set only by Add, so it stays null for group roots and upward propagation stops there.
        /// </summary>
        private SettingsViewModel parent;
        private bool isChecked;

        /// <summary>
        /// Sets the field directly, so the initial state neither calls store nor propagates.
        /// </summary>
        private SettingsViewModel(string name, bool isChecked, Action<bool> store)
        {
            Name = name;
            this.isChecked = isChecked;
            this.store = store;
            Enabled = true;
            Children = new List<SettingsViewModel>();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get; private set; }

        public List<SettingsViewModel> Children { get; private set; }

        public bool Enabled { get; private set; }

        public Visibility CheckBoxVisibility
        {
            get { return store == null ? Visibility.Collapsed : Visibility.Visible; }
        }

        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                // This guard ends the recursion, because a child ticking an already ticked parent
                // returns here with no further store writes.
                if (value == isChecked)
                    return;
                // Persists before the field changes, so if store throws, isChecked keeps its old
                // value and no event is raised.
                if (store != null)
                    store(value);
                isChecked = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("IsChecked"));
                // Ticking a customer node ticks the plugin node, which stores allowed = true for
                // the group; the storeless group root then changes only in memory.
                if (isChecked && parent != null)
                    parent.IsChecked = true;
                // Unticking the plugin node unticks every child, disabled functionality nodes
                // included, and each child writes false through its own store.
                if (!isChecked)
                    Children.ForEach(child => child.IsChecked = false);
            }
        }

        /// <summary>The group nodes of the tree.</summary>
        internal static List<SettingsViewModel> CreateSettingsList(string pluginName, IConfiguration configuration, SettingsStore settingsStore, CBCUCustomerSettings haspSettings)
        {
            // Union removes duplicates, so ids {1,2} and {2,3} give {1,2,3}.
            List<int> customerIds = haspSettings.GetCustomerIds(false).Union(haspSettings.GetCustomerIds(true)).ToList();
            List<Functionality> licensed = haspSettings.GetEnabledFunctionality();
            List<SettingsViewModel> groups = new List<SettingsViewModel>();
            foreach (IGroup group in configuration.Groups)
            {
                // Copied to a local so the store lambdas below capture this group's name.
                string groupName = group.Name;
                SettingsViewModel plugin = new SettingsViewModel(pluginName, settingsStore.isGroupAllowedToUsePlugin(group), allowed => settingsStore.changeCBCUAllowedSetting(groupName, allowed));
                // Only stored customer settings whose id is on the dongle get a node.
                foreach (KeyValuePair<int, bool> customer in settingsStore.getCustomerPluginSettings(group).Where(setting => customerIds.Contains(setting.Key)))
                {
                    int id = customer.Key;
                    plugin.Add(new SettingsViewModel(string.Format(StringDecoder.DecodeBase64Unicode("SwB7ADAAOgAwADAAMAB9AA=="), id), customer.Value, allowed => settingsStore.changeCustomerPluginSetting(new SettingKey(groupName, id), allowed)));
                }

                foreach (KeyValuePair<int, bool> functionality in settingsStore.getFunctionality(group))
                {
                    int id = functionality.Key;
                    // The label is the localized enum name of the stored id.
                    SettingsViewModel node = new SettingsViewModel(Localizer.Find(Enum.GetName(typeof(Functionality), id)), functionality.Value, enabled => settingsStore.changeFunctionalitySetting(new SettingKey(groupName, id), enabled));
                    // An unlicensed functionality keeps its stored value but is shown disabled.
                    node.Enabled = licensed.Contains((Functionality)id);
                    plugin.Add(node);
                }

                SettingsViewModel groupNode = new SettingsViewModel(groupName, false, null);
                groupNode.Add(plugin);
                groups.Add(groupNode);
            }

            return groups;
        }

        /// <summary>
        /// Setting parent here is what lets IsChecked propagate upward.
        /// </summary>
        private void Add(SettingsViewModel child)
        {
            child.parent = this;
            Children.Add(child);
        }
    }
}
