/*
 * Holds a name, a flat field map and a map of named sections, each read through a public getter
 * and set only through a private setter. ReadValues builds a field map from an XML node by running
 * each key as an XPath query relative to that node and storing the first match's inner text under
 * that key.
 */
using System.Collections.Generic;
using System.Xml;

namespace Configuration
{
    internal class XmlSettingsReader
    {
        public string GetName()
        {
            return this.name;
        }

        private void SetName(string value)
        {
            this.name = value;
        }

        public Dictionary<string, string> GetFields()
        {
            return this.fields;
        }

        private void SetFields(Dictionary<string, string> value)
        {
            this.fields = value;
        }

        public Dictionary<string, Dictionary<string, string>> GetSections()
        {
            return this.sections;
        }

        private void SetSections(Dictionary<string, Dictionary<string, string>> value)
        {
            this.sections = value;
        }

        /// <summary>
        /// Keys with no matching node are left out, so the result can hold fewer entries than keys,
        /// and a key listed twice makes Dictionary.Add throw ArgumentException.
        /// </summary>
        private Dictionary<string, string> ReadValues(XmlNode node, List<string> keys)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            foreach (string text in keys)
            {
                XmlNode xmlNode = node.SelectSingleNode(text);
                if (xmlNode != null)
                {
                    dictionary.Add(text, xmlNode.InnerText);
                }
            }
            return dictionary;
        }

        private string name;

        private Dictionary<string, string> fields;

        private Dictionary<string, Dictionary<string, string>> sections;
    }

}
