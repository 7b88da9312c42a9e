/*
 * Supplies two integer code lists, which the facade receives in Initialize.
 */
using System.Collections.Generic;

namespace Vallario.DMUX3Facade
{
    public interface ICustomerAccess
    {
        List<int> GetECUCustomerPlugins();
        List<int> GetInterfaceCustomerCodes();
    }
}
