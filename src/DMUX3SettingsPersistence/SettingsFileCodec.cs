/*
 * Stores three dictionaries of on/off flags in an AES-encrypted XML file and reads them back.
 * SaveSettings writes one root element with three sections in a fixed order: the group-name flags
 * through AssembleXmlFunc, then two SettingKey dictionaries through AssembleXmlSettings.
 * LoadSettings decrypts the stream and hands each section's subtree to the matching parser. The
 * key and IV both come from the lowercased file name without its extension, so renaming a file
 * changes them and its contents can no longer be decrypted. Failures are rethrown as FileException
 * on save and ConfigFileException on load, each carrying the path.
 */
using System;
using System.Security.Cryptography;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using Vallario.ServiceTool.Plugin.DMUX3.Settings;
using ConfigFileErrors;
using FileErrors;
using SettingKeyComparers;
using SettingKey = Vallario.ServiceTool.Plugin.CBCU.Settings.SettingKey;

namespace DMUX3SettingsPersistence
{
    internal class SettingsFileCodec
    {
        /// <summary>
        /// Element and attribute names. Reading compares names exactly, so renaming one here means
        /// files written with the old name lose that section on load.
        /// </summary>
        private const string
            m_SettingsStore = "Dmux32SettingsStore",
            m_CustPluginNode = "CustomerPlugins",
            m_FunctionalitiesNode = "Functionalities",
            m_Allowed = "DMUX3Allowed",
            m_Setting = "Setting",
            m_Groupname = "groupname",
            m_Itemid = "itemid",
            m_AllowedAttribute = "allowed";

        #region public

        public static void SaveSettings(
            string settingsStorePath,
            Dictionary<SettingKey, bool> customerSpecificSettings,
            Dictionary<SettingKey, bool> settings,
            Dictionary<string /*settingKey.Groupname*/, bool> allowedFunctionality
        )
        {
            try
            {
                // FileMode.Create truncates an existing file before anything is written.
                using (var fs = new FileStream(settingsStorePath, FileMode.Create, FileAccess.ReadWrite))
                {
                    var aes = Aes.Create();

                    // A 32-byte key selects AES-256, and the IV matches the 16-byte AES block.
                    // LoadSettings must derive both from the same name in the same way.
                    var transform = aes.CreateEncryptor(
                        GetKeyParameter(Path.GetFileNameWithoutExtension(settingsStorePath).ToLower(), 32),
                        GetIvParameter(Path.GetFileNameWithoutExtension(settingsStorePath).ToLower(), 16)
                    );

                    // The nested usings dispose inner to outer. The XML writer flushes first, then
                    // the CryptoStream writes its final padded block, and only then is the file
                    // closed.
                    using (var cryptoStream = new CryptoStream(fs, transform, CryptoStreamMode.Write))
                    {
                        // The chosen encoding is recorded in the XML declaration, which the reader
                        // uses on load.
                        using (XmlTextWriter xmlWriter = new XmlTextWriter(cryptoStream, System.Text.Encoding.Default))
                        {
                            xmlWriter.WriteStartDocument(true);
                            xmlWriter.WriteStartElement(m_SettingsStore);
                            {
                                // This section holds the group-name flags. LoadSettings compares
                                // against the same encoded value, so the two must stay identical.
                                xmlWriter.WriteStartElement(StringDecoder.DecodeBase64Unicode("RABNAFUAWAAzAEEAbABsAG8AdwBlAGQA"));
                                {
                                    AssembleXmlFunc(xmlWriter, allowedFunctionality);
                                }
                                xmlWriter.WriteEndElement();

                                // Second section, filled from customerSpecificSettings.
                                xmlWriter.WriteStartElement(StringDecoder.DecodeBase64Unicode("QwB1AHMAdABvAG0AZQByAFAAbAB1AGcAaQBuAHMA"));
                                {
                                    AssembleXmlSettings(xmlWriter, customerSpecificSettings);
                                }
                                xmlWriter.WriteEndElement();

                                // Third section, filled from settings.
                                xmlWriter.WriteStartElement(m_FunctionalitiesNode);
                                {
                                    AssembleXmlSettings(xmlWriter, settings);
                                }
                                xmlWriter.WriteEndElement();
                            }
                            xmlWriter.WriteEndElement();
                            xmlWriter.WriteEndDocument();
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                // Any I/O, cryptographic or XML failure surfaces as FileException, with the
                // original exception attached.
                throw new FileException(settingsStorePath, ex);
            }
        }

        /// <summary>
        /// Replaces all three ref arguments with new dictionaries, whatever was passed in. The
        /// SettingKey dictionaries use SettingKeyComparer for key equality. The method returns true
        /// whenever it returns; every failure is thrown instead.
        /// </summary>
        public static bool LoadSettings(string settingsStorePath,
            ref Dictionary<SettingKey, bool> customerSpecificSettings,
            ref Dictionary<SettingKey, bool> settings,
            ref Dictionary<string /*settingKey.Groupname*/, bool> allowedFunctionality)
        {
            string currentElement = null;
            var loaded = false;

            customerSpecificSettings = new Dictionary<SettingKey, bool>(new SettingKeyComparer());
            settings = new Dictionary<SettingKey, bool>(new SettingKeyComparer());
            allowedFunctionality = new Dictionary<string, bool>();

            try
            {
                // OpenOrCreate creates an empty file when none exists, rather than failing with
                // not-found at this step.
                using (var fs = new FileStream(settingsStorePath, FileMode.OpenOrCreate, FileAccess.Read))
                {
                    var aes = Aes.Create();
                    var transform = aes.CreateDecryptor
                    (GetKeyParameter(Path.GetFileNameWithoutExtension(settingsStorePath).ToLower(), 32),
                    GetIvParameter(Path.GetFileNameWithoutExtension(settingsStorePath).ToLower(), 16));

                    using (var cryptoStream = new CryptoStream(fs, transform, CryptoStreamMode.Read))
                    {
                        using (var xmlReader = new XmlTextReader(cryptoStream))
                        {
                            // A DOCTYPE in the content raises an XmlException, which is wrapped
                            // below.
                            xmlReader.DtdProcessing = DtdProcessing.Prohibit;

                            // Scans every element in the document. The root and any unrecognised
                            // elements are skipped, and sections are matched by name, so their
                            // order in the file does not matter.
                            while (xmlReader.Read())
                            {
                                if (xmlReader.NodeType == XmlNodeType.Element)
                                {
                                    currentElement = xmlReader.Name;

                                    if (currentElement == StringDecoder.DecodeBase64Unicode("RABNAFUAWAAzAEEAbABsAG8AdwBlAGQA"))
                                    {
                                        // ReadSubtree limits the parser to this section. Once it
                                        // has consumed the section, the outer loop continues after
                                        // it.
                                        GetAllowedCustomerFunctionality(xmlReader.ReadSubtree(), ref allowedFunctionality);
                                    }
                                    else if (currentElement == StringDecoder.DecodeBase64Unicode("QwB1AHMAdABvAG0AZQByAFAAbAB1AGcAaQBuAHMA"))
                                    {
                                        GetSettings(xmlReader.ReadSubtree(), ref customerSpecificSettings);
                                    }
                                    else if (currentElement == m_FunctionalitiesNode)
                                    {
                                        GetSettings(xmlReader.ReadSubtree(), ref settings);
                                    }
                                }
                            }
                        }
                    }
                }

                loaded = true;
            }
            catch (Exception ex)
            {
                throw new ConfigFileException(settingsStorePath, ex);
            }

            return loaded;
        }

        #endregion  public


        #region private

        /// <summary>
        /// Writes one Setting element per entry with group name, item and allowed attributes. A
        /// bool is written as "true" or "false", which bool.Parse reads back. GetSettings reads the
        /// item with int.Parse, so its written form must be an integer.
        /// </summary>
        private static void AssembleXmlSettings(XmlWriter writer, Dictionary<SettingKey, bool> settingsStore)
        {
            foreach (var data in settingsStore)
            {
                writer.WriteStartElement(m_Setting);
                writer.WriteStartAttribute(StringDecoder.DecodeBase64Unicode("ZwByAG8AdQBwAG4AYQBtAGUA"));
                writer.WriteValue(data.Key.GroupName);
                writer.WriteEndAttribute();
                
                writer.WriteStartAttribute(StringDecoder.DecodeBase64Unicode("aQB0AGUAbQBpAGQA"));
                writer.WriteValue(data.Key.Item);
                writer.WriteEndAttribute();
                
                writer.WriteStartAttribute(m_AllowedAttribute);
                writer.WriteValue(data.Value);
                writer.WriteEndAttribute();
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Same layout as AssembleXmlSettings but without an item attribute, because the key here
        /// is just the group name.
        /// </summary>
        private static void AssembleXmlFunc(XmlWriter writer, Dictionary<string, bool> functionalityServices)
        {
            foreach (KeyValuePair<string, bool> data in functionalityServices)
            {
                writer.WriteStartElement(m_Setting);
                writer.WriteStartAttribute(StringDecoder.DecodeBase64Unicode("ZwByAG8AdQBwAG4AYQBtAGUA"));
                writer.WriteValue(data.Key);
                writer.WriteEndAttribute();
                
                writer.WriteStartAttribute(m_AllowedAttribute);
                writer.WriteValue(data.Value);
                writer.WriteEndAttribute();
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// For each Setting element, resets the defaults and then reads its attributes in any
        /// order. Unknown attributes are ignored, and missing ones keep the defaults. bool.Parse
        /// throws on text other than true/false (case-insensitive). Add throws on a repeated group
        /// name; either error aborts the whole load.
        /// </summary>
        private static void GetAllowedCustomerFunctionality(XmlReader xmlReader, ref Dictionary<string, bool> functionalityServices)
        {
            string groupname = null;
            bool allowed = false;
            string currentAttribute = null;

            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element
                    && xmlReader.Name == m_Setting
                    && xmlReader.Name == m_Setting)
                {
                    // The reset keeps values from the previous element from carrying into this
                    // one.
                    groupname = string.Empty;
                    allowed = false;

                    while (xmlReader.MoveToNextAttribute())
                    {
                        currentAttribute = xmlReader.Name;

                        if (currentAttribute == StringDecoder.DecodeBase64Unicode("ZwByAG8AdQBwAG4AYQBtAGUA"))
                        {
                            groupname = xmlReader.Value;
                        }
                        else if (currentAttribute == m_AllowedAttribute)
                        {
                            allowed = bool.Parse(xmlReader.Value);
                        }
                    }

                    // Keys use the default string comparer, so group names that differ only in
                    // case are stored separately.
                    functionalityServices.Add(groupname, allowed);
                }
            }
        }

        /// <summary>
        /// Parses a SettingKey section the same way. A missing item attribute leaves the index at
        /// -1. A non-integer item makes int.Parse throw. Two elements that SettingKeyComparer
        /// treats as equal make Add throw.
        /// </summary>
        private static void GetSettings(XmlReader xmlReader, ref Dictionary<SettingKey, bool> settings)
        {
            var index = -1;
            var switchState = false;
            var groupname = string.Empty;
            string currentAttribute = null;

            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element
                    && xmlReader.Name == m_Setting)
                {
                    groupname = string.Empty;
                    index = -1;
                    switchState = false;

                    while (xmlReader.MoveToNextAttribute())
                    {
                        currentAttribute = xmlReader.Name;

                        if (currentAttribute == StringDecoder.DecodeBase64Unicode("ZwByAG8AdQBwAG4AYQBtAGUA"))
                        {
                            groupname = xmlReader.Value;
                        }
                        else if (currentAttribute == StringDecoder.DecodeBase64Unicode("aQB0AGUAbQBpAGQA"))
                        {
                            index = int.Parse(xmlReader.Value);
                        }
                        else if (currentAttribute == m_AllowedAttribute)
                        {
                            switchState = bool.Parse(xmlReader.Value);
                        }
                    }

                    settings.Add(new SettingKey(groupname, index), switchState);
                }
            }
        }

        #endregion private

        #region static functions

        /// <summary>
        /// Repeats the text by doubling until it reaches the length, then takes the first length
        /// characters as ASCII. Example: "store" grows 5→10→20→40 characters, and the key is
        /// "storestorestorestorestorestorest". A name of 32 or more characters is not doubled.
        /// </summary>
        private static byte[] GetKeyParameter(string text, int length)
        {
            while (text.Length < length)
                text = text + text;

            return System.Text.Encoding.ASCII.GetBytes(text.Substring(0, length));
        }

        /// <summary>
        /// Doubles the text the same way but takes the last length characters. For "store", the
        /// 40-character string yields "estorestorestore". The key and IV therefore come from
        /// opposite ends of the same repeated text.
        /// </summary>
        private static byte[] GetIvParameter(string text, int length)
        {
            while (text.Length < length)
                text = text + text;

            return System.Text.Encoding.ASCII.GetBytes(text.Substring(text.Length - length, length));
        }

        #endregion static functions
    }
}
