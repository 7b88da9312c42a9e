namespace Vallario.ServiceTool.Plugin.ZR32A.History
{
    using System.Collections.Generic;
    using System.Linq;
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
            Dictionary<string, string> properties = new Dictionary<string, string>
            {
                { "User", user == null ? action.User : user.FirstName + " " + user.LastName + " (" + action.User + ")" }, { "Date", action.Timestamp.ToLocalTime().ToString() },
                { "VIN", action.VIN }, { "HSN", action.HSN }, { "SoftwareVersion", action.SoftwareVersion }
            };
            return HtmlReport.Generate(plugin.Name + ": " + Localizer.Find(action.Action.ToString()), properties, action.Data, notes, print);
        }
    }
}
