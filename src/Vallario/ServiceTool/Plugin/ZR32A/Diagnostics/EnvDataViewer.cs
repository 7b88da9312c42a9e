/*
 * Builds a window of graphs for a DTC's environment data. ShowData first lets the info manager
 * attach each signal's meta info, then the constructor stacks a bold caption and a canvas per
 * signal. Graph scales the samples into a fixed 600 by 120 area, joins them with a line and puts a
 * dot with a tool tip from Sample on each. Signals without info fall back to their code, the
 * samples' own min and max, and the sample index.
 */
namespace Vallario.ServiceTool.Plugin.ZR32A.Diagnostics
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Shapes;

    /// <summary>
    /// A window with one graph per environment data signal: its name and unit from the meta file,
    /// its samples over time (SampleTime ms apart, scaled between MinValue and MaxValue when the
    /// meta file gives them) and each sample's time and value as a tool tip.
    /// </summary>
    public class EnvDataViewer : Window
    {
        private const double GraphWidth = 600;
        private const double GraphHeight = 120;

        private EnvDataViewer(string title, IEnumerable<EnvData> envDataList)
        {
            Title = title;
            SizeToContent = SizeToContent.WidthAndHeight;
            StackPanel graphs = new StackPanel { Margin = new Thickness(10) };
            foreach (EnvData envData in envDataList)
            {
                graphs.Children.Add(new TextBlock { Text = Caption(envData.DataInfo, envData.Code), FontWeight = FontWeights.Bold, Margin = new Thickness(0, 10, 0, 2) });
                graphs.Children.Add(Graph(envData));
            }

            // The scroll viewer caps the window at 700 units high, so many signals scroll instead
            // of growing the window past that.
            Content = new ScrollViewer { Content = graphs, MaxHeight = 700 };
        }

        /// <summary>Shows the environment data of a DTC with the meta file's info on each signal.</summary>
        public static void ShowData(string dtc, IEnumerable<EnvData> envDataList, EnvDataInfoManager envDataInfoManager)
        {
            if (envDataInfoManager != null)
            {
                // This runs before the viewer is built because Caption, Graph and Sample read
                // DataInfo; without a manager, signals keep whatever DataInfo they already have.
                envDataInfoManager.SetInfoTo(envDataList);
            }

            new EnvDataViewer(dtc, envDataList).Show();
        }

        /// <summary>Shows every signal of the meta file with test samples rising over the 16-bit range.</summary>
        public static void ShowTestData(EnvDataInfoManager envDataInfoManager)
        {
            // Integer arithmetic spreads 50 samples from 0 to 0xFFFF: i = 1 gives 65535 / 49 =
            // 1337, and i = 49 gives 65535.
            List<EnvData> testData = envDataInfoManager.EnvDataInfoList.Select(info => new EnvData(info.Code, Enumerable.Range(0, 50).Select(i => i * 0xFFFF / 49).ToArray())).ToList();
            ShowData(Localizer.Find("EnvDataTestData"), testData, envDataInfoManager);
        }

        private static string Caption(EnvDataInfo info, int code)
        {
            if (info == null)
            {
                return code.ToString(CultureInfo.CurrentCulture);
            }

            return (string.IsNullOrEmpty(info.LongName) ? info.Name : info.LongName) + " [" + info.Unit + "]";
        }

        private static Canvas Graph(EnvData envData)
        {
            EnvDataInfo info = envData.DataInfo;
            double[] values = envData.Values;
            // Limits from the meta file win; otherwise the samples' own min and max are used, and
            // DefaultIfEmpty makes an empty signal give 0 instead of throwing.
            double min = info != null && info.MinValue.HasValue ? info.MinValue.Value : values.DefaultIfEmpty().Min();
            double max = info != null && info.MaxValue.HasValue ? info.MaxValue.Value : values.DefaultIfEmpty().Max();
            // Equal limits would divide by zero, so range falls back to 1; a signal that is
            // constantly 5 is then drawn along the bottom edge.
            double range = max > min ? max - min : 1;
            // Points spread over the full width: 50 samples are 600 / 49, about 12.24, apart, and
            // a single sample sits at x = 0.
            double step = GraphWidth / System.Math.Max(1, values.Length - 1);
            Canvas canvas = new Canvas { Width = GraphWidth, Height = GraphHeight, Background = Brushes.White, ClipToBounds = true };
            Polyline line = new Polyline { Stroke = Brushes.SteelBlue, StrokeThickness = 1.5 };
            canvas.Children.Add(line);
            for (int i = 0; i < values.Length; i++)
            {
                // Y grows downwards, so the value is flipped: with min 0 and max 100, a value of
                // 25 lands at 120 - 0.25 * 120 = 90. Values outside the limits fall off the canvas
                // and are clipped.
                EnvDataGraphItem item = new EnvDataGraphItem(i * step, GraphHeight - (values[i] - min) / range * GraphHeight, values[i]);
                line.Points.Add(item.Point);
                Ellipse mark = new Ellipse { Width = 6, Height = 6, Fill = Brushes.SteelBlue, ToolTip = Sample(info, i, item.Value) };
                // The 6-unit dot is shifted by half its size so its centre sits on the point.
                Canvas.SetLeft(mark, item.Point.X - 3);
                Canvas.SetTop(mark, item.Point.Y - 3);
                canvas.Children.Add(mark);
            }

            return canvas;
        }

        private static string Sample(EnvDataInfo info, int index, double value)
        {
            if (info == null)
            {
                return index + ": " + value.ToString(CultureInfo.CurrentCulture);
            }

            // With SampleTime 10 and FractionalDigits 2, sample 3 with value 12.5 reads "30 ms:
            // 12.50" followed by the unit.
            return (index * info.SampleTime).ToString(CultureInfo.CurrentCulture) + " ms: " + value.ToString("F" + info.FractionalDigits, CultureInfo.CurrentCulture) + " " + info.Unit;
        }
    }
}
