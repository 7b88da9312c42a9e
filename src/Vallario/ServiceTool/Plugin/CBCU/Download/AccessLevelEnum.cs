/*
 * Access levels, with NoLevel at zero and Level1 through Level5 numbered one to five.
 */
#region Using directives


#endregion

namespace Vallario.ServiceTool.Plugin.CBCU.Download
{
    public enum AccessLevelEnum
    {
        NoLevel= 0,
        Level1 = 1,
        Level2,
        Level3,
        Level4,
        Level5
    }
}
