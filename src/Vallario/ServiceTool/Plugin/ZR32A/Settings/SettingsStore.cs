/*
 * Keeps per-group access settings in three in-memory tables and persists them to a settings file:
 * which customer plugins and which functionalities each group may use, and whether each group may
 * use the ZR32A plugin at all. The constructor either loads the file or builds an all-false table
 * for every configured group and saves it. It then reconciles the tables with the Functionality
 * enum, the given plugin ids and the configured groups. Permission queries OR the flags of all of
 * a user's groups. The change methods only mark the store as dirty, so a caller must call
 * SaveSettingsStore to write the changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Vallario.ServiceTool.Interface;
using Persistence;
using Errors;
using SettingKeyComparers;
using Vallario.ServiceTool.Plugin.CBCU.Settings;

namespace Vallario.ServiceTool.Plugin.ZR32A.Settings
{
    public partial class SettingsStore
    {
        /// <summary>
        /// Keyed by group name plus plugin id; a true value grants that group the plugin.
        /// </summary>
        private Dictionary<SettingKey, bool> customerPlugins;
        private Dictionary<SettingKey, bool> functionalities;
        private Dictionary<string, bool> zr32aAllowed;
        /// <summary>
        /// Supplies the current group list, used to seed new tables and to add or drop groups in
        /// groupCheck.
        /// </summary>
        IConfiguration configuration;
        string filePath;

        /// <summary>
        /// Id lists passed to the constructor; they are used when seeding or adding a group, while
        /// the Functionality enum drives checkAllFunctionalitiesExist.
        /// </summary>
        List<int> allCustomerPlugins;
        List<int> allFunctionalities;

        public bool SettingsChanged { get; private set; }

        /// <summary>
        /// The List&lt;int&gt; parameters share their names with the dictionary fields, so inside
        /// this constructor customerPlugins and functionalities mean the lists, not the tables.
        /// </summary>
        public SettingsStore(IConfiguration theConfiguration, string filePath, List<int> customerPlugins, List<int> functionalities)
        {
            this.configuration = theConfiguration;
            this.filePath = filePath;
            this.allCustomerPlugins = customerPlugins;
            this.allFunctionalities = functionalities;

            this.SettingsChanged = false;

            if (File.Exists(filePath))
            {
                this.LoadSettingsStore();
            }
            else
            {
                this.InitialiseDictionaries();
                this.SaveSettingsStore();
            }
            // Runs after both the load and the fresh-file branches, so a file written under an
            // older enum, plugin list or group set is brought up to date and saved again.
            CheckConsistens(customerPlugins);
        }

        public void SaveSettingsStore()
        {
            try
            {
                // SettingsChanged is cleared only if this call returns; on a LocalizedException
                // the flag stays set and the error is shown to the user, not rethrown.
                SettingsFile.SaveSettings(this.filePath, customerPlugins, functionalities, zr32aAllowed);
                if(SettingsChanged)
                {
                    SettingsChanged = false;
                }
            }
            catch (LocalizedException ex)
            {
                MessageBox.Show(ex.LocalizedMessage, Localizer.Find("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Reads the group flags and the rights back from the file. A file that cannot be read
        /// throws.
        /// </summary>
        public void LoadSettingsStore()
        {
            // The ref arguments let the file reader replace all three tables.
            SettingsFile.TryLoadSettings(this.filePath, ref customerPlugins, ref functionalities, ref zr32aAllowed);
            this.SettingsChanged = false;
        }

        public Dictionary<int, bool> getFunctionality(IGroup theGroup)
        {
            Dictionary<int, bool> functionality = new Dictionary<int, bool>();
            // Only entries whose key has this group's name are taken, and the result maps each
            // item id to its flag.
            IEnumerable<SettingKey> functionalities = from f in this.functionalities.Keys where f.GroupName == theGroup.Name select f;
            foreach (SettingKey f in functionalities)
            {
                if (this.functionalities.ContainsKey(f))
                {
                    functionality.Add(f.Item, this.functionalities[f]);
                }
            }
            return functionality;
        }

        public SortedDictionary<int, bool> getCustomerPluginSettings(IGroup theGroup)
        {
            // A SortedDictionary returns the plugins ordered by ascending id whatever the table's
            // order.
            SortedDictionary<int, bool> customerPluginsSetting = new SortedDictionary<int, bool>();
            IEnumerable<SettingKey> customerPlugins = from f in this.customerPlugins.Keys where f.GroupName == theGroup.Name select f;
            foreach (SettingKey f in customerPlugins)
            {
                if(this.customerPlugins.ContainsKey(f))
                {
                    customerPluginsSetting.Add(f.Item, this.customerPlugins[f]);
                }
            }
            return customerPluginsSetting;
        }

        public bool isGroupAllowedToUsePlugin(IGroup theGroup)
        {
            bool isAllowed;
            bool isNewGroup;

            isAllowed = false;
            isNewGroup = false;
            // A group missing from the table, including the case of an empty table, counts as new
            // and is not allowed.
            if (zr32aAllowed.Count > 0)
            {
                if (!zr32aAllowed.ContainsKey(theGroup.Name))
                {
                    isNewGroup = true;
                }
                else
                {
                    isAllowed = zr32aAllowed[theGroup.Name];
                }
            }
            else
            {
                isNewGroup = true;
            }
            // A new group is recorded as not allowed and saved at once. For example, an unknown
            // group "Service" adds ("Service", false), writes the file and returns false.
            if (isNewGroup)
            {
                this.zr32aAllowed.Add(theGroup.Name, false);
                this.SettingsChanged = true;
                this.SaveSettingsStore();
            }
            return isAllowed;
        }

        /// <summary>
        /// Removing an existing key and then adding it acts as an overwrite, so a key that is
        /// absent is simply inserted; nothing is saved here.
        /// </summary>
        public void changeFunctionalitySetting(SettingKey theKey, bool enabled)
        {
            if (this.functionalities.ContainsKey(theKey))
            {   // change, remove value first
                this.functionalities.Remove(theKey);
            }
            this.functionalities.Add(theKey, enabled);
            this.SettingsChanged = true;
        }

        public void changeCustomerPluginSetting(SettingKey theKey, bool enabled)
        {
            if (customerPlugins.ContainsKey(theKey))
            {   // change, remove value first
                customerPlugins.Remove(theKey);
            }
           customerPlugins.Add(theKey, enabled);
           SettingsChanged = true;
        }

        public void changeZR32AAllowedSetting(string groupName, bool enabled)
        {
            if (zr32aAllowed.ContainsKey(groupName))
            {   // change, remove value first
                this.zr32aAllowed.Remove(groupName);
            }
            this.zr32aAllowed.Add(groupName, enabled);
            SettingsChanged = true;
        }

        public bool isFunctionalityEnabledForUser(Functionality theFunctionality, IUser theUser)
        {
            bool enabled = false;
            if (theUser.Groups.Count == 0)
            {
                enabled = false;
            }
            else
            {
                foreach (IGroup group in theUser.Groups)
                {
                    // The flags of all groups are ORed, so a user in groups A (false) and B (true)
                    // gets true. The indexer throws KeyNotFoundException if any group lacks an
                    // entry for this functionality.
                    enabled |= this.functionalities[new SettingKey(group.Name, (int)theFunctionality)];
                }
            }
            return enabled;
        }

        public bool isCustomerPluginAllowedForUser(int customerPlugin, IUser theUser)
        {
            bool enabled = false;
            if (theUser.Groups.Count == 0)
            {
                enabled = false;
            }
            else
            {
                foreach (IGroup group in theUser.Groups)
                {
                    // Same OR over groups as for functionalities; every group of the user needs an
                    // entry for this plugin id or the lookup throws.
                    enabled |= this.customerPlugins[new SettingKey(group.Name, customerPlugin)];
                }
            }
            return enabled; 
        }

        private void InitialiseDictionaries()
        {
            // SettingKeyComparer decides which keys count as equal in the two keyed tables.
            this.customerPlugins = new Dictionary<SettingKey, bool>(new SettingKeyComparer());
            this.functionalities = new Dictionary<SettingKey, bool>(new SettingKeyComparer());
            this.zr32aAllowed = new Dictionary<string, bool>();

            // Every configured group gets one false entry per plugin id and per functionality id,
            // plus a false ZR32A flag. With no groups the tables stay empty and SettingsChanged
            // stays false.
            foreach (IGroup group in configuration.Groups)
            {
                foreach (int customerPlugin in this.allCustomerPlugins)
                {
                    this.customerPlugins.Add(new SettingKey(group.Name, customerPlugin), false);
                }
                foreach (int functionality in this.allFunctionalities)
                {
                    this.functionalities.Add(new SettingKey(group.Name, functionality), false);
                }
                this.zr32aAllowed.Add(group.Name, false);
                this.SettingsChanged = true;
            }
        }

        private List<string> getAllGroupNames()
        {
            List<string> result = new List<string>();
            // Group names come only from the functionality table, so a group that has no
            // functionality entries is not seen by the checks that use this list.
            IEnumerable<string> keys = functionalities.Keys.Select(b => b.GroupName).Distinct();
            foreach (string s in keys)
            {
                result.Add(s);
            }
            return result;
        }

        private void CheckConsistens(List<int> allCustomerPlugins)
        { //Prüfen ob alle Funktionalitäten und Plugins vorhanden sind Wenn nicht in die Liste einfügen, diese enthält am Anfang nicht alle Funkt. und Pl.

            // The order matters: plCheck and groupCheck take group names from the functionality
            // table, so that table is brought up to date first.
            checkAllFunctionalitiesExist();
            plCheck(allCustomerPlugins);
            groupCheck();
        }

        private void checkAllFunctionalitiesExist()
        {
            List<string> groupNames = this.getAllGroupNames();
            List<int> fnIDs = this.getAllFunctionalityEnumsFromDictionary(this.functionalities);
            bool add = false;

            // Each Functionality value is cast to int, which needs the enum to have an int
            // underlying type.
            Array functionalityValues = Enum.GetValues(typeof(Functionality));
            var functionalityIds = new List<int>(functionalityValues.Cast<int>());
            // Any enum value with no entry in the table is added as false for every known group.
            foreach (int functionalityEnum in functionalityIds)
            {
                bool contains = fnIDs.Contains(functionalityEnum);
                if (!contains)
                {
                    add = true;
                    foreach (string groupName in groupNames)
                    {
                        this.functionalities.Add(new SettingKey(groupName, functionalityEnum), false);
                    }
                }
            }
            // Any id in the table that is no longer an enum value is removed from every group;
            // Remove on an absent key just returns false.
            foreach (int fnID in fnIDs)
            {
                bool contains = functionalityIds.Contains(fnID);
                if (!contains)
                {
                    add = true;
                    foreach (string groupName in groupNames)
                    {
                        this.functionalities.Remove(new SettingKey(groupName, fnID));
                    }
                }
            }
            // The flag is set by additions and removals alike, and the file is written once after
            // both passes.
            if (add)
            {
                this.SaveSettingsStore();
            }
        }

        private List<int> getAllFunctionalityEnumsFromDictionary(
            Dictionary<SettingKey, bool> functionality)
        {
            var result = new List<int>();
            Dictionary<SettingKey, bool>.KeyCollection keys = functionality.Keys;
            // Works on either keyed table and returns the distinct item ids, which are plugin ids
            // when it is given the plugin table.
            var db = keys.Select(b => b.Item).Distinct();
            foreach (int i in db)
            {
                result.Add(i);
            }
            return result;
        }

        private void groupCheck()
        {
            List<string> groups;
            List<int> customerPluginItems;
            List<int> functionalityItems;
            bool newGroupFound;

            // These lists are taken before any change, so groups added in the first loop are not
            // considered for removal in the second.
            groups = this.getAllGroupNames();
            functionalityItems = this.getAllFunctionalityEnumsFromDictionary(this.functionalities);
            customerPluginItems = this.getAllFunctionalityEnumsFromDictionary(this.customerPlugins);
            newGroupFound = false;

            IEnumerable<IGroup> configGroups = configuration.Groups;
            // A configured group that is absent from the functionality table gets false entries
            // for every id in the constructor's lists, and a ZR32A flag unless one already exists.
            foreach (IGroup group in configGroups)
            {
                bool contains = groups.Contains(group.Name);
                if (!contains)
                {
                    newGroupFound = true;
                    foreach (int functionality in this.allFunctionalities)
                    {
                        this.functionalities.Add(new SettingKey(group.Name, functionality), false);
                    }
                    foreach (int plugin in this.allCustomerPlugins)
                    {
                        this.customerPlugins.Add(new SettingKey(group.Name, plugin), false);
                    }
                    if (!this.zr32aAllowed.ContainsKey(group.Name))
                        this.zr32aAllowed.Add(group.Name, false);
                }
            }
            foreach (string name in groups)
            {
                // A stored group that is no longer configured loses every entry whose item id
                // appeared in the table and its ZR32A flag.
                if (configGroups.Where(g => g.Name == name).Count() == 0)
                {
                    newGroupFound = true;
                    foreach (int functionality in functionalityItems)
                    {
                        this.functionalities.Remove(new SettingKey(name, functionality));
                    }
                    foreach (int plugin in customerPluginItems)
                    {
                        this.customerPlugins.Remove(new SettingKey(name, plugin));
                    }
                    this.zr32aAllowed.Remove(name);
                }
            }
            // The file is written only if a group was added or removed.
            if (newGroupFound)
            {
                this.SaveSettingsStore();
            }
        }

        private void plCheck(List<int> customerPluginIds)
        {
            bool active;
            List<string> groups;

            active = false;
            groups = this.getAllGroupNames();

            // Zuerst jedes CP- Gruppenpaar konfigurieren
            foreach (int c in customerPluginIds)
            {
                // True when no key in the plugin table has this id, for example a newly supplied
                // plugin id. It is then added as false for every known group. Ids missing from the
                // list are never removed here.
                if (customerPlugins.Keys.Where(d => d.Item == c).Select(d => d.Item).Count() == 0)
                {
                    active = true;
                    foreach (string name in groups)
                    {
                        this.customerPlugins.Add(new SettingKey(name, c), false);
                    }
                }
            }
            // The file is written once, after all missing plugin ids have been added.
            if (active)
            {
                this.SaveSettingsStore();
            }

        }
    }
}
