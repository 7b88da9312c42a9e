namespace Vallario.ServiceTool.Plugin.ZR32A
{
    /// <summary>
    /// The rights a user group can be given on the ZR32A; stored by value, numbered as CBCU's
    /// rights of the same name.
    /// </summary>
    public enum Functionality
    {
        DiagnosticRead = 0,
        DiagnosticClear = 1,
        ParameterReadLevel1 = 2,
        ParameterReadLevel2 = 3,
        ParameterReadLevel3 = 4,
        ParameterReadLevel4 = 5,
        ParameterReadLevel5 = 6,
        ParameterWriteLevel1 = 7,
        ParameterWriteLevel2 = 8,
        ParameterWriteLevel3 = 9,
        ParameterWriteLevel4 = 10,
        ParameterWriteLevel5 = 11,
        SoftwareDownload = 12,
        VINWrite = 15,
        EnvironmentalData = 16
    }
}
