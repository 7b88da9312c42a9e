/*
 * Runs an information read or a software download through a delegate's asynchronous BeginInvoke
 * and reports the outcome on the synchronization context captured when the operation was built.
 * Each internal constructor first chains to the protected one, which stores that context. It then
 * stores the caller's callback and starts the delegate, passing the delegate itself as the async
 * state. When the work completes, the matching handler takes the delegate back out of the state
 * and calls EndInvoke. It wraps any thrown exception in a DeferredException and posts that object
 * to the stored context, where the callback receives it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using Async;

namespace Downloads
{
    internal class DMUX3AsyncOperation
    {
        /// <summary>
        /// Held as object and cast back to Action&lt;DeferredException&gt; when raised; both
        /// internal constructors set it before starting their delegate.
        /// </summary>
        private object callback;

        // Indique le contexte utilisé pour réaliser l'opération asynchrone.
        private System.Threading.SynchronizationContext syncContext;

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected DMUX3AsyncOperation()
        {
            // Captured before any work starts, so the completion, which may run on another thread,
            // can be sent back to the creator's context.
            SetSyncContext(System.ComponentModel.AsyncOperationManager.SynchronizationContext);
        }

        /// <summary>
        /// Initialise une nouvelle instance de DMUX3AsyncOperation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal DMUX3AsyncOperation(Vallario.ServiceTool.Plugin.DMUX3.DMUX3.InformationReader reader, System.Collections.Generic.List<Vallario.ServiceTool.Plugin.DMUX3.Information.DMUX3Information> resultList, System.Action<DeferredException> callback) : this()
        {
            // Stored before BeginInvoke so that a completion arriving at once still finds the
            // callback set.
            this.callback = callback;

            // The reader goes in as the async state so OnInformationReadCompleted can recover it
            // and end the same call.
            reader.BeginInvoke(resultList, new AsyncCallback(OnInformationReadCompleted), reader);
        }

        /// <summary>
        /// Initialise une nouvelle instance de DMUX3AsyncOperation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal DMUX3AsyncOperation(Vallario.ServiceTool.Plugin.DMUX3.DMUX3.SoftwareDownloader softwareDownload, string path, System.Action<DeferredException> callback) : this()
        {
            this.callback = callback;

            // The downloader is the async state for the same reason, letting
            // OnSoftwareDownloadCompleted call its EndInvoke.
            softwareDownload.BeginInvoke(path, new AsyncCallback(OnSoftwareDownloadCompleted), softwareDownload);
        }

        /// <summary>
        /// Obtient le contexte de synchronisation asynchrone auquel retourner l'opération.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        protected System.Threading.SynchronizationContext CurrentSyncContext()
        {
            return syncContext;
        }

        /// <summary>
        /// Définit le contexte de synchronisation asynchrone auquel retourner l'opération.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        private void SetSyncContext(System.Threading.SynchronizationContext context)
        {
            syncContext = context;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnInformationReadCompleted(IAsyncResult result)
        {
            System.Threading.SendOrPostCallback postCallback = null;
            // This default instance is what the callback receives when EndInformationRead does not
            // throw.
            DeferredException error = new DeferredException();
            Vallario.ServiceTool.Plugin.DMUX3.DMUX3.InformationReader reader;

            try
            {
                try
                {
                    reader = (Vallario.ServiceTool.Plugin.DMUX3.DMUX3.InformationReader)GetAsyncState(result);
                    // EndInvoke rethrows an exception raised by the reader; the catch below turns
                    // it into the posted value instead of letting it escape on the completion
                    // thread.
                    EndInformationRead(reader, result);
                }
                catch (Exception ex)
                {
                    error = new DeferredException(ex);
                }
            }
            finally
            {
                // Running in finally means the callback is posted whether the read succeeded or
                // failed.
                System.Threading.SynchronizationContext context = CurrentSyncContext();
                if (postCallback is null)
                    postCallback = new System.Threading.SendOrPostCallback(RaiseInformationReadCallback);

                // Post queues the callback on the context instead of running it here, so the
                // caller's code runs under that context.
                PostToContext(context, postCallback, error);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnSoftwareDownloadCompleted(IAsyncResult result)
        {
            System.Threading.SendOrPostCallback postCallback = null;
            // Stays the default instance unless EndSoftwareDownload throws.
            DeferredException error = new DeferredException();
            Vallario.ServiceTool.Plugin.DMUX3.DMUX3.SoftwareDownloader downloader;

            try
            {
                try
                {
                    downloader = (Vallario.ServiceTool.Plugin.DMUX3.DMUX3.SoftwareDownloader)GetAsyncState(result);
                    // Any exception from the download surfaces here through EndInvoke and is
                    // captured below.
                    EndSoftwareDownload(downloader, result);
                }
                catch (Exception ex)
                {
                    error = new DeferredException(ex);
                }
            }
            finally
            {
                System.Threading.SynchronizationContext context = CurrentSyncContext();
                if (postCallback is null)
                    postCallback = new System.Threading.SendOrPostCallback(RaiseSoftwareDownloadCallback);

                PostToContext(context, postCallback, error);
            }
        }

        /// <summary>
        /// The state is the DeferredException handed to PostToContext, cast back from object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RaiseInformationReadCallback(object state)
        {
            ((System.Action<DeferredException>)(callback)).Invoke(((DeferredException)(state)));
        }

        /// <summary>
        /// Same behaviour as RaiseInformationReadCallback, reached through the download path.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RaiseSoftwareDownloadCallback(object state)
        {
            ((System.Action<DeferredException>)(callback)).Invoke(((DeferredException)(state)));
        }

        /// <summary>
        /// Returns the last argument given to BeginInvoke, which in this class is the delegate
        /// instance.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetAsyncState(object result)
        {
            return ((IAsyncResult)(result)).AsyncState;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void EndInformationRead(object reader, object result)
        {
            ((Vallario.ServiceTool.Plugin.DMUX3.DMUX3.InformationReader)(reader)).EndInvoke
            (((IAsyncResult)(result)));
        }

        /// <summary>
        /// All arguments arrive as object and are cast here, so the context must be a
        /// SynchronizationContext and the callback a SendOrPostCallback.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void PostToContext(object context, object postCallback, object state)
        {
            ((System.Threading.SynchronizationContext)(context)).Post
            (((System.Threading.SendOrPostCallback)(postCallback)), state);
        }

        /// <summary>
        /// Needs the IAsyncResult from the matching BeginInvoke, since EndInvoke pairs with that
        /// call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void EndSoftwareDownload(object downloader, object result)
        {
            ((Vallario.ServiceTool.Plugin.DMUX3.DMUX3.SoftwareDownloader)(downloader)).EndInvoke(((IAsyncResult)(result)));
        }
    }
}
