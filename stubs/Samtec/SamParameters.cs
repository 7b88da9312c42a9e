// Stand-in for the interface parameters of the Samtec diagnostic interface (SAMDIAXLib): named
// values that keep the last value set ("" before).
using System.Collections.Generic;

namespace SAMDIAXLib
{
    public interface ISamParameterCollection
    {
        ISamParameter this[object name] { get; }
    }

    public interface ISamParameter
    {
        object Value { get; set; }
    }

    internal class SamParameterCollection : ISamParameterCollection
    {
        private readonly Dictionary<string, ISamParameter> parameters = new Dictionary<string, ISamParameter>();

        public ISamParameter this[object name]
        {
            get
            {
                ISamParameter parameter;
                if (!parameters.TryGetValue((string)name, out parameter))
                {
                    parameter = new SamParameter();
                    parameters[(string)name] = parameter;
                }
                return parameter;
            }
        }
    }

    internal class SamParameter : ISamParameter
    {
        public object Value { get; set; } = "";
    }
}
