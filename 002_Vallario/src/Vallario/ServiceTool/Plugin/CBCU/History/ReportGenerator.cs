using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Text;

namespace Vallario.ServiceTool.Plugin.CBCU.History
{
    /// <summary>
    /// The HTML report of a history action: its properties, its values as a table and the
    /// user's note.
    /// </summary>
    public class ReportGenerator
    {
        private readonly ActionItem actionItem;

        /// <param name="actionItem">The action to report.</param>
        /// <param name="plugin">The plug-in the action was recorded by; the report shows only what the action holds.</param>
        public ReportGenerator(ActionItem actionItem, CBCU plugin)
        {
            this.actionItem = actionItem;
        }

        /// <param name="note">The note, already HTML (the display turns its line breaks into br elements).</param>
        /// <param name="forcePrint">Whether the page opens the print dialog when it is shown.</param>
        public string GenerateHtml(string note, bool forcePrint)
        {
            string title = Localizer.Find(actionItem.Action.ToString());
            StringBuilder html = new StringBuilder();
            html.Append("<!DOCTYPE html>\r\n<html>\r\n<head><meta charset=\"utf-8\"><title>").Append(Encode(title)).Append("</title></head>\r\n");
            html.Append(forcePrint ? "<body onload=\"window.print()\">\r\n" : "<body>\r\n");
            html.Append("<h1>").Append(Encode(title)).Append("</h1>\r\n<table>\r\n");

            Dictionary<string, string> properties = new Dictionary<string, string>
            {
                { "User", actionItem.User }, { "Timestamp", actionItem.Timestamp.ToLocalTime().ToString() }, { "VIN", actionItem.VIN }, { "HSN", actionItem.HSN },
                { "EcuInstallationDate", actionItem.EcuInstallationDate }, { "Odometer", actionItem.Odometer }, { "SoftwareVersion", actionItem.SoftwareVersion }
            };
            foreach (KeyValuePair<string, string> property in properties)
            {
                html.Append("<tr><th>").Append(Encode(Localizer.Find(property.Key))).Append("</th><td>").Append(Encode(property.Value)).Append("</td></tr>\r\n");
            }

            html.Append("</table>\r\n<table border=\"1\">\r\n<tr>");
            foreach (DataColumn column in actionItem.Data.Columns)
            {
                html.Append("<th>").Append(Encode(Localizer.Find(column.Caption))).Append("</th>");
            }

            html.Append("</tr>\r\n");
            foreach (DataRow row in actionItem.Data.Rows)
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
            return WebUtility.HtmlEncode(text);
        }
    }
}
