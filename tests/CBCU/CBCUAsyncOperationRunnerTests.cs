using System;
using System.Collections.Generic;
using System.Threading;
using Async;
using Support.AsyncInvocation;
using Vallario.ServiceTool.Plugin.CBCU.Download;
using Vallario.ServiceTool.Plugin.ZR32A.Threading;
using ParameterReadWorker = Vallario.ServiceTool.Plugin.CBCU.Threading.AsyncWorker<System.Collections.Generic.List<Vallario.ServiceTool.Plugin.CBCU.Download.Parameter>>;
using Xunit;
using CbcuPlugin = Vallario.ServiceTool.Plugin.CBCU.CBCU;

namespace Tests.CBCU
{
    public class CBCUAsyncOperationRunnerTests
    {
        // A background download that fails hands its exception to the callback, which throws it
        // on Rethrow; the end action runs after the callback.
        [Fact]
        public void FailedWorkerReachesCallbackThroughDeferredException()
        {
            ManualResetEventSlim ended = new ManualResetEventSlim();
            DeferredException outcome = null;
            CbcuPlugin.DownloadRunner download = (path, customerCode) => { throw new FormatException(path + " " + customerCode); };

            new AsyncOperationRunner(download, "package.zip", 62, result => outcome = result, ended.Set);

            Assert.True(ended.Wait(5000));
            Assert.Equal("package.zip 62", Assert.Throws<FormatException>(() => outcome.Rethrow()).Message);
        }

        // A background parameter read hands its list to the callback as the AsyncResult's value;
        // the end action runs after the callback.
        [Fact]
        public void WorkerResultReachesCallbackBeforeEndAction()
        {
            ManualResetEventSlim ended = new ManualResetEventSlim();
            List<Parameter> read = new List<Parameter> { new Parameter { Name = "Speed limit" } };
            List<Parameter> received = null;
            CbcuPlugin.ParameterReadRunner reader = () => read;

            new ParameterReadWorker(reader, (AsyncResult<List<Parameter>> result) => received = result.Result(), () => ended.Set());

            Assert.True(ended.Wait(5000));
            Assert.Same(read, received);
        }
    }
}
