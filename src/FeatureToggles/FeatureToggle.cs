namespace FeatureToggles
{
    /// <summary>A functionality is usable only if the licence enables it and a group of the user may use it.</summary>
    internal class FeatureToggle
    {
        private readonly bool enabledByCustomer;
        private readonly bool enabledForUser;

        internal FeatureToggle(bool enabledByCustomer, bool enabledForUser)
        {
            this.enabledByCustomer = enabledByCustomer;
            this.enabledForUser = enabledForUser;
        }

        internal bool IsFullyEnabled()
        {
            return enabledByCustomer && enabledForUser;
        }
    }
}
