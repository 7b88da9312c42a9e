using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Vallario.ServiceTool.Interface;
using System.Windows;
using DMUX3SettingsPersistence;
using Errors;
using SettingKeyComparers;
using SettingKey = Vallario.ServiceTool.Plugin.CBCU.Settings.SettingKey;

namespace Vallario.ServiceTool.Plugin.DMUX3.Settings
{
    public partial class SettingsStore
    {
        #region Members

        /// <summary>
        /// Dictionary for plugins. Tuple of group name and plugin equals settings.
        /// The tuple serves as key and the bool value indicates if group has permission to use plugin or not.
        /// </summary>
        private Dictionary<SettingKey, bool> _customerPluginSettings;

        /// <summary>
        /// Dictionary for string based functionalities like menu or help entries. Tuple of tree name and tree entry name equals settings.
        /// The tuple serves as key and the bool value indicates if group has permission to use menu entry or not.
        /// </summary>
        private Dictionary<SettingKey, bool> _functionalities;

        /// <summary>
        /// Dictionary for DMUXv3 users. Key is group name, value has permission to use DMUXv3.0 or not 
        /// </summary>
        private Dictionary<string, bool> _DMUX3Allowed;

        /// <summary>
        /// This interface defines the configuration as it must be known by the plugin.
        /// </summary>
        private IConfiguration _theConfiguration;

        /// <summary>
        /// Filepath to the settings file.
        /// </summary>
        private string _filePath;

        /// <summary>
        /// List of all customer plugin ids.
        /// </summary>
        private List<int> _customerPlugins;

        /// <summary>
        /// List of all functionalities ids.
        /// </summary>
        private List<int> _functionalities_list;

        public bool SettingsChanged { get; private set; }
        #endregion

        /// <summary>
        /// Constructor to create a settings store object.
        /// </summary>
        /// <param name="theConfiguration">The configuration for the settings.</param>
        public SettingsStore(IConfiguration theConfiguration, string filePath, List<int> customerPlugins, List<int> functionalities)
        {
            //Initialize members...
            _theConfiguration = theConfiguration;
            _filePath = filePath;
            _customerPlugins = customerPlugins;
            _functionalities_list = functionalities;

            SettingsChanged = false;

            // An existing file is loaded as stored. Otherwise a store with every configured group
            // denied everything is created and written immediately, so the next start takes the
            // load path.
            if (File.Exists(filePath))
            {
                LoadSettingsStore();
            }
            else
            {
                CreateSettingsStore();
                SaveSettingsStore();
            }

            //...add new groups and new plugins
            SynchronizeActualGroups(customerPlugins);
        }

        /// <summary>
        /// Save the settings store.
        /// </summary>
        public void SaveSettingsStore()
        {
            try
            {
                SettingsFileCodec.SaveSettings(_filePath, _customerPluginSettings, _functionalities, _DMUX3Allowed);
                // The flag is cleared only after a successful write. If the codec throws a
                // LocalizedException, the message is shown and SettingsChanged keeps its previous
                // value.
                SettingsChanged = false;
            }
            catch (LocalizedException ex)
            {
                MessageBox.Show(ex.LocalizedMessage, Localizer.Find("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        /// <summary>
        /// Load the settings store.
        /// </summary>
        public void LoadSettingsStore()
        {
            try
            {
                SettingsFileCodec.LoadSettings(_filePath, ref _customerPluginSettings, ref _functionalities, ref _DMUX3Allowed);
                SettingsChanged = false;
            }
            catch (LocalizedException ex)
            {
                MessageBox.Show(ex.LocalizedMessage, Localizer.Find("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Funtionality for a specific group.
        /// </summary>
        /// <param name="theGroup">The group to look up.</param>
        /// <returns>Returns a list of functionalies with its permissions.</returns>
        public Dictionary<int, bool> getFunctionality(IGroup theGroup)
        {
            Dictionary<int, bool> lGroupSettings = new Dictionary<int, bool>();

            // Only the entries of this group are returned, keyed by functionality id.
            var lItems = _functionalities.Keys.Where(x => x.GroupName == theGroup.Name);

            foreach (SettingKey lItem in lItems)
            {
                if (_functionalities.ContainsKey(lItem))
                    lGroupSettings.Add(lItem.Item, _functionalities[lItem]);
            }

            return lGroupSettings;
        }

        /// <summary>
        /// Customer plugin settings for a specific group.
        /// </summary>
        /// <param name="theGroup">The group to look up.</param>
        /// <returns>Returns a list of customer plugins for the given group.</returns>
        public SortedDictionary<int, bool> getCustomerPluginSettings(IGroup theGroup)
        {
            SortedDictionary<int, bool> lGroupSettings = new SortedDictionary<int, bool>();

            // This is a sorted copy, so callers get the plugins of this group in ascending id
            // order.
            var lItems = _customerPluginSettings.Keys.Where(x => x.GroupName == theGroup.Name);

            foreach (SettingKey lItem in lItems)
            {
                if (_customerPluginSettings.ContainsKey(lItem))
                    lGroupSettings.Add(lItem.Item, _customerPluginSettings[lItem]);
            }

            return lGroupSettings;
        }

        /// <summary>
        /// Is a group allowed to start DMUX3. 
        /// If the group is missing, it will be appended and allowed set to false.
        /// </summary>
        /// <param name="theGroup">Using group.</param>
        /// <returns>if group allowed to use DMUXv3.0</returns>
        public bool isGroupAllowedToUsePlugin(IGroup theGroup)
        {
            // The result stays false unless a stored entry for the group exists and is true, so an
            // unknown group is always refused.
            bool result = false;
            bool not_allowed = false;

            if (_DMUX3Allowed.Count > 0)
            {
                if (!_DMUX3Allowed.ContainsKey(theGroup.Name))
                    not_allowed = true;
                else
                    result = _DMUX3Allowed[theGroup.Name];
            }
            else
                not_allowed = true;

            // An unknown group is recorded as not allowed and written to the file at once, so it
            // appears in the settings for an administrator to enable later. Dictionary.Add throws
            // if the name is already present, which this branch only reaches when it is absent.
            if (not_allowed)
            {
                _DMUX3Allowed.Add(theGroup.Name, false);
                SettingsChanged = true;
                SaveSettingsStore();
            }
            
            return result;
        }

        /// <summary>
        /// Change the setting for a functionality for a group.
        /// </summary>
        /// <param name="theKey">Identifies the setting to change.</param>
        /// <param name="enabled">The new setting.</param>
        public void changeFunctionalitySetting(SettingKey theKey, bool enabled)
        {
            // Remove followed by Add acts as an upsert. Nothing is written here: callers must call
            // SaveSettingsStore, and SettingsChanged tells them that they need to.
            if (_functionalities.ContainsKey(theKey))
                _functionalities.Remove(theKey);

            _functionalities.Add(theKey, enabled);

            SettingsChanged = true;
        }

        /// <summary>
        /// Change the setting for a customer plugin for a group.
        /// </summary>
        /// <param name="theKey">Identifies the setting to change.</param>
        /// <param name="enabled">The new setting.</param>
        public void changeCustomerPluginSetting(SettingKey theKey, bool enabled)
        {
            // This is an upsert like the functionality setting. It is kept in memory until
            // SaveSettingsStore is called.
            if (_customerPluginSettings.ContainsKey(theKey))
                _customerPluginSettings.Remove(theKey);

            _customerPluginSettings.Add(theKey, enabled);

            SettingsChanged = true;
        }

        /// <summary>
        /// Change the setting for allowing a group to start DMUX3
        /// </summary>
        /// <param name="groupName">Name of group whos permission should be set.</param>
        /// <param name="enabled">The new setting.</param>
        public void changeDMUX3AllowedSetting(string groupName, bool enabled)
        {
            // This is an upsert keyed by group name only. It is kept in memory until
            // SaveSettingsStore is called.
            if (_DMUX3Allowed.ContainsKey(groupName))
                _DMUX3Allowed.Remove(groupName);

            _DMUX3Allowed.Add(groupName, enabled);

            SettingsChanged = true;
        }

        /// <summary>
        /// Returns if a functionality is enabled for at least one group of the user.
        /// </summary>
        /// <param name="theFunctionality">The functionality to look up.</param>
        /// <param name="theUser">The user to check for.</param>
        /// <returns>Returns true if at least one group of the user is allowed to use the given functionality.</returns>
        public bool isFunctionalityEnabledForUser(Functionality theFunctionality, IUser theUser)
        {
            bool ret = false;
            // The permission is an OR over all of the user's groups. For example, group A set to
            // false and group B set to true gives true. A user with no groups gets false. Every
            // group of the user must have a key for this item, otherwise the indexer throws
            // KeyNotFoundException.
            foreach (IGroup grp in theUser.Groups)
                ret |= _functionalities[new SettingKey(grp.Name, (int)theFunctionality)];
            return ret;
        }

        /// <summary>
        /// Returns if a customer plugin is enabled for at least one group of the user.
        /// </summary>
        /// <param name="customerPlugin">The customer plugin to look up.</param>
        /// <param name="theUser">The user to check for.</param>
        /// <returns>Returns true if at least one group of the user is allowed to use the given customer plugin.</returns>
        public bool isCustomerPluginAllowedForUser(int customerPlugin, IUser theUser)
        {
            bool ret = false;
            // This is the same OR over groups as for functionalities. A missing (group, plugin)
            // key throws KeyNotFoundException.
            foreach (IGroup grp in theUser.Groups)
                ret |= _customerPluginSettings[new SettingKey(grp.Name, customerPlugin)];
            return ret;
        }

        /// <summary>
        /// Create a settings store, which represents the groups as they are.
        /// </summary>
        private void CreateSettingsStore()
        {
            // The SettingKey dictionaries use SettingKeyComparer, which decides when two keys are
            // treated as equal.
            _functionalities = new Dictionary<SettingKey, bool>(new SettingKeyComparer());
            _customerPluginSettings = new Dictionary<SettingKey, bool>(new SettingKeyComparer());
            _DMUX3Allowed = new Dictionary<string, bool>();

            foreach (IGroup lGroup in _theConfiguration.Groups)
            {
                foreach (int lPlugin in _customerPlugins)
                {
                    _customerPluginSettings.Add(new SettingKey(lGroup.Name, lPlugin), false);
                }
                foreach (int lFunc in _functionalities_list)
                {
                    _functionalities.Add(new SettingKey(lGroup.Name, lFunc), false);
                }
                _DMUX3Allowed.Add(lGroup.Name, false);
                // A freshly created store is marked as changed. The constructor's save that
                // follows then clears the flag again.
                SettingsChanged = true;
            }
        }

        /// <summary>
        /// A group counts as known only if it owns at least one functionality key. Customer plugin
        /// and DMUX3 entries are not consulted here.
        /// </summary>
        private List<string> getKnownGroupsFromSettings()
        {
            List<string> results = new List<string>();
            var query = from prefix in _functionalities.Keys
                        select prefix.GroupName;
            
            var knownGroups = query.Distinct();

            foreach (string group in knownGroups)
            {
                results.Add(group);
            }
            return results;
        }

        /// <summary>
        /// If a group or plugin is not present in the settings store, we have firstly to save this entry
        /// before we can return the property.
        /// </summary>
        /// <param name="customerPlugins">The customer plugins to synchronize.</param>
        private void SynchronizeActualGroups(List<int> customerPlugins)
        {
            // Order matters. The known groups are derived from the functionality keys, so those
            // are brought up to date first. Configuration groups come last, so a newly added group
            // receives the full item lists and a removed group loses every item known at that
            // point.
            SynchronizeActualFunctionalities();
            SynchronizeActualCustomerPlugins(customerPlugins);
            SynchronizeActualConfigurationGroups();
        }

        /// <summary>
        /// Add functionalities which are new and remove functionalities which no longer exist for all known groups.
        /// </summary>
        private void SynchronizeActualFunctionalities()
        {
            bool changed = false;
            List<string> existingGroups = getKnownGroupsFromSettings();
            List<int> knownFunctionalities = getKnownItemsFromSettings(_functionalities);
            // The Functionality enum is the source of truth for functions. Each enum value that is
            // absent from the file is added as false for every known group, and each stored id
            // that is no longer in the enum is dropped.
            Array values = Enum.GetValues(typeof(Functionality));
            List<int> actualFunctionalities = new List<int>(values.Cast<int>());

            foreach (int func in actualFunctionalities)
            {
                if (!knownFunctionalities.Contains(func))
                {
                    changed = true;
                    foreach (string grp in existingGroups)
                    {
                        _functionalities.Add(new SettingKey(grp, func), false);
                    }
                }
            }

            foreach (int func in knownFunctionalities)
            {
                if (!actualFunctionalities.Contains(func))
                {
                    changed = true;
                    foreach (string grp in existingGroups)
                    {
                        // Dictionary.Remove returns false for a missing key instead of throwing,
                        // so groups lacking this id are simply skipped.
                        _functionalities.Remove(new SettingKey(grp, func));
                    }
                }
            }

            if (changed)
            {
                SaveSettingsStore();
            }
        }

        /// <summary>
        /// Add new CustomerPlugin in settings.xml and set it false for all groups
        /// </summary>
        /// <param name="customerPlugins">The customer plugins to synchronize.</param>
        private void SynchronizeActualCustomerPlugins(List<int> customerPlugins)
        {
            bool changed = false;
            List<string> existingGroups = getKnownGroupsFromSettings();

            foreach (int plugin in customerPlugins)
            {
                // A plugin counts as present if any group has an entry for it. Plugins are only
                // ever added here, never removed. For example, with groups A and B and a new
                // plugin 7, (A,7) and (B,7) are added as false.
                int matches = _customerPluginSettings.Keys.Where(x => x.Item == plugin).Select(x => x.Item).Count();

                if (matches == 0)
                {
                    changed = true;
                    foreach (string grp in existingGroups)
                    {
                        _customerPluginSettings.Add(new SettingKey(grp, plugin), false);
                    }
                }

            }

            if (changed)
            {
                SaveSettingsStore();
            }
        }

        /// <summary>
        /// Add groups of the configuration missing from the settings and remove groups which are no longer configured.
        /// </summary>
        private void SynchronizeActualConfigurationGroups()
        {
            bool changed = false;
            List<string> existingGroups = getKnownGroupsFromSettings();
            List<int> knownFunctionalities = getKnownItemsFromSettings(_functionalities);
            List<int> knownCustomerPlugins = getKnownItemsFromSettings(_customerPluginSettings);

            foreach (IGroup grp in _theConfiguration.Groups)
            {
                // A configured group not yet in the settings gets every functionality and plugin
                // set to false and is denied DMUX3, unless it is already stored there (as a group
                // checked by isGroupAllowedToUsePlugin before it was configured).
                if (!existingGroups.Contains(grp.Name))
                {
                    // It's a new group missing from the settings.
                    changed = true;

                    foreach (int func in _functionalities_list)
                    {
                        _functionalities.Add(new SettingKey(grp.Name, func), false);
                    }

                    foreach (int plugin in _customerPlugins)
                    {
                        _customerPluginSettings.Add(new SettingKey(grp.Name, plugin), false);
                    }
                    if (!_DMUX3Allowed.ContainsKey(grp.Name))
                        _DMUX3Allowed.Add(grp.Name, false);
                }
            }

            foreach (string theGroupName in existingGroups)
            {
                // A stored group that no longer exists in the configuration has all of its keys
                // removed. The removal uses the item ids found in the file, not the constructor
                // lists, so stale ids go as well.
                if (_theConfiguration.Groups.Where(x => x.Name == theGroupName).Count() == 0)
                {
                    // The group has been removed from the configuration, so its keys have to be removed as well.
                    changed = true;

                    foreach (int func in knownFunctionalities)
                    {
                        _functionalities.Remove(new SettingKey(theGroupName, func));
                    }

                    foreach (int plugin in knownCustomerPlugins)
                    {
                        _customerPluginSettings.Remove(new SettingKey(theGroupName, plugin));
                    }
                    _DMUX3Allowed.Remove(theGroupName);
                }
            }

            // Each synchronization step saves only when it actually changed something, so an
            // unchanged start does not rewrite the file.
            if (changed)
            {
                SaveSettingsStore();
            }
        }

        private List<int> getKnownItemsFromSettings(Dictionary<SettingKey, bool> settings)
        {
            List<int> results = new List<int>();
            var query = from prefix in settings.Keys
                        select prefix.Item;
            var items = query.Distinct();
            foreach (int item in items)
            {
                results.Add(item);
            }
            return results;
        }
    }
}
