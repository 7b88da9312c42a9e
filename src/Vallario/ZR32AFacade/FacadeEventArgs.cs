/*
 * Immutable event data carrying three byte values: part, action and total percentage.
 */
using System;

namespace Vallario.ZR32AFacade
{
    public class FacadeEventArgs : EventArgs
    {
        public FacadeEventArgs(byte partId, byte actionId, byte totalPercentage)
        {
            PartId = partId;
            ActionId = actionId;
            TotalPercentage = totalPercentage;
        }

        public byte PartId { get; private set; }
        public byte ActionId { get; private set; }
        /// <summary>
        /// As a byte it can hold 0 to 255; nothing here limits it to 100.
        /// </summary>
        public byte TotalPercentage { get; private set; }
    }
}
