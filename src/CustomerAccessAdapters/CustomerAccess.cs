using System.Collections.Generic;
using Vallario.ServiceTool.Plugin.CBCU;
using Vallario.ServiceTool.Plugin.CBCU.Facade;

namespace CustomerAccessAdapters
{
    /// <summary>
    /// What the facade may serve: the customer ids on the dongle that a group of the logged-in
    /// user may use, and the functionalities on the dongle.
    /// </summary>
    internal class CustomerAccess : ICustomerAccess
    {
        private readonly CBCUCustomerSettings settings;
        private readonly CBCU plugin;

        internal CustomerAccess(CBCUCustomerSettings settings, CBCU plugin)
        {
            this.settings = settings;
            this.plugin = plugin;
        }

        public List<int> GetECUCustomerPlugins(bool isCBCU3)
        {
            List<int> customerIds = settings.GetCustomerIds(isCBCU3);
            customerIds.RemoveAll(customerId => !plugin.IsCustomerPluginEnabled(customerId));
            return customerIds;
        }

        /// <summary>The dongle holds no codes of its own for the interface: these are its CBCU customer ids.</summary>
        public List<int> GetInterfaceCustomerCodes()
        {
            return settings.GetCustomerIds(false);
        }

        public List<Functionality> GetEnabledFunctionality()
        {
            return settings.GetEnabledFunctionality();
        }
    }
}
