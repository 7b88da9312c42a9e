using System;
using System.Collections.Generic;
using System.Linq;
using Hasp;

namespace Vallario.ServiceTool.Plugin.CBCU
{
    /// <summary>
    /// What the HASP dongle licenses for CBCU: its presence, the highest plug-in version, the
    /// customer ids (CBCU2 or CBCU3) and the functionalities.
    /// </summary>
    internal class CBCUCustomerSettings
    {
        private const string Product = "CBCU";

        public bool IsCBCUPresentOnKey
        {
            get { return HaspDongle.IsKeyPresent(Product); }
        }

        public Version GetMaximumVersion()
        {
            return HaspDongle.ReadMaximumVersion(Product);
        }

        public List<int> GetCustomerIds(bool isCBCU3)
        {
            return HaspDongle.ReadCustomerIds(isCBCU3 ? Product + "3" : Product);
        }

        public List<Functionality> GetEnabledFunctionality()
        {
            return HaspDongle.ReadEnabledFunctionalities(Product).Cast<Functionality>().ToList();
        }
    }
}
