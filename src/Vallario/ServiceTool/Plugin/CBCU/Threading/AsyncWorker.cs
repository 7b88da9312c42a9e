/*
 * Runs one CBCU worker delegate in the background and delivers its outcome on the caller's
 * context. Each public constructor starts the work at once through the delegate's BeginInvoke.
 * When the work finishes, Complete calls EndInvoke, which returns the result or rethrows the
 * worker's exception. It wraps either one in an AsyncResult and posts the callback, followed by
 * RaiseEnd.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Support.AsyncInvocation;
using Vallario.ServiceTool.Plugin.CBCU.Information;
using Vallario.ServiceTool.Plugin.CBCU.Download;
using Vallario.ServiceTool.Plugin.ZR32A.Threading;

namespace Vallario.ServiceTool.Plugin.CBCU.Threading
{
    /// <summary>
    /// Runs one of CBCU's workers that return a result in the background, hands the result (or the
    /// exception the worker ended with) to the callback on the caller's context, then runs the end action.
    /// </summary>
    internal class AsyncWorker<T> : AsyncOperationRunner
    {
        private readonly Action<AsyncResult<T>> callback;

        /// <summary>
        /// Every public constructor chains here first, so callback and the end action are set
        /// before BeginInvoke can finish and call Complete.
        /// </summary>
        private AsyncWorker(Action<AsyncResult<T>> callback, Action onEnd)
        {
            this.callback = callback;
            endAction = onEnd;
        }

        internal AsyncWorker(CBCU.InformationWriteRunner runner, List<CBCUInformation> input, Action<AsyncResult<T>> callback, Action onEnd)
            : this(callback, onEnd)
        {
            runner.BeginInvoke(input, result => Complete(() => runner.EndInvoke(result)), null);
        }

        internal AsyncWorker(CBCU.DiagnosticsRunner runner, Action<AsyncResult<T>> callback, Action onEnd)
            : this(callback, onEnd)
        {
            runner.BeginInvoke(result => Complete(() => runner.EndInvoke(result)), null);
        }

        internal AsyncWorker(CBCU.ParameterReadRunner runner, Action<AsyncResult<T>> callback, Action onEnd)
            : this(callback, onEnd)
        {
            runner.BeginInvoke(result => Complete(() => runner.EndInvoke(result)), null);
        }

        internal AsyncWorker(CBCU.ParameterWriteRunner runner, List<Parameter> input, Action<AsyncResult<T>> callback, Action onEnd)
            : this(callback, onEnd)
        {
            runner.BeginInvoke(input, result => Complete(() => runner.EndInvoke(result)), null);
        }

        internal AsyncWorker(CBCU.HistoryLoadRunner runner, List<string> input, Action<AsyncResult<T>> callback, Action onEnd)
            : this(callback, onEnd)
        {
            runner.BeginInvoke(input, result => Complete(() => runner.EndInvoke(result)), null);
        }

        /// <summary>
        /// The cast to T sits inside the try, so a result of the wrong type reaches the callback as
        /// an InvalidCastException failure instead of escaping on the worker thread.
        /// </summary>
        private void Complete(Func<object> endInvoke)
        {
            AsyncResult<T> result;
            try
            {
                result = new AsyncResult<T>((T)endInvoke());
            }
            catch (Exception ex)
            {
                result = new AsyncResult<T>(ex);
            }

            // The callback runs before RaiseEnd on the posted context; if the callback throws,
            // RaiseEnd is not reached.
            PostToContext(GetSyncContext(), new SendOrPostCallback(state =>
            {
                callback((AsyncResult<T>)state);
                RaiseEnd(this);
            }), result);
        }
    }
}
