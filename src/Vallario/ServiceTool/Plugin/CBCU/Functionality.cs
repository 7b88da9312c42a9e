/*
 * Features that can be enabled, as listed by ICustomerAccess.GetEnabledFunctionality: diagnostic
 * read and clear, separate parameter read and write entries for each of five levels, software
 * download, and writes of installation date, odometer and VIN.
 */
#region Using Directives


#endregion

namespace Vallario.ServiceTool.Plugin.CBCU
{
    public enum Functionality
    {
        DiagnosticRead,
        DiagnosticClear,
        ParameterReadLevel1,
        ParameterReadLevel2,
        ParameterReadLevel3,
        ParameterReadLevel4,
        ParameterReadLevel5,
        ParameterWriteLevel1,
        ParameterWriteLevel2,
        ParameterWriteLevel3,
        ParameterWriteLevel4,
        ParameterWriteLevel5,
        SoftwareDownload,
        ECUInstallationDateWrite,
        OdometerWrite,
        VINWrite
    }
}
