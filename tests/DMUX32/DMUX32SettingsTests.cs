/*
 * Exercises the DMUX32 plug-in's encrypted settings file. SaveRights writes per-group rights
 * through EncryptedSettingsFile, and SettingsStore then loads them against a host configuration to
 * answer per group and per user. A second test moves the saved file to another base name and
 * expects loading it to fail with a file error. Each test instance gets its own temp path, which
 * Dispose deletes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DMUX32SettingsPersistence;
using SettingKeyComparers;
using Vallario.ServiceTool.Interface;
using Vallario.ServiceTool.Plugin.CBCU.Settings;
using Xunit;
using Functionality = Vallario.ServiceTool.Plugin.DMUX3.Functionality;
using SettingsStore = Vallario.ServiceTool.Plugin.DMUX32.Settings.SettingsStore;

namespace Tests.DMUX32
{
    public class DMUX32SettingsTests : IDisposable
    {
        private readonly string path = Path.Combine(Path.GetTempPath(), "Dmux32Settings" + Guid.NewGuid().ToString("N") + ".xml");
        private readonly HostGroup service = new HostGroup("Service"), workshop = new HostGroup("Workshop");

        public void Dispose()
        {
            // File.Delete does not throw when the file is absent, which is the case after the
            // rename test has moved it away.
            File.Delete(path);
        }

        /// <summary>
        /// Writes the SoftwareDownload right for the Service and Workshop groups, with an empty
        /// first dictionary. Both SettingKey dictionaries use SettingKeyComparer as their key
        /// comparer.
        /// </summary>
        private void SaveRights(bool serviceDownloads, bool workshopDownloads)
        {
            var functionalities = new Dictionary<SettingKey, bool>(new SettingKeyComparer())
            {
                { new SettingKey("Service", (int)Functionality.SoftwareDownload), serviceDownloads },
                { new SettingKey("Workshop", (int)Functionality.SoftwareDownload), workshopDownloads },
            };
            // The plug-in flags are separate from the functionality rights: Service may use the
            // plug-in and Workshop may not, whatever their download rights.
            var groups = new Dictionary<string, bool> { { "Service", true }, { "Workshop", false } };
            EncryptedSettingsFile.SaveSettings(path, new Dictionary<SettingKey, bool>(new SettingKeyComparer()), functionalities, groups);
        }

        // A file holding every group of the configuration with every functionality loads without a
        // repair (a repair saves, and SaveSettingsStore names a WPF MessageBox, which Mono cannot
        // compile). A right is the OR over the user's groups; a group the file lacks has no key.
        [Fact]
        public void SettingsFileRoundTripAnswersTheRightsOfEachUser()
        {
            HostConfiguration configuration = new HostConfiguration();
            configuration.Groups.Add(service);
            configuration.Groups.Add(workshop);
            SaveRights(false, true);

            // The last list names SoftwareDownload as the functionality the store expects.
            SettingsStore store = new SettingsStore(configuration, path, new List<int>(), new List<int> { (int)Functionality.SoftwareDownload });

            Assert.False(store.SettingsChanged);
            Assert.True(store.isGroupAllowedToUsePlugin(service));
            Assert.False(store.isGroupAllowedToUsePlugin(workshop));
            // The rights are Service false OR Workshop true, so a user in both groups gets true.
            Assert.True(store.isFunctionalityEnabledForUser(Functionality.SoftwareDownload, new HostUser("both", "B", "Oth", service, workshop)));
            // Service's download right was saved as false, so a user in Service alone is refused
            // even though the group may use the plug-in.
            Assert.False(store.isFunctionalityEnabledForUser(Functionality.SoftwareDownload, new HostUser("svc", "S", "Vc", service)));
            // A user with no groups has nothing to OR and gets false.
            Assert.False(store.isFunctionalityEnabledForUser(Functionality.SoftwareDownload, new HostUser("none", "N", "One")));
            // Guests is not in the file, so its lookup throws rather than counting as false.
            Assert.Throws<KeyNotFoundException>(() => store.isFunctionalityEnabledForUser(Functionality.SoftwareDownload, new HostUser("guest", "G", "Uest", new HostGroup("Guests"))));
        }

        // The key and IV come from the file's base name, so the same file under another name
        // cannot be read.
        [Fact]
        public void RenamedSettingsFileCannotBeRead()
        {
            // The new path keeps the temp directory and the .xml extension, so only the base name
            // differs from the one the file was written under.
            string renamed = Path.Combine(Path.GetTempPath(), "Dmux32Other" + Guid.NewGuid().ToString("N") + ".xml");
            SaveRights(true, true);
            File.Move(path, renamed);
            var customers = new Dictionary<SettingKey, bool>();
            var functionalities = new Dictionary<SettingKey, bool>();
            var groups = new Dictionary<string, bool>();
            try
            {
                // LoadSettings takes its three dictionaries by ref. Only the exception type is
                // checked here.
                Assert.Throws<SettingsFileErrors.FileException>(() => EncryptedSettingsFile.LoadSettings(renamed, ref customers, ref functionalities, ref groups));
            }
            finally
            {
                File.Delete(renamed);
            }
        }
    }
}
