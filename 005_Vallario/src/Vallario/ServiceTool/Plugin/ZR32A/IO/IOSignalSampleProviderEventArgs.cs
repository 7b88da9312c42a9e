using Vallario.ServiceTool.SamtecObject;
using System;

namespace Vallario.ServiceTool.Plugin.ZR32A.IO
{
    public partial class IOSignalSampleProviderEventArgs : EventArgs
    {
        public IOSignalSampleProviderEventArgs(int stage) : this(stage, null)
        {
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

        public bool IsError
        {
            get { return this.Exception != null; }
        }
    }
}
