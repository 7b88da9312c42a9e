using System.Windows;

namespace Vallario.ServiceTool.Plugin.ZR32A.Diagnostics
{
    /// <summary>One sample of an environment data graph: where it is drawn and its value.</summary>
    public partial class EnvDataGraphItem
    {
        public EnvDataGraphItem(Point point, double value)
        {
            Point = point;
            Value = value;
        }
    }
}
