/*
 * Keeps per-group on/off rights for functionalities, customer plugins and the plugin as a whole,
 * in three dictionaries that are persisted together to one encrypted settings file. The
 * constructor loads that file or writes a default one, then reconciles the stored keys with the
 * Functionality enum, the supplied plugin list and the configured groups. Query methods read the
 * dictionaries, and change methods edit them and raise SettingsChanged. Edits are not written
 * until SaveSettingsStore is called, while reconciliation and unknown-group lookups save at once.
 */
using Vallario.ServiceTool.Interface;
using Vallario.ServiceTool.Plugin.DMUX32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Functionality = Vallario.ServiceTool.Plugin.DMUX3.Functionality;
using KeyComparers = SettingKeyComparers;
using LocalizedException = Support.Exceptions.LocalizableException;
using SettingKey = Vallario.ServiceTool.Plugin.CBCU.Settings.SettingKey;

namespace Vallario.ServiceTool.Plugin.DMUX32.Settings
{
    public partial class SettingsStore
    {
        /// <summary>
        /// Keyed by group name plus plugin number; an entry's value says whether that group may use
        /// that customer plugin.
        /// </summary>
        private Dictionary<SettingKey, bool> customerPluginSettings;
        /// <summary>
        /// Keyed by group name plus functionality value; its distinct group names act as the list
        /// of known groups during reconciliation.
        /// </summary>
        private Dictionary<SettingKey, bool> functionalitySettings;
        /// <summary>
        /// Whether each group, by name, may use this plugin at all.
        /// </summary>
        private Dictionary<string, bool> groupSettings;
        private IConfiguration theConfiguration;
        private string filePath;

        private List<int> customerPlugins;
        private List<int> functionalities;

        /// <summary>
        /// Set by the change methods and cleared only after a load or a save that does not throw.
        /// </summary>
        bool settingsChanged;
        public bool SettingsChanged
        {
            get { return settingsChanged; }
            private set { settingsChanged = value; }
        }

        /// <summary>
        /// Runs a load or a default-and-save, then reconciliation, so the dictionaries are filled
        /// before any check runs. The constructor lists are stored and used again when new groups
        /// are added later.
        /// </summary>
        public SettingsStore(IConfiguration theConfiguration, string filePath, List<int> customerPlugins, List<int> functionalities)
        {
            this.theConfiguration = theConfiguration;
            this.filePath = filePath;
            this.customerPlugins = customerPlugins;
            this.functionalities = functionalities;
            SettingsChanged = false;

            if (System.IO.File.Exists(filePath))
            {
                LoadSettingsStore();
            }
            else
            {
                InitializeDefaultStore();
                SaveSettingsStore();
            }

            CheckSettingsGroupsAndPluginsConsistency(customerPlugins);
        }

        /// <summary>
        /// A LocalizableException is shown to the user and swallowed, leaving SettingsChanged as it
        /// was so the unsaved state stays visible. Any other exception reaches the caller.
        /// </summary>
        public void SaveSettingsStore()
        {
            try
            {
                DMUX32SettingsPersistence.EncryptedSettingsFile.SaveSettings(filePath, customerPluginSettings, functionalitySettings, groupSettings);
                SettingsChanged = false;
            }
            catch (LocalizedException ex)
            {
                MessageBox.Show(ex.LocalizedMessage, Localizer.Find("ERROR"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>Reads the stored rights back; a file that cannot be read throws.</summary>
        public void LoadSettingsStore()
        {
            // The three dictionaries are passed by reference, so the loader replaces them
            // outright.
            DMUX32SettingsPersistence.EncryptedSettingsFile.LoadSettings(filePath, ref customerPluginSettings, ref functionalitySettings, ref groupSettings);
            SettingsChanged = false;
        }

        /// <summary>
        /// Copies one group's entries into a map from functionality value to enabled flag; an
        /// unknown group gives an empty map.
        /// </summary>
        public Dictionary<int, bool> getFunctionality(IGroup theGroup)
        {
            Dictionary<int, bool> groupSet = new Dictionary<int, bool>();
            var query = functionalitySettings.Keys.Where(key => key.GroupName == theGroup.Name);
            foreach (SettingKey key in query)
            {
                if (functionalitySettings.ContainsKey(key))
                {
                    groupSet.Add(key.Item, functionalitySettings[key]);
                }
            }

            return groupSet;
        }

        /// <summary>
        /// Does the same as getFunctionality for customer plugins, but returns a sorted map, so
        /// callers enumerate plugins in ascending number.
        /// </summary>
        public SortedDictionary<int, bool> getCustomerPluginSettings(IGroup theGroup)
        {
            SortedDictionary<int, bool> groupSet = new SortedDictionary<int, bool>();
            var query = customerPluginSettings.Keys.Where(key => key.GroupName == theGroup.Name);
            foreach (SettingKey key in query)
            {
                if (customerPluginSettings.ContainsKey(key))
                {
                    groupSet.Add(key.Item, customerPluginSettings[key]);
                }
            }

            return groupSet;
        }

        /// <summary>
        /// Reading an unknown group has a side effect: the group is added as disabled and the file
        /// is saved immediately.
        /// </summary>
        public bool isGroupAllowedToUsePlugin(IGroup theGroup)
        {
            bool ret;
            if (groupSettings.Count <= 0 || !groupSettings.ContainsKey(theGroup.Name))
            {
                //Add default value, disabled.
                groupSettings.Add(theGroup.Name, false);
                SettingsChanged = true;
                SaveSettingsStore();
                ret = false;
            }
            else
            {
                ret = groupSettings[theGroup.Name];
            }

            return ret;
        }

        /// <summary>
        /// Acts as an upsert by removing and re-adding the key. Nothing is written until
        /// SaveSettingsStore.
        /// </summary>
        public void changeFunctionalitySetting(SettingKey theKey, bool enabled)
        {
            if (functionalitySettings.ContainsKey(theKey))
            {
                functionalitySettings.Remove(theKey);
            }

            functionalitySettings.Add(theKey, enabled);
            SettingsChanged = true;
        }

        /// <summary>
        /// Works as an upsert in the same way as changeFunctionalitySetting, and also needs a later
        /// save.
        /// </summary>
        public void changeCustomerPluginSetting(SettingKey theKey, bool enabled)
        {
            if (customerPluginSettings.ContainsKey(theKey))
            {
                customerPluginSettings.Remove(theKey);
            }

            customerPluginSettings.Add(theKey, enabled);
            SettingsChanged = true;
        }


        /// <summary>
        /// Works as an upsert on the whole-plugin flag and also needs a later save.
        /// </summary>
        public void changeDMUX32AllowedSetting(string groupName, bool enabled)
        {
            if (groupSettings.ContainsKey(groupName))
            {
                groupSettings.Remove(groupName);
            }

            groupSettings.Add(groupName, enabled);
            SettingsChanged = true;
        }


        /// <summary>
        /// ORs the flag over all of the user's groups. For example, group A false and group B true
        /// gives true, and a user with no groups gives false. The dictionary indexer throws
        /// KeyNotFoundException if any group lacks the key.
        /// </summary>
        public bool isFunctionalityEnabledForUser(Functionality theFunctionality, IUser theUser)
        {
            bool ret = false;
            foreach (IGroup group in theUser.Groups)
            {
                ret |= functionalitySettings[new SettingKey(group.Name, (int)theFunctionality)];
            }

            return ret;
        }


        /// <summary>
        /// Follows the same any-group-grants rule as isFunctionalityEnabledForUser, and also throws
        /// if a group has no entry for the plugin.
        /// </summary>
        public bool isCustomerPluginAllowedForUser(int customerPlugin, IUser theUser)
        {
            bool ret = false;
            foreach (IGroup group in theUser.Groups)
            {
                ret |= customerPluginSettings[new SettingKey(group.Name, customerPlugin)];
            }
            return ret;
        }

        private void InitializeDefaultStore()
        {
            groupSettings = new Dictionary<string, bool>();
            // SettingKey dictionaries use SettingKeyComparer, so keys built freshly in the lookups
            // and removals match the stored ones.
            customerPluginSettings = new Dictionary<SettingKey, bool>(new KeyComparers.SettingKeyComparer());
            functionalitySettings = new Dictionary<SettingKey, bool>(new KeyComparers.SettingKeyComparer());
            foreach (IGroup group in theConfiguration.Groups)
            {
                foreach (int customerPlugin in customerPlugins)
                {
                    customerPluginSettings.Add(new SettingKey(group.Name, customerPlugin), false);
                }
                foreach (int functionality in functionalities)
                {
                    functionalitySettings.Add(new SettingKey(group.Name, functionality), false);
                }

                groupSettings.Add(group.Name, false);
                // The flag is raised only when at least one group is configured.
                SettingsChanged = true;
            }
        }

        /// <summary>
        /// Only functionality keys are scanned, so a group present just in the other dictionaries
        /// is not counted.
        /// </summary>
        private List<string> getAllGroupNamesInFunctionalitySettingsDictionary()
        {
            List<string> ret = new List<string>();
            var query = functionalitySettings.Keys.Select(key => key.GroupName).Distinct();
            foreach (var key in query)
            {
                ret.Add(key);
            }

            return ret;
        }

        /// <summary>
        /// Each step saves on its own when it changes something. Functionality is checked first,
        /// and the later steps read group names from the functionality dictionary.
        /// </summary>
        private void CheckSettingsGroupsAndPluginsConsistency(List<int> availablePlugins)
        {
            CheckFunctionalitySettings();
            CheckCustomerPluginSetting(availablePlugins);
            CheckGroupSettings();
        }

        private void CheckFunctionalitySettings()
        {
            bool changesMade = false;
            List<string> storedGroupNames = getAllGroupNamesInFunctionalitySettingsDictionary();
            List<int> storedFunctionalities = getItemsInDictionary(functionalitySettings);

            // Uses the enum values, not the constructor list, as the set of valid functionalities.
            var enumFunctionalities = new List<int>(Enum.GetValues(typeof(Functionality)).Cast<int>());

            // Adds every enum value that has no stored entry, as false for each stored group. For
            // example, an enum {0,1,2} with stored items {0,1,5} adds item 2 here.
            foreach (int functionality in enumFunctionalities)
            {
                if (!storedFunctionalities.Contains(functionality))
                {
                    changesMade = true;
                    foreach (var groupName in storedGroupNames)
                    {
                        functionalitySettings.Add(new SettingKey(groupName, functionality), false);
                    }
                }
            }

            // Removes stored values that are no longer in the enum, such as 5 in that example. The
            // loop runs over a separate list, so changing the dictionary inside it is allowed.
            foreach (int functionality in storedFunctionalities)
            {
                if (!enumFunctionalities.Contains(functionality))
                {
                    changesMade = true;
                    foreach (var groupName in storedGroupNames)
                    {
                        functionalitySettings.Remove(new SettingKey(groupName, functionality));
                    }
                }
            }

            if (changesMade)
            {
                SaveSettingsStore();
            }
        }

        private void CheckCustomerPluginSetting(List<int> availablePlugins)
        {
            bool changesMade = false;
            List<string> storedGroups = getAllGroupNamesInFunctionalitySettingsDictionary();
            foreach (int plugin in availablePlugins)
            {
                // Counts the keys for this plugin across all groups; only a plugin with no entries
                // at all is added. Plugins that are stored but no longer supplied are kept.
                int pluginCount = customerPluginSettings.Keys.Where(key => key.Item == plugin).Select(key => key.Item).Count();
                if (pluginCount == 0)
                {
                    changesMade = true;
                    foreach (var group in storedGroups)
                    {
                        customerPluginSettings.Add(new SettingKey(group, plugin), false);
                    }
                }
            }

            if (changesMade)
            {
                SaveSettingsStore();
            }
        }

        private void CheckGroupSettings()
        {
            bool changesMade = false;
            // The names and items are captured before any change, so the removal pass below uses
            // the state as it was loaded.
            List<string> allGroupNames = getAllGroupNamesInFunctionalitySettingsDictionary();
            List<int> storedFunctionalities = getItemsInDictionary(functionalitySettings);
            List<int> storedPlugins = getItemsInDictionary(customerPluginSettings);
            foreach (var group in theConfiguration.Groups.ToList())
            {
                // A configured group missing from the functionality keys is added with every
                // constructor-supplied functionality and plugin set to false.
                if (!allGroupNames.Contains(group.Name))
                {
                    changesMade = true;
                    //Add the `group`s keys to the `dictionaries` and set its `default values` `false`!
                    foreach (var functionality in functionalities.ToList())
                    {
                        functionalitySettings.Add(new SettingKey(group.Name, functionality), false);
                    }

                    foreach (var plugin in customerPlugins.ToList())
                    {
                        customerPluginSettings.Add(new SettingKey(group.Name, plugin), false);
                    }

                    if (!groupSettings.ContainsKey(group.Name))
                        groupSettings.Add(group.Name, false);
                }
            }

            foreach (var groupName in allGroupNames)
            {
                // A stored group that is no longer configured is removed from all three
                // dictionaries. Removing an absent key does nothing.
                int groupCount = theConfiguration.Groups.Where(g => g.Name == groupName).Count();
                if (groupCount == 0)
                {
                    changesMade = true;
                    //Delete all stored settings of this `group`!
                    foreach (var functionality in storedFunctionalities)
                    {
                        functionalitySettings.Remove(new SettingKey(groupName, functionality));
                    }

                    foreach (var plugin in storedPlugins)
                    {
                        customerPluginSettings.Remove(new SettingKey(groupName, plugin));
                    }

                    groupSettings.Remove(groupName);
                }
            }

            if (changesMade)
            {
                SaveSettingsStore();
            }
        }

        /// <summary>
        /// Returns the distinct item numbers of a SettingKey dictionary, in first-seen order.
        /// </summary>
        private List<int> getItemsInDictionary(Dictionary<SettingKey, bool> dictionary)
        {
            List<int> ret = new List<int>();
            var query = dictionary.Keys.Select(key => key.Item).Distinct();
            foreach (var key in query)
            {
                ret.Add(key);
            }

            return ret;
        }

    }
}
