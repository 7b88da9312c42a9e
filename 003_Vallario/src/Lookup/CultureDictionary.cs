using System.Collections.Generic;
using System.Threading;
using XmlConfigReader;

namespace Lookup
{
	internal class CultureDictionary
	{
		private Dictionary<string, XmlSectionReader> readers;

		private bool TryGetValue(Dictionary<string, string> values, string key, out string value)
		{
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
				if (reader.GetSections().ContainsKey(culture) && TryGetValue(reader.GetSections()[culture], key, out value))
				{
					return true;
				}
				if (TryGetValue(reader.GetValues(), key, out value))
				{
					return true;
				}
			}
			value = name;
			return false;
		}
	}
}
