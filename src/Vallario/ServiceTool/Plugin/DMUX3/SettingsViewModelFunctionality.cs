/*
 * A leaf node for one functionality in one group, keyed by group name and item id. A real change
 * to IsChecked is written to the shared store before the base setter checks the parent chain. This
 * setter ignores Enabled, so a greyed-out node is still stored when its value changes.
 */
using Vallario.ServiceTool.Plugin.DMUX3.Settings;
using SettingKey = Vallario.ServiceTool.Plugin.CBCU.Settings.SettingKey;
using System.Runtime.CompilerServices;

namespace Vallario.ServiceTool.Plugin.DMUX3
{
    public partial class SettingsViewModelFunctionality : SettingsViewModel
    {
        private int m_ItemId;
        private string m_GroupName;

        static SettingsViewModelFunctionality()
        {
        }

        public SettingsViewModelFunctionality(string name, int itemId, string groupName, bool isChecked) : base(name, isChecked)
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
                // A set to the current value returns before the store is touched.
                if(value == base.IsChecked)
                    return;
                SendFunctionalityChanged(value);
                base.IsChecked = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SendFunctionalityChanged(bool enabled)
        {
            // The key combines the group name and item id, the same pair the node was built from
            // when CreateSettingsList read getFunctionality for its group.
            m_TheSettingsStore.changeFunctionalitySetting(new SettingKey(GroupName, ItemId), enabled);
        }
    }
}
