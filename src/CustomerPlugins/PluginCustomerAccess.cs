/*
 * Answers customer queries for the facade from the ZR32A customer settings and the ECU device. It
 * filters the configured customer IDs down to those the device reports as enabled.
 */
namespace CustomerPlugins {
    internal class PluginCustomerAccess : Vallario.DMUX3Facade.ICustomerAccess {
        private object settings;

        private object device;

        internal PluginCustomerAccess(Vallario.ServiceTool.Plugin.ZR32A.ZR32ACustomerSettings settings, Vallario.ServiceTool.Plugin.ZR32A.EcuDevice device) {
            this.settings = settings;
            this.device = device;
        }

        public System.Collections.Generic.List<int> GetECUCustomerPlugins() {
            System.Collections.Generic.List<int> customerIds = ((Vallario.ServiceTool.Plugin.ZR32A.ZR32ACustomerSettings) settings).GetCustomerIds();
            bool enabled = false;
            // Loops over a second GetCustomerIds result while removing from the first, and
            // List.Remove drops only the first match. For example, IDs [3, 5] with 5 disabled on
            // the device return [3].
            foreach (int customerId in ((Vallario.ServiceTool.Plugin.ZR32A.ZR32ACustomerSettings) settings).GetCustomerIds()) {
                enabled = ((Vallario.ServiceTool.Plugin.ZR32A.EcuDevice) device).IsCustomerPluginEnabled(customerId);
                if (!enabled) {
                    customerIds.Remove(customerId);
                }
            }

            return customerIds;
        }

        public System.Collections.Generic.List<int> GetInterfaceCustomerCodes() {
            return ((Vallario.ServiceTool.Plugin.ZR32A.ZR32ACustomerSettings) settings).GetCustomerCodeInformation();
        }
    }
}
