/*
 * Runs one of several device work delegates on a background thread and hands its outcome to a
 * callback through SyncContext. Each constructor stores the callback and then starts its delegate
 * with BeginInvoke, passing the delegate itself as the async state. The matching completion method
 * gets the delegate back from AsyncState and calls EndInvoke. It wraps the output, or any
 * exception, in an AsyncResult<T> and posts it, so the callback receives every outcome, success or
 * failure, on the SyncContext.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Vallario.ServiceTool.Plugin.CBCU.Download;
using Vallario.ServiceTool.Plugin.ZR32A.Information;

namespace Vallario.ServiceTool.Plugin.ZR32A.Threading
{
  /// <summary>
  /// T must match the object the chosen delegate returns, because the completion methods cast its
  /// output to T.
  /// </summary>
  internal class AsyncWorker<T> : AsyncCalls.AsyncInvoker
  {
    /// <summary>
    /// Set once per instance; the completion methods call it only through SyncContext.Post.
    /// </summary>
    private Action<AsyncResult<T>> m_callback;

    protected AsyncWorker()
      : base()
    {
    }

    internal AsyncWorker(EcuDevice.WriteInformationWork information, List<ZR32AInformation> inputList, Action<AsyncResult<T>> callback)
      : this()
    {
      // The callback is stored before BeginInvoke because the work may finish, and read
      // m_callback, right away.
      this.m_callback = callback;

      // Passing the delegate as state lets WriteInformationFinished call EndInvoke on the same
      // instance that was started.
      information.BeginInvoke(inputList, WriteInformationFinished, information);
    }

    internal AsyncWorker(EcuDevice.DiagnosticsWork diagnostics, Action<AsyncResult<T>> callback)
      : this()
    {
      this.m_callback = callback;

      diagnostics.BeginInvoke(DiagnosticsFinished, diagnostics);
    }

    internal AsyncWorker(EcuDevice.ParameterReadWork parameters, Action<AsyncResult<T>> callback)
      : this()
    {
      this.m_callback = callback;

      parameters.BeginInvoke(ReadParametersFinished, parameters);
    }

    internal AsyncWorker(EcuDevice.ParameterWriteWork parameters, List<Parameter> inputList, Action<AsyncResult<T>> callback)
      : this()
    {
      this.m_callback = callback;

      parameters.BeginInvoke(inputList, WriteParametersFinished, parameters);
    }

    internal AsyncWorker(EcuDevice.HistoryReadWork loadVehicleHistoryData, List<string> fileNames, Action<AsyncResult<T>> callback)
      : this()
    {
      this.m_callback = callback;

      loadVehicleHistoryData.BeginInvoke(fileNames, LoadHistoryDataFinished, loadVehicleHistoryData);
    }



    /// <summary>
    /// Runs on the worker thread when the diagnostics delegate completes.
    /// </summary>
    private void DiagnosticsFinished(IAsyncResult result)
    {
      AsyncResult<T> diagnosticsResult = null;
      SendOrPostCallback callback = null;

      EcuDevice.DiagnosticsWork diagnostics;
      object output;

      try
      {
        diagnostics = (EcuDevice.DiagnosticsWork)result.AsyncState;
        // EndInvoke rethrows any exception raised by the delegate, so device errors reach the
        // catch below.
        output = diagnostics.EndInvoke(result);

        // An InvalidCastException from a wrong T is also caught below and passed to the callback
        // as a failure.
        diagnosticsResult = new AsyncResult<T>((T)output);
      }
      catch (Exception ex)
      {
        diagnosticsResult = new AsyncResult<T>(ex);
      }
      finally
      {
        // The callback local is always null here, so this builds a SendOrPostCallback that casts
        // the posted state back and calls m_callback. Posting from finally covers both the value
        // and the exception paths.
        SyncContext.Post(callback ?? (callback = o => m_callback((AsyncResult<T>)o)), diagnosticsResult);
      }
    }


    /// <summary>
    /// Same flow as DiagnosticsFinished, for the parameter read delegate.
    /// </summary>
    private void ReadParametersFinished(IAsyncResult result)
    {
      SendOrPostCallback callback = null;
      AsyncResult<T> parametersResult = null;

      try
      {
        EcuDevice.ParameterReadWork parameters;
        object output;

        parameters = (EcuDevice.ParameterReadWork)result.AsyncState;
        output = parameters.EndInvoke(result);

        parametersResult = new AsyncResult<T>((T)output);
      }
      catch (Exception ex)
      {
        parametersResult = new AsyncResult<T>(ex);
      }
      finally
      {
        SyncContext.Post(callback ?? (callback = o => m_callback((AsyncResult<T>)o)), parametersResult);
      }
    }


    /// <summary>
    /// Same flow for the parameter write delegate started with the input list.
    /// </summary>
    private void WriteParametersFinished(IAsyncResult result)
    {
      AsyncResult<T> writeParametersResult = null;
      SendOrPostCallback callback = null;

      try
      {
        EcuDevice.ParameterWriteWork parameters;
        object output;

        parameters = (EcuDevice.ParameterWriteWork)result.AsyncState;
        output = parameters.EndInvoke(result);

        writeParametersResult = new AsyncResult<T>((T)output);
      }
      catch (Exception ex)
      {
        writeParametersResult = new AsyncResult<T>(ex);
      }
      finally
      {
        SyncContext.Post(callback ?? (callback = o => m_callback((AsyncResult<T>)o)), writeParametersResult);
      }
    }

    /// <summary>
    /// Same flow for the information write delegate.
    /// </summary>
    private void WriteInformationFinished(IAsyncResult result)
    {
      AsyncResult<T> writeInformationResult = null;
      SendOrPostCallback callback = null;

      try
      {
        EcuDevice.WriteInformationWork information;
        object output;

        information = (EcuDevice.WriteInformationWork)result.AsyncState;
        output = information.EndInvoke(result);

        writeInformationResult = new AsyncResult<T>((T)output);
      }
      catch (Exception ex)
      {
        writeInformationResult = new AsyncResult<T>(ex);
      }
      finally
      {
        SyncContext.Post(callback ?? (callback = o => m_callback((AsyncResult<T>)o)), writeInformationResult);
      }
    }


    /// <summary>
    /// Same flow for the history read delegate started with the file name list.
    /// </summary>
    private void LoadHistoryDataFinished(IAsyncResult result)
    {
      AsyncResult<T> loadHistoryDataResult = null;
      SendOrPostCallback callback = null;

      try
      {
        EcuDevice.HistoryReadWork loadVehicleHistoryData;
        object output;

        loadVehicleHistoryData = (EcuDevice.HistoryReadWork)result.AsyncState;
        output = loadVehicleHistoryData.EndInvoke(result);

        loadHistoryDataResult = new AsyncResult<T>((T)output);
      }
      catch (Exception ex)
      {
        loadHistoryDataResult = new AsyncResult<T>(ex);
      }
      finally
      {
        SyncContext.Post(callback ?? (callback = o => m_callback((AsyncResult<T>)o)), loadHistoryDataResult);
      }
    }
  }
}
