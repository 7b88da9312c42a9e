/*
 * Starts one asynchronous delegate call, either an information read or a software download,
 * through BeginInvoke inside the constructor. When the call completes, its outcome is handed back
 * to the SynchronizationContext captured at construction. The completion callback ends the call
 * and wraps any exception in a DeferredException, using an empty one on success, then posts it. On
 * the context, the caller's callback receives it first; NotifyEnd then runs the end action and
 * raises Finished. Because the call begins in the constructor, Finished handlers only take part if
 * they are attached before the posted result runs.
 */
using Async;
using Vallario.ServiceTool.Plugin.CBCU.Information;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Support.AsyncInvocation
{
	internal class AsyncOperationRunner
	{

		/// <summary>
		/// Die Delegate, welche nach dem Abschluss eines asynchronen Methodenaufrufes mit dem Ergebnis aufgerufen werden soll.
		/// </summary>
		private object completedCallback;

		/// <summary>
		/// Die Delegate, welche nach der Beendigung eines Methodenaufrufes ausgeführt werden soll.
		/// </summary>
		protected object endAction;

		/// <summary>
		/// Die registrierten Handler des Finished-Events.
		/// </summary>
		private object finishedHandlers;

		/// <summary>
		/// Der Synchronization Context, in dem die Rückmeldungen der asynchronen Vorgänge ausgeführt werden.
		/// </summary>
		private SynchronizationContext syncContext;

		/// <summary>
		/// Gibt den Synchronization Context zurück, der von den asynchronen Vorgängen auf den entsprechenden
		/// Events und Delegates verwendet wird.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected SynchronizationContext GetSyncContext()
		{
			return syncContext;
		}

		/// <summary>
		/// Legt den Synchronization Context fest, der von den asynchronen Vorgängen auf den entsprechenden
		/// Events und Delegates verwendet wird.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetSyncContext(SynchronizationContext context)
		{
			syncContext = context;
		}

		/// <summary>
		/// Initialisiert eine neue Instanz dieser Klasse mit dem aktuellen Synchronization Context.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected AsyncOperationRunner()
		{
			// AsyncOperationManager.SynchronizationContext yields the current thread's context, or
			// a new default one if there is none. In the default case results are posted to the
			// thread pool rather than to the creating thread.
			SetSyncContext(AsyncOperationManager.SynchronizationContext);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal AsyncOperationRunner(Vallario.ServiceTool.Plugin.CBCU.CBCU.InformationReadRunner informationReader, List<CBCUInformation> resultList, Action<DeferredException> callback, Action onEnd)
			: this()
		{
			completedCallback = callback;
			endAction = onEnd;
			// The delegate itself is passed as the async state so that the completion callback can
			// call EndInvoke on the same instance.
			informationReader.BeginInvoke(resultList, new global::System.AsyncCallback(OnInformationReadCompleted), informationReader);
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		internal AsyncOperationRunner(Vallario.ServiceTool.Plugin.CBCU.CBCU.DownloadRunner softwareDownload, string path, int altCustomerCode, Action<DeferredException> callback, Action onEnd)
			: this()
		{
			completedCallback = callback;
			endAction = onEnd;
			softwareDownload.BeginInvoke(path, altCustomerCode, new global::System.AsyncCallback(OnDownloadCompleted), softwareDownload);
		}

		public event global::System.EventHandler<global::System.EventArgs> Finished
		{
			// Synchronized locks on the instance, so concurrent add and remove calls cannot lose
			// handlers.
			[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
			add
			{
				finishedHandlers = (global::System.EventHandler<global::System.EventArgs>)global::System.Delegate.Combine((global::System.Delegate)finishedHandlers, (global::System.Delegate)value);
			}

			[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
			remove
			{
				finishedHandlers = (global::System.EventHandler<global::System.EventArgs>)global::System.Delegate.Remove((global::System.Delegate)finishedHandlers, (global::System.Delegate)value);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnCompleted(DeferredException result)
		{
			((Action<DeferredException>)completedCallback).Invoke(result);
			// The result callback runs before the end action and Finished, so listeners to the end
			// see the result already handled.
			RaiseEnd(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnInformationReadCompleted(global::System.IAsyncResult asyncResult)
		{
			// A DeferredException without an inner exception stands for success, and it is only
			// replaced if ending the call throws.
			DeferredException result = new DeferredException();
			try
			{
				Vallario.ServiceTool.Plugin.CBCU.CBCU.InformationReadRunner runner = (Vallario.ServiceTool.Plugin.CBCU.CBCU.InformationReadRunner)GetAsyncState(asyncResult);
				// EndInvoke rethrows any exception raised by the delegate call, which lands in the
				// catch below.
				EndInformationRead(runner, asyncResult);
			}
			catch (Exception ex)
			{
				result = new DeferredException(ex);
			}
			finally
			{
				// The post sits in finally, so the result reaches the context whether the call
				// succeeded or failed.
				PostToContext(GetSyncContext(), new SendOrPostCallback(HandleInformationReadResult), result);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnDownloadCompleted(global::System.IAsyncResult asyncResult)
		{
			DeferredException result = new DeferredException();
			try
			{
				Vallario.ServiceTool.Plugin.CBCU.CBCU.DownloadRunner runner = (Vallario.ServiceTool.Plugin.CBCU.CBCU.DownloadRunner)GetAsyncState(asyncResult);
				EndDownload(runner, asyncResult);
			}
			catch (Exception ex)
			{
				result = new DeferredException(ex);
			}
			finally
			{
				PostToContext(GetSyncContext(), new SendOrPostCallback(HandleDownloadResult), result);
			}
		}

		/// <summary>
		/// Führt die Abschlussaktion aus und löst das Finished-Event aus.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void NotifyEnd()
		{
			// Both the end action and the Finished handlers are optional, and the end action
			// always runs first.
			if (endAction != null)
			{
				InvokeEndAction(endAction);
			}
			if (finishedHandlers != null)
			{
				((global::System.EventHandler<global::System.EventArgs>)finishedHandlers).Invoke(this, global::System.EventArgs.Empty);
			}
		}

		/// <summary>
		/// This and HandleDownloadResult differ only in name; both unwrap the posted state and go
		/// through OnCompleted.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void HandleInformationReadResult(object state)
		{
			OnCompleted((DeferredException)state);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void HandleDownloadResult(object state)
		{
			OnCompleted((DeferredException)state);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RaiseEnd(object runner)
		{
			((AsyncOperationRunner)runner).NotifyEnd();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetAsyncState(object asyncResult)
		{
			return ((IAsyncResult)asyncResult).AsyncState;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void EndInformationRead(object runner, object asyncResult)
		{
			((Vallario.ServiceTool.Plugin.CBCU.CBCU.InformationReadRunner)runner).EndInvoke((IAsyncResult)asyncResult);
		}

		/// <summary>
		/// Post returns at once, so the callback runs later on the context's thread, not on the
		/// thread that completed the call.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void PostToContext(object context, object callback, object state)
		{
			((SynchronizationContext)context).Post((SendOrPostCallback)callback, state);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void EndDownload(object runner, object asyncResult)
		{
			((Vallario.ServiceTool.Plugin.CBCU.CBCU.DownloadRunner)runner).EndInvoke((IAsyncResult)asyncResult);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InvokeEndAction(object action)
		{
			((Action)action).Invoke();
		}
	}

}
