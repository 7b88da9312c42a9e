/*
 * Exercises the CBCU settings path from file to user rights. EncryptedSettingsFile writes customer
 * rights, functionality rights, per-group plug-in flags and a customer code. SettingsStore loads
 * that file against a host configuration and answers per-user questions, and SettingsViewModel
 * edits the store through a tree of nodes. Rights are keyed by SettingKey, which pairs a group
 * name with an item number, and dictionaries use SettingKeyComparer. Each test works on a uniquely
 * named temporary file that finally deletes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SettingKeyComparers;
using SettingsPersistence;
using Vallario.ServiceTool.Interface;
using Vallario.ServiceTool.Plugin;
using Vallario.ServiceTool.Plugin.CBCU;
using Vallario.ServiceTool.Plugin.CBCU.Settings;
using Xunit;

namespace Tests.CBCU
{
    public class CBCUSettingsTests
    {
        // A file holding every group of the configuration with every functionality and customer id,
        // so that SettingsStore loads it without repairing (a repair saves, and saving shows a
        // WPF MessageBox on failure, which Mono cannot compile).
        [Fact]
        public void SettingsFileRoundTripAnswersTheRightsOfEachUser()
        {
            HostGroup service = new HostGroup("Service"), workshop = new HostGroup("Workshop");
            HostConfiguration configuration = new HostConfiguration();
            configuration.Groups.Add(service);
            configuration.Groups.Add(workshop);
            // The store is given the same customer and functionality lists used to fill the file.
            // This way every key it looks for is present in the file.
            List<int> customers = new List<int> { 62, 63 };
            // Every value of the Functionality enum becomes an item, so the file holds a key for
            // each functionality of each group.
            List<int> functionalities = Enum.GetValues(typeof(Functionality)).Cast<int>().ToList();

            var customerRights = new Dictionary<SettingKey, bool>(new SettingKeyComparer());
            var functionalityRights = new Dictionary<SettingKey, bool>(new SettingKeyComparer());
            foreach (IGroup group in configuration.Groups)
            {
                // Only Service/63 is true among customer rights, and only Workshop/OdometerWrite
                // among functionality rights. Every other key is false, so each assertion below
                // depends on a single key.
                customers.ForEach(c => customerRights.Add(new SettingKey(group.Name, c), group == service && c == 63));
                functionalities.ForEach(f => functionalityRights.Add(new SettingKey(group.Name, f), group == workshop && f == (int)Functionality.OdometerWrite));
            }
            var groupFlags = new Dictionary<string, bool> { { "Service", true }, { "Workshop", false } };

            string path = Path.Combine(Path.GetTempPath(), "CbcuSettings" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                // 42 is written as the customer code and is expected back through AltCustomerCode.
                EncryptedSettingsFile.SaveSettings(path, customerRights, functionalityRights, groupFlags, 42);
                SettingsStore store = new SettingsStore(configuration, path, customers, functionalities);

                // "both" belongs to Service and Workshop; serviceOnly belongs to Service alone.
                HostUser both = new HostUser("both", "B", "Oth", service, workshop);
                HostUser serviceOnly = new HostUser("svc", "S", "Vc", service);
                Assert.False(store.SettingsChanged);
                Assert.Equal(42, store.AltCustomerCode);
                Assert.True(store.isGroupAllowedToUsePlugin(service));
                Assert.False(store.isGroupAllowedToUsePlugin(workshop));
                // "both" gets OdometerWrite through Workshop alone, even though Workshop's plug-in
                // flag is false. serviceOnly, whose only group lacks that right, does not get it.
                Assert.True(store.isFunctionalityEnabledForUser(Functionality.OdometerWrite, both));
                Assert.False(store.isFunctionalityEnabledForUser(Functionality.OdometerWrite, serviceOnly));
                Assert.False(store.isFunctionalityEnabledForUser(Functionality.VINWrite, both));
                // Customer rights follow the same group lookup. Service grants 63 and no group
                // grants 62.
                Assert.True(store.isCustomerPluginAllowedForUser(63, serviceOnly));
                Assert.False(store.isCustomerPluginAllowedForUser(62, both));
            }
            finally
            {
                File.Delete(path);
            }
        }

        // The settings tree (SettingsUI): ticking a functionality of a group writes that right and
        // ticks the group's plug-in switch; unticking the switch takes the group's rights back. The
        // dongle stand-in licenses nothing, so the functionality is shown disabled.
        [Fact]
        public void SettingsTreeWritesTheRightsOfItsGroup()
        {
            HostGroup service = new HostGroup("Service");
            HostConfiguration configuration = new HostConfiguration();
            configuration.Groups.Add(service);
            List<int> functionalities = Enum.GetValues(typeof(Functionality)).Cast<int>().ToList();
            var functionalityRights = new Dictionary<SettingKey, bool>(new SettingKeyComparer());
            // Every functionality starts false and the Service flag starts false. Any true value
            // read later must therefore come from the tree edits.
            functionalities.ForEach(f => functionalityRights.Add(new SettingKey("Service", f), false));
            string path = Path.Combine(Path.GetTempPath(), "CbcuSettings" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                // Customer rights and the customer list are empty here, and -1 is written as the
                // customer code.
                EncryptedSettingsFile.SaveSettings(path, new Dictionary<SettingKey, bool>(new SettingKeyComparer()), functionalityRights, new Dictionary<string, bool> { { "Service", false } }, -1);
                SettingsStore store = new SettingsStore(configuration, path, new List<int>(), functionalities);
                HostUser user = new HostUser("svc", "S", "Vc", service);
                Localizer.Initialize(new HostLocalizer());
                // With one group configured, the list has a single root with a single child, the
                // plug-in node. Its children are the functionality nodes, looked up by Name.
                SettingsViewModel plugin = SettingsViewModel.CreateSettingsList("CBCU", configuration, store, new CBCUCustomerSettings()).Single().Children.Single();
                SettingsViewModel vinWrite = plugin.Children.Single(node => node.Name == "VINWrite");

                // Ticking a child reaches upward and into the store at once. The plug-in node
                // becomes checked, and the group flag and the right are both stored without any
                // save step.
                vinWrite.IsChecked = true;
                Assert.True(plugin.IsChecked);
                Assert.True(store.isGroupAllowedToUsePlugin(service));
                Assert.True(store.isFunctionalityEnabledForUser(Functionality.VINWrite, user));
                Assert.False(vinWrite.Enabled);

                // Unticking the plug-in node clears the group's functionality rights as well as
                // its flag.
                plugin.IsChecked = false;
                Assert.False(store.isFunctionalityEnabledForUser(Functionality.VINWrite, user));
                Assert.False(store.isGroupAllowedToUsePlugin(service));
            }
            finally
            {
                File.Delete(path);
            }
        }

        // The key and IV come from the file's base name, so the same file under another name
        // cannot be read.
        [Fact]
        public void RenamedSettingsFileCannotBeRead()
        {
            // Two distinct base names are used. The file is moved rather than copied, so only its
            // name changes between save and load.
            string path = Path.Combine(Path.GetTempPath(), "CbcuA" + Guid.NewGuid().ToString("N") + ".xml");
            string renamed = Path.Combine(Path.GetTempPath(), "CbcuB" + Guid.NewGuid().ToString("N") + ".xml");
            var customerRights = new Dictionary<SettingKey, bool>(new SettingKeyComparer());
            var functionalityRights = new Dictionary<SettingKey, bool>(new SettingKeyComparer()) { { new SettingKey("Service", 0), true } };
            var groupFlags = new Dictionary<string, bool> { { "Service", true } };
            int code = -1;
            try
            {
                EncryptedSettingsFile.SaveSettings(path, customerRights, functionalityRights, groupFlags, 7);
                File.Move(path, renamed);
                // Loading under the new name throws FileLocalizedException rather than returning
                // rights.
                Assert.Throws<Reporting.LocalizedErrors.FileLocalizedException>(() => EncryptedSettingsFile.LoadSettings(renamed, ref customerRights, ref functionalityRights, ref groupFlags, ref code));
            }
            finally
            {
                // File.Delete does nothing for a missing file, so both deletions run whether or
                // not the move happened.
                File.Delete(path);
                File.Delete(renamed);
            }
        }
    }
}
