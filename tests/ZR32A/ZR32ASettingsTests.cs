/*
 * Writes a ZR32A settings file through SettingsFile.SaveSettings for two host groups, then builds
 * a SettingsStore over it. It checks plugin access per group, and functionality and customer
 * rights per user. The rights are chosen so each answer depends on the group: only Service gets
 * customer 31, and only Workshop gets software download.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Persistence;
using SettingKeyComparers;
using Vallario.ServiceTool.Interface;
using Vallario.ServiceTool.Plugin.CBCU.Settings;
using Vallario.ServiceTool.Plugin.ZR32A;
using Xunit;
using SettingsStore = Vallario.ServiceTool.Plugin.ZR32A.Settings.SettingsStore;

namespace Tests.ZR32A
{
    public class ZR32ASettingsTests
    {
        // The rights written to the encrypted settings file load back into the store, which
        // answers them per user ORed over the user's groups. The file holds every group,
        // functionality and customer id, so the store loads it without repairing (a repair saves,
        // and saving shows a WPF MessageBox on failure, which Mono cannot compile).
        [Fact]
        public void SettingsFileRoundTripAnswersTheRightsOfEachUser()
        {
            HostGroup service = new HostGroup("Service"), workshop = new HostGroup("Workshop");
            HostConfiguration configuration = new HostConfiguration();
            configuration.Groups.Add(service);
            configuration.Groups.Add(workshop);
            List<int> customers = new List<int> { 26, 31 };
            // Every Functionality value is listed, matching the list given to the store below, so
            // the file holds an entry for each.
            List<int> functionalities = Enum.GetValues(typeof(Functionality)).Cast<int>().ToList();

            // Keys pair a group name with a customer or functionality id, and the comparer
            // supplies key equality for the dictionary.
            var customerRights = new Dictionary<SettingKey, bool>(new SettingKeyComparer());
            var functionalityRights = new Dictionary<SettingKey, bool>(new SettingKeyComparer());
            foreach (IGroup group in configuration.Groups)
            {
                customers.ForEach(c => customerRights.Add(new SettingKey(group.Name, c), group == service && c == 31));
                functionalities.ForEach(f => functionalityRights.Add(new SettingKey(group.Name, f), group == workshop && f == (int)Functionality.SoftwareDownload));
            }
            // Only Service may use the plugin at all.
            var groupFlags = new Dictionary<string, bool> { { "Service", true }, { "Workshop", false } };

            string path = Path.Combine(Path.GetTempPath(), "Zr32aSettings" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                SettingsFile.SaveSettings(path, customerRights, functionalityRights, groupFlags);
                // The customer and functionality lists passed here are the same ones written to
                // the file, so nothing is missing from it.
                SettingsStore store = new SettingsStore(configuration, path, customers, functionalities);

                HostUser both = new HostUser("both", "B", "Oth", service, workshop);
                HostUser serviceOnly = new HostUser("svc", "S", "Vc", service);
                Assert.False(store.SettingsChanged);
                Assert.True(store.isGroupAllowedToUsePlugin(service));
                Assert.False(store.isGroupAllowedToUsePlugin(workshop));
                // Workshop grants software download, so a user in both groups gets it despite
                // Service's false.
                Assert.True(store.isFunctionalityEnabledForUser(Functionality.SoftwareDownload, both));
                Assert.False(store.isFunctionalityEnabledForUser(Functionality.SoftwareDownload, serviceOnly));
                // No group grants VINWrite, so even the two-group user lacks it.
                Assert.False(store.isFunctionalityEnabledForUser(Functionality.VINWrite, both));
                Assert.True(store.isCustomerPluginAllowedForUser(31, serviceOnly));
                // Customer 26 is false in both groups, so the OR stays false.
                Assert.False(store.isCustomerPluginAllowedForUser(26, both));
                // Maps each customer id to the right stored for Service.
                Assert.Equal(new Dictionary<int, bool> { { 26, false }, { 31, true } }, store.getCustomerPluginSettings(service));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
