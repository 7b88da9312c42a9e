/*
 * Looks up a keyed text for a named settings entry. It prefers the section named after the current
 * thread's UI culture, then the entry's section-free values, and finally falls back to the name
 * itself.
 */
namespace XmlSettings {
    internal class CultureSettingsResolver {
        private System.Collections.Generic.Dictionary<string, XmlSettings.XmlSettingsReader> readers;

        /// <summary>Resolves entries from the given settings files, keyed by name.</summary>
        internal CultureSettingsResolver(System.Collections.Generic.Dictionary<string, XmlSettings.XmlSettingsReader> readers) {
            this.readers = readers;
        }

        /// <summary>
        /// Gives string.Empty on a miss, but TryResolve replaces that with the name before it
        /// returns false.
        /// </summary>
        private bool TryGetEntry(System.Collections.Generic.Dictionary<string, string> values, string key, out string value) {
            value = string.Empty;
            if (values.ContainsKey(key)) {
                value = values[key];
                return true;
            }

            return false;
        }

        public bool TryResolve(string name, string key, out string value) {
            if (!readers.ContainsKey(name)) {
                value = name;
                return false;
            }

            XmlSettings.XmlSettingsReader reader = readers[name];
            // The exact culture name is used, so under de-DE only a de-DE section matches and a de
            // section is never tried.
            string culture = (string) GetCultureName(GetCurrentUICulture(GetCurrentThread()));
            if (reader.Sections.ContainsKey(culture) && TryGetEntry(reader.Sections[culture], key, out value)) {
                return true;
            }

            if (TryGetEntry(reader.Values, key, out value)) {
                return true;
            }

            // Both misses return the name as the value. For example, an unknown name Foo or a
            // missing key gives Foo and false.
            value = name;
            return false;
        }

        internal static object GetCurrentThread() {
            return System.Threading.Thread.CurrentThread;
        }

        internal static object GetCurrentUICulture(object thread) {
            return ((System.Threading.Thread) thread).CurrentUICulture;
        }

        internal static object GetCultureName(object culture) {
            return ((System.Globalization.CultureInfo) culture).Name;
        }
    }
}
