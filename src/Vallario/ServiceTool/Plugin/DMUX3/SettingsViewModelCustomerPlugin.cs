/*
 * A leaf node for one customer plugin in one group, identified by group name and item id. Setting
 * IsChecked to a new value first writes the change to the shared store under a key built from
 * those two values. The base setter then raises PropertyChanged and checks the parent chain.
 */
using Vallario.ServiceTool.Plugin.DMUX3.Settings;
using SettingKey = Vallario.ServiceTool.Plugin.CBCU.Settings.SettingKey;
using System.Runtime.CompilerServices;

namespace Vallario.ServiceTool.Plugin.DMUX3
{
    public partial class SettingsViewModelCustomerPlugin : SettingsViewModel
    {
        private int m_ItemId;
        private string m_GroupName;

        static SettingsViewModelCustomerPlugin()
        {
        }

        public SettingsViewModelCustomerPlugin(string name, int itemId, string groupName, bool isChecked) : base(name, isChecked)
        {
            ItemId = itemId;
            GroupName = groupName;
        }
        public int ItemId { [MethodImpl(MethodImplOptions.NoInlining)]get { return m_ItemId; } [MethodImpl(MethodImplOptions.NoInlining)]private set { m_ItemId = value; } }

        public string GroupName { [MethodImpl(MethodImplOptions.NoInlining)]get { return m_GroupName; } [MethodImpl(MethodImplOptions.NoInlining)]private set { m_GroupName = value; } }

        public override bool IsChecked
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return base.IsChecked; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // A set to the current value returns here, so the store is written only on a real
                // change.
                if(value == base.IsChecked)
                    return;
                // The store is written before the base setter runs. By the time the upward cascade
                // writes the permission node, this item's change is already stored.
                SendCustomerPluginChanged(value);
                base.IsChecked = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SendCustomerPluginChanged(bool enabled)
        {
            m_TheSettingsStore.changeCustomerPluginSetting(new SettingKey(GroupName, ItemId), enabled);
        }
    }
}
