/*
 * Holds what a dashboard gauge binds to for one signal; Update rereads the newest sample and
 * notifies the view.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace Vallario.ServiceTool.Plugin.ZR32A.IO
{
    /// <summary>One gauge of the dashboard: a signal's last value within its physical limits.</summary>
    public class IOGaugeData : INotifyPropertyChanged
    {
        public IOGaugeData(IOSignal signal)
        {
            Signal = signal;
            double first = signal.SignalMeta.ToPhysical(signal.SignalMeta.RawMinValue);
            double second = signal.SignalMeta.ToPhysical(signal.SignalMeta.RawMaxValue);
            // Converting the raw limits can reverse their order, so the smaller one becomes
            // MinValue: if raw 0 converts to 0 and raw 255 to -255, MinValue is -255 and MaxValue
            // is 0.
            MinValue = Math.Min(first, second);
            MaxValue = Math.Max(first, second);
            Update();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public IOSignal Signal { get; private set; }

        public string Name
        {
            get { return Signal.SignalMeta.Name; }
        }

        public string Text
        {
            get { return Signal.ValueText + " " + Signal.SignalMeta.Unit; }
        }

        public double MinValue { get; private set; }

        public double MaxValue { get; private set; }

        /// <summary>The last value, or the minimum without one.</summary>
        public double Value { get; private set; }

        public void Update()
        {
            double value = Signal.Samples.Any() ? Signal.Samples.Last().Value : double.NaN;
            // Having no samples and having a break (NaN) both put the bar at its minimum, while
            // Text then shows no value.
            Value = double.IsNaN(value) ? MinValue : value;
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                // An empty property name tells bindings that every property changed, so Value and
                // Text refresh together.
                handler(this, new PropertyChangedEventArgs(string.Empty));
            }
        }
    }
}
