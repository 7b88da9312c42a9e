/*
 * Holds the file and folder paths of one DMUX32 instance, writes them as a Plugin XML element and
 * reads them back from one. Path values are kept as raw text, relative or rooted, and each public
 * path property resolves relative text against the executing assembly's folder on every read. Save
 * and Load both work on the raw fields, so relative paths stay relative when saved and loaded
 * again. Only the software packages and history reports folders can be set from outside, and only
 * those two setters raise ConfigurationChanged.
 */
namespace Vallario.ServiceTool.Plugin.DMUX32 {
    using System;
    using System.IO;
    using System.Xml;
    using System.Xml.Linq;
    using System.Reflection;
    
    /// <summary>
    /// DMUX32 instance configuration holds configuration parameters for one instance of DMUX32.
    /// </summary>
    public class DMUX32InstanceConfiguration {
        /// <summary>
        /// Each path field keeps the text exactly as loaded or assigned, which may be relative,
        /// empty, or null when its element was missing; callers see it only through ResolvePath.
        /// </summary>
        private string m_SettingsFile;
        private string m_SpnTranslationFile;
        private string m_FmiTranslationFile;
        private string m_FreezeFrameTranslationFile;
        private string m_HistoryFolder;
        private string m_SoftwarePackagesFolder;
        private string m_HistoryReportsFolder;
        private string m_Name;
        
        /// <summary>
        /// Notification event which is fired when configuration is changed.
        /// </summary>
        public event EventHandler ConfigurationChanged;
        
        /// <summary>
        /// Name of the instance.
        /// </summary>
        public string Name {
            get {
                return this.m_Name;
            }
            private set {
                this.m_Name = value;
            }
        }
        
        /// <summary>
        /// Path to settings file.
        /// </summary>
        public string SettingsFile {
            get {
                return ResolvePath(this.m_SettingsFile);
            }
            private set {
                this.m_SettingsFile = value;
            }
        }
        
        /// <summary>
        /// Translation file for SPN codes.
        /// </summary>
        public string SpnTranslationFile {
            get {
                return ResolvePath(this.m_SpnTranslationFile);
            }
            private set {
                this.m_SpnTranslationFile = value;
            }
        }
        
        /// <summary>
        /// Translation file for FMI codes.
        /// </summary>
        public string FmiTranslationFile {
            get {
                return ResolvePath(this.m_FmiTranslationFile);
            }
            private set {
                this.m_FmiTranslationFile = value;
            }
        }
        
        /// <summary>
        /// Translation file for freeze frame data.
        /// </summary>
        public string FreezeFrameTranslationFile {
            get {
                return ResolvePath(this.m_FreezeFrameTranslationFile);
            }
            private set {
                this.m_FreezeFrameTranslationFile = value;
            }
        }
        
        /// <summary>
        /// Path to history folder.
        /// </summary>
        public string HistoryFolder {
            get {
                return ResolvePath(this.m_HistoryFolder);
            }
            private set {
                this.m_HistoryFolder = value;
            }
        }
        
        /// <summary>
        /// Path to software packages folder.
        /// </summary>
        public string SoftwarePackagesFolder {
            get {
                return ResolvePath(this.m_SoftwarePackagesFolder);
            }
            set {
                // The check compares the resolved current value with the new text, not the stored
                // text: if stored "Packages" resolves to C:\Tools\Plugins\Packages, assigning
                // "Packages" again counts as a change and raises the event, while assigning the
                // full resolved path counts as no change and keeps the relative text.
                if ((this.SoftwarePackagesFolder != value)) {
                    this.m_SoftwarePackagesFolder = value;
                    this.OnConfigurationChanged(System.EventArgs.Empty);
                }
            }
        }
        
        /// <summary>
        /// Path to history reports folder.
        /// </summary>
        public string HistoryReportsFolder {
            get {
                return ResolvePath(this.m_HistoryReportsFolder);
            }
            set {
                // Same rule as the software packages setter: the resolved current path is compared
                // with the new text, and the event fires only when they differ.
                if ((this.HistoryReportsFolder != value)) {
                    this.m_HistoryReportsFolder = value;
                    this.OnConfigurationChanged(System.EventArgs.Empty);
                }
            }
        }
        
        /// <summary>
        /// Resolve path.
        /// </summary>
        /// <param name="path">Path to be resolved.</param>
        /// <returns>
        /// <para>Full path or empty path if path is not specified.</para>
        /// </returns>
        private string ResolvePath(string path) {
            // Rooted paths and empty text come back unchanged; only non-empty relative text is
            // combined with the assembly location.
            if ((Path.IsPathRooted(path) == false)) {
                if ((path != string.Empty)) {
                    // The assembly location is a file path, so Uri resolution replaces its last
                    // segment, the assembly file name: with the assembly at
                    // C:\Tools\Plugins\DMUX32.dll, "spn.xml" becomes C:\Tools\Plugins\spn.xml and
                    // "../Data" becomes C:\Tools\Data.
                    path = new Uri(new Uri(Assembly.GetExecutingAssembly().Location), path).LocalPath;
                }
            }
            return path;
        }
        
        /// <summary>
        /// Called when a configuration changes.
        /// </summary>
        protected virtual void OnConfigurationChanged(EventArgs e) {
            // Handlers run synchronously after the setter has stored the new value, so they read
            // the new path; an override must call this base method or the event is not raised.
            if ((this.ConfigurationChanged != null)) {
                this.ConfigurationChanged(this, e);
            }
        }
        
        /// <summary>
        /// Save configuration.
        /// </summary>
        /// <param name="writer">XML writer.</param>
        public void Save(XmlWriter writer) {
            // Element and attribute names are the enum member names of DMUX32Configuration's tag
            // and attribute types, so renaming a member changes the XML format and files already
            // written no longer load those values.
            writer.WriteStartElement(DMUX32Configuration.XmlTag.Plugin.ToString());
            writer.WriteAttributeString(DMUX32Configuration.XmlAttribute.Name.ToString(), this.Name);
            // The raw fields are written rather than the resolved properties, so a relative path
            // is saved as relative text.
            writer.WriteElementString(DMUX32Configuration.XmlTag.Settings_File.ToString(), this.m_SettingsFile);
            writer.WriteElementString(DMUX32Configuration.XmlTag.SPN_Translation_File.ToString(), this.m_SpnTranslationFile);
            writer.WriteElementString(DMUX32Configuration.XmlTag.FMI_Translation_File.ToString(), this.m_FmiTranslationFile);
            writer.WriteElementString(DMUX32Configuration.XmlTag.FreezeFrame_Translation_File.ToString(), this.m_FreezeFrameTranslationFile);
            writer.WriteElementString(DMUX32Configuration.XmlTag.History_Folder.ToString(), this.m_HistoryFolder);
            writer.WriteElementString(DMUX32Configuration.XmlTag.Software_Packages_Folder.ToString(), this.m_SoftwarePackagesFolder);
            writer.WriteElementString(DMUX32Configuration.XmlTag.History_Reports_Folder.ToString(), this.m_HistoryReportsFolder);
            writer.WriteEndElement();
        }
        
        /// <summary>
        /// Reads the Plugin element that Save writes, at the reader's position. Relative paths
        /// stay as written; the properties resolve them.
        /// </summary>
        public static DMUX32InstanceConfiguration Load(XmlReader reader) {
            // XElement.Load takes the whole element subtree from the reader, so the child elements
            // may appear in any order and unknown children are ignored.
            XElement plugin = XElement.Load(reader);
            DMUX32InstanceConfiguration configuration = new DMUX32InstanceConfiguration();
            // Casting a missing attribute or element to string yields null rather than throwing,
            // so an incomplete Plugin element loads with null fields; an empty element yields an
            // empty string, which ResolvePath passes through.
            configuration.Name = (string)plugin.Attribute(DMUX32Configuration.XmlAttribute.Name.ToString());
            // Fields are assigned directly rather than through the public setters, so loading
            // never raises ConfigurationChanged.
            configuration.m_SettingsFile = (string)plugin.Element(DMUX32Configuration.XmlTag.Settings_File.ToString());
            configuration.m_SpnTranslationFile = (string)plugin.Element(DMUX32Configuration.XmlTag.SPN_Translation_File.ToString());
            configuration.m_FmiTranslationFile = (string)plugin.Element(DMUX32Configuration.XmlTag.FMI_Translation_File.ToString());
            configuration.m_FreezeFrameTranslationFile = (string)plugin.Element(DMUX32Configuration.XmlTag.FreezeFrame_Translation_File.ToString());
            configuration.m_HistoryFolder = (string)plugin.Element(DMUX32Configuration.XmlTag.History_Folder.ToString());
            configuration.m_SoftwarePackagesFolder = (string)plugin.Element(DMUX32Configuration.XmlTag.Software_Packages_Folder.ToString());
            configuration.m_HistoryReportsFolder = (string)plugin.Element(DMUX32Configuration.XmlTag.History_Reports_Folder.ToString());
            return configuration;
        }
    }
}
