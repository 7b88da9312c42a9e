using System;

namespace Vallario.ServiceTool.Plugin.Common.Operations
{
    /// <summary>An ECU operation that failed with an error code (ProblemReporter shows its description).</summary>
    public class OperationException : Exception
    {
        public OperationException(long code)
        {
            Code = code;
        }

        public long Code { get; private set; }
    }
}
