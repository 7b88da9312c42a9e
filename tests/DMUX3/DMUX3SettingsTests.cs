/*
 * Checks SettingsFileCodec, the reader and writer of the DMUX3 settings file. Rights and group
 * flags written by SaveSettings must come back from LoadSettings, and a renamed file must fail to
 * load with ConfigFileException. The CBCU SettingKey type is used through an alias, with
 * SettingKeyComparer for the dictionaries. Files are temporary and deleted in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ConfigFileErrors;
using DMUX3SettingsPersistence;
using SettingKeyComparers;
using Vallario.ServiceTool.Plugin.DMUX3;
using Xunit;
using SettingKey = Vallario.ServiceTool.Plugin.CBCU.Settings.SettingKey;

namespace Tests.DMUX3
{
    public class DMUX3SettingsTests
    {
        // What the settings store saves (group flags, customer and functionality rights) loads
        // back the same. (The store itself names a WPF MessageBox, which Mono cannot compile.)
        [Fact]
        public void SettingsFileRoundTripKeepsEveryRight()
        {
            // Keys from two groups with both true and false values, so a lost value or a swapped
            // group shows up in the comparison.
            var customerRights = new Dictionary<SettingKey, bool>(new SettingKeyComparer())
            {
                { new SettingKey("Service", 5), false }, { new SettingKey("Service", 9), true }, { new SettingKey("Workshop", 9), false }
            };
            var functionalityRights = new Dictionary<SettingKey, bool>(new SettingKeyComparer())
            {
                { new SettingKey("Service", (int)Functionality.SoftwareDownload), false }, { new SettingKey("Workshop", (int)Functionality.SoftwareDownload), true }
            };
            var groupFlags = new Dictionary<string, bool> { { "Service", true }, { "Workshop", false } };
            // The outputs start as null, so the assertions pass only if LoadSettings creates the
            // dictionaries.
            Dictionary<SettingKey, bool> customersRead = null, functionalitiesRead = null;
            Dictionary<string, bool> flagsRead = null;

            string path = Path.Combine(Path.GetTempPath(), "Dmux3Settings" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                SettingsFileCodec.SaveSettings(path, customerRights, functionalityRights, groupFlags);
                // LoadSettings reports success by returning true.
                Assert.True(SettingsFileCodec.LoadSettings(path, ref customersRead, ref functionalitiesRead, ref flagsRead));
            }
            finally
            {
                File.Delete(path);
            }

            // Group flags are plain string keys, so the dictionaries are compared entry by entry.
            Assert.Equal(groupFlags, flagsRead);
            // Rights are compared as sorted text. The result then depends neither on enumeration
            // order nor on the comparer of the loaded dictionaries.
            Assert.Equal(Flatten(customerRights), Flatten(customersRead));
            Assert.Equal(Flatten(functionalityRights), Flatten(functionalitiesRead));
        }

        private static string[] Flatten(Dictionary<SettingKey, bool> rights)
        {
            // For example, one entry becomes "Service/9=True".
            return rights.Select(r => r.Key.GroupName + "/" + r.Key.Item + "=" + r.Value).OrderBy(t => t).ToArray();
        }

        // Key and IV come from the file's base name: the same file under another name is unreadable.
        [Fact]
        public void RenamedSettingsFileCannotBeRead()
        {
            string path = Path.Combine(Path.GetTempPath(), "Dmux3A" + Guid.NewGuid().ToString("N") + ".xml");
            string renamed = Path.Combine(Path.GetTempPath(), "Dmux3B" + Guid.NewGuid().ToString("N") + ".xml");
            var rights = new Dictionary<SettingKey, bool>(new SettingKeyComparer()) { { new SettingKey("Service", 12), true } };
            var groupFlags = new Dictionary<string, bool> { { "Service", true } };
            try
            {
                // The same dictionary is written as customer rights and as functionality rights.
                SettingsFileCodec.SaveSettings(path, rights, rights, groupFlags);
                File.Move(path, renamed);
                // Loading must throw even though the file's content is unchanged.
                Assert.Throws<ConfigFileException>(() => SettingsFileCodec.LoadSettings(renamed, ref rights, ref rights, ref groupFlags));
            }
            finally
            {
                File.Delete(path);
                File.Delete(renamed);
            }
        }
    }
}
