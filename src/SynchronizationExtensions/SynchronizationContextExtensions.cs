/*
 * Runs an event-raising delegate asynchronously with given event arguments: when a synchronization
 * context is supplied the call is posted to it, otherwise it is queued on the thread pool. Either
 * way a small holder object captures the delegate, and its callback casts the boxed state back to
 * the event-args type before invoking it.
 */
using System;
using System.Threading;

namespace SynchronizationExtensions
{
    internal static class SynchronizationContextExtensions
    {
        private sealed class EventRaiser<T> where T : global::System.EventArgs
        {
            public global::System.Action<T> raiseEventMethod;

            public void InvokeFromThreadPool(object state)
            {
                raiseEventMethod.Invoke((T)state);
            }

            public void InvokeFromPost(object state)
            {
                raiseEventMethod.Invoke((T)state);
            }
        }

        internal static void RaiseEvent<T>(this SynchronizationContext context, Action<T> raiseEventMethod, T eventArgs) where T : EventArgs
        {
            global::System.Threading.WaitCallback waitCallback = null;
            SendOrPostCallback sendOrPostCallback = null;
            EventRaiser<T> raiser = new EventRaiser<T>();
            raiser.raiseEventMethod = raiseEventMethod;
            if (context == null)
            {
                if (waitCallback == null)
                {
                    waitCallback = raiser.InvokeFromThreadPool;
                }
                global::System.Threading.ThreadPool.QueueUserWorkItem(waitCallback, eventArgs);
                return;
            }
            global::System.Threading.SynchronizationContext synchronizationContext = context;
            if (sendOrPostCallback == null)
            {
                sendOrPostCallback = raiser.InvokeFromPost;
            }
            // Post returns without waiting, so the delegate runs later on the context's chosen
            // thread and anything it throws does not reach this caller.
            synchronizationContext.Post(sendOrPostCallback, eventArgs);
        }
    }
}
