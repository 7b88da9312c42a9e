using System.Collections.Generic;
using Vallario.ServiceTool.Plugin.CBCU.Settings;

namespace SettingKeyComparers
{
    /// <summary>Two keys are the same right when group name and item are equal.</summary>
    internal class SettingKeyComparer : IEqualityComparer<SettingKey>
    {
        public bool Equals(SettingKey x, SettingKey y)
        {
            return x.GroupName == y.GroupName && x.Item == y.Item;
        }

        public int GetHashCode(SettingKey key)
        {
            return key.GroupName.GetHashCode() ^ key.Item;
        }
    }
}
