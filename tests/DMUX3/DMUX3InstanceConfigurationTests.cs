/*
 * Checks DMUX3InstanceConfiguration the same way as CBCU's. Load parses a plug-in entry, and Save
 * followed by Load gives equal values for every public property.
 */
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using Vallario.ServiceTool.Plugin.DMUX3;
using Xunit;

namespace Tests.DMUX3
{
    public class DMUX3InstanceConfigurationTests
    {
        /// <summary>
        /// The entry has no SPN translation element, and its History_Reports_Folder element is
        /// empty. Both must read back as empty strings.
        /// </summary>
        private const string PluginEntry =
            "<Plugin Name=\"DMUX3 Workshop\">" +
            "<Settings_File>/var/dmux3/settings.xml</Settings_File>" +
            "<History_Folder>History</History_Folder>" +
            "<Software_Packages_Folder>/var/dmux3/packages</Software_Packages_Folder>" +
            "<History_Reports_Folder></History_Reports_Folder>" +
            "</Plugin>";

        // The host's entry is read back (relative paths against the plug-in's DLL, an absent
        // element as empty), and what Save writes reads back the same.
        [Fact]
        public void InstanceConfigurationIsReadBackAsSaved()
        {
            DMUX3InstanceConfiguration read = DMUX3InstanceConfiguration.Load(XmlReader.Create(new StringReader(PluginEntry)));

            string dllFolder = Path.GetDirectoryName(typeof(DMUX3InstanceConfiguration).Assembly.Location);
            Assert.Equal("DMUX3 Workshop", read.Name);
            Assert.Equal("/var/dmux3/settings.xml", read.SettingsFile);
            // History_Folder is the only relative path here, so it is joined to the assembly
            // folder. The absolute paths are kept as written.
            Assert.Equal(Path.Combine(dllFolder, "History"), read.HistoryFolder);
            Assert.Equal("/var/dmux3/packages", read.SoftwarePackagesFolder);
            Assert.Equal(string.Empty, read.HistoryReportsFolder);
            Assert.Equal(string.Empty, read.SpnTranslationFile);

            StringBuilder saved = new StringBuilder();
            // Disposing the writer before ToString puts all the written XML into the builder.
            using (XmlWriter writer = XmlWriter.Create(saved, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                read.Save(writer);
            }
            DMUX3InstanceConfiguration again = DMUX3InstanceConfiguration.Load(XmlReader.Create(new StringReader(saved.ToString())));
            // Every public property is compared, including those that Load leaves empty.
            foreach (PropertyInfo property in typeof(DMUX3InstanceConfiguration).GetProperties())
            {
                Assert.Equal(property.GetValue(read), property.GetValue(again));
            }
        }
    }
}
