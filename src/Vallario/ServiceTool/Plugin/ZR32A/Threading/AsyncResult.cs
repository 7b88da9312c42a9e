/*
 * Holds either a value of type T or an exception from background work; Result calls the base
 * Rethrow before casting the stored object back to T.
 */
using System;

namespace Vallario.ServiceTool.Plugin.ZR32A.Threading
{
  internal class AsyncResult<T> : Async.DeferredException
  {
    private object m_result;

    internal AsyncResult( T result )
    {
      m_result = result;
    }

    internal AsyncResult(Exception ex)
      : base(ex)
    {

    }

    public T Result()
    {
      Rethrow();
      return (T)m_result;
    }
  }
}
