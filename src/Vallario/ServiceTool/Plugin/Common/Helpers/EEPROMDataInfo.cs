namespace Vallario.ServiceTool.Plugin.Common.Helpers
{
    /// <summary>
    /// One EEPROM range: its address and the bytes written to it or read from it (the length of
    /// Data is the length read).
    /// </summary>
    public class EEPROMDataInfo
    {
        public EEPROMDataInfo(uint address, bool isVariable, byte[] data)
        {
            Address = address;
            Data = data;
        }

        public uint Address { get; private set; }

        public byte[] Data { get; set; }
    }
}
