/*
 * Kinds of action: reading or clearing diagnostics, reading or writing parameters and information,
 * and software download.
 */
#region Using directives

using System;

#endregion

namespace Vallario.ServiceTool.Plugin.CBCU.History
{
    public enum Action
    { 
        DiagnosticsRead,
        DiagnosticsClear,
        ParametersRead,
        ParametersWrite,
        SoftwareDownload,
        InformationRead,
        InformationWrite
    }
}
