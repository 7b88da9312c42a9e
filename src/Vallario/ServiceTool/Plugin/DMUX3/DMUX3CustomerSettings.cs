using System.Collections.Generic;
using System.Linq;
using Hasp;

namespace Vallario.ServiceTool.Plugin.DMUX3
{
    /// <summary>
    /// What the HASP dongle licenses for DMUX3: the customer ids and the functionalities.
    /// </summary>
    public class DMUX3CustomerSettings
    {
        private const string Product = "DMUX3";

        public List<int> GetCustomerIds()
        {
            return HaspDongle.ReadCustomerIds(Product);
        }

        public List<Functionality> GetEnabledFunctionality()
        {
            return HaspDongle.ReadEnabledFunctionalities(Product).Cast<Functionality>().ToList();
        }
    }
}
