/*
 * Loads an XML settings file once into named entries and answers lookups by entry name and key.
 * The constructor parses each element child of the root into an XmlSettingsReader, keyed by the
 * reader's Name. TryGetSetting first looks in the section named after the current thread's UI
 * culture and then in the entry's culture-independent values. A failed lookup returns false and
 * hands back the entry name itself as the value.
 */
using XmlSettings;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Xml;

namespace Config.Lookup
{
	internal class LocalizedStringLookup
	{

		/// <summary>
		/// Die geladenen Einstellungen, nach ihrem Namen geordnet.
		/// </summary>
		private object settingsByName;

		/// <summary>
		/// Loads the entries of a settings file, each child of the root being one entry (see
		/// XmlSettingsReader), with the values of the given element names.
		/// </summary>
		internal LocalizedStringLookup(string fileName, List<string> names)
		{
			// XmlDocument.Load throws if the file is missing or is not well-formed XML, so the
			// constructor has no partial state to fall back on.
			XmlDocument document = new XmlDocument();
			document.Load(fileName);
			Dictionary<string, XmlSettingsReader> settings = new Dictionary<string, XmlSettingsReader>();
			foreach (XmlNode node in document.DocumentElement.ChildNodes)
			{
				// Only element children become entries; comments, text and whitespace nodes under
				// the root are skipped.
				if (node.NodeType == XmlNodeType.Element)
				{
					XmlSettingsReader reader = new XmlSettingsReader(node, names);
					// The indexer assignment means a later entry with the same Name replaces an
					// earlier one instead of throwing.
					settings[reader.Name] = reader;
				}
			}
			settingsByName = settings;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool TryGetEntry(Dictionary<string, string> entries, string key, out string value)
		{
			// The out value is set before the check so it is assigned on a miss as well.
			value = string.Empty;
			if (entries.ContainsKey(key))
			{
				value = entries[key];
				return true;
			}
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool TryGetSetting(string name, string key, out string value)
		{
			Dictionary<string, XmlSettingsReader> settings = (Dictionary<string, XmlSettingsReader>)settingsByName;
			if (settings.ContainsKey(name))
			{
				XmlSettingsReader reader = settings[name];
				string culture = (string)GetCultureName(GetUICulture(GetCurrentThread()));
				// The section is matched by exact culture name only. For example, with UI culture
				// de-AT only a section named de-AT is tried, never de, before falling back to
				// Values.
				if (reader.Sections.ContainsKey(culture) && TryGetEntry(reader.Sections[culture], key, out value))
				{
					return true;
				}
				if (TryGetEntry(reader.Values, key, out value))
				{
					return true;
				}
			}
			// On a miss the entry name, not the key, is returned as the value, so callers get a
			// visible placeholder.
			value = name;
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetCurrentThread()
		{
			return Thread.CurrentThread;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetUICulture(object thread)
		{
			return ((Thread)thread).CurrentUICulture;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetCultureName(object culture)
		{
			return ((CultureInfo)culture).Name;
		}
	}

}
