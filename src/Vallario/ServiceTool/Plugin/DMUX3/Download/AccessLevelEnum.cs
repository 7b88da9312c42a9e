/*
 * Access levels from 0 for none up to 5, each one above the last.
 */
namespace Vallario.ServiceTool.Plugin.DMUX3.Download
{
    public enum AccessLevelEnum
    {
        NoLevel = 0,
        Level1,
        Level2,
        Level3,
        Level4,
        Level5
    }
}
