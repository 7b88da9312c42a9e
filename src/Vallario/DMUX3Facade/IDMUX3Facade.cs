/*
 * Facade contract that receives its customer-access and device-selection sources in Initialize,
 * and offers ECU info reads, program download and an event.
 */
using System;
using Vallario.ZR32AFacade;

namespace Vallario.DMUX3Facade
{
    public interface IDMUX3Facade
    {
        event EventHandler<FacadeEventArgs> FacadeEvent;
        void Initialize(ICustomerAccess customerAccess, IDeviceSelection deviceSelection);
        void ReadEcuInfo();
        EcuInfoCallResult GetEcuInfo();
        void DownloadProgram(string fullPath);
    }
}
