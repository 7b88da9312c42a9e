/*
 * Functionality codes; software download carries the explicit value 12.
 */
namespace Vallario.ServiceTool.Plugin.DMUX3
{
    public enum Functionality
    {
        SoftwareDownload = 12
    }
}
