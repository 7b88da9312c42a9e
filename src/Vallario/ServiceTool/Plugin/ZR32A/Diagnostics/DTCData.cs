namespace Vallario.ServiceTool.Plugin.ZR32A.Diagnostics
{
    using System.Collections.Generic;

    /// <summary>
    /// One DTC record of a diagnostic upload buffer.
    /// </summary>
    public class DTCData
    {
        public int SuspectParameterNumber { get; private set; }

        public int FailureModeIdentifier { get; private set; }

        /// <summary>The environment data recorded with the DTC; null for a layout without.</summary>
        public IEnumerable<EnvData> EnvDataList { get; private set; }

        /// <summary>
        /// Reads the record at offset (bytes in order when littleEndian, else reversed) and
        /// returns its length.
        /// </summary>
        public int Parse(DTCDataType dataType, bool littleEndian, byte[] data, int offset)
        {
            int length = (int)dataType & 0xFF;
            uint record = 0;
            for (int i = 0; i < length; i++)
            {
                record |= (uint)data[offset + (littleEndian ? i : length - 1 - i)] << (8 * i);
            }

            SuspectParameterNumber = (int)((record & 0xFFFF) | ((record >> 21) & 0x7) << 16);
            FailureModeIdentifier = (int)((record >> 16) & 0x1F);
            if (dataType == DTCDataType.CompressedWithEnvData)
            {
                List<EnvData> envDataList = new List<EnvData>();
                length += EnvData.Parse(littleEndian, data, offset + length, envDataList);
                EnvDataList = envDataList;
            }

            return length;
        }
    }
}
