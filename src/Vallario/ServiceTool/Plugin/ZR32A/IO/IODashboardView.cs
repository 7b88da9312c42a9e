/*
 * Shows a window of gauges, one per IOGaugeData in Data, laid out in a wrapping panel so they flow
 * into rows as wide as the window. The item template is built in code and binds to the gauge's
 * Name, MinValue, MaxValue, Value and Text. UpdateSignals asks each gauge to reread its signal,
 * which raises the change that refreshes these bindings.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Vallario.ServiceTool.Plugin.ZR32A.IO
{
    /// <summary>The dashboard: a gauge per signal (name, bar within the limits, value and unit), updated with each sample.</summary>
    public class IODashboardView : Window
    {
        private readonly ItemsControl gauges = new ItemsControl();
        private ObservableCollection<IOGaugeData> data;

        public IODashboardView()
        {
            Title = "Dashboard";
            Width = 640;
            Height = 320;
            gauges.ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(WrapPanel)));
            gauges.ItemTemplate = CreateGaugeTemplate();
            Content = new ScrollViewer { Content = gauges };
        }

        public ObservableCollection<IOGaugeData> Data
        {
            get { return data; }
            set
            {
                data = value;
                // Using the collection itself as ItemsSource means gauges added to it or removed
                // from it appear or vanish without another call.
                gauges.ItemsSource = value;
            }
        }

        public void UpdateSignals()
        {
            // Without data there is nothing to refresh, so a call made before Data is set does
            // nothing.
            if (data != null)
            {
                foreach (IOGaugeData gauge in data)
                {
                    gauge.Update();
                }
            }
        }

        private static DataTemplate CreateGaugeTemplate()
        {
            FrameworkElementFactory panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(WidthProperty, 190.0);
            panel.SetValue(MarginProperty, new Thickness(8));
            FrameworkElementFactory name = new FrameworkElementFactory(typeof(TextBlock));
            name.SetBinding(TextBlock.TextProperty, new Binding("Name"));
            FrameworkElementFactory bar = new FrameworkElementFactory(typeof(ProgressBar));
            bar.SetValue(HeightProperty, 20.0);
            bar.SetBinding(ProgressBar.MinimumProperty, new Binding("MinValue"));
            bar.SetBinding(ProgressBar.MaximumProperty, new Binding("MaxValue"));
            // OneWay because the gauge's Value has a private setter, and the bar must never write
            // back to it.
            bar.SetBinding(ProgressBar.ValueProperty, new Binding("Value") { Mode = BindingMode.OneWay });
            FrameworkElementFactory text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new Binding("Text"));
            panel.AppendChild(name);
            panel.AppendChild(bar);
            panel.AppendChild(text);
            return new DataTemplate { VisualTree = panel };
        }
    }
}
