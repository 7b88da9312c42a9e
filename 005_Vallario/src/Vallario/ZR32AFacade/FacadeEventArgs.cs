using System;

namespace Vallario.ZR32AFacade
{
    public class FacadeEventArgs : EventArgs
    {
        public byte PartId { get; private set; }
        public byte ActionId { get; private set; }
        public byte TotalPercentage { get; private set; }
    }
}
