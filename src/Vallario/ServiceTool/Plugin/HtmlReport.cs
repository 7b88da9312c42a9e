using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Text;

namespace Vallario.ServiceTool.Plugin
{
    /// <summary>
    /// The HTML page of a history report (CBCU's and ZR32A's): a title, the action's properties,
    /// its values as a table and the user's note.
    /// </summary>
    internal static class HtmlReport
    {
        /// <param name="note">The note, already HTML (the displays turn its line breaks into br elements).</param>
        /// <param name="print">Whether the page opens the print dialog when it is shown.</param>
        internal static string Generate(string title, IEnumerable<KeyValuePair<string, string>> properties, DataTable data, string note, bool print)
        {
            StringBuilder html = new StringBuilder();
            html.Append("<!DOCTYPE html>\r\n<html>\r\n<head><meta charset=\"utf-8\"><title>").Append(Encode(title)).Append("</title></head>\r\n");
            html.Append(print ? "<body onload=\"window.print()\">\r\n" : "<body>\r\n");
            html.Append("<h1>").Append(Encode(title)).Append("</h1>\r\n<table>\r\n");
            foreach (KeyValuePair<string, string> property in properties)
            {
                html.Append("<tr><th>").Append(Encode(Localizer.Find(property.Key))).Append("</th><td>").Append(Encode(property.Value)).Append("</td></tr>\r\n");
            }

            html.Append("</table>\r\n<table border=\"1\">\r\n<tr>");
            foreach (DataColumn column in data.Columns)
            {
                html.Append("<th>").Append(Encode(Localizer.Find(column.Caption))).Append("</th>");
            }

            html.Append("</tr>\r\n");
            foreach (DataRow row in data.Rows)
            {
                html.Append("<tr>");
                foreach (object value in row.ItemArray)
                {
                    html.Append("<td>").Append(Encode(value.ToString())).Append("</td>");
                }

                html.Append("</tr>\r\n");
            }

            html.Append("</table>\r\n<h2>").Append(Encode(Localizer.Find("Note"))).Append("</h2>\r\n<p>").Append(note).Append("</p>\r\n</body>\r\n</html>\r\n");
            return html.ToString();
        }

        private static string Encode(string text)
        {
            return WebUtility.HtmlEncode(text ?? string.Empty);
        }
    }
}
