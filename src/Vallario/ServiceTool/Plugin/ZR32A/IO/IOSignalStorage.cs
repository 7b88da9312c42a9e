/*
 * Wraps signals as IOSignalData in an array that XML serialization writes under the element
 * IOSignals.
 */
using System.Collections.Generic;
using System.Linq;
using Vallario.ServiceTool.SamtecObject;
namespace Vallario.ServiceTool.Plugin.ZR32A.IO
{
    public class IOSignalStorage
    {
        /// <summary>
        /// The serializer needs this constructor, and it leaves Signals null.
        /// </summary>
        public IOSignalStorage()
        {
        }

        public IOSignalStorage(IEnumerable<IOSignal> signals)
        {
            this.Signals = signals.Select(b => new IOSignalData(b)).ToArray();
        }

        [System.Xml.Serialization.XmlArray(ElementName = "IOSignals", IsNullable = true)]
        public IOSignalData[] Signals
        {
            get;
            set;
        }
    }
}
