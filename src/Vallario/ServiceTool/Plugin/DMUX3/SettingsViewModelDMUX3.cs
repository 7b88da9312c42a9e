/*
 * A node for one group's permission to use the plugin, whose IsChecked setter reports the value to
 * the shared store under the group name before the base setter cascades.
 */
using Vallario.ServiceTool.Plugin.DMUX3.Settings;
using System.Runtime.CompilerServices;

namespace Vallario.ServiceTool.Plugin.DMUX3
{
    public class SettingsViewModelDMUX3 : SettingsViewModel
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SettingsViewModelDMUX3(string name, string groupName, bool isChecked) : base (name, isChecked)
        {
            GroupName = groupName;
        }

        static SettingsViewModelDMUX3()
        {
        }

        public string GroupName { [MethodImpl(MethodImplOptions.NoInlining)]get; [MethodImpl(MethodImplOptions.NoInlining)]private set; }

        public override bool IsChecked
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return base.IsChecked; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // There is no equality check here, so every set writes to the store, even one that
                // repeats the current value. The base setter then ignores the unchanged case.
                SendAllowedDMUX3Changed( value);
                base.IsChecked = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SendAllowedDMUX3Changed(bool allowed)
        {
            m_TheSettingsStore.changeDMUX3AllowedSetting(GroupName, allowed);
        }
    }
}
