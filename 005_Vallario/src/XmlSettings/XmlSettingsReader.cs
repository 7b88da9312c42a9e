namespace XmlSettings {
    internal class XmlSettingsReader {
        public string Name { get; private set; }

        public System.Collections.Generic.Dictionary<string, string> Values { get; private set; }

        public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>> Sections { get; private set; }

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
