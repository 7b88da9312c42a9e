/*
 * Reads a fixed set of ECU memory locations over and over on a BackgroundWorker and reports each
 * pass through the Sampled event. BeginSampling checks the device and signal list, copies each
 * signal's address and size into arrays, and starts the loop. The loop opens one device read
 * session, reads all signals in each pass, reports stage 1, and sleeps for whatever is left of the
 * SampleRate period. The latest raw bytes are kept under syncRoot, so a caller can copy them into
 * the signal infos with UpdateSignals whenever it chooses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.ComponentModel;
using Vallario.ServiceTool.SamtecObject;

namespace Vallario.ServiceTool.Plugin.ZR32A.IO
{
    public struct IOSignalSample
    {
        [System.Xml.Serialization.XmlElement(ElementName = "V", IsNullable = false)]
        public double Value;

        [System.Xml.Serialization.XmlElement(ElementName = "T", IsNullable = false)]
        public long Timestamp;

        public IOSignalSample(double value)
        {
            this.Value = value;
            // Ticks are 100 ns units, so dividing by 10000 gives local-time milliseconds; for
            // example, 25,000,000 ticks become 2,500.
            this.Timestamp = DateTime.Now.Ticks / 10000;
        }
    }

    public class IOSignalSampleProvider
    {
        /// <summary>
        /// Lets the worker's ReadSignals and the caller's UpdateSignals share values without
        /// overlapping.
        /// </summary>
        private object syncRoot = new Object();

        private BackgroundWorker backgroundWorker = null;
        private uint[] addresses;
        private int[] sizes;
        /// <summary>
        /// Holds one byte array per signal, in SignalSampleInfos order, and each read pass replaces
        /// the whole set.
        /// </summary>
        private byte[][] values;

        public event EventHandler<IOSignalSampleProviderEventArgs> Sampled;

        public IOSignalSampleProvider(EcuDevice device, double sampleRate, IEnumerable<IOSignal> signals)
        {
            this.Device = device;
            this.SampleRate = sampleRate;
            // Building an array means each later Count() and enumeration sees the same info
            // objects in the same order.
            this.SignalSampleInfos = signals.Select(v => new IOECUSignalSampleInfo(v)).ToArray();
        }

        public EcuDevice Device
        {
            get;
            private set;
        }
        public double SampleRate
        {
            get;
            private set;
        }

        public IEnumerable<IOECUSignalSampleInfo> SignalSampleInfos
        {
            get;
            private set;
        }

        public void BeginSampling()
        {
            // A second call while the worker is busy does nothing and raises no event.
            if (this.backgroundWorker != null && this.backgroundWorker.IsBusy)
            {
                return;
            }

            if (this.Device == null)
            {
                // Validation failures are not thrown; they reach handlers through Sampled at stage
                // 0 with IsError true and IsFinished false.
                this.RaiseSampledEvent(0, new ArgumentNullException(StringDecoder.DecodeBase64Unicode("WgBSADMAMgBBAA==")));
                return;
            }

            if (this.SignalSampleInfos == null || this.SignalSampleInfos.Count() <= 0)
            {
                this.RaiseSampledEvent(0, new ArgumentException(""));
                return;
            }

            // The worker is created once and reused, so its handlers are attached only once
            // however often sampling restarts.
            if (this.backgroundWorker == null)
            {
                this.backgroundWorker = new BackgroundWorker();

                this.backgroundWorker.DoWork += this.BackgroundWorker_DoWork;
                this.backgroundWorker.RunWorkerCompleted += this.BackgroundWorker_RunWorkerCompleted;
                this.backgroundWorker.ProgressChanged += this.BackgroundWorker_ProgressChanged;
                this.backgroundWorker.WorkerReportsProgress = true;
                this.backgroundWorker.WorkerSupportsCancellation = true;
            }

            // This must run before RunWorkerAsync so the loop reads the addresses of the current
            // signals.
            this.PrepareAddresses();

            this.backgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// maxWaitTime is in milliseconds and is polled in 10 ms steps: with 25, the worker is
        /// checked at 0, 10 and 20, sleeping up to 30 ms. The method returns even if the worker is
        /// still busy.
        /// </summary>
        public void Cancel(int maxWaitTime)
        {
            if (this.backgroundWorker != null && this.backgroundWorker.IsBusy && this.backgroundWorker.WorkerSupportsCancellation)
            {
                this.backgroundWorker.CancelAsync();

                for (int i = 0; i < maxWaitTime; i += 10)
                {
                    if (!this.backgroundWorker.IsBusy)
                    {
                        break;
                    }

                    Thread.Sleep(10);
                }
            }
        }

        public void UpdateSignals()
        {
            lock (syncRoot)
            {
                // The copy is skipped before the first read, or if the counts differ.
                if (this.values != null && this.values.Length == this.SignalSampleInfos.Count())
                {
                    int i = 0;
                    foreach (IOECUSignalSampleInfo signalSampleInfo in this.SignalSampleInfos)
                    {
                        // The position i matches each info with the bytes read from its own
                        // address and size.
                        signalSampleInfo.SetValue(values[i++], true);
                    }
                }
            }
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            this.RaiseSampledEvent(e.ProgressPercentage);
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Always reports stage 2, carrying any exception thrown in DoWork, such as a failed
            // memory read.
            this.RaiseSampledEvent(2, e.Error as Exception);
        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;

            try
            {
                worker.ReportProgress(0);

                this.Device.BeginReadMemory();

                DateTime start;
                int waitTime = 0;

                while (!worker.CancellationPending)
                {
                    start = DateTime.Now;

                    this.ReadSignals();

                    worker.ReportProgress(1);

                    // SampleRate is treated as a period in milliseconds: with 100, a 30 ms read
                    // leaves a 70 ms sleep, and a 120 ms read clamps to 0, so the next pass starts
                    // at once.
                    double residual = this.SampleRate - (DateTime.Now.Subtract(start)).TotalMilliseconds;
                    waitTime = (int)Math.Floor(Math.Max(residual, 0));

                    if (waitTime > 0)
                    {
                        System.Threading.Thread.Sleep(waitTime);
                    }
                }

                e.Result = 2;
            }
            finally
            {
                // Swallowing errors here keeps an earlier exception from DoWork as the one
                // RunWorkerCompleted reports.
                try
                {
                    this.Device.EndReadMemory();
                }
                catch
                {
                }
            }
        }

        private void PrepareAddresses()
        {
            this.addresses = this.SignalSampleInfos.Select(v => v.Address).ToArray();
            this.sizes = this.SignalSampleInfos.Select(v => v.Size).ToArray();
        }

        private void ReadSignals()
        {
            lock (syncRoot)
            {
                // Swapping values under the lock means UpdateSignals copies from a single pass for
                // its whole loop.
                this.values = this.Device.ReadMemory(this.addresses, this.sizes);
            }
        }

        private void RaiseSampledEvent(int status, Exception e = null)
        {
            // Copying the handler to a local stops an unsubscribe between the check and the call
            // from causing a null call.
            EventHandler<IOSignalSampleProviderEventArgs> handler = Sampled;

            if (handler != null)
            {
                var eventArgs = e != null ? new IOSignalSampleProviderEventArgs(status, e) : new IOSignalSampleProviderEventArgs(status);
                handler(this, eventArgs);
            }
        }
    }
}
