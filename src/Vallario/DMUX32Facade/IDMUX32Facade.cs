/*
 * A contract for the DMUX32 facade: it is set up with customer access and device selection, reads
 * ECU information, downloads a program file and reports through FacadeEvent.
 */
using System;
using Vallario.DMUX3Facade;
using Vallario.ZR32AFacade;

namespace Vallario.DMUX32Facade
{
    public interface IDMUX32Facade
    {
        event EventHandler<FacadeEventArgs> FacadeEvent;
        void Initialize(ICustomerAccess customerAccess, IDeviceSelection deviceSelection);
        void ReadEcuInfo();
        EcuInfoCallResult GetEcuInfo();
        void DownloadProgram(string path, string extension);
    }
}
