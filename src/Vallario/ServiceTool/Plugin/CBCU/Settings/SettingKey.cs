namespace Vallario.ServiceTool.Plugin.CBCU.Settings
{
    /// <summary>A right of a user group: the group's name and the functionality or customer id.</summary>
    public class SettingKey
    {
        public SettingKey(string groupName, int item)
        {
            GroupName = groupName;
            Item = item;
        }

        public string GroupName { get; private set; }

        public int Item { get; private set; }
    }
}
