using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Vallario.ServiceTool.Plugin.ZR32A.IO
{
    /// <summary>
    /// What one graph of the graph view shows: its signals, the time base (ms per sample), the
    /// resolution (ms per grid division), how far it is scrolled back (ms) and its height. A
    /// new UpdateIndex asks it to draw the new samples.
    /// </summary>
    public class IOGraphData : INotifyPropertyChanged
    {
        private int updateIndex;
        private double timeScroll;
        private double timeBase;
        private double timeResolution;
        private double wantedHeight;

        public IOGraphData(IOSignal signal, double timeBase, double resolution)
            : this(new[] { signal }, timeBase, resolution)
        {
        }

        public IOGraphData(IEnumerable<IOSignal> signals, double timeBase, double resolution)
        {
            Signals = signals.ToList();
            this.timeBase = timeBase;
            timeResolution = resolution;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public IEnumerable<IOSignal> Signals { get; private set; }

        public int UpdateIndex
        {
            get { return updateIndex; }
            set { Set(ref updateIndex, value); }
        }

        public double TimeScroll
        {
            get { return timeScroll; }
            set { Set(ref timeScroll, value); }
        }

        public double TimeBase
        {
            get { return timeBase; }
            set { Set(ref timeBase, value); }
        }

        public double TimeResolution
        {
            get { return timeResolution; }
            set { Set(ref timeResolution, value); }
        }

        public double WantedHeight
        {
            get { return wantedHeight; }
            set { Set(ref wantedHeight, value); }
        }

        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
