/*
 * Numeric codes for parameter data types, each set explicitly, running from NOTYPE at zero to VIN
 * at fifteen without gaps.
 */
#region Using directives


#endregion

namespace Vallario.ServiceTool.Plugin.CBCU.Download
{
    /// <summary>
    /// Parameter type enumeration
    /// </summary>
    /// 
    public enum ParameterTypeEnum
    {
        NOTYPE = 0,
        BOOL = 1,
        BYTE = 2,
        SINT = 3,
        USINT = 4,
        INT = 5,
        UINT = 6,
        DINT = 7,
        UDINT = 8,
        WORD = 9,
        DWORD = 10,
        REAL = 11,
        TIME = 12,
        DATE = 13,
        STRING = 14,
        VIN = 15
    }
}
