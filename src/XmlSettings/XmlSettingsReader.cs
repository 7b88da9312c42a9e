namespace XmlSettings {
    internal class XmlSettingsReader {
        public string Name { get; private set; }

        public System.Collections.Generic.Dictionary<string, string> Values { get; private set; }

        public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>> Sections { get; private set; }

        /// <summary>
        /// Reads one entry of a settings file: its Name attribute, the child elements of the given
        /// names, and each other child element as a section (e.g. per culture) of the same names.
        /// </summary>
        public XmlSettingsReader(System.Xml.XmlNode node, System.Collections.Generic.List<string> names) {
            Name = node.Attributes["Name"].Value;
            Values = ReadValues(node, names);
            Sections = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>>();
            foreach (System.Xml.XmlNode section in node.ChildNodes) {
                if (section.NodeType == System.Xml.XmlNodeType.Element && !names.Contains(section.Name)) {
                    Sections.Add(section.Name, ReadValues(section, names));
                }
            }
        }

        private System.Collections.Generic.Dictionary<string, string> ReadValues(System.Xml.XmlNode node, System.Collections.Generic.List<string> names) {
            System.Collections.Generic.Dictionary<string, string> values = new System.Collections.Generic.Dictionary<string, string>();
            System.Xml.XmlNode child;
            foreach (string name in names) {
                child = node.SelectSingleNode(name);
                if (child != null) {
                    values.Add(name, child.InnerText);
                }
            }

            return values;
        }
    }
}
