/*
 * Two tree items for group rights. Each writes a change of its tick box to the DMUX32 settings
 * store before it updates its own state. The first item keys its change by the group name alone.
 * The second keys it by a SettingKey made from the group name and the functionality id.
 */
using Vallario.ServiceTool.Plugin.DMUX32.Settings;
using SettingKey = Vallario.ServiceTool.Plugin.CBCU.Settings.SettingKey;
using SettingsViewModel = Vallario.ServiceTool.Plugin.DMUX3.SettingsViewModel;

namespace Vallario.ServiceTool.Plugin.DMUX32
{
    /// <summary>
    /// A group's right to use DMUX32, written to DMUX32's settings store; its children are the
    /// group's functionalities. Unticking it unticks them.
    /// </summary>
    public class SettingsViewModelDMUX32 : SettingsViewModel
    {
        private readonly SettingsStore store;
        private readonly string groupName;

        public SettingsViewModelDMUX32(string name, string groupName, bool isChecked, SettingsStore store)
            : base(name, isChecked)
        {
            this.groupName = groupName;
            this.store = store;
        }

        public override bool IsChecked
        {
            get { return base.IsChecked; }
            set
            {
                // The store is written first, and on every set, including one that repeats the
                // current value.
                store.changeDMUX32AllowedSetting(groupName, value);
                base.IsChecked = value;
            }
        }
    }

    /// <summary>A group's right to a functionality, written to DMUX32's settings store.</summary>
    public class SettingsViewModelDMUX32Functionality : SettingsViewModel
    {
        private readonly SettingsStore store;
        private readonly SettingKey key;

        public SettingsViewModelDMUX32Functionality(string name, int itemId, string groupName, bool isChecked, SettingsStore store)
            : base(name, isChecked)
        {
            // The key is built once, so every change of this item goes to the same group and
            // functionality.
            key = new SettingKey(groupName, itemId);
            this.store = store;
        }

        public override bool IsChecked
        {
            get { return base.IsChecked; }
            set
            {
                // A set that repeats the current value stops here, so the store is written only on
                // an actual change.
                if (value == base.IsChecked)
                {
                    return;
                }

                store.changeFunctionalitySetting(key, value);
                base.IsChecked = value;
            }
        }
    }
}
