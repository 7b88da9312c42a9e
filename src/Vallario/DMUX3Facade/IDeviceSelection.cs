/*
 * Supplies an integer device ID, which the facade receives in Initialize.
 */
namespace Vallario.DMUX3Facade
{
    public interface IDeviceSelection
    {
        int GetDeviceID();
    }
}
