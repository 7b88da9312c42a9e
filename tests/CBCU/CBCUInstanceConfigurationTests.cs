/*
 * Checks that CBCUInstanceConfiguration.Load turns a host plug-in entry into property values. It
 * also checks that Save followed by a second Load gives the same value for every public property,
 * so the reader and writer stay in step. The test runs on an in-memory string and touches no file.
 */
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using Vallario.ServiceTool.Plugin.CBCU;
using Xunit;

namespace Tests.CBCU
{
    public class CBCUInstanceConfigurationTests
    {
        /// <summary>
        /// The entry mixes three path forms. Absolute paths are kept as written, bare names are
        /// joined to the plug-in assembly's folder, and one element is empty. One entry therefore
        /// covers each path rule the assertions check.
        /// </summary>
        private const string PluginEntry =
            "<Plugin Name=\"CBCU Workshop\">" +
            "<Settings_File>/var/cbcu/settings.xml</Settings_File>" +
            "<SPN_Translation_File>spn.xml</SPN_Translation_File>" +
            "<FMI_Translation_File>fmi.xml</FMI_Translation_File>" +
            "<FreezeFrame_Translation_File>ff.xml</FreezeFrame_Translation_File>" +
            "<History_Folder>History</History_Folder>" +
            "<Software_Packages_Folder>/var/cbcu/packages</Software_Packages_Folder>" +
            "<History_Reports_Folder></History_Reports_Folder>" +
            "</Plugin>";

        // The host's entry is read back, relative paths against the plug-in's DLL, and what Save
        // writes reads back the same.
        [Fact]
        public void InstanceConfigurationIsReadBackAsSaved()
        {
            CBCUInstanceConfiguration read = CBCUInstanceConfiguration.Load(XmlReader.Create(new StringReader(PluginEntry)));

            // Expected relative paths are built from the plug-in assembly's location. For example,
            // "History" becomes that folder joined with "History".
            string dllFolder = Path.GetDirectoryName(typeof(CBCUInstanceConfiguration).Assembly.Location);
            Assert.Equal("CBCU Workshop", read.Name);
            Assert.Equal("/var/cbcu/settings.xml", read.SettingsFile);
            Assert.Equal(Path.Combine(dllFolder, "History"), read.HistoryFolder);
            Assert.Equal(Path.Combine(dllFolder, "spn.xml"), read.SpnTranslationFile);
            Assert.Equal(string.Empty, read.HistoryReportsFolder);

            StringBuilder saved = new StringBuilder();
            // OmitXmlDeclaration keeps the output a bare fragment like the host's entry. The
            // writer is disposed before ToString so everything it buffered is in the builder.
            using (XmlWriter writer = XmlWriter.Create(saved, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                read.Save(writer);
            }
            CBCUInstanceConfiguration again = CBCUInstanceConfiguration.Load(XmlReader.Create(new StringReader(saved.ToString())));
            // The comparison runs over every public property found by reflection. A property added
            // later that Save leaves out makes this fail without any change to the test.
            foreach (PropertyInfo property in typeof(CBCUInstanceConfiguration).GetProperties())
            {
                Assert.Equal(property.GetValue(read), property.GetValue(again));
            }
        }
    }
}
