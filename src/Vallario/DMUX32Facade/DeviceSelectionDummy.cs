/*
 * Implements IDeviceSelection with a GetDeviceID that always returns 0.
 */
using Vallario.DMUX3Facade;

namespace Vallario.DMUX32Facade
{
  public class DeviceSelectionDummy : IDeviceSelection
  {
    public int GetDeviceID()
    {
      return 0;
    }
  }
}
