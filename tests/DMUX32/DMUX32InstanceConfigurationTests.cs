/*
 * Checks that a plug-in entry from the host's XML configuration loads into
 * DMUX32InstanceConfiguration and survives a save-and-load round trip. The entry is loaded from a
 * string and its path properties are compared. Save then writes the instance into a StringBuilder,
 * and Load reads that output again. Each public property of both instances must match.
 */
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using Vallario.ServiceTool.Plugin.DMUX32;
using Xunit;

namespace Tests.DMUX32
{
    public class DMUX32InstanceConfigurationTests
    {
        /// <summary>
        /// The entry mixes absolute paths, relative paths and an empty reports folder, so all three
        /// kinds are exercised: relative ones must resolve and the empty one must stay empty.
        /// </summary>
        private const string PluginEntry =
            "<Plugin Name=\"DMUX32 Workshop\">" +
            "<Settings_File>/var/dmux32/settings.xml</Settings_File>" +
            "<SPN_Translation_File>spn.xml</SPN_Translation_File>" +
            "<FMI_Translation_File>fmi.xml</FMI_Translation_File>" +
            "<FreezeFrame_Translation_File>ff.xml</FreezeFrame_Translation_File>" +
            "<History_Folder>History</History_Folder>" +
            "<Software_Packages_Folder>/var/dmux32/packages</Software_Packages_Folder>" +
            "<History_Reports_Folder></History_Reports_Folder>" +
            "</Plugin>";

        // The host's entry is read back, relative paths against the plug-in's DLL, and what Save
        // writes reads back the same.
        [Fact]
        public void InstanceConfigurationIsReadBackAsSaved()
        {
            DMUX32InstanceConfiguration read = DMUX32InstanceConfiguration.Load(XmlReader.Create(new StringReader(PluginEntry)));

            // The expected values are built from the folder of the assembly that defines the
            // configuration type; "History" becomes that folder joined with History.
            string dllFolder = Path.GetDirectoryName(typeof(DMUX32InstanceConfiguration).Assembly.Location);
            Assert.Equal("DMUX32 Workshop", read.Name);
            Assert.Equal("/var/dmux32/settings.xml", read.SettingsFile);
            Assert.Equal(Path.Combine(dllFolder, "History"), read.HistoryFolder);
            Assert.Equal(Path.Combine(dllFolder, "ff.xml"), read.FreezeFrameTranslationFile);
            Assert.Equal(string.Empty, read.HistoryReportsFolder);

            StringBuilder saved = new StringBuilder();
            // OmitXmlDeclaration keeps the output a bare Plugin element, the same shape as the
            // entry Load was first given.
            using (XmlWriter writer = XmlWriter.Create(saved, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                read.Save(writer);
            }
            DMUX32InstanceConfiguration again = DMUX32InstanceConfiguration.Load(XmlReader.Create(new StringReader(saved.ToString())));
            // Reflection compares each public property, so the round trip also covers properties
            // the assertions above don't name.
            foreach (PropertyInfo property in typeof(DMUX32InstanceConfiguration).GetProperties())
            {
                Assert.Equal(property.GetValue(read), property.GetValue(again));
            }
        }
    }
}
