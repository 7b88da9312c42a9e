namespace Vallario.ServiceTool.Plugin.ZR32A
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Hasp;

    /// <summary>
    /// What the HASP dongle licenses for the ZR32A: its presence, the highest plug-in version,
    /// the functionalities, the ECU customer ids and the interface's customer codes.
    /// </summary>
    internal class ZR32ACustomerSettings
    {
        private const string Product = "ZR32A";

        public bool IsZR32APresentOnKey
        {
            get { return HaspDongle.IsKeyPresent(Product); }
        }

        public Version GetMaximumVersion()
        {
            return HaspDongle.ReadMaximumVersion(Product);
        }

        public List<Functionality> GetEnabledFunctionality()
        {
            return HaspDongle.ReadEnabledFunctionalities(Product).Cast<Functionality>().ToList();
        }

        /// <summary>A new list on each call.</summary>
        public List<int> GetCustomerIds()
        {
            return HaspDongle.ReadCustomerIds(Product);
        }

        public List<int> GetCustomerCodeInformation()
        {
            return HaspDongle.ReadCustomerIds(Product + "Interface");
        }
    }
}
