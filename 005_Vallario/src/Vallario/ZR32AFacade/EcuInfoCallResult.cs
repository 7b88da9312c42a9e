namespace Vallario.ZR32AFacade
{
    public class EcuInfoCallResult
    {
        public string VIN { get; set; }
        public string ECUSN { get; set; }
        public string SSPLCSVN { get; set; }
    }
}
