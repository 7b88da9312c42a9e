namespace Vallario.ServiceTool.Plugin.ZR32A.History
{
    using System.Data;
    using System.Linq;
    using System.Net;
    using System.Text;
    using Vallario.ServiceTool.Interface;

    /// <summary>
    /// The HTML report of a recorded action: the plug-in, the action, who did it when on which
    /// unit, the action's table and the user's note (already HTML, its line breaks as br).
    /// </summary>
    public class ReportGenerator
    {
        private readonly ActionItem action;
        private readonly EcuDevice plugin;

        public ReportGenerator(ActionItem action, EcuDevice plugin)
        {
            this.action = action;
            this.plugin = plugin;
        }

        /// <param name="print">Whether the page prints itself when opened.</param>
        public string GenerateHtml(string notes, bool print)
        {
            IUser user = plugin.GetConfiguration().Users.FirstOrDefault(candidate => candidate.UserName == action.User);
            StringBuilder html = new StringBuilder();
            html.Append("<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\" /><title>").Append(Encode(plugin.Name)).Append("</title></head>\n");
            html.Append(print ? "<body onload=\"window.print()\">\n" : "<body>\n");
            html.Append("<h1>").Append(Encode(plugin.Name)).Append(": ").Append(Encode(Localizer.Find(action.Action.ToString()))).Append("</h1>\n<table>\n");
            AppendProperty(html, "User", user == null ? action.User : user.FirstName + " " + user.LastName + " (" + action.User + ")");
            AppendProperty(html, "Date", action.Timestamp.ToLocalTime().ToString());
            AppendProperty(html, "VIN", action.VIN);
            AppendProperty(html, "HSN", action.HSN);
            AppendProperty(html, "SoftwareVersion", action.SoftwareVersion);
            html.Append("</table>\n<table border=\"1\">\n<tr>");
            foreach (DataColumn column in action.Data.Columns)
            {
                html.Append("<th>").Append(Encode(Localizer.Find(column.ColumnName))).Append("</th>");
            }

            html.Append("</tr>\n");
            foreach (DataRow row in action.Data.Rows)
            {
                html.Append("<tr>");
                foreach (object value in row.ItemArray)
                {
                    html.Append("<td>").Append(Encode(value.ToString())).Append("</td>");
                }

                html.Append("</tr>\n");
            }

            html.Append("</table>\n<h2>").Append(Encode(Localizer.Find("HistoryNotes"))).Append("</h2>\n<p>").Append(notes).Append("</p>\n</body></html>\n");
            return html.ToString();
        }

        private static void AppendProperty(StringBuilder html, string key, string value)
        {
            html.Append("<tr><th>").Append(Encode(Localizer.Find(key))).Append("</th><td>").Append(Encode(value)).Append("</td></tr>\n");
        }

        private static string Encode(string text)
        {
            return WebUtility.HtmlEncode(text ?? string.Empty);
        }
    }
}
