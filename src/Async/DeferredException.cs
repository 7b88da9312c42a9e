using System;
using System.Runtime.ExceptionServices;

namespace Async
{
    /// <summary>
    /// The outcome of a background call, handed to the UI thread: Rethrow throws there the
    /// exception the call ended with, or does nothing if it succeeded.
    /// </summary>
    internal class DeferredException
    {
        private readonly Exception exception;

        internal DeferredException()
        {
        }

        internal DeferredException(Exception exception)
        {
            this.exception = exception;
        }

        public void Rethrow()
        {
            if (exception != null)
            {
                ExceptionDispatchInfo.Capture(exception).Throw();
            }
        }
    }
}
