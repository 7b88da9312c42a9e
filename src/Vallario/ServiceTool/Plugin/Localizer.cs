using Reporting.Problems;
using Vallario.ServiceTool.Interface;

namespace Vallario.ServiceTool.Plugin
{
    /// <summary>
    /// The plug-ins' texts, looked up in the host's localizer that the plug-in's main class hands
    /// over at its start. A key the host does not know is shown as it is.
    /// </summary>
    internal static class Localizer
    {
        private static ILocalizer hostLocalizer;

        internal static void Initialize(ILocalizer localizer)
        {
            hostLocalizer = localizer;
        }

        internal static string Find(string key)
        {
            return hostLocalizer.FindText(key, key);
        }

        internal static string Find(string key, params object[] args)
        {
            return string.Format(Find(key), args);
        }

        /// <summary>The description of an error code; its text is empty when the host has none.</summary>
        internal static ProblemDescription Find(long code)
        {
            return new ProblemDescription(ProblemDescription._ProblemType.Error, hostLocalizer.FindText(code.ToString(), string.Empty));
        }
    }
}
