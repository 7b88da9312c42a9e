/*
 * Holds one DMUX3 plugin instance's name and seven file or folder paths, and round-trips them
 * through XML. Paths are stored exactly as read or assigned, and every path getter resolves a
 * relative value against the executing assembly's location at read time. Load builds an instance
 * from a Plugin element. Save writes the raw fields back in the same element layout, so relative
 * paths stay relative across a save. Only the two public folder setters change state after
 * loading, and each raises ConfigurationChanged when it detects a different value.
 */
using System;
using System.Reflection;
using System.IO;
using System.Xml;
using System.Xml.Linq;

using Vallario.ServiceTool.Interface;
using Vallario.ServiceTool.SamtecObject;

namespace Vallario.ServiceTool.Plugin.DMUX3
{
    /// <summary>
    /// Instances normally come from Load; after the parameterless constructor every field is null,
    /// so each path getter returns null.
    /// </summary>
    public class DMUX3InstanceConfiguration
    {
        #region Fields

        /// <summary>
        /// Read from the Name attribute, and null when that attribute is absent, because casting a
        /// missing XAttribute yields null.
        /// </summary>
        private string m_name;

        private string m_settingsFile;

        /// <summary>
        /// Hold the values as read from XML, possibly relative; the properties return the resolved
        /// absolute form.
        /// </summary>
        private string m_spnTranslationFile;
        private string m_fmiTranslationFile;
        private string m_freezeFrameTranslationFile;

        private string m_historyFolder;
        private string m_softwarePackagesFolder;

        private string m_historyReportsFolder;

        #endregion

        public DMUX3InstanceConfiguration() { }

        /// <summary>
        /// Raised only from the SoftwarePackagesFolder and HistoryReportsFolder setters, after the
        /// field has been updated.
        /// </summary>
        public event EventHandler ConfigurationChanged;

        #region Properties

        public string Name
        {
            get
            {
                return m_name;
            }
            private set
            {
                m_name = value;
            }
        }

        public string SettingsFile
        {
            get
            {
                return ResolvePath(m_settingsFile);
            }
            private set
            {
                m_settingsFile = value;
            }
        }

        public string SpnTranslationFile
        {
            get
            {
                return ResolvePath(m_spnTranslationFile);
            }
            private set
            {
                m_spnTranslationFile = value;
            }
        }
        public string FmiTranslationFile
        {
            get
            {
                return ResolvePath(m_fmiTranslationFile);
            }
            private set
            {
                m_fmiTranslationFile = value;
            }
        }
        public string FreezeFrameTranslationFile
        {
            get
            {
                return ResolvePath(m_freezeFrameTranslationFile);
            }
            private set
            {
                m_freezeFrameTranslationFile = value;
            }
        }

        public string HistoryFolder
        {
            get
            {
                return ResolvePath(m_historyFolder);
            }
            private set
            {
                m_historyFolder = value;
            }
        }

        public string SoftwarePackagesFolder
        {
            get { return ResolvePath(m_softwarePackagesFolder); }
            set
            {
                // The comparison uses the resolved getter value, so assigning the absolute form of
                // a stored relative path changes nothing and raises no event.
                if (SoftwarePackagesFolder != value)
                {
                    m_softwarePackagesFolder = value;
                    OnConfigurationChanged(EventArgs.Empty);
                }
            }
        }

        public string HistoryReportsFolder
        {
            get { return ResolvePath(m_historyReportsFolder); }
            set
            {
                // Same resolved-value comparison as SoftwarePackagesFolder.
                if (HistoryReportsFolder != value)
                {
                    m_historyReportsFolder = value;
                    OnConfigurationChanged(EventArgs.Empty);
                }
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Null or empty input comes back unchanged, and rooted paths pass through as they are. A
        /// relative path is resolved as a URI against the assembly file's own URI, which replaces
        /// its file name segment: with the assembly at C:\Tool\Plugin.dll, "Data/spn.xml" becomes
        /// C:\Tool\Data\spn.xml.
        /// </summary>
        private string ResolvePath(string fileName)
        {
            if (!string.IsNullOrEmpty(fileName))
            {
                if (!Path.IsPathRooted(fileName))
                {
                    // Evaluated on every get, so the result follows wherever the assembly is
                    // loaded from.
                    fileName = new Uri(new Uri(Assembly.GetExecutingAssembly().Location), fileName).LocalPath;
                }
            }

            return fileName;
        }

        /// <summary>
        /// Raises the <see cref="ConfigurationChanged"/> event.
        /// </summary>
        /// <param name="e">The EventArgs for the event.</param>
        protected virtual void OnConfigurationChanged(EventArgs e)
        {
            if (ConfigurationChanged != null)
                ConfigurationChanged(this, e);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Saves a DMUX3 service tool plugin configuration to an XmlWriter.
        /// </summary>
        /// <param name="writer">The XmlWriter where the configuration will be saved.</param>
        public void Save(XmlWriter writer)
        {
            // Writes the raw fields rather than the resolved properties, so relative paths stay
            // relative in the file; the tag and attribute names must match the ones Load looks up.
            writer.WriteStartElement(DMUX3Configuration.XmlTag.Plugin.ToString());
            writer.WriteAttributeString(DMUX3Configuration.XmlAttribute.Name.ToString(), Name);
            // A null or empty field is written as an empty element, which Load reads back as an
            // empty string.
            writer.WriteElementString(DMUX3Configuration.XmlTag.Settings_File.ToString(), m_settingsFile);
            writer.WriteElementString(DMUX3Configuration.XmlTag.SPN_Translation_File.ToString(), m_spnTranslationFile);
            writer.WriteElementString(DMUX3Configuration.XmlTag.FMI_Translation_File.ToString(), m_fmiTranslationFile);
            writer.WriteElementString(DMUX3Configuration.XmlTag.FreezeFrame_Translation_File.ToString(), m_freezeFrameTranslationFile);


            writer.WriteElementString(DMUX3Configuration.XmlTag.History_Folder.ToString(), m_historyFolder);
            writer.WriteElementString(DMUX3Configuration.XmlTag.Software_Packages_Folder.ToString(), m_softwarePackagesFolder);

            writer.WriteElementString(DMUX3Configuration.XmlTag.History_Reports_Folder.ToString(), m_historyReportsFolder);

            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads the Plugin element that Save writes, at the reader's position. An absent element
        /// reads as empty; relative paths stay as written and the properties resolve them.
        /// </summary>
        public static DMUX3InstanceConfiguration Load(XmlReader reader)
        {
            // Consumes the whole current element from the reader, which must be positioned on the
            // Plugin element.
            XElement plugin = XElement.Load(reader);
            DMUX3InstanceConfiguration configuration = new DMUX3InstanceConfiguration();
            // The path fields are assigned directly rather than through the setters, so no
            // ConfigurationChanged is raised while loading.
            configuration.Name = (string)plugin.Attribute(DMUX3Configuration.XmlAttribute.Name.ToString());
            configuration.m_settingsFile = ReadElement(plugin, DMUX3Configuration.XmlTag.Settings_File);
            configuration.m_spnTranslationFile = ReadElement(plugin, DMUX3Configuration.XmlTag.SPN_Translation_File);
            configuration.m_fmiTranslationFile = ReadElement(plugin, DMUX3Configuration.XmlTag.FMI_Translation_File);
            configuration.m_freezeFrameTranslationFile = ReadElement(plugin, DMUX3Configuration.XmlTag.FreezeFrame_Translation_File);
            configuration.m_historyFolder = ReadElement(plugin, DMUX3Configuration.XmlTag.History_Folder);
            configuration.m_softwarePackagesFolder = ReadElement(plugin, DMUX3Configuration.XmlTag.Software_Packages_Folder);
            configuration.m_historyReportsFolder = ReadElement(plugin, DMUX3Configuration.XmlTag.History_Reports_Folder);
            return configuration;
        }

        private static string ReadElement(XElement plugin, DMUX3Configuration.XmlTag tag)
        {
            // A missing element casts to null, which becomes an empty string; a present element
            // yields its full text content.
            return (string)plugin.Element(tag.ToString()) ?? string.Empty;
        }

        #endregion
    }
}
