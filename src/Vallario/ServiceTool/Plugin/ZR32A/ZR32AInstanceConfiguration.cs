/*
 * Holds one plug-in instance's paths, read from and written to an XML Plugin element. Load fills
 * the raw fields straight from the element and Save writes them back unchanged. Each path getter
 * runs its raw value through Resolve on every read, so relative entries stay relative in the file
 * but reach callers as full paths next to the executing assembly. Only the SoftwarePackagesFolder
 * and HistoryReportsFolder setters are public, and they alone raise ConfigurationChanged.
 */
using System;
using System.Xml;
using System.IO;
using System.Reflection;
using System.Xml.Linq;

namespace Vallario.ServiceTool.Plugin.ZR32A
{
	public class ZR32AInstanceConfiguration
	{
		/// <summary>
		/// Raw values as stored in the XML; read them through the properties to get resolved paths.
		/// </summary>
		private string _settingsFile;
		private string _spnTranslationFile;
		private string _fmiTranslationFile;
		private string _freezeFrameTranslationFile;
		private string _historyFolder;
        private string _softwarePackagesFolder;
		private string _historyReportsFolder;
		private string _envDataFilePath;

		public event EventHandler ConfigurationChanged;

		public string Name { get; private set; }

		public string SettingsFile
		{
			get { return Resolve(_settingsFile); }
			private set { _settingsFile = value; }
		}

		public string SpnTranslationFile
		{
			get { return Resolve(_spnTranslationFile); }
			private set { _spnTranslationFile = value; }
		}

		public string FmiTranslationFile
		{
			get { return Resolve(_fmiTranslationFile); }
			private set { _fmiTranslationFile = value; }
		}

		public string FreezeFrameTranslationFile
		{
			get { return Resolve(_freezeFrameTranslationFile); }
			private set { _freezeFrameTranslationFile = value; }
		}

		public string HistoryFolder
		{
			get { return Resolve(_historyFolder); }
			private set { _historyFolder = value; }
		}

		public string SoftwarePackagesFolder
		{
			get { return Resolve(_softwarePackagesFolder); }
            set
            {
                // Compares against the resolved value, so setting "pkgs" again when the stored
                // "pkgs" reads back as "C:\Tool\pkgs" counts as a change and raises the event,
                // while passing "C:\Tool\pkgs" counts as no change and keeps the relative text.
                if (SoftwarePackagesFolder != value)
                {
                    _softwarePackagesFolder = value;
                    OnConfigurationChanged(EventArgs.Empty);
                }
            }
		}

		public string HistoryReportsFolder
		{
			get { return Resolve(_historyReportsFolder); }
			set
			{
				// Same resolved-value comparison as SoftwarePackagesFolder; the event fires only
				// when the incoming text differs from the resolved path.
				if (HistoryReportsFolder != value)
				{
					_historyReportsFolder = value;
					OnConfigurationChanged(EventArgs.Empty);
				}
			}
		}

		public string EnvDataFilePath
		{
			get { return Resolve(_envDataFilePath); }
			private set { _envDataFilePath = value; }
		}

		private string Resolve(string path)
		{
			// Rooted paths such as "D:\Data\history" come back untouched.
			if (Path.IsPathRooted(path)) return path;
			// Needed because an empty string is not rooted, and combining it with the base URI
			// would give back the assembly file itself.
			if (path == string.Empty) return path;

			// The base is the assembly file, not its folder, so "data\spn.xml" with the assembly
			// at "C:\Tool\Plugins\ZR32A.dll" resolves to "C:\Tool\Plugins\data\spn.xml".
			Uri pluginLocation = new Uri(Assembly.GetExecutingAssembly().Location);
			return new Uri(pluginLocation, path).LocalPath;
		}

		protected virtual void OnConfigurationChanged(EventArgs e)
		{
			if (ConfigurationChanged != null) ConfigurationChanged(this, e);
		}

		public void Save(XmlWriter writer)
		{
			// Writes the raw fields rather than the resolved properties, so relative paths are
			// saved relative, in the element order Load expects by name.
			writer.WriteStartElement(ZR32AConfiguration.XmlTag.Plugin.ToString());
			writer.WriteAttributeString(ZR32AConfiguration.XmlAttribute.Name.ToString(), Name);
			writer.WriteElementString(ZR32AConfiguration.XmlTag.Settings_File.ToString(), _settingsFile);
			writer.WriteElementString(ZR32AConfiguration.XmlTag.SPN_Translation_File.ToString(), _spnTranslationFile);
			writer.WriteElementString(ZR32AConfiguration.XmlTag.FMI_Translation_File.ToString(), _fmiTranslationFile);
			writer.WriteElementString(ZR32AConfiguration.XmlTag.FreezeFrame_Translation_File.ToString(), _freezeFrameTranslationFile);
			writer.WriteElementString(ZR32AConfiguration.XmlTag.History_Folder.ToString(), _historyFolder);
            writer.WriteElementString(ZR32AConfiguration.XmlTag.Software_Packages_Folder.ToString(), _softwarePackagesFolder);
			writer.WriteElementString(ZR32AConfiguration.XmlTag.History_Reports_Folder.ToString(), _historyReportsFolder);
			writer.WriteElementString(ZR32AConfiguration.XmlTag.EnvData_File.ToString(), _envDataFilePath);

			writer.WriteEndElement();
		}

		/// <summary>
		/// Reads the Plugin element that Save writes, at the reader's position. Relative paths stay
		/// as written; a missing element reads as empty, not null, which would resolve to the DLL.
		/// </summary>
		public static ZR32AInstanceConfiguration Load(XmlReader reader)
		{
			XElement plugin = XElement.Load(reader);
			ZR32AInstanceConfiguration configuration = new ZR32AInstanceConfiguration();
			// A missing Name attribute gives null here, because only element values get the empty
			// fallback.
			configuration.Name = (string)plugin.Attribute(ZR32AConfiguration.XmlAttribute.Name.ToString());
			// Fields are set directly, bypassing the setters, so loading raises no
			// ConfigurationChanged.
			configuration._settingsFile = ReadElement(plugin, ZR32AConfiguration.XmlTag.Settings_File);
			configuration._spnTranslationFile = ReadElement(plugin, ZR32AConfiguration.XmlTag.SPN_Translation_File);
			configuration._fmiTranslationFile = ReadElement(plugin, ZR32AConfiguration.XmlTag.FMI_Translation_File);
			configuration._freezeFrameTranslationFile = ReadElement(plugin, ZR32AConfiguration.XmlTag.FreezeFrame_Translation_File);
			configuration._historyFolder = ReadElement(plugin, ZR32AConfiguration.XmlTag.History_Folder);
			configuration._softwarePackagesFolder = ReadElement(plugin, ZR32AConfiguration.XmlTag.Software_Packages_Folder);
			configuration._historyReportsFolder = ReadElement(plugin, ZR32AConfiguration.XmlTag.History_Reports_Folder);
			configuration._envDataFilePath = ReadElement(plugin, ZR32AConfiguration.XmlTag.EnvData_File);
			return configuration;
		}

		private static string ReadElement(XElement plugin, ZR32AConfiguration.XmlTag tag)
		{
			// Casting a missing element to string gives null, which the ?? turns into an empty
			// string.
			return (string)plugin.Element(tag.ToString()) ?? string.Empty;
		}
	}
}
