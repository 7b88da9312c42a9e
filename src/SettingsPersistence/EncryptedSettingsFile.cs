/*
 * Saves and loads a settings bundle as an AES-encrypted XML document. The bundle holds two rights
 * tables keyed by SettingKey, a table of named group flags and one integer code. SaveSettings
 * streams the XML through an XmlTextWriter into a CryptoStream. LoadSettings decrypts with the
 * same key and IV and walks the elements, handing each section to the read helper that matches the
 * write helper used for it. The key and IV come from the lowercased file name without its
 * extension, so a saved file can be read back only under a name with the same stem. Failures in
 * either direction are rethrown wrapped in a localized exception that carries the path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace SettingsPersistence
{
    /// <summary>
    /// All members are static or constant, so no state is kept between calls.
    /// </summary>
    internal class EncryptedSettingsFile
    {
        /// <summary>
        /// These names are the file format shared by writing and reading; renaming any of them
        /// makes existing files load with empty sections or a missing code.
        /// </summary>
        private const string SettingsStoreElement = "CbcuSettingsStore";
        private const string CustomerPluginsElement = "CustomerPlugins";
        private const string FunctionalitiesElement = "Functionalities";
        private const string CbcuAllowedElement = "CBCUAllowed";
        private const string SettingElement = "Setting";
        private const string AltCustomerCodeElement = "AltCustomerCode";
        private const string GroupNameAttribute = "groupname";
        private const string ItemIdAttribute = "itemid";
        private const string AllowedAttribute = "allowed";
        private const string CodeAttribute = "code";

        /// <summary>
        /// Writes, in this order, the group flags (the third dictionary) as CBCUAllowed, the
        /// customer rights (the first) as CustomerPlugins and the functionality rights (the second)
        /// as Functionalities, then the alternative customer code. LoadSettings takes them in the
        /// same order.
        /// </summary>
        public static void SaveSettings(string filePath, Dictionary<Vallario.ServiceTool.Plugin.CBCU.Settings.SettingKey, bool> customerRights, Dictionary<Vallario.ServiceTool.Plugin.CBCU.Settings.SettingKey, bool> functionalityRights, Dictionary<string, bool> groupFlags, int altCustomerCode)
        {
            try
            {
                // FileMode.Create truncates an existing file or creates a new one, so each save
                // replaces the whole previous content.
                using (Stream fileStream = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite))
                {
                    Aes aes = Aes.Create();
                    // A 32-byte key selects AES-256, and Aes.Create defaults to CBC with PKCS7
                    // padding. The decryptor in LoadSettings must use the identical derivation
                    // from the same stem.
                    ICryptoTransform encryptor = aes.CreateEncryptor(GetKeyBytes(Path.GetFileNameWithoutExtension(filePath).ToLower(), 32), GetIvBytes(Path.GetFileNameWithoutExtension(filePath).ToLower(), 16));
                    // The nesting order matters: disposing the writer and then the crypto stream
                    // writes the final padded block before the file stream closes.
                    using (CryptoStream cryptoStream = new CryptoStream(fileStream, encryptor, CryptoStreamMode.Write))
                    {
                        using (XmlTextWriter writer = new XmlTextWriter(cryptoStream, Encoding.Default))
                        {
                            writer.WriteStartDocument(true);
                            writer.WriteStartElement(SettingsStoreElement);
                            writer.WriteStartElement(CbcuAllowedElement);
                            WriteGroupFlags(writer, groupFlags);
                            writer.WriteEndElement();
                            writer.WriteStartElement(CustomerPluginsElement);
                            WriteSettingKeys(writer, customerRights);
                            writer.WriteEndElement();
                            writer.WriteStartElement(FunctionalitiesElement);
                            WriteSettingKeys(writer, functionalityRights);
                            writer.WriteEndElement();
                            // The code element sits directly under the root, after the three
                            // sections, rather than inside any of them.
                            WriteAltCustomerCode(writer, altCustomerCode);
                            writer.WriteEndElement();
                            writer.WriteEndDocument();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new LocalizedExceptions.SettingsSaveException(filePath, ex);
            }
        }

        /// <summary>
        /// Replaces the caller's three dictionaries with new empty ones, then fills them from the
        /// decrypted XML. If the file has no AltCustomerCode element, altCustomerCode keeps the
        /// caller's value. Any exception is rethrown wrapped, so when the method returns it always
        /// returns true.
        /// </summary>
        public static bool LoadSettings(string filePath, ref Dictionary<Vallario.ServiceTool.Plugin.CBCU.Settings.SettingKey, bool> customerRights, ref Dictionary<Vallario.ServiceTool.Plugin.CBCU.Settings.SettingKey, bool> functionalityRights, ref Dictionary<string, bool> groupFlags, ref int altCustomerCode)
        {
            string elementName = default;
            groupFlags = new Dictionary<string, bool>();
            customerRights = new Dictionary<Vallario.ServiceTool.Plugin.CBCU.Settings.SettingKey, bool>(new SettingKeyComparers.SettingKeyComparer());
            functionalityRights = new Dictionary<Vallario.ServiceTool.Plugin.CBCU.Settings.SettingKey, bool>(new SettingKeyComparers.SettingKeyComparer());
            bool loaded = false;
            try
            {
                // OpenOrCreate leaves an empty file behind when none existed at the path.
                Stream fileStream = new FileStream(filePath, FileMode.OpenOrCreate, FileAccess.Read);
                try
                {
                    Aes aes = Aes.Create();
                    ICryptoTransform decryptor = aes.CreateDecryptor(GetKeyBytes(Path.GetFileNameWithoutExtension(filePath).ToLower(), 32), GetIvBytes(Path.GetFileNameWithoutExtension(filePath).ToLower(), 16));
                    CryptoStream cryptoStream = new CryptoStream(fileStream, decryptor, CryptoStreamMode.Read);
                    try
                    {
                        XmlTextReader reader = new XmlTextReader(cryptoStream);
                        // Any DTD in the decrypted content raises an XmlException, which is
                        // wrapped below.
                        reader.DtdProcessing = DtdProcessing.Prohibit;
                        try
                        {
                            while (reader.Read())
                            {
                                if (reader.NodeType != XmlNodeType.Element)
                                {
                                    continue;
                                }

                                elementName = reader.Name;
                                if (elementName == null)
                                {
                                    continue;
                                }

                                // Sections are matched by exact, case-sensitive names in whatever
                                // order they appear. Unknown elements are skipped, and so are
                                // Setting elements outside a section, because only the section
                                // readers look for them.
                                if (elementName == CbcuAllowedElement)
                                {
                                    // ReadSubtree limits the helper to this section's descendants,
                                    // so its Setting elements cannot be mistaken for those of
                                    // another section.
                                    ReadGroupFlags(reader.ReadSubtree(), ref groupFlags);
                                }
                                else if (elementName == CustomerPluginsElement)
                                {
                                    ReadSettingKeys(reader.ReadSubtree(), ref customerRights);
                                }
                                else if (elementName == FunctionalitiesElement)
                                {
                                    ReadSettingKeys(reader.ReadSubtree(), ref functionalityRights);
                                }
                                else if (elementName == AltCustomerCodeElement)
                                {
                                    // The main reader is passed directly because only attributes
                                    // are read, and the outer loop moves on from there.
                                    ReadAltCustomerCode(reader, ref altCustomerCode);
                                }
                            }
                            loaded = true;
                        }
                        finally
                        {
                            if (reader != null)
                            {
                                ((IDisposable)reader).Dispose();
                            }
                        }
                    }
                    finally
                    {
                        if (cryptoStream != null)
                        {
                            cryptoStream.Dispose();
                        }
                    }
                }
                finally
                {
                    if (fileStream != null)
                    {
                        fileStream.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Reporting.LocalizedErrors.FileLocalizedException(filePath, ex);
            }

            return loaded;
        }

        /// <summary>
        /// Writes one Setting element per entry, with groupname, itemid and allowed attributes, in
        /// the dictionary's enumeration order.
        /// </summary>
        private static void WriteSettingKeys(XmlWriter writer, Dictionary<Vallario.ServiceTool.Plugin.CBCU.Settings.SettingKey, bool> settingKeys)
        {
            foreach (KeyValuePair<Vallario.ServiceTool.Plugin.CBCU.Settings.SettingKey, bool> entry in settingKeys)
            {
                writer.WriteStartElement(SettingElement);
                writer.WriteStartAttribute(GroupNameAttribute);
                writer.WriteValue(entry.Key.GroupName);
                writer.WriteEndAttribute();
                writer.WriteStartAttribute(ItemIdAttribute);
                writer.WriteValue(entry.Key.Item);
                writer.WriteEndAttribute();
                writer.WriteStartAttribute(AllowedAttribute);
                // WriteValue renders a bool as "true" or "false", which bool.Parse accepts on
                // load.
                writer.WriteValue(entry.Value);
                writer.WriteEndAttribute();
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Group flags have no item, so their Setting elements carry only groupname and allowed;
        /// ReadGroupFlags ignores any itemid.
        /// </summary>
        private static void WriteGroupFlags(XmlWriter writer, Dictionary<string, bool> groupFlags)
        {
            foreach (KeyValuePair<string, bool> entry in groupFlags)
            {
                writer.WriteStartElement(SettingElement);
                writer.WriteStartAttribute(GroupNameAttribute);
                writer.WriteValue(entry.Key);
                writer.WriteEndAttribute();
                writer.WriteStartAttribute(AllowedAttribute);
                writer.WriteValue(entry.Value);
                writer.WriteEndAttribute();
                writer.WriteEndElement();
            }
        }

        private static void WriteAltCustomerCode(XmlWriter writer, int code)
        {
            writer.WriteStartElement(AltCustomerCodeElement);
            writer.WriteStartAttribute(CodeAttribute);
            writer.WriteValue(code);
            writer.WriteEndAttribute();
            writer.WriteEndElement();
        }

        private static void ReadAltCustomerCode(XmlReader reader, ref int code)
        {
            // -1 is the result when the element has no code attribute or its value is not an
            // integer, for example code="x".
            code = -1;
            while (reader.MoveToNextAttribute())
            {
                if (reader.Name != CodeAttribute)
                {
                    continue;
                }

                code = int.TryParse(reader.Value, out int parsed) ? parsed : -1;
            }
        }

        private static void ReadGroupFlags(XmlReader reader, ref Dictionary<string, bool> groupFlags)
        {
            string groupName = default;
            bool allowed = default;
            string attributeName = default;
            while (reader.Read())
            {
                if (reader.NodeType != XmlNodeType.Element)
                {
                    continue;
                }

                if (reader.Name != SettingElement)
                {
                    continue;
                }

                // Defaults are reset for each element, so a Setting without groupname is added
                // under the empty string with allowed false.
                groupName = string.Empty;
                allowed = false;
                while (reader.MoveToNextAttribute())
                {
                    attributeName = reader.Name;
                    if (attributeName == null)
                    {
                        continue;
                    }

                    if (attributeName == GroupNameAttribute)
                    {
                        groupName = reader.Value;
                    }
                    else if (attributeName == AllowedAttribute)
                    {
                        // bool.Parse throws on values other than true or false in any letter case,
                        // and that aborts the whole load.
                        allowed = bool.Parse(reader.Value);
                    }
                }
                // Add throws on a duplicate group name, which turns into the wrapped load
                // exception.
                groupFlags.Add(groupName, allowed);
            }
        }

        private static void ReadSettingKeys(XmlReader reader, ref Dictionary<Vallario.ServiceTool.Plugin.CBCU.Settings.SettingKey, bool> settingKeys)
        {
            string groupName = default;
            int itemId = default;
            bool allowed = default;
            string attributeName = default;
            while (reader.Read())
            {
                if (reader.NodeType != XmlNodeType.Element)
                {
                    continue;
                }

                if (reader.Name != SettingElement)
                {
                    continue;
                }

                groupName = string.Empty;
                // -1 marks an item whose itemid attribute is missing.
                itemId = -1;
                allowed = false;
                while (reader.MoveToNextAttribute())
                {
                    attributeName = reader.Name;
                    if (attributeName == null)
                    {
                        continue;
                    }

                    if (attributeName == GroupNameAttribute)
                    {
                        groupName = reader.Value;
                    }
                    else if (attributeName == ItemIdAttribute)
                    {
                        // A non-numeric itemid makes int.Parse throw, failing the whole load.
                        itemId = int.Parse(reader.Value);
                    }
                    else if (attributeName == AllowedAttribute)
                    {
                        allowed = bool.Parse(reader.Value);
                    }
                }
                // Keys are compared with the SettingKeyComparer given when the dictionary was
                // created in LoadSettings, and a repeated key makes Add throw.
                settingKeys.Add(new Vallario.ServiceTool.Plugin.CBCU.Settings.SettingKey(groupName, itemId), allowed);
            }
        }

        /// <summary>
        /// Doubles the name until it reaches the length and keeps the first length characters. For
        /// example, "abc" grows to 6, 12, 24 and then 48 characters, and the key is the first 32 of
        /// "abcabc…".
        /// </summary>
        private static byte[] GetKeyBytes(string source, int length)
        {
            while (source.Length < length)
            {
                source = string.Concat(source, source);
            }

            string part = source.Substring(0, length);
            // ASCII gives one byte per character and turns non-ASCII characters into '?', so the
            // array is exactly length bytes long.
            return Encoding.ASCII.GetBytes(part);
        }

        /// <summary>
        /// Uses the same doubling as GetKeyBytes but keeps the last length characters. For "abc",
        /// the IV is the last 16 of the 48-character string.
        /// </summary>
        private static byte[] GetIvBytes(string source, int length)
        {
            while (source.Length < length)
            {
                source = string.Concat(source, source);
            }

            string part = source.Substring(source.Length - length, length);
            return Encoding.ASCII.GetBytes(part);
        }
    }
}
