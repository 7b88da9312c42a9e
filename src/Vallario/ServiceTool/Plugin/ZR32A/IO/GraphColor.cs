using System.Windows.Media;

namespace Vallario.ServiceTool.Plugin.ZR32A.IO
{
    /// <summary>A colour of the IO graphs and the signal it is given to (0 = free).</summary>
    public class GraphColor
    {
        public long SignalId { get; set; }

        public Color Color { get; private set; }

        public static GraphColor FromArgb(byte a, byte r, byte g, byte b)
        {
            return new GraphColor { Color = Color.FromArgb(a, r, g, b) };
        }
    }
}
