/*
 * Keeps per-group on/off switches for customer plug-ins, functionalities and plug-in access, plus
 * one alternative customer code, and persists them all together through EncryptedSettingsFile. The
 * constructor either loads the file or builds an all-false store for every configured group and
 * saves it. It then repairs the loaded data against the Functionality enum, the given plug-in list
 * and the configured groups, saving after each repair step that changed something. The change
 * methods only edit memory and set SettingsChanged, so a caller must call SaveSettingsStore to
 * persist. The lookup methods read the dictionaries, and the per-user checks combine a user's
 * groups with a logical OR.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Vallario.ServiceTool.Interface;
using SettingKeyComparers;
using SettingsPersistence;
using Support.Exceptions;

namespace Vallario.ServiceTool.Plugin.CBCU.Settings
{
    public partial class SettingsStore
    {
        /// <summary>
        /// Keyed by group name plus plug-in number. Each configured group is expected to hold one
        /// entry per plug-in, so lookups by key assume the repair steps have run.
        /// </summary>
        Dictionary<SettingKey, bool> CustomerPluginSettings;
        Dictionary<SettingKey, bool> FunctionalitySettings;
        /// <summary>
        /// Keyed by group name only. Unlike the other two tables it has no item number and records
        /// whether the group may use the plug-in at all.
        /// </summary>
        Dictionary<string, bool> CBCUPerGroupSettings;
        IConfiguration configuration;
        string path;
        /// <summary>
        /// Marks in-memory edits that have not reached the file yet. A successful save or load
        /// clears it, and a save that fails with a LocalizableException leaves it set.
        /// </summary>
        bool settingsChanged = false;
        public bool SettingsChanged { get { return settingsChanged; } private set { settingsChanged = value; } }
        /// <summary>
        /// Starts at -1 and keeps that value when no file has been loaded and the setter has never
        /// been called.
        /// </summary>
        int altCustomerCode = -1;
        public int AltCustomerCode
        {
            get
            {
                return altCustomerCode;
            }
            set
            {
                // Assigning the current value does nothing. Any new value is written to the file
                // at once, unlike the change methods, which wait for an explicit save.
                if (altCustomerCode != value)
                {
                    altCustomerCode = value;
                    SettingsChanged = true;
                    SaveSettingsStore();
                }
            }
        }

        private List<int> ourCustomerPlugins;
        private List<int> ourFunctionalities;

        public SettingsStore(IConfiguration theConfiguration, string filePath, List<int> customerPlugins, List<int> functionalities)
        {
            configuration = theConfiguration;
            path = filePath;
            ourCustomerPlugins = customerPlugins;
            ourFunctionalities = functionalities;
            SettingsChanged = false;

            // A missing file gets a fresh all-false store that is saved at once, so the next run
            // takes the load branch.
            if (File.Exists(filePath))
            {
                LoadSettingsStore();
            }
            else
            {
                CreateNewSettingsStore();
                SaveSettingsStore();
            }

            // Repair runs on both branches. On a fresh store it mainly adds Functionality enum
            // values that are not in ourFunctionalities.
            CheckSettingsStoreAndRepairIfCorrupt(customerPlugins);
        }

        private void CreateNewSettingsStore()
        {
            // The comparer decides key equality. Lookups, ContainsKey and Remove with a newly
            // built SettingKey rely on it to match stored keys.
            CustomerPluginSettings = new Dictionary<SettingKey, bool>(new SettingKeyComparer());
            FunctionalitySettings = new Dictionary<SettingKey, bool>(new SettingKeyComparer());
            CBCUPerGroupSettings = new Dictionary<string, bool>();
            foreach (var group in configuration.Groups)
            {
                foreach (var customerPlugin in ourCustomerPlugins)
                {
                    CustomerPluginSettings.Add(new SettingKey(group.Name, customerPlugin), false);
                }

                foreach (var functionality in ourFunctionalities)
                {
                    FunctionalitySettings.Add(new SettingKey(group.Name, functionality), false);
                }

                CBCUPerGroupSettings.Add(group.Name, false);
                // Set once per group. With no configured groups the flag stays false, yet the
                // constructor still saves empty tables.
                SettingsChanged = true;
            }
        }

        public void SaveSettingsStore()
        {
            try
            {
                EncryptedSettingsFile.SaveSettings(path, CustomerPluginSettings, FunctionalitySettings, CBCUPerGroupSettings, altCustomerCode);
                SettingsChanged = false;
            }
            catch (LocalizableException ex)
            {
                // Only LocalizableException is caught and shown to the user. Other exceptions
                // reach the caller, and in both cases SettingsChanged stays true.
                MessageBox.Show(ex.LocalizedMessage, Localizer.Find("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Reads the rights, group flags and alternative customer code back from the file, in the
        /// order SaveSettingsStore writes them. A file that cannot be read throws.
        /// </summary>
        public void LoadSettingsStore()
        {
            EncryptedSettingsFile.LoadSettings(path, ref CustomerPluginSettings, ref FunctionalitySettings, ref CBCUPerGroupSettings, ref altCustomerCode);
            SettingsChanged = false;
        }

        public Dictionary<int, bool> getFunctionality(IGroup theGroup)
        {
            Dictionary<int, bool> functionality = new Dictionary<int, bool>();

            // Returns item number to enabled flag for one group. A group with no stored keys
            // yields an empty dictionary.
            IEnumerable<SettingKey> filteredKeys = FunctionalitySettings.Keys.Where(x => x.GroupName == theGroup.Name);
            foreach (var key in filteredKeys)
            {
                if (FunctionalitySettings.ContainsKey(key))
                {
                    functionality.Add(key.Item, FunctionalitySettings[key]);
                }
            }

            return functionality;
        }

        public Dictionary<int, bool> getCustomerPluginSettings(IGroup theGroup)
        {
            Dictionary<int, bool> settings = new Dictionary<int, bool>();

            // The sort puts non-negative items first, ascending, and negatives after by absolute
            // value. For example, items 3, -2 and 1 get sort keys 3, 1002 and 1, so the result
            // order is 1, 3, -2.
            IEnumerable<SettingKey> filteredKeys = CustomerPluginSettings.Keys.Where(x => x.GroupName == theGroup.Name).OrderBy(x => Math.Abs(x.Item) + (x.Item < 0 ? 1000 : 0));
            foreach (var key in filteredKeys)
            {
                if (CustomerPluginSettings.ContainsKey(key))
                {
                    settings.Add(key.Item, CustomerPluginSettings[key]);
                }
            }

            return settings;
        }

        public bool isGroupAllowedToUsePlugin(IGroup theGroup)
        {
            bool group_is_allowed_to_use_cbcu_plugin = false;
            bool group_is_missing = false;

            // An empty table and an unknown group are handled alike. The group is added as not
            // allowed, saved at once, and false is returned, so a first query for a new group
            // never grants access.
            if (CBCUPerGroupSettings.Count <= 0)
            {
                group_is_missing = true;
            }
            else if (CBCUPerGroupSettings.ContainsKey(theGroup.Name))
            {
                group_is_allowed_to_use_cbcu_plugin = CBCUPerGroupSettings[theGroup.Name];
            }
            else
            {
                group_is_missing = true;
            }

            if (group_is_missing)
            {
                CBCUPerGroupSettings.Add(theGroup.Name, false);
                SettingsChanged = true;
                SaveSettingsStore();
            }

            return group_is_allowed_to_use_cbcu_plugin;
        }

        public void changeFunctionalitySetting(SettingKey theKey, bool enabled)
        {
            // Remove then Add acts as an upsert, so Add cannot throw on a duplicate key. Nothing
            // is saved here.
            if (FunctionalitySettings.ContainsKey(theKey))
            {
                FunctionalitySettings.Remove(theKey);
            }

            FunctionalitySettings.Add(theKey, enabled);

            SettingsChanged = true;
        }

        public void changeCustomerPluginSetting(SettingKey theKey, bool enabled)
        {
            if (CustomerPluginSettings.ContainsKey(theKey))
            {
                CustomerPluginSettings.Remove(theKey);
            }

            CustomerPluginSettings.Add(theKey, enabled);

            SettingsChanged = true;
        }

        public void changeCBCUAllowedSetting(string groupName, bool enabled)
        {
            if (CBCUPerGroupSettings.ContainsKey(groupName))
            {
                CBCUPerGroupSettings.Remove(groupName);
            }

            CBCUPerGroupSettings.Add(groupName, enabled);

            SettingsChanged = true;
        }

        public bool isFunctionalityEnabledForUser(Functionality theFunctionality, IUser theUser)
        {
            bool isEnabled = false;

            // The result is true if any of the user's groups enables the item. For example, groups
            // A=false and B=true give true, and a user with no groups gets false. The dictionary
            // indexer throws KeyNotFoundException when a group has no entry for the item.
            foreach (var group in theUser.Groups)
            {
                isEnabled |= FunctionalitySettings[new SettingKey(group.Name, (int)theFunctionality)];
            }

            return isEnabled;
        }

        public bool isCustomerPluginAllowedForUser(int customerPlugin, IUser theUser)
        {
            bool isEnabled = false;

            foreach (var group in theUser.Groups)
            {
                isEnabled |= CustomerPluginSettings[new SettingKey(group.Name, customerPlugin)];
            }

            return isEnabled;
        }

        /// <summary>
        /// The group list is taken from FunctionalitySettings only. If that table is empty, no
        /// groups are found and the repair loops that depend on it add or remove nothing.
        /// </summary>
        private List<string> getGroupsFromSettingsStore()
        {
            List<string> settingsBackupGroupNames = new List<string>();

            foreach (var groupName in FunctionalitySettings.Keys.Select(x => x.GroupName).Distinct())
            {
                settingsBackupGroupNames.Add(groupName);
            }

            return settingsBackupGroupNames;
        }

        /// <summary>
        /// The order matters. The groups check runs last, after functionality keys have been
        /// brought in line with the enum, and takes its snapshots from the already-updated tables.
        /// </summary>
        private void CheckSettingsStoreAndRepairIfCorrupt(List<int> customerPlugins)
        {
            checkFunctionalitiesInSettingsStoreAgainstConfiguration();
            checkCustomerPluginsInSettingsStoreAgainstConfiguration(customerPlugins);
            checkGroupsInSettingsStoreAgainstConfiguration();
        }

        private void checkFunctionalitiesInSettingsStoreAgainstConfiguration()
        {
            List<string> settingsBackupGroupNames = getGroupsFromSettingsStore();
            List<int> settingsBackupFunctionalities = getFunctionalityItemsFromStore(FunctionalitySettings);
            // The reference list is every value of the Functionality enum, not the
            // ourFunctionalities list passed to the constructor.
            List<int> functionalities = new List<int>(Enum.GetValues(typeof(Functionality)).Cast<int>());
            bool changed = false;

            // add missing functionality in settingsstore
            foreach (var functionality in functionalities)
            {
                // Example: enum values {1,2,3} against stored items {1,2,5}. Item 3 is added as
                // false for every stored group, and item 5 is removed below.
                if (!settingsBackupFunctionalities.Contains(functionality))
                {
                    changed = true;
                    foreach (var groupName in settingsBackupGroupNames)
                    {
                        FunctionalitySettings.Add(new SettingKey(groupName, functionality), false);
                    }
                }
            }

            // delete functionality in settingsstore that does not exist anymore
            foreach (var functionality in settingsBackupFunctionalities)
            {
                if (!functionalities.Contains(functionality))
                {
                    changed = true;
                    foreach (var groupName in settingsBackupGroupNames)
                    {
                        // Dictionary.Remove returns false for an absent key, so a group that never
                        // held the item is skipped without error.
                        FunctionalitySettings.Remove(new SettingKey(groupName, functionality));
                    }
                }
            }

            if (changed)
            {
                SaveSettingsStore();
            }
        }

        private void checkCustomerPluginsInSettingsStoreAgainstConfiguration(List<int> customerPlugins)
        {
            bool changed = false;
            List<string> settingsBackupGroupNames = getGroupsFromSettingsStore();

            // add missing customer plugins in settingsstore
            foreach (var customerPlugin in customerPlugins)
            {
                // A plug-in counts as present if any group has it. Missing plug-ins are added as
                // false for every stored group. Plug-ins that are no longer listed are never
                // removed here.
                if (CustomerPluginSettings.Keys.Where(x => x.Item == customerPlugin).Select(x => x.Item).Count() == 0)
                {
                    changed = true;
                    foreach (var groupName in settingsBackupGroupNames)
                    {
                        CustomerPluginSettings.Add(new SettingKey(groupName, customerPlugin), false);
                    }
                }
            }

            if (changed)
            {
                SaveSettingsStore();
            }
        }

        private void checkGroupsInSettingsStoreAgainstConfiguration()
        {
            List<string> settingsBackupGroupNames = getGroupsFromSettingsStore();
            // These snapshots are taken before any change. The removal loop therefore deletes the
            // items a stale group held, not the ones it would get if added now.
            List<int> settingsBackupFunctionalities = getFunctionalityItemsFromStore(FunctionalitySettings);
            List<int> settingsBackupCustomerPlugins = getFunctionalityItemsFromStore(CustomerPluginSettings);
            bool changed = false;

            // add groups of the configuration that are missing in settingsstore
            foreach (var group in configuration.Groups)
            {
                if (!settingsBackupGroupNames.Contains(group.Name))
                {
                    changed = true;
                    // Newly added groups get the constructor's lists, not the enum or stored
                    // items. Adding would throw if a key already existed, and that cannot happen
                    // because the group was absent from FunctionalitySettings.
                    foreach (var functionality in ourFunctionalities)
                    {
                        FunctionalitySettings.Add(new SettingKey(group.Name, functionality), false);
                    }

                    foreach (var customerPlugin in ourCustomerPlugins)
                    {
                        CustomerPluginSettings.Add(new SettingKey(group.Name, customerPlugin), false);
                    }

                    // The plug-in check may have saved the group in this table already.
                    if (!CBCUPerGroupSettings.ContainsKey(group.Name))
                    {
                        CBCUPerGroupSettings.Add(group.Name, false);
                    }
                }
            }

            // delete keys in settingsstore when not in configuration anymore
            foreach (string groupName in settingsBackupGroupNames)
            {
                // A stored group that is not configured loses all its entries in the three tables.
                if (configuration.Groups.Where(x => x.Name == groupName).Count() == 0)
                {
                    changed = true;

                    foreach (var functionality in settingsBackupFunctionalities)
                    {
                        FunctionalitySettings.Remove(new SettingKey(groupName, functionality));
                    }

                    foreach (var customerPlugin in settingsBackupCustomerPlugins)
                    {
                        CustomerPluginSettings.Remove(new SettingKey(groupName, customerPlugin));
                    }

                    CBCUPerGroupSettings.Remove(groupName);
                }
            }

            if (changed)
            {
                SaveSettingsStore();
            }
        }

        private List<int> getFunctionalityItemsFromStore(Dictionary<SettingKey, bool> theDictionary)
        {
            List<int> result = new List<int>();

            // Collects each distinct item number across all groups. The method serves both the
            // functionality table and the plug-in table, since both share the SettingKey shape.
            IEnumerable<int> keys = theDictionary.Keys.Select(x => x.Item).Distinct();
            foreach (var key in keys)
            {
                result.Add(key);
            }

            return result;
        }
    }
}
