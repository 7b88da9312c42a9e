/*
 * Stores three permission tables in an AES-encrypted XML file and reads them back. SaveSettings
 * writes XML through a CryptoStream into the file. TryLoadSettings decrypts the same byte stream,
 * walks its elements and hands each known section to a reader that fills one dictionary. Both
 * paths derive the key and IV from the lowercased file name without extension, so a file only
 * decrypts under the base name it was written with. Section and attribute names must match exactly
 * between the write and read paths. The small object-typed helpers at the end wrap the reader,
 * string and encoding calls these paths make.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Security.Cryptography;

using Vallario.ServiceTool.Plugin.CBCU.Settings;

namespace Persistence {
    internal class SettingsFile {
        /// <summary>
        /// Of these names, FunctionalitiesElementName, SettingElementName and AllowedAttributeName
        /// are used by both the writer and the readers, so renaming one of them stops existing
        /// files from matching on load.
        /// </summary>
        private const string StoreElementName = "Zr32aSettingsStore";
        private const string CustomerPluginsElementName = "CustomerPlugins";
        private const string FunctionalitiesElementName = "Functionalities";
        private const string AllowedElementName = "ZR32AAllowed";
        private const string SettingElementName = "Setting";
        private const string GroupNameAttributeName = "groupname";
        private const string ItemIdAttributeName = "itemid";
        private const string AllowedAttributeName = "allowed";
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SettingsFile() {
        }
        static SettingsFile() {
        }
        /// <summary>
        /// Creates the file, or overwrites an existing one, and writes one root element holding
        /// three sections in a fixed order: the allowed entries, then customerPlugins, then
        /// functionalities. Any failure, whether I/O, crypto or XML, is rethrown as
        /// HistoryFileException built from the file name and the caught exception.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SaveSettings(string fileName, Dictionary<SettingKey, bool> customerPlugins, Dictionary<SettingKey, bool> functionalities, Dictionary<string, bool> allowed) {
            try {
                // FileMode.Create truncates an existing file before anything is written, so a
                // failure part-way leaves partial data rather than the old contents.
                using (Stream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite)) {
                    Aes aes = Aes.Create();
                    // The key is the first 32 and the IV the last 16 characters of the repeated
                    // base name, so both depend only on the file name; TryLoadSettings must derive
                    // them the same way.
                    ICryptoTransform encryptor = aes.CreateEncryptor(
                        BuildKey(System.IO.Path.GetFileNameWithoutExtension(fileName).ToLower(), 32),
                        BuildIv(System.IO.Path.GetFileNameWithoutExtension(fileName).ToLower(), 16));

                    // The nested using blocks dispose the writer first, which flushes the XML into
                    // the CryptoStream, and then the CryptoStream, which writes the final padded
                    // block before the file closes; the encrypted output is only complete after
                    // both.
                    using (CryptoStream cryptoStream = new CryptoStream(fileStream, encryptor, CryptoStreamMode.Write)) {
                        using (XmlTextWriter writer = new XmlTextWriter(cryptoStream, Encoding.Default)) {
                            // Passing true marks the XML declaration as standalone.
                            writer.WriteStartDocument(true);
                            writer.WriteStartElement(StringDecoder.DecodeBase64Unicode("WgByADMAMgBhAFMAZQB0AHQAaQBuAGcAcwBTAHQAbwByAGUA"));
                            // TryLoadSettings matches this exact section name to fill the allowed
                            // dictionary.
                            writer.WriteStartElement(StringDecoder.DecodeBase64Unicode("WgBSADMAMgBBAEEAbABsAG8AdwBlAGQA"));

                            WriteAllowedEntries(writer, allowed);

                            writer.WriteEndElement();
                            // On load this section name routes its Setting elements into
                            // customerPlugins.
                            writer.WriteStartElement(StringDecoder.DecodeBase64Unicode("QwB1AHMAdABvAG0AZQByAFAAbAB1AGcAaQBuAHMA"));

                            WriteSettingEntries(writer, customerPlugins);

                            writer.WriteEndElement();
                            writer.WriteStartElement(FunctionalitiesElementName);

                            WriteSettingEntries(writer, functionalities);

                            writer.WriteEndElement();
                            // Closes the root element; WriteEndDocument then closes anything still
                            // open.
                            writer.WriteEndElement();
                            writer.WriteEndDocument();
                        }
                    }

                }
            }
            catch (System.Exception ex) {
                throw new LocalizedErrors.HistoryFileException(fileName, ex);
            }
        }
        /// <summary>
        /// Replaces all three ref dictionaries with fresh ones before reading, so callers lose
        /// their earlier contents even when the load throws; the two SettingKey tables use
        /// SettingKeyComparer for lookups and duplicate checks. Returns true on success, while
        /// every failure surfaces as a FileException carrying the file name instead of a false
        /// result.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool TryLoadSettings(string fileName, ref Dictionary<SettingKey, bool> customerPlugins, ref Dictionary<SettingKey, bool> functionalities, ref Dictionary<string, bool> allowed) {
            string elementName = default;

            customerPlugins = new Dictionary<SettingKey, bool>(new SettingKeyComparers.SettingKeyComparer());
            functionalities = new Dictionary<SettingKey, bool>(new SettingKeyComparers.SettingKeyComparer());
            allowed = new Dictionary<string, bool>();

            try {
                Stream fileStream = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.Read);
                try {
                    Aes aes = Aes.Create();
                    // Derives the same key and IV as SaveSettings; under a different base name the
                    // bytes do not decrypt to the written XML.
                    ICryptoTransform decryptor = (System.Security.Cryptography.ICryptoTransform)aes.CreateDecryptor(BuildKey(System.IO.Path.GetFileNameWithoutExtension(fileName).ToLower(), 32), BuildIv(System.IO.Path.GetFileNameWithoutExtension(fileName).ToLower(), 16));
                    CryptoStream cryptoStream = new CryptoStream(fileStream, decryptor, CryptoStreamMode.Read);
                    try {
                        XmlTextReader reader = new XmlTextReader(cryptoStream);
                        // With no resolver, the reader fetches no external DTDs or entities that
                        // the document refers to.
                        reader.XmlResolver = null;
                        try {
                            // Only element start nodes are examined; the root element matches no
                            // section name, so it is passed over and the loop moves on into its
                            // children.
                            while (ReadNext(reader)) {
                                if (GetNodeType(reader) != XmlNodeType.Element) {
                                    continue;
                                }
                                object name = GetNodeName(reader);
                                elementName = (string)name;
                                if (name == null) {
                                    continue;
                                }
                                if (StringEquals(elementName, StringDecoder.DecodeBase64Unicode("WgBSADMAMgBBAEEAbABsAG8AdwBlAGQA"))) {
                                    // The section reader advances the underlying reader as it
                                    // consumes the section's contents, so the outer loop does not
                                    // see that section's Setting elements itself.
                                    ReadAllowedEntries((XmlReader)ReadSubtreeOf(reader), ref allowed);
                                }
                                else if (StringEquals(elementName, StringDecoder.DecodeBase64Unicode("QwB1AHMAdABvAG0AZQByAFAAbAB1AGcAaQBuAHMA"))) {
                                    ReadSettingEntries((XmlReader)ReadSubtreeOf(reader), ref customerPlugins);
                                }
                                else if (StringEquals(elementName, FunctionalitiesElementName)) {
                                    ReadSettingEntries((XmlReader)ReadSubtreeOf(reader), ref functionalities);
                                }
                            }
                        }
                        finally {
                            if (reader != null) {
                                DisposeObject(reader);
                            }
                        }
                    }
                    finally {
                        if (cryptoStream != null) {
                            DisposeObject(cryptoStream);
                        }
                    }
                }
                finally {
                    if (fileStream != null) {
                        DisposeObject(fileStream);
                    }
                }
                return true;
            }
            catch (System.Exception ex) {
                throw new FileErrors.FileException(fileName, ex);
            }
        }
        /// <summary>
        /// Writes one Setting element per entry, in the dictionary's enumeration order, with the
        /// group name, item and allowed flag as attributes; an empty dictionary leaves the section
        /// element empty. ReadSettingEntries looks for these same three attribute names.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void WriteSettingEntries(XmlWriter writer, Dictionary<SettingKey, bool> entries) {
            foreach (KeyValuePair<SettingKey, bool> entry in entries) {
                writer.WriteStartElement(SettingElementName);
                writer.WriteStartAttribute(StringDecoder.DecodeBase64Unicode("ZwByAG8AdQBwAG4AYQBtAGUA"));
                writer.WriteValue(entry.Key.GroupName);
                writer.WriteEndAttribute();
                writer.WriteStartAttribute(StringDecoder.DecodeBase64Unicode("aQB0AGUAbQBpAGQA"));
                writer.WriteValue(entry.Key.Item);
                writer.WriteEndAttribute();
                writer.WriteStartAttribute(AllowedAttributeName);
                // WriteValue writes a bool as lowercase true or false, which bool.Parse accepts on
                // load.
                writer.WriteValue(entry.Value);
                writer.WriteEndAttribute();
                writer.WriteEndElement();
            }
        }
        /// <summary>
        /// Works like WriteSettingEntries but writes only group name and allowed attributes,
        /// because allowed entries are keyed by a plain string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void WriteAllowedEntries(System.Xml.XmlWriter writer, System.Collections.Generic.Dictionary<System.String, System.Boolean> entries) {
            foreach (System.Collections.Generic.KeyValuePair<System.String, System.Boolean> entry in entries) {
                writer.WriteStartElement(SettingElementName);
                writer.WriteStartAttribute(StringDecoder.DecodeBase64Unicode("ZwByAG8AdQBwAG4AYQBtAGUA"));
                writer.WriteValue(entry.Key);
                writer.WriteEndAttribute();
                writer.WriteStartAttribute(AllowedAttributeName);
                writer.WriteValue(entry.Value);
                writer.WriteEndAttribute();
                writer.WriteEndElement();
            }
        }
        /// <summary>
        /// Adds one entry per Setting element in the section, keyed by its group-name attribute. A
        /// Setting without that attribute gets the empty string as key, and one without an allowed
        /// attribute counts as not allowed. A repeated group name makes Add throw, and so does an
        /// allowed value that bool.Parse rejects; either one aborts the whole load.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void ReadAllowedEntries(System.Xml.XmlReader reader,
            ref System.Collections.Generic.Dictionary<System.String, System.Boolean> entries) {
            string groupName = default;
            bool isAllowed = default;
            string attributeName = default;

            while (ReadNext(reader)) {
                if (GetNodeType(reader) != System.Xml.XmlNodeType.Element) {
                    continue;
                }
                if (!StringEquals(GetNodeName(reader), SettingElementName)) {
                    continue;
                }
                if (!StringEquals(GetNodeName(reader), SettingElementName)) {
                    continue;
                }
                // The defaults are reset for each element, so values from the previous Setting
                // never carry over.
                groupName = string.Empty;
                isAllowed = false;
                // MoveToNextAttribute steps from the element onto its first attribute and then
                // onward, and returns false after the last one; attributes with other names are
                // ignored.
                while (MoveToNextAttributeOf(reader)) {
                    object name = GetNodeName(reader);
                    attributeName = (string)name;
                    if (name == null) {
                        continue;
                    }
                    if (StringEquals(attributeName, StringDecoder.DecodeBase64Unicode("ZwByAG8AdQBwAG4AYQBtAGUA"))) {
                        groupName = (string)GetNodeValue(reader);
                    }
                    else if (StringEquals(attributeName, AllowedAttributeName)) {
                        isAllowed = ParseBool(GetNodeValue(reader));
                    }
                }
                entries.Add(groupName, isAllowed);
            }
        }
        /// <summary>
        /// Runs the same scan as ReadAllowedEntries but also reads the item id, so each entry is
        /// keyed by a SettingKey of group name and item. A missing item id becomes -1, a missing
        /// group name the empty string and a missing allowed flag false. A non-integer or
        /// out-of-range item id makes int.Parse throw, and a key the comparer already holds makes
        /// Add throw; either one fails the load.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void ReadSettingEntries(System.Xml.XmlReader reader,
            ref System.Collections.Generic.Dictionary<Vallario.ServiceTool.Plugin.CBCU.Settings.SettingKey, System.Boolean> entries) {
            string groupName = default;
            int itemId = default;
            bool isAllowed = default;
            string attributeName = default;

            while (ReadNext(reader)) {
                if (GetNodeType(reader) != System.Xml.XmlNodeType.Element) {
                    continue;
                }
                if (!StringEquals(GetNodeName(reader), SettingElementName)) {
                    continue;
                }
                groupName = string.Empty;
                itemId = -1;
                isAllowed = false;
                while (MoveToNextAttributeOf(reader)) {
                    object name = GetNodeName(reader);
                    attributeName = (string)name;
                    if (name == null) {
                        continue;
                    }
                    if (StringEquals(attributeName, StringDecoder.DecodeBase64Unicode("ZwByAG8AdQBwAG4AYQBtAGUA"))) {
                        groupName = (string)GetNodeValue(reader);
                    }
                    else if (StringEquals(attributeName, StringDecoder.DecodeBase64Unicode("aQB0AGUAbQBpAGQA"))) {
                        itemId = ParseInt(GetNodeValue(reader));
                    }
                    else if (StringEquals(attributeName, AllowedAttributeName)) {
                        isAllowed = ParseBool(GetNodeValue(reader));
                    }
                }
                entries.Add(new Vallario.ServiceTool.Plugin.CBCU.Settings.SettingKey(groupName, itemId), isAllowed);
            }
        }

        /// <summary>
        /// Repeats the text by doubling it until it has at least length characters, then returns
        /// the first length characters as ASCII bytes. For the base name settings and a length of
        /// 32, the text grows 8, 16, 32, so the key is settings four times over.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static byte[] BuildKey(string text, int length) {
            String part = default;

            while (GetLength(text) < length) {
                text = (string)Concatenate(text, text);
            }

            part = (string)GetSubstring(text, 0, length);

            return GetBytesOf(GetAsciiEncoding(), part);
        }

        /// <summary>
        /// Doubles the text the same way but keeps the last length characters. For abc and a length
        /// of 16, the text grows 3, 6, 12, 24, and the IV is characters 8 through 23,
        /// cabcabcabcabcabc.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static byte[] BuildIv(string text, int length) {
            String part = default;

            while (GetLength(text) < length)
            {
                text = (string)Concatenate(text, text);
            }

            part = (string)GetSubstring(text, (GetLength(text) - length), length);

            return GetBytesOf(GetAsciiEncoding(), part);
        }

        /// <summary>
        /// These helpers take and return object and cast inside, so a value of the wrong type fails
        /// with InvalidCastException at run time instead of at compile time.
        /// </summary>
        internal static object CreateAes() {
            object aes = System.Security.Cryptography.Aes.Create();
            object result = aes;
            return result;
        }

        internal static object GetFileBaseName(object path) {
            string baseName = System.IO.Path.GetFileNameWithoutExtension((string)path);
            object result = baseName;
            return result;
        }

        internal static object ToLowerString(object text) {
            string lower = ((string)text).ToLower();
            object result = lower;
            return result;
        }

        internal static byte[] GetKeyBytes(object text, int length) {
            byte[] bytes = BuildKey((string)text, length);
            byte[] result = bytes;
            return result;
        }

        internal static byte[] GetIvBytes(object text, int length) {
            byte[] bytes = BuildIv((string)text, length);
            byte[] result = bytes;
            return result;
        }

        internal static object CreateDecryptorObject(object algorithm, byte[] key, byte[] iv) {
            object decryptor = ((System.Security.Cryptography.SymmetricAlgorithm)algorithm).CreateDecryptor(key, iv);
            object result = decryptor;
            return result;
        }

        internal static System.Xml.XmlNodeType GetNodeType(object reader) {
            System.Xml.XmlNodeType nodeType = ((System.Xml.XmlReader)reader).NodeType;
            System.Xml.XmlNodeType result = nodeType;
            return result;
        }

        internal static object GetNodeName(object reader) {
            object name = ((System.Xml.XmlReader)reader).Name;
            object result = name;
            return result;
        }

        /// <summary>
        /// String equality is ordinal and case-sensitive. Two nulls compare equal, and a null name
        /// against a constant name is false, so nameless nodes never match a section.
        /// </summary>
        internal static bool StringEquals(object left, object right) {
            bool equal = (string)left == (string)right;
            return equal;
        }

        /// <summary>
        /// The returned reader starts before the current element, so its first Read lands on the
        /// section element itself, and it stops at that element's end tag.
        /// </summary>
        internal static object ReadSubtreeOf(object reader) {
            object subtree = ((System.Xml.XmlReader)reader).ReadSubtree();
            object result = subtree;
            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadNext(object reader) {
            bool hasNode = ((System.Xml.XmlReader)reader).Read();
            return hasNode;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DisposeObject(object disposable) {
            ((System.IDisposable)disposable).Dispose();
        }


        internal static bool AlwaysTrue() {
            return true;
        }

        internal static bool AlwaysFalse() {
            return false;
        }

        /// <summary>
        /// On an attribute this is the attribute's text; on an element it is the empty string.
        /// </summary>
        internal static object GetNodeValue(object reader) {
            object value = ((System.Xml.XmlReader)reader).Value;
            object result = value;
            return result;
        }

        /// <summary>
        /// bool.Parse accepts true or false in any letter case, with surrounding whitespace, and
        /// throws FormatException for any other text, including the empty string.
        /// </summary>
        internal static bool ParseBool(object text) {
            bool value = bool.Parse((string)text);
            return value;
        }

        internal static bool MoveToNextAttributeOf(object reader) {
            bool moved = ((System.Xml.XmlReader)reader).MoveToNextAttribute();
            return moved;
        }

        /// <summary>
        /// int.Parse throws FormatException for non-numeric text and OverflowException for values
        /// outside the Int32 range.
        /// </summary>
        internal static int ParseInt(object text) {
            int value = int.Parse((string)text);
            return value;
        }

        internal static object Concatenate(object first, object second) {
            object joined = string.Concat((string)first, (string)second);
            object result = joined;
            return result;
        }

        internal static int GetLength(object text) {
            int length = ((string)text).Length;
            return length;
        }

        /// <summary>
        /// Substring throws ArgumentOutOfRangeException when start plus length runs past the text;
        /// the doubling loops in BuildKey and BuildIv make the text long enough first.
        /// </summary>
        internal static object GetSubstring(object text, int start, int length) {
            object part = ((string)text).Substring(start, length);
            object result = part;
            return result;
        }

        /// <summary>
        /// Encoding.ASCII replaces characters above 127 with a question mark instead of throwing.
        /// </summary>
        internal static object GetAsciiEncoding() {
            object encoding = System.Text.Encoding.ASCII;
            object result = encoding;
            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static byte[] GetBytesOf(object encoding, object text) {
            byte[] bytes = ((System.Text.Encoding)encoding).GetBytes((string)text);
            return bytes;
        }
    }
}
