/*
 * Stores three tables of on/off settings in an AES-encrypted XML file and reads them back. The AES
 * key and IV both come from the lower-cased file name without its extension, so the same name must
 * be used to save and to load. SaveSettings writes an allowed-groups section and two keyed
 * sections (customer plugins and functionalities), each made of Setting elements. LoadSettings
 * decrypts the file, finds each section by element name and fills new dictionaries from its
 * Setting elements. Both public methods wrap any failure in their own exception type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using FileException = SettingsFileErrors.FileException;
using SettingsWriteException = LocalizedExceptions.SettingsSaveException;

namespace DMUX32SettingsPersistence
{
    /// <summary>
    /// Has no instance state; every member is static.
    /// </summary>
    internal class EncryptedSettingsFile
    {
        /// <summary>
        /// Element and attribute names shared by the writer and reader methods; changing one makes
        /// earlier files unreadable to the matching reader.
        /// </summary>
        private const string RootElement = "Dmux32SettingsStore";
        private const string CustomerPluginsElement = "CustomerPlugins";
        private const string FunctionalitiesElement = "Functionalities";
        private const string AllowedGroupsElement = "DMUX32Allowed";
        private const string SettingElement = "Setting";
        private const string GroupNameAttribute = "groupname";
        private const string ItemIdAttribute = "itemid";
        private const string AllowedAttribute = "allowed";

        /// <summary>
        /// Data flows writer -&gt; CryptoStream -&gt; FileStream, so the XML is encrypted as it is
        /// produced and no plain copy reaches disk.
        /// </summary>
        public static void SaveSettings(string fileName, Dictionary<Vallario.ServiceTool.Plugin.CBCU.Settings.SettingKey, bool> customerPlugins, Dictionary<Vallario.ServiceTool.Plugin.CBCU.Settings.SettingKey, bool> functionalities, Dictionary<string, bool> allowedGroups)
        {
            try
            {
                // FileMode.Create truncates an existing file, so a failed save can leave a partial
                // or empty file behind.
                using (Stream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite))
                {
                    Aes aes = Aes.Create();
                    // For "Settings.dat" the base name is "settings" (8 chars), which gives a
                    // 32-byte key and a 16-byte IV (see BuildKey and BuildIv).
                    ICryptoTransform encryptor = aes.CreateEncryptor(BuildKey(Path.GetFileNameWithoutExtension(fileName).ToLower(), 32), BuildIv(Path.GetFileNameWithoutExtension(fileName).ToLower(), 16));
                    // The nested usings dispose the writer first, which flushes the XML. The
                    // CryptoStream then writes its final padded block before the file closes, so
                    // this order must stay.
                    using (CryptoStream cryptoStream = new CryptoStream(fileStream, encryptor, CryptoStreamMode.Write))
                    {
                        using (XmlTextWriter writer = new XmlTextWriter(cryptoStream, Encoding.Default))
                        {
                            // Writes an XML declaration marked standalone="yes".
                            writer.WriteStartDocument(true);
                            writer.WriteStartElement(RootElement);
                            // Sections are written in the order groups, plugins, functionalities.
                            // The reader matches sections by name, so this order is not required
                            // when loading.
                            writer.WriteStartElement(AllowedGroupsElement);
                            WriteAllowedGroups(writer, allowedGroups);
                            writer.WriteEndElement();
                            writer.WriteStartElement(CustomerPluginsElement);
                            WriteKeyedSettings(writer, customerPlugins);
                            writer.WriteEndElement();
                            writer.WriteStartElement(FunctionalitiesElement);
                            WriteKeyedSettings(writer, functionalities);
                            writer.WriteEndElement();
                            writer.WriteEndElement();
                            writer.WriteEndDocument();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including I/O, crypto or XML errors, reaches the caller only as
                // this exception carrying the file name.
                throw new SettingsWriteException(fileName, ex);
            }
        }

        /// <summary>
        /// Returns true whenever it returns; every failure is rethrown as FileException, so the
        /// result never reports a failed load. A missing section leaves its dictionary empty.
        /// </summary>
        public static bool LoadSettings(string fileName, ref Dictionary<Vallario.ServiceTool.Plugin.CBCU.Settings.SettingKey, bool> customerPlugins, ref Dictionary<Vallario.ServiceTool.Plugin.CBCU.Settings.SettingKey, bool> functionalities, ref Dictionary<string, bool> allowedGroups)
        {
            string elementName = null;
            bool loaded = false;
            // Any dictionaries passed in are discarded and replaced. The two keyed tables compare
            // keys with SettingKeyComparer.
            customerPlugins = new Dictionary<Vallario.ServiceTool.Plugin.CBCU.Settings.SettingKey, bool>(new SettingKeyComparers.SettingKeyComparer());
            functionalities = new Dictionary<Vallario.ServiceTool.Plugin.CBCU.Settings.SettingKey, bool>(new SettingKeyComparers.SettingKeyComparer());
            allowedGroups = new Dictionary<string, bool>();
            try
            {
                // OpenOrCreate creates the file if it does not exist, instead of failing as Open
                // would.
                using (Stream fileStream = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.Read))
                {
                    Aes aes = (Aes)CreateAes();
                    // Uses the same name-based key and IV derivation as SaveSettings, so a file
                    // that is renamed after saving will not decrypt.
                    ICryptoTransform decryptor = (ICryptoTransform)CreateDecryptor(aes, DeriveKeyBytes(ToLowerText(GetFileBaseName(fileName)), 32), DeriveIvBytes(ToLowerText(GetFileBaseName(fileName)), 16));
                    using (CryptoStream cryptoStream = new CryptoStream(fileStream, decryptor, CryptoStreamMode.Read))
                    {
                        using (XmlTextReader reader = new XmlTextReader(cryptoStream))
                        {
                            // Document type definitions are refused, so a file containing one
                            // fails to load.
                            reader.DtdProcessing = DtdProcessing.Prohibit;
                            // Section elements are recognized at any depth, not only directly
                            // under the root element.
                            while (ReadNode(reader))
                            {
                                if (GetNodeType(reader) != XmlNodeType.Element)
                                {
                                    continue;
                                }
                                elementName = (string)GetNodeName(reader);
                                if (elementName == null)
                                {
                                    continue;
                                }
                                if (StringEquals(elementName, AllowedGroupsElement))
                                {
                                    // The subtree reader limits ReadAllowedGroups to the Setting
                                    // elements inside this section.
                                    ReadAllowedGroups((XmlReader)ReadSubtree(reader), ref allowedGroups);
                                }
                                else if (StringEquals(elementName, CustomerPluginsElement))
                                {
                                    ReadKeyedSettings((XmlReader)ReadSubtree(reader), ref customerPlugins);
                                }
                                else if (StringEquals(elementName, FunctionalitiesElement))
                                {
                                    ReadKeyedSettings((XmlReader)ReadSubtree(reader), ref functionalities);
                                }
                            }
                        }
                    }
                }
                // Reached only after the whole file has been read and decrypted without an
                // exception.
                loaded = true;
            }
            catch (Exception ex)
            {
                throw new FileException(fileName, ex);
            }
            return loaded;
        }

        /// <summary>
        /// Each entry becomes a Setting element with groupname, itemid and allowed attributes.
        /// WriteValue writes the bool as "true" or "false", which bool.Parse accepts on reading.
        /// </summary>
        private static void WriteKeyedSettings(XmlWriter writer, Dictionary<Vallario.ServiceTool.Plugin.CBCU.Settings.SettingKey, bool> settings)
        {
            foreach (KeyValuePair<Vallario.ServiceTool.Plugin.CBCU.Settings.SettingKey, bool> setting in settings)
            {
                writer.WriteStartElement(SettingElement);
                writer.WriteStartAttribute(GroupNameAttribute);
                writer.WriteValue(setting.Key.GroupName);
                writer.WriteEndAttribute();
                writer.WriteStartAttribute(ItemIdAttribute);
                writer.WriteValue(setting.Key.Item);
                writer.WriteEndAttribute();
                writer.WriteStartAttribute(AllowedAttribute);
                writer.WriteValue(setting.Value);
                writer.WriteEndAttribute();
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Same element as WriteKeyedSettings but without an itemid attribute, because groups are
        /// keyed by name alone.
        /// </summary>
        private static void WriteAllowedGroups(XmlWriter writer, Dictionary<string, bool> groups)
        {
            foreach (KeyValuePair<string, bool> group in groups)
            {
                writer.WriteStartElement(SettingElement);
                writer.WriteStartAttribute(GroupNameAttribute);
                writer.WriteValue(group.Key);
                writer.WriteEndAttribute();
                writer.WriteStartAttribute(AllowedAttribute);
                writer.WriteValue(group.Value);
                writer.WriteEndAttribute();
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Adds one entry per Setting element found; other elements and unknown attributes are
        /// ignored.
        /// </summary>
        private static void ReadAllowedGroups(XmlReader reader, ref Dictionary<string, bool> groups)
        {
            string groupName = null;
            bool allowed = false;
            string attributeName = null;
            while (ReadNode(reader))
            {
                if (GetNodeType(reader) != XmlNodeType.Element || !StringEquals(GetNodeName(reader), SettingElement))
                {
                    continue;
                }
                // Defaults for each element: a missing groupname becomes the empty string and a
                // missing allowed becomes false.
                groupName = string.Empty;
                allowed = false;
                while (MoveToNextAttribute(reader))
                {
                    attributeName = (string)GetNodeName(reader);
                    if (attributeName == null)
                    {
                        continue;
                    }
                    if (StringEquals(attributeName, GroupNameAttribute))
                    {
                        groupName = (string)GetNodeValue(reader);
                    }
                    else if (StringEquals(attributeName, AllowedAttribute))
                    {
                        allowed = ParseBool(GetNodeValue(reader));
                    }
                }
                // Add throws on a repeated group name, and LoadSettings reports that as a
                // FileException.
                groups.Add(groupName, allowed);
            }
        }

        /// <summary>
        /// Works like ReadAllowedGroups but builds a SettingKey from groupname and itemid.
        /// </summary>
        private static void ReadKeyedSettings(XmlReader reader, ref Dictionary<Vallario.ServiceTool.Plugin.CBCU.Settings.SettingKey, bool> settings)
        {
            string groupName = null;
            int itemId = 0;
            bool allowed = false;
            string attributeName = null;
            while (ReadNode(reader))
            {
                if (GetNodeType(reader) != XmlNodeType.Element || !StringEquals(GetNodeName(reader), SettingElement))
                {
                    continue;
                }
                groupName = string.Empty;
                // A missing itemid yields item -1; for example, an element with only groupname="A"
                // becomes key ("A", -1).
                itemId = -1;
                allowed = false;
                while (MoveToNextAttribute(reader))
                {
                    attributeName = (string)GetNodeName(reader);
                    if (attributeName == null)
                    {
                        continue;
                    }
                    if (StringEquals(attributeName, GroupNameAttribute))
                    {
                        groupName = (string)GetNodeValue(reader);
                    }
                    else if (StringEquals(attributeName, ItemIdAttribute))
                    {
                        // A non-numeric itemid throws FormatException, which ends the whole load.
                        itemId = ParseInt(GetNodeValue(reader));
                    }
                    else if (StringEquals(attributeName, AllowedAttribute))
                    {
                        allowed = ParseBool(GetNodeValue(reader));
                    }
                }
                // A repeated key, as judged by the dictionary's comparer, makes Add throw.
                settings.Add(new Vallario.ServiceTool.Plugin.CBCU.Settings.SettingKey(groupName, itemId), allowed);
            }
        }

        /// <summary>
        /// Doubles the text until it is long enough, then keeps the first length characters. For
        /// "settings" (8) with length 32: 8 -&gt; 16 -&gt; 32, giving "settings" four times.
        /// </summary>
        private static byte[] BuildKey(string text, int length)
        {
            while (GetLength(text) < length)
            {
                text = (string)ConcatStrings(text, text);
            }
            string keyText = (string)Substring(text, 0, length);
            // ASCII encoding gives one byte per character, so the result is exactly length bytes:
            // a 32-byte key selects AES-256.
            return GetEncodedBytes(GetAsciiEncoding(), keyText);
        }

        /// <summary>
        /// Doubles like BuildKey but keeps the last length characters. For "abc" with length 16: 3
        /// -&gt; 6 -&gt; 12 -&gt; 24, and Substring(8, 16) is taken.
        /// </summary>
        private static byte[] BuildIv(string text, int length)
        {
            while (GetLength(text) < length)
            {
                text = (string)ConcatStrings(text, text);
            }
            string ivText = (string)Substring(text, GetLength(text) - length, length);
            return GetEncodedBytes(GetAsciiEncoding(), ivText);
        }

        internal static object CreateAes()
        {
            return Aes.Create();
        }

        internal static object GetFileBaseName(object path)
        {
            return Path.GetFileNameWithoutExtension((string)path);
        }

        internal static object ToLowerText(object text)
        {
            return ((string)text).ToLower();
        }

        internal static byte[] DeriveKeyBytes(object text, int length)
        {
            return BuildKey((string)text, length);
        }

        internal static byte[] DeriveIvBytes(object text, int length)
        {
            return BuildIv((string)text, length);
        }

        internal static object CreateDecryptor(object algorithm, byte[] key, byte[] iv)
        {
            return ((SymmetricAlgorithm)algorithm).CreateDecryptor(key, iv);
        }

        internal static XmlNodeType GetNodeType(object reader)
        {
            return ((XmlReader)reader).NodeType;
        }

        internal static object GetNodeName(object reader)
        {
            return ((XmlReader)reader).Name;
        }

        /// <summary>
        /// Compares as strings with ordinal, case-sensitive equality, so element names must match
        /// exactly.
        /// </summary>
        internal static bool StringEquals(object left, object right)
        {
            return (string)left == (string)right;
        }

        internal static object ReadSubtree(object reader)
        {
            return ((XmlReader)reader).ReadSubtree();
        }

        internal static bool ReadNode(object reader)
        {
            return ((XmlReader)reader).Read();
        }

        internal static void DisposeObject(object disposable)
        {
            ((IDisposable)disposable).Dispose();
        }

        internal static object GetNodeValue(object reader)
        {
            return ((XmlReader)reader).Value;
        }

        /// <summary>
        /// bool.Parse ignores case and surrounding whitespace, but throws on anything other than
        /// true or false.
        /// </summary>
        internal static bool ParseBool(object text)
        {
            return bool.Parse((string)text);
        }

        internal static bool MoveToNextAttribute(object reader)
        {
            return ((XmlReader)reader).MoveToNextAttribute();
        }

        internal static int ParseInt(object text)
        {
            return int.Parse((string)text);
        }

        internal static object ConcatStrings(object first, object second)
        {
            return string.Concat((string)first, (string)second);
        }

        internal static int GetLength(object text)
        {
            return ((string)text).Length;
        }

        internal static object Substring(object text, int startIndex, int length)
        {
            return ((string)text).Substring(startIndex, length);
        }

        internal static object GetAsciiEncoding()
        {
            return Encoding.ASCII;
        }

        internal static byte[] GetEncodedBytes(object encoding, object text)
        {
            return ((Encoding)encoding).GetBytes((string)text);
        }
    }
}
