/*
 * Turns a provider's numeric stage and optional exception into the finished and error flags that
 * Sampled handlers read.
 */
using Vallario.ServiceTool.SamtecObject;
using System;

namespace Vallario.ServiceTool.Plugin.ZR32A.IO
{
    public partial class IOSignalSampleProviderEventArgs : EventArgs
    {
        public IOSignalSampleProviderEventArgs(int stage) : this(stage, null)
        {
        }

        /// <summary>Stage 0 = started, 1 = sampled, 2 = finished; an exception makes it an error.</summary>
        public IOSignalSampleProviderEventArgs(int stage, Exception exception)
        {
            // Stages 0 and 1 both leave this false, so handlers cannot tell them apart.
            IsFinished = stage == 2;
            Exception = exception;
        }

        public bool IsFinished
        {
            get;
            private set;
        }

        public Exception Exception
        {
            get;
            private set;
        }

        /// <summary>
        /// This is true for a failure at any stage, including validation errors at stage 0.
        /// </summary>
        public bool IsError
        {
            get { return this.Exception != null; }
        }
    }
}
