/*
 * Checks that ZR32AInstanceConfiguration.Load reads a plugin entry from an XmlReader and that Save
 * writes XML which Load turns back into equal property values.
 */
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using Vallario.ServiceTool.Plugin.ZR32A;
using Xunit;

namespace Tests.ZR32A
{
    public class ZR32AInstanceConfigurationTests
    {
        // The host's entry is read back (relative paths against the DLL, a missing element as
        // empty rather than the DLL itself), and what Save writes reads back the same.
        [Fact]
        public void InstanceConfigurationIsReadBackAsSaved()
        {
            // The settings path is absolute and kept as is, the history and environment-data paths
            // are relative, and no software-packages element is given.
            const string entry = "<Plugin Name=\"ZR32A Workshop\"><Settings_File>/var/zr32a/settings.xml</Settings_File>" +
                "<History_Folder>History</History_Folder><EnvData_File>envdata.xml</EnvData_File></Plugin>";
            ZR32AInstanceConfiguration read = ZR32AInstanceConfiguration.Load(XmlReader.Create(new StringReader(entry)));

            // Relative paths are expected to resolve against the folder of the assembly that
            // defines the configuration class.
            string dllFolder = Path.GetDirectoryName(typeof(ZR32AInstanceConfiguration).Assembly.Location);
            Assert.Equal("ZR32A Workshop", read.Name);
            Assert.Equal("/var/zr32a/settings.xml", read.SettingsFile);
            Assert.Equal(Path.Combine(dllFolder, "History"), read.HistoryFolder);
            Assert.Equal(Path.Combine(dllFolder, "envdata.xml"), read.EnvDataFilePath);
            Assert.Equal(string.Empty, read.SoftwarePackagesFolder);

            StringBuilder saved = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(saved, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                read.Save(writer);
            }
            ZR32AInstanceConfiguration again = ZR32AInstanceConfiguration.Load(XmlReader.Create(new StringReader(saved.ToString())));
            // Reflection compares every public property, so any property the class exposes is
            // checked without naming it here.
            foreach (PropertyInfo property in typeof(ZR32AInstanceConfiguration).GetProperties())
            {
                Assert.Equal(property.GetValue(read), property.GetValue(again));
            }
        }
    }
}
