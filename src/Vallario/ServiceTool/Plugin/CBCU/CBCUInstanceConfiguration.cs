/*
 * Holds one plug-in instance's name and seven file and folder paths, reads and writes them as a
 * Plugin XML element, and resolves relative paths when they are read through the properties. Load
 * fills the raw backing fields from XML, and Save writes those same raw fields back, so a relative
 * path stays relative across a round trip. Every path property's getter passes its stored value
 * through ReadPath, which anchors relative paths on the executing assembly's file location. Only
 * the two publicly settable folders raise ConfigurationChanged, and only when the new value
 * differs.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace Vallario.ServiceTool.Plugin.CBCU
{
    public class CBCUInstanceConfiguration
    {
        /// <summary>
        /// Backing fields hold paths exactly as they were read from XML or assigned; resolved forms
        /// are never stored.
        /// </summary>
        private string SettingsFileValue;
        private string SpnTranslationFileValue;
        private string FmiTranslationFileValue;
        private string FreezeFrameTranslationFileValue;
        private string HistoryFolderValue;
        private string SoftwarePackagesFolderValue;
        private string HistoryReportsFolderValue;

        public event EventHandler ConfigurationChanged;
        public string Name { get; private set; }

        public string SettingsFile { get { return ReadPath(SettingsFileValue); } private set { SettingsFileValue = value; } }
        public string SpnTranslationFile { get { return ReadPath(SpnTranslationFileValue); } private set { SpnTranslationFileValue = value; } }
        public string FmiTranslationFile { get { return ReadPath(FmiTranslationFileValue); } private set { FmiTranslationFileValue = value; } }
        public string FreezeFrameTranslationFile { get { return ReadPath(FreezeFrameTranslationFileValue); } private set { FreezeFrameTranslationFileValue = value; } }
        public string HistoryFolder { get { return ReadPath(HistoryFolderValue); } private set { HistoryFolderValue = value; } }

        public string SoftwarePackagesFolder
        {
            get { return ReadPath(SoftwarePackagesFolderValue); }
            set
            {
                // The comparison uses the resolved getter value, not the raw field, so passing the
                // absolute equivalent of a stored relative path stores nothing and raises no
                // event.
                if (SoftwarePackagesFolder != value)
                {
                    SoftwarePackagesFolderValue = value;
                    OnConfigurationChanged(EventArgs.Empty);
                }
            }
        }

        public string HistoryReportsFolder
        {
            get { return ReadPath(HistoryReportsFolderValue); }
            set
            {
                if (HistoryReportsFolder != value)
                {
                    HistoryReportsFolderValue = value;
                    OnConfigurationChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Resolves a relative path as a URI relative to the assembly's file URI, which replaces
        /// the last segment, the DLL name: with the assembly at C:\Tools\CBCU.dll, "Data/spn.xml"
        /// becomes C:\Tools\Data\spn.xml and "../spn.xml" becomes C:\spn.xml. Rooted or empty paths
        /// are returned as they are.
        /// </summary>
        private string ReadPath(string path)
        {
            if (!Path.IsPathRooted(path) && path != string.Empty)
                path = new Uri(new Uri(System.Reflection.Assembly.GetExecutingAssembly().Location), path).LocalPath;

            return path;
        }

        /// <summary>
        /// Called only from the two public setters, after the new value is stored, so handlers read
        /// the updated path.
        /// </summary>
        protected virtual void OnConfigurationChanged(EventArgs e)
        {
            if (ConfigurationChanged != null)
                ConfigurationChanged(this, e);
        }

        /// <summary>
        /// The caller positions the writer; this writes one Plugin element with the Name attribute
        /// and one child per path in a fixed order, using the stored raw values rather than the
        /// resolved ones.
        /// </summary>
        public void Save(XmlWriter writer)
        {
            writer.WriteStartElement(CBCUConfiguration.XmlTag.Plugin.ToString());
            {
                writer.WriteAttributeString(CBCUConfiguration.XmlAttribute.Name.ToString(), Name);

                writer.WriteElementString(CBCUConfiguration.XmlTag.Settings_File.ToString(), SettingsFileValue);
                writer.WriteElementString(CBCUConfiguration.XmlTag.SPN_Translation_File.ToString(), SpnTranslationFileValue);
                writer.WriteElementString(CBCUConfiguration.XmlTag.FMI_Translation_File.ToString(), FmiTranslationFileValue);
                writer.WriteElementString(CBCUConfiguration.XmlTag.FreezeFrame_Translation_File.ToString(), FreezeFrameTranslationFileValue);
                writer.WriteElementString(CBCUConfiguration.XmlTag.History_Folder.ToString(), HistoryFolderValue);
                writer.WriteElementString(CBCUConfiguration.XmlTag.Software_Packages_Folder.ToString(), SoftwarePackagesFolderValue);
                writer.WriteElementString(CBCUConfiguration.XmlTag.History_Reports_Folder.ToString(), HistoryReportsFolderValue);
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads the Plugin element that Save writes, at the reader's position. Relative paths
        /// stay as written; the properties resolve them against the plug-in's DLL.
        /// </summary>
        public static CBCUInstanceConfiguration Load(XmlReader reader)
        {
            // XElement.Load consumes the whole element at the reader's position and advances the
            // reader past it.
            XElement plugin = XElement.Load(reader);
            CBCUInstanceConfiguration configuration = new CBCUInstanceConfiguration();
            // A missing Name attribute casts to null.
            configuration.Name = (string)plugin.Attribute(CBCUConfiguration.XmlAttribute.Name.ToString());
            configuration.SettingsFileValue = ReadElement(plugin, CBCUConfiguration.XmlTag.Settings_File);
            configuration.SpnTranslationFileValue = ReadElement(plugin, CBCUConfiguration.XmlTag.SPN_Translation_File);
            configuration.FmiTranslationFileValue = ReadElement(plugin, CBCUConfiguration.XmlTag.FMI_Translation_File);
            configuration.FreezeFrameTranslationFileValue = ReadElement(plugin, CBCUConfiguration.XmlTag.FreezeFrame_Translation_File);
            configuration.HistoryFolderValue = ReadElement(plugin, CBCUConfiguration.XmlTag.History_Folder);
            configuration.SoftwarePackagesFolderValue = ReadElement(plugin, CBCUConfiguration.XmlTag.Software_Packages_Folder);
            configuration.HistoryReportsFolderValue = ReadElement(plugin, CBCUConfiguration.XmlTag.History_Reports_Folder);
            return configuration;
        }

        /// <summary>
        /// Returns the child's text, or null when the child is missing, because an explicit string
        /// cast of a null XElement yields null; lookup is by name, so child order in the XML does
        /// not matter.
        /// </summary>
        private static string ReadElement(XElement plugin, CBCUConfiguration.XmlTag tag)
        {
            return (string)plugin.Element(tag.ToString());
        }
    }
}
