/*
 * Parameter data types, with 0 for no type and the rest numbered 1 to 15 in order. Reordering the
 * members changes their values.
 */
namespace Vallario.ServiceTool.Plugin.DMUX3.Download
{
    public enum ParameterTypeEnum
    {
        NOTYPE = 0,
        BOOL,
        BYTE,
        SINT,
        USINT,
        INT,
        UINT,
        DINT,
        UDINT,
        WORD,
        DWORD,
        REAL,
        TIME,
        DATE,
        STRING,
        VIN,
    }
}
