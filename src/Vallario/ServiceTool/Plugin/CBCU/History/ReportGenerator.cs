using System.Collections.Generic;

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
            Dictionary<string, string> properties = new Dictionary<string, string>
            {
                { "User", actionItem.User }, { "Timestamp", actionItem.Timestamp.ToLocalTime().ToString() }, { "VIN", actionItem.VIN }, { "HSN", actionItem.HSN },
                { "EcuInstallationDate", actionItem.EcuInstallationDate }, { "Odometer", actionItem.Odometer }, { "SoftwareVersion", actionItem.SoftwareVersion }
            };
            return HtmlReport.Generate(Localizer.Find(actionItem.Action.ToString()), properties, actionItem.Data, note, forcePrint);
        }
    }
}
