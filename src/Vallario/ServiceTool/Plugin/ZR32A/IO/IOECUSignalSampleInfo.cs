using System;
using System.Linq;

namespace Vallario.ServiceTool.Plugin.ZR32A.IO
{
    /// <summary>Where a signal lies in the ECU's memory, and how the bytes read there become a sample of it.</summary>
    public class IOECUSignalSampleInfo
    {
        private readonly IOSignal signal;

        public IOECUSignalSampleInfo(IOSignal signal)
        {
            this.signal = signal;
            Address = signal.SignalMeta.Address;
            Size = signal.SignalMeta.DataType switch
            {
                IOSignalMetaDataType.UBYTE => 1,
                IOSignalMetaDataType.SBYTE => 1,
                IOSignalMetaDataType.UWORD => 2,
                IOSignalMetaDataType.SWORD => 2,
                _ => 4
            };
        }

        public uint Address { get; private set; }

        public int Size { get; private set; }

        /// <summary>Adds the physical value of the bytes read as a sample; no bytes (a failed read) add a break.</summary>
        public void SetValue(byte[] value, bool bigEndian)
        {
            if (value == null)
            {
                signal.AddBreak();
                return;
            }

            byte[] bytes = bigEndian == BitConverter.IsLittleEndian ? value.Reverse().ToArray() : value;
            double raw = signal.SignalMeta.DataType switch
            {
                IOSignalMetaDataType.UBYTE => bytes[0],
                IOSignalMetaDataType.SBYTE => (sbyte)bytes[0],
                IOSignalMetaDataType.UWORD => BitConverter.ToUInt16(bytes, 0),
                IOSignalMetaDataType.SWORD => BitConverter.ToInt16(bytes, 0),
                IOSignalMetaDataType.ULONG => BitConverter.ToUInt32(bytes, 0),
                IOSignalMetaDataType.SLONG => BitConverter.ToInt32(bytes, 0),
                _ => BitConverter.ToSingle(bytes, 0)
            };
            signal.AddSample(signal.SignalMeta.ToPhysical(raw));
        }
    }
}
