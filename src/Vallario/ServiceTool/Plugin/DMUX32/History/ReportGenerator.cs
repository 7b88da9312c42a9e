/*
 * Renders one history action as an HTML report by filling text templates read from application
 * resources. The static constructor loads the style and the shared templates once per process.
 * GenerateHtml then fills a first placeholder according to forcePrint and inserts the style, title
 * and note. Next it adds the action's public property values and the user's full name and group
 * descriptions, and last it adds one entry per row of the action's data table. Diagnostics actions
 * take their entry values from DiagnosticItems rather than from the table, so each row index must
 * line up with that list.
 */
using Vallario.ServiceTool.Interface;
using Vallario.ServiceTool.Plugin.DMUX32.Diagnostics;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows;
namespace Vallario.ServiceTool.Plugin.DMUX32.History
{
  public class ReportGenerator
  {
    public static readonly string CsvSeparator;
    private ActionItem actionItem;
    private DMUX32 plugin;
    /// <summary>
    /// Set by GenerateHtml and read by InsertNote, so it holds the note from the most recent call.
    /// </summary>
    private string note;
    private static readonly string resourcePath;
    /// <summary>
    /// These template texts are read once by the static constructor and shared by all instances.
    /// </summary>
    private static string styleContent;
    private static string actionTemplate;
    private static string actionPropertyTemplate;
    private static string noteTemplate;
    private static string otherPropertyKeyTemplate;
    private static string otherPropertyValueTemplate;
    private static string otherPropertyExtraTemplate;
    private static string entryDividerTemplate;
    private static string sectionBreakTemplate;

    public ReportGenerator(ActionItem actionItem, DMUX32 plugin)
    {
      this.actionItem = actionItem;
      this.plugin = plugin;
    }

    /// <summary>
    /// Runs once, before the class is first used; if any resource fails to load here, the exception
    /// surfaces as a TypeInitializationException and the class stays unusable for the rest of the
    /// process.
    /// </summary>
    static ReportGenerator()
    {
      ReportGenerator.CsvSeparator = StringDecoder.DecodeBase64Unicode("LAA=");
      // Assigned before any load, because LoadResource prefixes every resource name with it.
      ReportGenerator.resourcePath = StringDecoder.DecodeBase64Unicode("");
      ReportGenerator.styleContent = ReportGenerator.LoadResource(StringDecoder.DecodeBase64Unicode(""));
      ReportGenerator.actionTemplate = ReportGenerator.LoadResource(StringDecoder.DecodeBase64Unicode("QQBjAHQAaQBvAG4AVABlAG0AcABsAGEAdABlAC4AdAB4AHQA"));
      ReportGenerator.actionPropertyTemplate = ReportGenerator.LoadResource(StringDecoder.DecodeBase64Unicode("QQBjAHQAaQBvAG4AUAByAG8AcABlAHIAdAB5AFQAZQBtAHAAbABhAHQAZQAuAHQAeAB0AA=="));
      ReportGenerator.noteTemplate = ReportGenerator.LoadResource(StringDecoder.DecodeBase64Unicode(""));
      ReportGenerator.otherPropertyKeyTemplate = ReportGenerator.LoadResource(StringDecoder.DecodeBase64Unicode(""));
      ReportGenerator.otherPropertyValueTemplate = ReportGenerator.LoadResource(StringDecoder.DecodeBase64Unicode(""));
      ReportGenerator.otherPropertyExtraTemplate = ReportGenerator.LoadResource(StringDecoder.DecodeBase64Unicode(""));
      ReportGenerator.entryDividerTemplate = ReportGenerator.LoadResource(StringDecoder.DecodeBase64Unicode("RQBuAHQAcgB5AEQAaQB2AGkAZABlAHIAVABlAG0AcABsAGEAdABlAC4AdAB4AHQA"));
      ReportGenerator.sectionBreakTemplate = ReportGenerator.LoadResource(StringDecoder.DecodeBase64Unicode(""));
    }

    /// <summary>
    /// Reads the whole resource as text through Application.GetResourceStream, using a Uri built
    /// from resourcePath plus the name; disposing the reader also closes the stream.
    /// </summary>
    private static string LoadResource(string name)
    {
      using (StreamReader reader = new StreamReader(Application.GetResourceStream(new Uri(ReportGenerator.resourcePath + name)).Stream))
        return reader.ReadToEnd();
    }

    /// <summary>
    /// Builds one entry per data row and puts the joined entries in place of the entries
    /// placeholder. Diagnostics actions keep withHeader set for every row, so each of their entries
    /// gets a divider and filled key captions. Other actions clear it after the first row, so only
    /// their first entry gets the divider and keys.
    /// </summary>
    private string InsertActionEntries(string html)
    {
      string result = html;
      string entries = string.Empty;
      bool withHeader = true;
      DataTable table = this.actionItem.Data;
      for (int index = 0; index < table.Rows.Count; ++index)
      {
        // The entry template is named after the action's name plus a fixed suffix and is reloaded
        // for each row, so every row starts from a fresh copy; a missing template for this action
        // throws.
        string entry = ReportGenerator.LoadResource(this.actionItem.Action.ToString() + StringDecoder.DecodeBase64Unicode("VABlAG0AcABsAGEAdABlAC4AdAB4AHQA"));
        if (withHeader)
        {
          entry = ReportGenerator.entryDividerTemplate + entry;
          if (this.actionItem is DiagnosticsActionItem)
          {
            // A section break goes before diagnostics rows 2, 5, 8 and so on: index 5 gives
            // (5-2)%3 = 0 and gets a break, while index 4 gives 2 and gets none.
            if (index >= 2 && (index - 2) % 3 == 0)
              entry = ReportGenerator.sectionBreakTemplate + entry;
          }
          else
            withHeader = false;
          // Only entries that got a divider have their key placeholders filled; later rows of a
          // non-diagnostics action keep the template's key placeholders unchanged.
          entry = this.ReplaceEntryKeys(entry);
        }
        entry = this.ReplaceEntryValues(entry, index);
        entry = this.ReplaceOtherProperties(entry, index);
        entries = entries + entry;
      }
      return result.Replace(StringDecoder.DecodeBase64Unicode("PAAlAEEAQwBUAEkATwBOAF8ARQBOAFQAUgBJAEUAUwAlAD4A"), entries);
    }

    /// <summary>
    /// Builds the other-properties block for one row as triples of key, value and extra, then puts
    /// it in place of its placeholder. For diagnostics, the keys are the captions of the table's
    /// first twelve columns by position, while the values come from the row's DiagnosticItem and
    /// its AdditionalInformation. SPN, FMI and the freeze frames add a translation or description
    /// as the extra. Other actions list every column with an empty extra.
    /// </summary>
    private string ReplaceOtherProperties(string entry, int row)
    {
      string result = entry;
      string properties = string.Empty;
      DataTable table = this.actionItem.Data;
      if (this.actionItem is DiagnosticsActionItem)
      {
        DiagnosticsActionItem diagnosticsActionItem = this.actionItem as DiagnosticsActionItem;
        // DiagnosticItems is indexed by the table row number, so the list must hold an entry for
        // every row of the table.
        DiagnosticItem diagnosticItem = diagnosticsActionItem.DiagnosticItems[row];
        AdditionalInfoItem info = diagnosticItem.AdditionalInformation;
        // These fixed caption positions assume the diagnostics column order, from 0 for Status to
        // 11 for FreezeFrame5.
        properties = properties + this.BuildOtherProperty(table.Columns[0].Caption, diagnosticItem.StatusTranslation.ToString(), string.Empty);
        properties = properties + this.BuildOtherProperty(table.Columns[1].Caption, diagnosticItem.Priority.ToString(), string.Empty);
        properties = properties + this.BuildOtherProperty(table.Columns[2].Caption, diagnosticItem.Spn.ToString(), diagnosticItem.SpnTranslation.ToString());
        properties = properties + this.BuildOtherProperty(table.Columns[3].Caption, diagnosticItem.Fmi.ToString(), diagnosticItem.FmiTranslation.ToString());
        properties = properties + this.BuildOtherProperty(table.Columns[4].Caption, diagnosticItem.Occ.ToString(), string.Empty);
        properties = properties + this.BuildOtherProperty(table.Columns[5].Caption, diagnosticItem.Timestamp.ToString(), string.Empty);
        properties = properties + this.BuildOtherProperty(table.Columns[6].Caption, info.Mileage.ToString(), string.Empty);
        properties = properties + this.BuildOtherProperty(table.Columns[7].Caption, info.FreezeFrame1Translation.ToString(), info.FreezeFrame1Description.ToString());
        properties = properties + this.BuildOtherProperty(table.Columns[8].Caption, info.FreezeFrame2Translation.ToString(), info.FreezeFrame2Description.ToString());
        properties = properties + this.BuildOtherProperty(table.Columns[9].Caption, info.FreezeFrame3Translation.ToString(), info.FreezeFrame3Description.ToString());
        properties = properties + this.BuildOtherProperty(table.Columns[10].Caption, info.FreezeFrame4Translation.ToString(), info.FreezeFrame4Description.ToString());
        properties = properties + this.BuildOtherProperty(table.Columns[11].Caption, info.FreezeFrame5Translation.ToString(), info.FreezeFrame5Description.ToString());
      }
      else
      {
        for (int column = 0; column < table.Columns.Count; ++column)
          properties = properties + this.BuildOtherProperty(table.Columns[column].Caption, table.Rows[row][column].ToString(), string.Empty);
      }
      result = result.Replace(StringDecoder.DecodeBase64Unicode("PAAlAE8AVABIAEUAUgBfAFAAUgBPAFAAUwAlAD4A"), properties);
      return result;
    }

    /// <summary>
    /// Joins the key, value and extra templates, each with its own placeholder replaced by the
    /// HTML-encoded argument; an empty extra still emits the extra template.
    /// </summary>
    private string BuildOtherProperty(string key, string value, string extra)
    {
      string result = string.Empty;
      result = result + ReportGenerator.otherPropertyKeyTemplate.Replace(StringDecoder.DecodeBase64Unicode("PAAlAE8AVABIAEUAUgBfAFAAUgBPAFAAXwBLAEUAWQAlAD4A"), WebUtility.HtmlEncode(key));
      result = result + ReportGenerator.otherPropertyValueTemplate.Replace(StringDecoder.DecodeBase64Unicode("PAAlAE8AVABIAEUAUgBfAFAAUgBPAFAAXwBWAEEATABVAEUAJQA+AA=="), WebUtility.HtmlEncode(value));
      result = result + ReportGenerator.otherPropertyExtraTemplate.Replace(StringDecoder.DecodeBase64Unicode("PAAlAE8AVABIAEUAUgBfAFAAUgBPAFAAXwBVAE4ASQBUACUAPgA="), WebUtility.HtmlEncode(extra));
      return result;
    }

    /// <summary>
    /// Replaces each numbered key placeholder, made of a fixed prefix, the column index and a fixed
    /// suffix, with the encoded caption of that column; for example, column 3 matches the prefix
    /// plus "3" plus the suffix.
    /// </summary>
    private string ReplaceEntryKeys(string entry)
    {
      string result = entry;
      DataTable table = this.actionItem.Data;
      for (int column = 0; column < table.Columns.Count; ++column)
        result = result.Replace(StringDecoder.DecodeBase64Unicode("PAAlAEUATgBUAFIAWQBLAEUAWQBfAA==") + column + StringDecoder.DecodeBase64Unicode("JQA+AA=="), WebUtility.HtmlEncode(table.Columns[column].Caption));
      return result;
    }

    /// <summary>
    /// For diagnostics, six fixed value placeholders are filled from the row's DiagnosticItem:
    /// status translation, priority, SPN, FMI, occurrence and timestamp. Other actions fill one
    /// numbered placeholder per table column.
    /// </summary>
    private string ReplaceEntryValues(string entry, int row)
    {
      string result = entry;
      DataTable table = this.actionItem.Data;
      if (this.actionItem is DiagnosticsActionItem)
      {
        DiagnosticsActionItem diagnosticsActionItem = this.actionItem as DiagnosticsActionItem;
        DiagnosticItem diagnosticItem = diagnosticsActionItem.DiagnosticItems[row];
        result = result.Replace(StringDecoder.DecodeBase64Unicode("PAAlAEUATgBUAFIAWQBWAEEATABVAEUAXwAwACUAPgA="), WebUtility.HtmlEncode(diagnosticItem.StatusTranslation.ToString()));
        result = result.Replace(StringDecoder.DecodeBase64Unicode("PAAlAEUATgBUAFIAWQBWAEEATABVAEUAXwAxACUAPgA="), WebUtility.HtmlEncode(diagnosticItem.Priority.ToString()));
        result = result.Replace(StringDecoder.DecodeBase64Unicode("PAAlAEUATgBUAFIAWQBWAEEATABVAEUAXwAyACUAPgA="), WebUtility.HtmlEncode(diagnosticItem.Spn.ToString()));
        result = result.Replace(StringDecoder.DecodeBase64Unicode("PAAlAEUATgBUAFIAWQBWAEEATABVAEUAXwAzACUAPgA="), WebUtility.HtmlEncode(diagnosticItem.Fmi.ToString()));
        result = result.Replace(StringDecoder.DecodeBase64Unicode("PAAlAEUATgBUAFIAWQBWAEEATABVAEUAXwA0ACUAPgA="), WebUtility.HtmlEncode(diagnosticItem.Occ.ToString()));
        result = result.Replace(StringDecoder.DecodeBase64Unicode("PAAlAEUATgBUAFIAWQBWAEEATABVAEUAXwA1ACUAPgA="), WebUtility.HtmlEncode(diagnosticItem.Timestamp.ToString()));
      }
      else
      {
        // Uses the same numbered scheme as ReplaceEntryKeys, filled with the encoded cell text.
        for (int column = 0; column < table.Columns.Count; ++column)
          result = result.Replace(StringDecoder.DecodeBase64Unicode("PAAlAEUATgBUAFIAWQBWAEEATABVAEUAXwA=") + column + StringDecoder.DecodeBase64Unicode("JQA+AA=="), WebUtility.HtmlEncode(table.Rows[row][column].ToString()));
      }
      return result;
    }

    /// <summary>
    /// Fills a copy of the note template with a fixed name and the encoded note, then puts it in
    /// place of the note placeholder. A null note gives null from HtmlEncode, and Replace with null
    /// removes the placeholder, so the value comes out empty.
    /// </summary>
    private string InsertNote(string html)
    {
      string result = html;
      string noteHtml = ReportGenerator.noteTemplate;
      noteHtml = noteHtml.Replace(StringDecoder.DecodeBase64Unicode("PAAlAE4ATwBUAEUAXwBOAEEATQBFACUAPgA="), StringDecoder.DecodeBase64Unicode("TgBvAHQAZQA="));
      noteHtml = noteHtml.Replace(StringDecoder.DecodeBase64Unicode("PAAlAE4ATwBUAEUAXwBWAEEATABVAEUAJQA+AA=="), WebUtility.HtmlEncode(this.note));
      result = result.Replace(StringDecoder.DecodeBase64Unicode("PAAlAE4ATwBUAEUAJQA+AA=="), noteHtml);
      return result;
    }

    /// <summary>
    /// Reflects on ActionItem itself, so properties declared only on a subclass are skipped, while
    /// overridden ones still return the subclass value. Each value fills two placeholders built
    /// from the property name: one is replaced by a whole property template, the other by the bare
    /// encoded value. The user's full name and group descriptions then each go into a property
    /// template and replace their own placeholders.
    /// </summary>
    private string InsertActionProperties(string html)
    {
      string result = html;
      string property;
      foreach (KeyValuePair<string, string> keyValuePair in this.GetPropertyValues(typeof (ActionItem), this.actionItem))
      {
        property = ReportGenerator.actionPropertyTemplate;
        // The key is the property name and goes in without encoding; only the value is encoded.
        property = property.Replace(StringDecoder.DecodeBase64Unicode("PAAlAEEAQwBUAEkATwBOAF8AUABSAE8AUABfAEsARQBZACUAPgA="), keyValuePair.Key);
        property = property.Replace(StringDecoder.DecodeBase64Unicode("PAAlAEEAQwBUAEkATwBOAF8AUABSAE8AUABfAFYAQQBMAFUARQAlAD4A"), WebUtility.HtmlEncode(keyValuePair.Value));
        result = result.Replace(StringDecoder.DecodeBase64Unicode("PAAlAFAAUgBPAFAAXwA=") + keyValuePair.Key + StringDecoder.DecodeBase64Unicode("JQA+AA=="), property);
        result = result.Replace(StringDecoder.DecodeBase64Unicode("PAAlAFAAUgBPAFAAVgBBAEwAXwA=") + keyValuePair.Key + StringDecoder.DecodeBase64Unicode("JQA+AA=="), WebUtility.HtmlEncode(keyValuePair.Value));
      }
      property = ReportGenerator.actionPropertyTemplate;
      property = property.Replace(StringDecoder.DecodeBase64Unicode("PAAlAEEAQwBUAEkATwBOAF8AUABSAE8AUABfAEsARQBZACUAPgA="), StringDecoder.DecodeBase64Unicode(""));
      property = property.Replace(StringDecoder.DecodeBase64Unicode("PAAlAEEAQwBUAEkATwBOAF8AUABSAE8AUABfAFYAQQBMAFUARQAlAD4A"), WebUtility.HtmlEncode(this.GetFullName(this.actionItem.User)));
      result = result.Replace(StringDecoder.DecodeBase64Unicode("PAAlAEYAVQBMAEwATgBBAE0ARQAlAD4A"), property);
      property = ReportGenerator.actionPropertyTemplate;
      property = property.Replace(StringDecoder.DecodeBase64Unicode("PAAlAEEAQwBUAEkATwBOAF8AUABSAE8AUABfAEsARQBZACUAPgA="), StringDecoder.DecodeBase64Unicode("RwByAG8AdQBwACAARABlAHMAYwByAGkAcAB0AGkAbwBuAA=="));
      property = property.Replace(StringDecoder.DecodeBase64Unicode("PAAlAEEAQwBUAEkATwBOAF8AUABSAE8AUABfAFYAQQBMAFUARQAlAD4A"), WebUtility.HtmlEncode(this.GetGroupDescriptions(this.actionItem.User)));
      result = result.Replace(StringDecoder.DecodeBase64Unicode("PAAlAEcAUgBPAFUAUABEAEUAUwBDAFIAJQA+AA=="), property);
      return result;
    }

    /// <summary>
    /// Scans every configured user and joins the group descriptions of each user with this name,
    /// using a fixed separator; for example, groups A and B give A, the separator, then B. If
    /// several users share the name, their groups are appended in turn, and no match gives an empty
    /// string.
    /// </summary>
    private string GetGroupDescriptions(string userName)
    {
      string descriptions = string.Empty;
      IConfiguration configuration = this.plugin.GetConfiguration();
      foreach (IUser user in configuration.Users)
      {
        if (user.UserName == userName)
        {
          foreach (IGroup group in user.Groups)
          {
            if (descriptions == string.Empty)
              descriptions = group.Description;
            else
              descriptions = descriptions + StringDecoder.DecodeBase64Unicode("LAAgAA==") + group.Description;
          }
        }
      }
      return descriptions;
    }

    /// <summary>
    /// If several users share the name, the last match wins; no match gives an empty string.
    /// </summary>
    private string GetFullName(string userName)
    {
      string fullName = string.Empty;
      IConfiguration configuration = this.plugin.GetConfiguration();
      foreach (IUser user in configuration.Users)
      {
        if (user.UserName == userName)
          fullName = user.FirstName + StringDecoder.DecodeBase64Unicode("IAA=") + user.LastName;
      }
      return fullName;
    }

    /// <summary>
    /// Reads every public property of the type from the item by reflection, keyed by property name;
    /// a property whose value is null makes ToString throw NullReferenceException.
    /// </summary>
    private Dictionary<string, string> GetPropertyValues(Type type, object item)
    {
      Dictionary<string, string> dictionary = new Dictionary<string, string>();
      foreach (PropertyInfo property in type.GetProperties())
        dictionary[property.Name] = type.InvokeMember(property.Name, BindingFlags.GetProperty, (Binder) null, item, (object[]) null).ToString();
      return dictionary;
    }

    /// <summary>
    /// Stores the note for InsertNote, then fills the action template in a fixed order: the first
    /// placeholder, style, title, note, action properties and entries; forcePrint only decides what
    /// replaces the first placeholder.
    /// </summary>
    public string GenerateHtml(string note, bool forcePrint)
    {
      this.note = note;
      string html = ReportGenerator.actionTemplate;
      if (forcePrint)
        html = html.Replace(StringDecoder.DecodeBase64Unicode("PAAlAEYASQBOAEEATABfAEoAQQBWAEEAUwBDAFIASQBQAFQAJQA+AA=="), StringDecoder.DecodeBase64Unicode(""));
      else
        html = html.Replace(StringDecoder.DecodeBase64Unicode("PAAlAEYASQBOAEEATABfAEoAQQBWAEEAUwBDAFIASQBQAFQAJQA+AA=="), "");
      html = html.Replace(StringDecoder.DecodeBase64Unicode("PAAlAFMAVABZAEwARQBfAEMAUwBTACUAPgA="), ReportGenerator.styleContent);
      html = html.Replace(StringDecoder.DecodeBase64Unicode("PAAlAEwAUwBUAF8AVABJAFQATABFACUAPgA="), StringDecoder.DecodeBase64Unicode("TABvAGcAZQBuAGEAIABTAGUAcgB2AGkAYwBlACAAVABvAG8AbAA="));
      html = this.InsertNote(html);
      html = this.InsertActionProperties(html);
      html = this.InsertActionEntries(html);
      return html;
    }
  }
}
