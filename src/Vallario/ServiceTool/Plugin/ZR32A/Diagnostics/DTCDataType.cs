namespace Vallario.ServiceTool.Plugin.ZR32A.Diagnostics
{
    /// <summary>
    /// Layout of the DTC records in a diagnostic upload buffer; the value (its low byte) is
    /// the length of the DTC record.
    /// </summary>
    public enum DTCDataType
    {
        /// <summary>
        /// SPN and FMI packed into three bytes as in a J1939 DTC: SPN bits 0-15 in the first two
        /// bytes, then SPN bits 16-18 in the top three bits and the FMI in the low five bits.
        /// </summary>
        Compressed = 3,

        /// <summary>
        /// A compressed DTC record followed by its environment data (EnvData.Parse).
        /// </summary>
        CompressedWithEnvData = 0x103
    }
}
