namespace Vallario.ServiceTool.Plugin.ZR32A
{
    /// <summary>The ZR32A plug-in, as the host starts it.</summary>
    public class EcuDevice
    {
    }
}
