/*
 * Renders a scrolling chart of the signals held by the IOGraphData in its DataContext. It listens
 * to that data's PropertyChanged, so any change there, including a new UpdateIndex or a scroll set
 * through TimeScroll, resizes the element to WantedHeight and redraws it. Each redraw plots the
 * samples in a window ten divisions wide that ends at the newest timestamp less the scroll. It
 * also lists each signal's name, value and unit at the top left.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Vallario.ServiceTool.Plugin.ZR32A.IO
{
    /// <summary>
    /// Draws the signals of its IOGraphData (its DataContext) over ten grid divisions of the
    /// data's time resolution, ending at the newest sample less the time scroll; each signal is
    /// scaled to its physical limits. The mouse wheel scrolls back and forth by one division and
    /// raises TimeScrollStepped.
    /// </summary>
    public class IOGraph : FrameworkElement
    {
        public static readonly RoutedEvent TimeScrollSteppedEvent = EventManager.RegisterRoutedEvent("TimeScrollStepped", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(IOGraph));

        private const int Divisions = 10;

        public IOGraph()
        {
            DataContextChanged += Graph_DataContextChanged;
        }

        public event RoutedEventHandler TimeScrollStepped
        {
            add { AddHandler(TimeScrollSteppedEvent, value); }
            remove { RemoveHandler(TimeScrollSteppedEvent, value); }
        }

        public double TimeScroll
        {
            get { return Data == null ? 0 : Data.TimeScroll; }
            set { Data.TimeScroll = value; }
        }

        private IOGraphData Data
        {
            get { return DataContext as IOGraphData; }
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            if (Data != null)
            {
                // Turning the wheel forward (positive delta) scrolls back in time by one division,
                // and turning it backward scrolls toward the newest samples, never past zero.
                // Setting TimeScroll goes through the data, whose change event redraws the graph.
                TimeScroll = Math.Max(0, TimeScroll + Math.Sign(e.Delta) * Data.TimeResolution);
                RaiseEvent(new RoutedEventArgs(TimeScrollSteppedEvent, this));
                e.Handled = true;
            }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawRectangle(Brushes.Black, null, new Rect(RenderSize));
            Pen gridPen = new Pen(Brushes.DimGray, 1);
            // Starting at 1 and stopping before Divisions draws the nine inner lines and leaves
            // out the edges.
            for (int i = 1; i < Divisions; i++)
            {
                double x = RenderSize.Width * i / Divisions;
                drawingContext.DrawLine(gridPen, new Point(x, 0), new Point(x, RenderSize.Height));
            }

            double span = Data == null ? 0 : Data.TimeResolution * Divisions;
            // With no data, or with a resolution of zero, there is no time window, so only the
            // grid is drawn.
            if (span <= 0)
            {
                return;
            }

            long[] lastTimes = Data.Signals.Where(signal => signal.Samples.Any()).Select(signal => signal.Samples.Last().Timestamp).ToArray();
            // The window ends at the newest timestamp of all the signals, so they share one time
            // axis: with a resolution of 100 ms, a newest sample at 5000 and a scroll of 200, the
            // window spans 3800 to 4800.
            double end = (lastTimes.Length == 0 ? 0 : lastTimes.Max()) - Data.TimeScroll;
            double textTop = 2;
            foreach (IOSignal signal in Data.Signals)
            {
                Brush brush = new SolidColorBrush(IOMonitor.GetGraphColor(signal.Id));
                Pen pen = new Pen(brush, 1.5);
                double first = signal.SignalMeta.ToPhysical(signal.SignalMeta.RawMinValue);
                double second = signal.SignalMeta.ToPhysical(signal.SignalMeta.RawMaxValue);
                double min = Math.Min(first, second), range = Math.Abs(second - first);
                Point? previous = null;
                foreach (IOSignalSample sample in signal.Samples.Where(sample => sample.Timestamp >= end - span && sample.Timestamp <= end))
                {
                    // A sample at 4300 lands at x = width × (4300 − 4800 + 1000) / 1000, half way
                    // across. The value is scaled so the lower limit sits at the bottom and the
                    // upper limit at the top. A NaN sample gives no point, which cuts the line at
                    // a break.
                    Point? point = double.IsNaN(sample.Value) ? (Point?)null
                        : new Point(RenderSize.Width * (sample.Timestamp - end + span) / span, RenderSize.Height * (1 - (sample.Value - min) / range));
                    if (previous.HasValue && point.HasValue)
                    {
                        drawingContext.DrawLine(pen, previous.Value, point.Value);
                    }
                    previous = point;
                }

                FormattedText text = new FormattedText(signal.SignalMeta.Name + " " + signal.ValueText + " " + signal.SignalMeta.Unit, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Segoe UI"), 12, brush, VisualTreeHelper.GetDpi(this).PixelsPerDip);
                drawingContext.DrawText(text, new Point(4, textTop));
                textTop += text.Height;
            }
        }

        private void Graph_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Listening only to the current data keeps an earlier IOGraphData from resizing or
            // redrawing this element.
            if (e.OldValue is IOGraphData oldData)
            {
                oldData.PropertyChanged -= Data_PropertyChanged;
            }
            if (Data != null)
            {
                Data.PropertyChanged += Data_PropertyChanged;
                Height = Data.WantedHeight;
            }
            InvalidateVisual();
        }

        private void Data_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Height = Data.WantedHeight;
            InvalidateVisual();
        }
    }
}
