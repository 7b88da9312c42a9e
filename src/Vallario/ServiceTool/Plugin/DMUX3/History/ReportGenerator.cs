/*
 * Builds an HTML report for one ActionItem by filling text templates read from application
 * resources. The shared templates are loaded once in the static constructor. GenerateHtml then
 * runs a fixed chain of string replacements over the action template: script marker, style, title,
 * note, action properties, and finally one entry block per data row. Values taken from the action,
 * its data table or the user configuration are HTML-encoded before insertion. The instance holds
 * the action, the plugin used to look up users, and the note that GenerateHtml sets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows;
using Vallario.ServiceTool.Interface;

namespace Vallario.ServiceTool.Plugin.DMUX3.History
{
  public class ReportGenerator
  {
    public static readonly string CsvSeparator;

    private ActionItem actionItem;
    private DMUX3 plugin;
    private string note;

    private static readonly string resourceBaseUri;
    private static string styleTemplate;
    private static string actionTemplate;
    private static string actionPropertyTemplate;
    private static string noteTemplate;
    private static string otherPropertyKeyTemplate;
    private static string otherPropertyValueTemplate;
    private static string otherPropertyUnitTemplate;
    private static string entryDividerTemplate;
    private static string pageBreakTemplate;

    public ReportGenerator(ActionItem actionItem, DMUX3 plugin)
    {
      this.actionItem = actionItem;
      this.plugin = plugin;
    }

    /// <summary>
    /// This runs once before first use. If any template resource cannot be read, the exception
    /// surfaces as TypeInitializationException and the class stays unusable for the rest of the
    /// process.
    /// </summary>
    static ReportGenerator()
    {
      CsvSeparator = StringDecoder.DecodeBase64Unicode("LAA=");
      resourceBaseUri = StringDecoder.DecodeBase64Unicode("");
      styleTemplate = LoadResourceText(StringDecoder.DecodeBase64Unicode(""));
      actionTemplate = LoadResourceText(StringDecoder.DecodeBase64Unicode("QQBjAHQAaQBvAG4AVABlAG0AcABsAGEAdABlAC4AdAB4AHQA"));
      actionPropertyTemplate = LoadResourceText(StringDecoder.DecodeBase64Unicode("QQBjAHQAaQBvAG4AUAByAG8AcABlAHIAdAB5AFQAZQBtAHAAbABhAHQAZQAuAHQAeAB0AA=="));
      noteTemplate = LoadResourceText(StringDecoder.DecodeBase64Unicode(""));
      otherPropertyKeyTemplate = LoadResourceText(StringDecoder.DecodeBase64Unicode(""));
      otherPropertyValueTemplate = LoadResourceText(StringDecoder.DecodeBase64Unicode(""));
      otherPropertyUnitTemplate = LoadResourceText(StringDecoder.DecodeBase64Unicode(""));
      entryDividerTemplate = LoadResourceText(StringDecoder.DecodeBase64Unicode("RQBuAHQAcgB5AEQAaQB2AGkAZABlAHIAVABlAG0AcABsAGEAdABlAC4AdAB4AHQA"));
      pageBreakTemplate = LoadResourceText(StringDecoder.DecodeBase64Unicode(""));
    }

    /// <summary>
    /// Combines resourceBaseUri and the file name into a URI, resolves it through the WPF resource
    /// system, and returns the whole stream as text.
    /// </summary>
    private static string LoadResourceText(string fileName)
    {
      using (var reader = new StreamReader(Application.GetResourceStream(new Uri(resourceBaseUri + fileName)).Stream))
        return reader.ReadToEnd();
    }

    /// <summary>
    /// Returns html with the entries marker replaced by the concatenated entries. Nothing else in
    /// the page is changed.
    /// </summary>
    private string GenerateEntries(string html)
    {
      var result = html;
      var entries = string.Empty;
      var withHeader = true;
      // There is one entry per data row. For example, three rows give the divider plus entry 0,
      // followed by entries 1 and 2. With no rows, the marker is replaced with nothing.
      for (var rowIndex = 0; rowIndex < actionItem.Data.Rows.Count; rowIndex++)
      {
        var entry = string.Empty;
        var templateName = actionItem.Action.ToString() + StringDecoder.DecodeBase64Unicode("VABlAG0AcABsAGEAdABlAC4AdAB4AHQA");
        // The per-action template is read from resources again for every row. Its name is formed
        // from the action's enum name and a fixed suffix.
        entry = LoadResourceText(templateName);
        // Only the first entry gets the divider and has column captions substituted. Later rows
        // receive values only.
        if (withHeader)
        {
          entry = entryDividerTemplate + entry;
          withHeader = false;
          entry = ReplaceEntryKeys(entry);
        }
        entry = ReplaceEntryValues(entry, rowIndex);
        entry = ReplaceOtherProperties(entry, rowIndex);
        entries = entries + entry;
      }
      result = result.Replace(StringDecoder.DecodeBase64Unicode("PAAlAEEAQwBUAEkATwBOAF8ARQBOAFQAUgBJAEUAUwAlAD4A"), entries);
      return result;
    }

    private string ReplaceOtherProperties(string entry, int rowIndex)
    {
      var result = entry;
      var properties = string.Empty;
      var columns = actionItem.Data.Columns;
      for (var columnIndex = 0; columnIndex < columns.Count; columnIndex++)
      {
        // Each column of the row is emitted as a key, value and unit triple in column order,
        // always with an empty unit.
        properties = properties + BuildOtherProperty(columns[columnIndex].Caption, actionItem.Data.Rows[rowIndex][columnIndex].ToString(), string.Empty);
      }
      result = result.Replace(StringDecoder.DecodeBase64Unicode("PAAlAE8AVABIAEUAUgBfAFAAUgBPAFAAUwAlAD4A"), properties);
      return result;
    }

    private string BuildOtherProperty(string key, string value, string unit)
    {
      var property = string.Empty;
      // The key, value and unit fragments come from three separate templates and are concatenated
      // in that order.
      property = property + otherPropertyKeyTemplate.Replace(StringDecoder.DecodeBase64Unicode("PAAlAE8AVABIAEUAUgBfAFAAUgBPAFAAXwBLAEUAWQAlAD4A"), WebUtility.HtmlEncode(key));
      property = property + otherPropertyValueTemplate.Replace(StringDecoder.DecodeBase64Unicode("PAAlAE8AVABIAEUAUgBfAFAAUgBPAFAAXwBWAEEATABVAEUAJQA+AA=="), WebUtility.HtmlEncode(value));
      property = property + otherPropertyUnitTemplate.Replace(StringDecoder.DecodeBase64Unicode("PAAlAE8AVABIAEUAUgBfAFAAUgBPAFAAXwBVAE4ASQBUACUAPgA="), WebUtility.HtmlEncode(unit));
      return property;
    }

    private string ReplaceEntryKeys(string entry)
    {
      var result = entry;
      var columns = actionItem.Data.Columns;
      for (var columnIndex = 0; columnIndex < columns.Count; columnIndex++)
      {
        // Each marker embeds the column index between a prefix and a suffix, so the marker for
        // column 1 does not match the one for column 10. Replace substitutes every occurrence.
        result = result.Replace(StringDecoder.DecodeBase64Unicode("PAAlAEUATgBUAFIAWQBLAEUAWQBfAA==") + columnIndex + StringDecoder.DecodeBase64Unicode("JQA+AA=="), WebUtility.HtmlEncode(columns[columnIndex].Caption));
      }
      return result;
    }

    private string ReplaceEntryValues(string entry, int rowIndex)
    {
      var result = entry;
      // Each value is the ToString of the cell in the given row, taken in column-index order.
      for (var columnIndex = 0; columnIndex < actionItem.Data.Columns.Count; columnIndex++)
      {
        result = result.Replace(StringDecoder.DecodeBase64Unicode("PAAlAEUATgBUAFIAWQBWAEEATABVAEUAXwA=") + columnIndex + StringDecoder.DecodeBase64Unicode("JQA+AA=="), WebUtility.HtmlEncode(actionItem.Data.Rows[rowIndex][columnIndex].ToString()));
      }
      return result;
    }

    private string ReplaceNote(string html)
    {
      var result = html;
      // The label is a fixed string and only the note text is encoded. The filled fragment then
      // replaces the note marker in the page.
      var noteHtml = noteTemplate;
      noteHtml = noteHtml.Replace(StringDecoder.DecodeBase64Unicode("PAAlAE4ATwBUAEUAXwBOAEEATQBFACUAPgA="), StringDecoder.DecodeBase64Unicode("TgBvAHQAZQA="));
      noteHtml = noteHtml.Replace(StringDecoder.DecodeBase64Unicode("PAAlAE4ATwBUAEUAXwBWAEEATABVAEUAJQA+AA=="), WebUtility.HtmlEncode(note));
      result = result.Replace(StringDecoder.DecodeBase64Unicode("PAAlAE4ATwBUAEUAJQA+AA=="), noteHtml);
      return result;
    }

    private string ReplaceActionProperties(string html)
    {
      var result = html;
      var property = string.Empty;
      // Each public property of ActionItem fills two markers built from its name: one gets a whole
      // label and value fragment, the other gets the bare encoded value. If a property's markers
      // are absent, the page is left unchanged.
      foreach (var pair in GetPropertyValues(typeof(ActionItem), actionItem))
      {
        property = actionPropertyTemplate;
        property = property.Replace(StringDecoder.DecodeBase64Unicode("PAAlAEEAQwBUAEkATwBOAF8AUABSAE8AUABfAEsARQBZACUAPgA="), WebUtility.HtmlEncode(pair.Key));
        property = property.Replace(StringDecoder.DecodeBase64Unicode("PAAlAEEAQwBUAEkATwBOAF8AUABSAE8AUABfAFYAQQBMAFUARQAlAD4A"), WebUtility.HtmlEncode(pair.Value));
        result = result.Replace(StringDecoder.DecodeBase64Unicode("PAAlAFAAUgBPAFAAXwA=") + pair.Key + StringDecoder.DecodeBase64Unicode("JQA+AA=="), property);
        result = result.Replace(StringDecoder.DecodeBase64Unicode("PAAlAFAAUgBPAFAAVgBBAEwAXwA=") + pair.Key + StringDecoder.DecodeBase64Unicode("JQA+AA=="), WebUtility.HtmlEncode(pair.Value));
      }

      // The user's full name and group descriptions are resolved from the plugin configuration.
      // Each is inserted as a property fragment under its own marker.
      property = actionPropertyTemplate;
      property = property.Replace(StringDecoder.DecodeBase64Unicode("PAAlAEEAQwBUAEkATwBOAF8AUABSAE8AUABfAEsARQBZACUAPgA="), StringDecoder.DecodeBase64Unicode(""));
      property = property.Replace(StringDecoder.DecodeBase64Unicode("PAAlAEEAQwBUAEkATwBOAF8AUABSAE8AUABfAFYAQQBMAFUARQAlAD4A"), WebUtility.HtmlEncode(GetUserFullName(actionItem.User)));
      result = result.Replace(StringDecoder.DecodeBase64Unicode("PAAlAEYAVQBMAEwATgBBAE0ARQAlAD4A"), property);

      property = actionPropertyTemplate;
      property = property.Replace(StringDecoder.DecodeBase64Unicode("PAAlAEEAQwBUAEkATwBOAF8AUABSAE8AUABfAEsARQBZACUAPgA="), StringDecoder.DecodeBase64Unicode("RwByAG8AdQBwACAARABlAHMAYwByAGkAcAB0AGkAbwBuAA=="));
      property = property.Replace(StringDecoder.DecodeBase64Unicode("PAAlAEEAQwBUAEkATwBOAF8AUABSAE8AUABfAFYAQQBMAFUARQAlAD4A"), WebUtility.HtmlEncode(GetGroupDescriptions(actionItem.User)));
      result = result.Replace(StringDecoder.DecodeBase64Unicode("PAAlAEcAUgBPAFUAUABEAEUAUwBDAFIAJQA+AA=="), property);
      return result;
    }

    private string GetGroupDescriptions(string userName)
    {
      var descriptions = string.Empty;
      // Every configured user with a matching name contributes all of its groups' descriptions,
      // joined by a separator. If no user matches, the result is an empty string.
      foreach (IUser user in plugin.GetConfiguration().Users)
      {
        if (user.UserName == userName)
        {
          foreach (IGroup group in user.Groups)
          {
            if (descriptions == string.Empty)
            {
              descriptions = group.Description;
            }
            else
            {
              descriptions = descriptions + StringDecoder.DecodeBase64Unicode("LAAgAA==") + group.Description;
            }
          }
        }
      }
      return descriptions;
    }

    private string GetUserFullName(string userName)
    {
      var fullName = string.Empty;
      foreach (IUser user in plugin.GetConfiguration().Users)
      {
        // If several users match, the last one wins. An unknown user gives an empty string.
        if (user.UserName == userName)
        {
          fullName = user.FirstName + StringDecoder.DecodeBase64Unicode("IAA=") + user.LastName;
        }
      }
      return fullName;
    }

    private Dictionary<string, string> GetPropertyValues(Type type, object instance)
    {
      var values = new Dictionary<string, string>();
      foreach (PropertyInfo property in type.GetProperties())
      {
        // Each value is read through reflection with no arguments. ToString is called on every
        // value, so every public property must return a non-null value here.
        values[property.Name] = type.InvokeMember(property.Name, BindingFlags.GetProperty, null, instance, null).ToString();
      }
      return values;
    }

    public string GenerateHtml(string note, bool forcePrint)
    {
      var html = string.Empty;

      // add note
      this.note = note;

      html = actionTemplate;
      // forcePrint only chooses what replaces the script marker. The rest of the pipeline is the
      // same either way.
      if (forcePrint)
      {
        html = html.Replace(StringDecoder.DecodeBase64Unicode("PAAlAEYASQBOAEEATABfAEoAQQBWAEEAUwBDAFIASQBQAFQAJQA+AA=="), StringDecoder.DecodeBase64Unicode(""));
      }
      else
      {
        html = html.Replace(StringDecoder.DecodeBase64Unicode("PAAlAEYASQBOAEEATABfAEoAQQBWAEEAUwBDAFIASQBQAFQAJQA+AA=="), "");
      }

      html = html.Replace(StringDecoder.DecodeBase64Unicode("PAAlAFMAVABZAEwARQBfAEMAUwBTACUAPgA="), styleTemplate);
      html = html.Replace(StringDecoder.DecodeBase64Unicode("PAAlAEwAUwBUAF8AVABJAFQATABFACUAPgA="), StringDecoder.DecodeBase64Unicode("TABvAGcAZQBuAGEAIABTAGUAcgB2AGkAYwBlACAAVABvAG8AbAA="));
      // Order matters here. Entries are inserted last, so the note and property replacements scan
      // only the action, style and note text, not the per-row content.
      html = ReplaceNote(html);
      html = ReplaceActionProperties(html);
      html = GenerateEntries(html);

      return html;
    }
  }
}
