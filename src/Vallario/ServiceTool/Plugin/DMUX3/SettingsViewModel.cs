/*
 * Builds a tree of checkable settings nodes for a WPF view from a configuration, a settings store
 * and customer settings. Each configuration group gets a node, with one plugin-permission node
 * under it, and under that one node per permitted customer plugin and one per functionality.
 * CreateSettingsList must run first, because it puts the store into a static field that every
 * subclass setter writes through, and it links parents only once the tree is complete. IsChecked
 * changes spread through the tree: checking a node checks its ancestors, and unchecking clears its
 * checked descendants. Each subclass reports its own change to the store before the base setter
 * spreads it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Vallario.ServiceTool.Interface;
using Vallario.ServiceTool.Plugin.DMUX3.Settings;
using System.Runtime.CompilerServices;

namespace Vallario.ServiceTool.Plugin.DMUX3
{
    public partial class SettingsViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Typed as object and cast on use. Only initParents sets it, so it stays null for the
        /// hidden root and for any node built outside CreateSettingsList, and upward propagation
        /// stops there.
        /// </summary>
        private object m_Parent;
        private bool m_IsChecked;
        private bool m_Enabled;

        /// <summary>
        /// Shared by all instances. Each call to CreateSettingsList replaces it, so nodes built
        /// earlier then write to the newest store.
        /// </summary>
        protected static SettingsStore m_TheSettingsStore;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static SettingsViewModel()
        {
        }

        /// <summary>
        /// Sets the initial state without going through the IsChecked setter, so nothing is
        /// written to the store. A leaf keeps its empty Children list.
        /// </summary>
        public SettingsViewModel(string name, bool isChecked)
        {
            Name = name;
            m_IsChecked = isChecked;
            Enabled = true;
            CheckBoxVisibility = Visibility.Visible;
            Children = new List<SettingsViewModel>();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<SettingsViewModel> CreateSettingsList(string dmux3InstanceName, IConfiguration theConfiguration, SettingsStore theSettingsStore, DMUX3CustomerSettings theHaspSettings)
        {
            m_TheSettingsStore = theSettingsStore;
            var functionalityWithFeatureFlagSet = theHaspSettings.GetEnabledFunctionality();

            // This root is never returned. Groups hang under it only so that initParents gives
            // them a parent, which means checking a group also checks this unseen root.
            SettingsViewModel dmuxSettingsViewModel =
				new SettingsViewModel(StringDecoder.DecodeBase64Unicode("RABNAFUAWAAzAA=="), false);
            dmuxSettingsViewModel.CheckBoxVisibility = Visibility.Collapsed;
            dmuxSettingsViewModel.Children = new List<SettingsViewModel>();
            dmuxSettingsViewModel.IsInitiallySelected = true;

            IList<IGroup> theGroups = theConfiguration.Groups;
            foreach (IGroup oneGroup in theGroups)
            {
                var customerPluginSettings = theSettingsStore.getCustomerPluginSettings(oneGroup);
                var functionalitySettings = theSettingsStore.getFunctionality(oneGroup);
                var customerIds = theHaspSettings.GetCustomerIds();              

                SettingsViewModel groupSetting = new SettingsViewModel(oneGroup.Name, false);
                groupSetting.CheckBoxVisibility = Visibility.Collapsed;
                groupSetting.Children = new List<SettingsViewModel>();
                // The permission node starts checked exactly when the store says this group may
                // use the plugin.
                bool allowedToUsePlugin = theSettingsStore.isGroupAllowedToUsePlugin(oneGroup);
                SettingsViewModelDMUX3 dmux3ViewModel =
                    new SettingsViewModelDMUX3(Localizer.Find(StringDecoder.DecodeBase64Unicode("RQBuAGEAYgBsAGUAUABsAHUAZwBpAG4A"), dmux3InstanceName), oneGroup.Name, allowedToUsePlugin);
                dmux3ViewModel.Children = new List<SettingsViewModel>();
                foreach (KeyValuePair<int, bool> kV in customerPluginSettings)
                {
                    // Customer plugin entries whose id is not among the customer ids are dropped
                    // entirely, not shown disabled.
                    if (customerIds.Contains(kV.Key))
                    {
                        string name = GetCustomerName(kV.Key);
                        SettingsViewModelCustomerPlugin item = new SettingsViewModelCustomerPlugin(name, kV.Key, oneGroup.Name, kV.Value);
                        dmux3ViewModel.Children.Add(item);
                    }
                }
                foreach (KeyValuePair<int, bool> kV in functionalitySettings)
                {
                    string name = GetFunctionalityName(kV.Key);
                    SettingsViewModelFunctionality viewModel = new SettingsViewModelFunctionality(name, kV.Key, oneGroup.Name, kV.Value);
                    // Every functionality entry is shown. Those outside the enabled feature-flag
                    // set keep their stored checked state but are greyed out through Enabled and
                    // FontColor.
                    if (!functionalityWithFeatureFlagSet.Contains((Functionality)kV.Key))
                    {
                        viewModel.Enabled = false;
                    }

                    dmux3ViewModel.Children.Add(viewModel);
                }
                groupSetting.Children.Add(dmux3ViewModel);
                dmuxSettingsViewModel.Children.Add(groupSetting);
            }
            // Runs after the whole tree is built, since it links only the children present at call
            // time.
            dmuxSettingsViewModel.initParents();
            // Returns the group nodes. With two configured groups the list has two entries, each
            // holding a single permission node.
            return dmuxSettingsViewModel.Children;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetCustomerName(int customerId)
        {
            return Localizer.Find(StringDecoder.DecodeBase64Unicode("QwB1AHMAdABvAG0AZQByAFAAbAB1AGcAaQBuAA=="), customerId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetFunctionalityName(int functionalityId)
        {
            // The numeric id is turned into its enum member name, which then serves as the
            // localization key.
            return Localizer.Find(Enum.GetName(typeof(Functionality), functionalityId));
        }

        public List<SettingsViewModel> Children { [MethodImpl(MethodImplOptions.NoInlining)]get; [MethodImpl(MethodImplOptions.NoInlining)]private set; }
        public bool IsInitiallySelected { [MethodImpl(MethodImplOptions.NoInlining)]get; [MethodImpl(MethodImplOptions.NoInlining)]private set; }
        public string Name { [MethodImpl(MethodImplOptions.NoInlining)]get; [MethodImpl(MethodImplOptions.NoInlining)]private set; }
        public Visibility CheckBoxVisibility { [MethodImpl(MethodImplOptions.NoInlining)]get; [MethodImpl(MethodImplOptions.NoInlining)]private set; }

        /// <summary>
        /// Enabled affects only FontColor, and neither of them raises PropertyChanged.
        /// </summary>
        public bool Enabled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_Enabled; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_Enabled = value; }
        }

        public Brush FontColor
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (Enabled)
                    return SystemColors.WindowTextBrush;
                else
                    return SystemColors.GrayTextBrush;
            }
        }

        public FontStyle FontStyle { [MethodImpl(MethodImplOptions.NoInlining)]get; [MethodImpl(MethodImplOptions.NoInlining)]private set; }

        public FontWeight FontWeight { [MethodImpl(MethodImplOptions.NoInlining)]get; [MethodImpl(MethodImplOptions.NoInlining)]private set; }

        public virtual bool IsChecked {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_IsChecked; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // This guard ends the recursion: a parent that is already checked, or a child that
                // is already unchecked, is not set again.
                if ( value == m_IsChecked )
                    return;
                m_IsChecked = value;
                // Raised before propagation, so listeners see this node change before its parent
                // or children do.
                FirePropertyChanged(StringDecoder.DecodeBase64Unicode("SQBzAEMAaABlAGMAawBlAGQA"));
                if ( m_IsChecked )
                {
                    // Checking spreads upward only. For example, checking a customer plugin node
                    // checks its permission node, then the group, then the hidden root, stopping
                    // at the first ancestor that is already checked.
                    if ( m_Parent != null && !((SettingsViewModel)m_Parent).IsChecked )
                        ((SettingsViewModel)m_Parent).IsChecked = true;
                }
                else
                {
                    // Unchecking spreads downward only and never unchecks a parent. Each child
                    // then clears its own children, so unchecking a group clears the permission
                    // node and every item under it.
                    foreach(SettingsViewModel myModel in Children)
                    {
                        if ( myModel.IsChecked )
                            myModel.IsChecked = false;
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void initParents()
        {
            foreach (SettingsViewModel s in Children)
            {
                s.m_Parent = this;
                s.initParents();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FirePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
