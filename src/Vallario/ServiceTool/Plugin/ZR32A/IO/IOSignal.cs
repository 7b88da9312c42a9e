/*
 * Keeps one monitored signal with its growing list of samples, and raises PropertyChanged so views
 * refresh ValueText as samples arrive or are cleared. Static counters, shared by every signal,
 * hand out the Ids and the order indices for the graph and the dashboard.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace Vallario.ServiceTool.Plugin.ZR32A.IO
{
    /// <summary>
    /// A signal in the IO monitor: its meta data, its samples (NaN = a break in the capture) and
    /// whether it is shown in the graph and the dashboard. The order indices count up as signals
    /// are put into a view, so the views keep the latest ones.
    /// </summary>
    public class IOSignal : INotifyPropertyChanged
    {
        /// <summary>
        /// These counters are shared by all signals, and each is incremented before use, so the
        /// first Id and the first order indices are 1.
        /// </summary>
        private static long lastId;
        private static long lastInGraphOrderIndex;
        private static long lastInDashboardOrderIndex;
        private readonly List<IOSignalSample> samples = new List<IOSignalSample>();
        private bool isInGraph;
        private bool isInDashboard;

        public IOSignal(IOSignalMeta signalMeta)
        {
            Id = ++lastId;
            SignalMeta = signalMeta;
        }

        public IOSignal(IOSignalData signalData)
            : this(signalData.SignalMeta)
        {
            // Going through the setters gives a restored signal that is in a view a fresh order
            // index, as if it had just been added.
            IsInGraph = signalData.IsInGraph;
            IsInDashboard = signalData.IsInDashboard;
            samples.AddRange(signalData.Samples);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public long Id { get; private set; }

        public IOSignalMeta SignalMeta { get; private set; }

        public bool IsInGraph
        {
            get { return isInGraph; }
            set
            {
                isInGraph = value;
                if (value)
                {
                    // Only switching on takes a new index; switching off leaves InGraphOrderIndex
                    // as it was.
                    InGraphOrderIndex = ++lastInGraphOrderIndex;
                }
                OnPropertyChanged("IsInGraph");
            }
        }

        public bool IsInDashboard
        {
            get { return isInDashboard; }
            set
            {
                isInDashboard = value;
                if (value)
                {
                    InDashboardOrderIndex = ++lastInDashboardOrderIndex;
                }
                OnPropertyChanged("IsInDashboard");
            }
        }

        public long InGraphOrderIndex { get; private set; }

        public long InDashboardOrderIndex { get; private set; }

        public IEnumerable<IOSignalSample> Samples
        {
            // This is the live list, not a copy, so readers see samples added later.
            get { return samples; }
        }

        /// <summary>The last value with the signal's fractional digits; empty without one.</summary>
        public string ValueText
        {
            get
            {
                double value = samples.Count == 0 ? double.NaN : samples.Last().Value;
                // With FractionalDigits 2, the value 3.14159 reads "3.14" in the current culture's
                // number format.
                return double.IsNaN(value) ? string.Empty : value.ToString("F" + SignalMeta.FractionalDigits, CultureInfo.CurrentCulture);
            }
        }

        public static void ResetOrderIndices()
        {
            // Only the counters restart; indices already given to signals keep their values, so
            // indices given later can repeat them.
            lastInGraphOrderIndex = 0;
            lastInDashboardOrderIndex = 0;
        }

        public void AddBreak()
        {
            AddSample(double.NaN);
        }

        public void ClearSamples()
        {
            samples.Clear();
            OnPropertyChanged("ValueText");
        }

        internal void AddSample(double value)
        {
            // Raising a ValueText change after each sample lets any binding to it show the newest
            // value.
            samples.Add(new IOSignalSample(value));
            OnPropertyChanged("ValueText");
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
