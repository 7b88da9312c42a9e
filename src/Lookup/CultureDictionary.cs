/*
 * Finds a localized string by reader name and key. It first tries the section for the current
 * thread's UI culture, then the reader's culture-independent values.
 */
using System.Collections.Generic;
using System.Threading;
using XmlSectionReader = XmlSettings.XmlSettingsReader;

namespace Lookup
{
	internal class CultureDictionary
	{
		private Dictionary<string, XmlSectionReader> readers;

		private bool TryGetValue(Dictionary<string, string> values, string key, out string value)
		{
			// Assigning first means the out parameter has a value on every path.
			value = string.Empty;
			if (values.ContainsKey(key))
			{
				value = values[key];
				return true;
			}
			return false;
		}

		public bool TryGetLocalized(string name, string key, out string value)
		{
			if (readers.ContainsKey(name))
			{
				XmlSectionReader reader = readers[name];
				string culture = Thread.CurrentThread.CurrentUICulture.Name;
				if (reader.Sections.ContainsKey(culture) && TryGetValue(reader.Sections[culture], key, out value))
				{
					return true;
				}
				if (TryGetValue(reader.Values, key, out value))
				{
					return true;
				}
			}
			// On any miss, including an unknown reader name, the caller gets the name back, not
			// the key.
			value = name;
			return false;
		}
	}
}
