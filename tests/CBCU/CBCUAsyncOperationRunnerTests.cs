using System;
using System.Threading;
using Async;
using Support.AsyncInvocation;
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
    }
}
