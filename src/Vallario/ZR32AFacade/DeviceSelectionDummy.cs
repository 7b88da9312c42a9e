/*
 * Implements IDeviceSelection with a fixed answer: every call returns device id 0.
 */
using Vallario.DMUX3Facade;

namespace Vallario.ZR32AFacade
{
	public class DeviceSelectionDummy : IDeviceSelection
	{
		#region IDeviceSelection Members

		public int GetDeviceID()
		{
			return 0;
		}

		#endregion
	}
}
