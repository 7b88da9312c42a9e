using System.Windows;

namespace Vallario.ServiceTool.Plugin.ZR32A.Diagnostics
{
    /// <summary>One sample of an environment data graph: where it is drawn and its value.</summary>
    public class EnvDataGraphItem
    {
        public Point Point { get; private set; }
        public double Value { get; private set; }

        public EnvDataGraphItem(double x, double y, double value)
            : this(new Point(x, y), value)
        {
        }

        public EnvDataGraphItem(Point point, double value)
        {
            Point = point;
            Value = value;
        }
    }
}
