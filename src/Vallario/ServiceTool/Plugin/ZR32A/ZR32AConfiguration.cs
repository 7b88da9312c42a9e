namespace Vallario.ServiceTool.Plugin.ZR32A
{
    /// <summary>The element and attribute names of a ZR32A plug-in entry in the host's configuration file.</summary>
    public static class ZR32AConfiguration
    {
        public enum XmlTag
        {
            Plugin,
            Settings_File,
            SPN_Translation_File,
            FMI_Translation_File,
            FreezeFrame_Translation_File,
            History_Folder,
            Software_Packages_Folder,
            History_Reports_Folder,
            EnvData_File
        }

        public enum XmlAttribute
        {
            Name
        }
    }
}
