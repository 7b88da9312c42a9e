/*
 * Delegate signatures for the jobs CBCU hands to its background runners. Information reads take
 * the information list and return nothing, while information writes return a list. Diagnostics,
 * parameter reads and writes, and history loads each produce a list. A download takes a path and
 * an alternative customer code.
 */
using System.Collections.Generic;
using Vallario.ServiceTool.Plugin.CBCU.Diagnostics;
using Vallario.ServiceTool.Plugin.CBCU.Download;
using Vallario.ServiceTool.Plugin.CBCU.History;
using Vallario.ServiceTool.Plugin.CBCU.Information;

namespace Vallario.ServiceTool.Plugin.CBCU
{
    /// <summary>The workers that CBCU runs in the background (AsyncOperationRunner, AsyncWorker).</summary>
    public partial class CBCU
    {
        internal delegate void InformationReadRunner(List<CBCUInformation> infoList);

        internal delegate List<CBCUInformation> InformationWriteRunner(List<CBCUInformation> infoList);

        internal delegate List<DiagnosticItem> DiagnosticsRunner();

        internal delegate List<Parameter> ParameterReadRunner();

        internal delegate List<Parameter> ParameterWriteRunner(List<Parameter> paramList);

        internal delegate void DownloadRunner(string path, int altCustomerCode);

        internal delegate List<ActionItem> HistoryLoadRunner(List<string> fileNames);
    }
}
