/*
 * Holds identification values read from or written to a control unit as plain settable properties.
 * Nothing here validates or links them.
 */
namespace Vallario.ZR32AFacade
{
    public class EcuInfoCallResult
    {
        public string VIN { get; set; }
        public string ECUSN { get; set; }
        public string SSPLCSVN { get; set; }
        /// <summary>
        /// Until it is assigned, this keeps DateTime's default value.
        /// </summary>
        public System.DateTime EcuInstallationDate { get; set; }
        /// <summary>
        /// Unsigned, so it cannot hold a negative value.
        /// </summary>
        public uint ODO { get; set; }
        public string FlashSerialNumber { get; set; }
        public string FlashVersionNumber { get; set; }
        public string SSECUSN { get; set; }
        public string SSECUSVN { get; set; }
        public string SspLcsNumber { get; set; }
        public string SspLcsVersionNumber { get; set; }
        public string SSFLDSN { get; set; }
        public string SSFLDSVN { get; set; }
        public string SSPLCSN { get; set; }
    }
}
