/*
 * Runs one of two device work delegates asynchronously through BeginInvoke and reports the outcome
 * to a callback on the synchronization context captured at construction. Each completion handler
 * calls EndInvoke, wraps anything it throws in a DeferredException and posts the callback with it,
 * so the callback runs once per invocation, whether the work failed or not.
 */
namespace AsyncCalls {
    internal class AsyncInvoker {
        private System.Action<Async.DeferredException> callback;

        protected AsyncInvoker() {
            // AsyncOperationManager returns the caller's current context, or a default one that
            // runs posted work on the thread pool when there is none. A caller on a UI thread
            // therefore gets its callback back on that thread.
            SyncContext = System.ComponentModel.AsyncOperationManager.SynchronizationContext;
        }

        internal AsyncInvoker(Vallario.ServiceTool.Plugin.ZR32A.EcuDevice.ReadInformationWork parameters, System.Collections.Generic.List<Vallario.ServiceTool.Plugin.ZR32A.Information.ZR32AInformation> resultList, System.Action<Async.DeferredException> callback) : 
                this() {
            this.callback = callback;
            // The this() chain runs first, so SyncContext is set before the work can complete and
            // the handler reads it. The delegate is passed as the async state so the handler can
            // end the same call.
            parameters.BeginInvoke(resultList, new System.AsyncCallback(ReadInformationCompleted), parameters);
        }

        internal AsyncInvoker(Vallario.ServiceTool.Plugin.ZR32A.EcuDevice.SoftwareDownloadWork softwareDownload, string path, System.Action<Async.DeferredException> callback) : 
                this() {
            this.callback = callback;
            softwareDownload.BeginInvoke(path, new System.AsyncCallback(SoftwareDownloadCompleted), softwareDownload);
        }

        protected System.Threading.SynchronizationContext SyncContext { get; private set; }

        private void ReadInformationCompleted(System.IAsyncResult result) {
            // Stays the no-argument DeferredException when EndInvoke returns normally, and that is
            // what the callback receives on success.
            Async.DeferredException exception = new Async.DeferredException();
            try {
                try {
                    Vallario.ServiceTool.Plugin.ZR32A.EcuDevice.ReadInformationWork work = (Vallario.ServiceTool.Plugin.ZR32A.EcuDevice.ReadInformationWork) GetAsyncState(result);
                    // EndInvoke rethrows any exception the work raised, so a failed read lands in
                    // the catch below instead of being lost.
                    EndInvokeParameters(work, result);
                }
                catch (System.Exception x) {
                    exception = new Async.DeferredException(x);
                }
            }
            finally {
                // Posting from finally queues the callback on every path, and Post does not wait,
                // so this worker thread returns at once.
                PostToContext(SyncContext, new System.Threading.SendOrPostCallback(InvokeReadCallback), exception);
            }
        }

        private void SoftwareDownloadCompleted(System.IAsyncResult result) {
            Async.DeferredException exception = new Async.DeferredException();
            try {
                try {
                    Vallario.ServiceTool.Plugin.ZR32A.EcuDevice.SoftwareDownloadWork work = (Vallario.ServiceTool.Plugin.ZR32A.EcuDevice.SoftwareDownloadWork) GetAsyncState(result);
                    EndInvokeDownload(work, result);
                }
                catch (System.Exception x) {
                    exception = new Async.DeferredException(x);
                }
            }
            finally {
                PostToContext(SyncContext, new System.Threading.SendOrPostCallback(InvokeDownloadCallback), exception);
            }
        }

        private void InvokeReadCallback(object state) {
            callback.Invoke((Async.DeferredException) state);
        }

        private void InvokeDownloadCallback(object state) {
            callback.Invoke((Async.DeferredException) state);
        }

        internal static object GetAsyncState(object result) {
            return ((System.IAsyncResult) result).AsyncState;
        }

        /// <summary>
        /// Casts its arguments, so a wrong delegate or result type throws InvalidCastException
        /// inside the handler's try and reaches the callback like any other failure.
        /// </summary>
        internal static void EndInvokeParameters(object work, object result) {
            ((Vallario.ServiceTool.Plugin.ZR32A.EcuDevice.ReadInformationWork) work).EndInvoke((System.IAsyncResult) result);
        }

        internal static void PostToContext(object context, object postCallback, object state) {
            ((System.Threading.SynchronizationContext) context).Post((System.Threading.SendOrPostCallback) postCallback, state);
        }

        internal static void EndInvokeDownload(object work, object result) {
            ((Vallario.ServiceTool.Plugin.ZR32A.EcuDevice.SoftwareDownloadWork) work).EndInvoke((System.IAsyncResult) result);
        }
    }
}
