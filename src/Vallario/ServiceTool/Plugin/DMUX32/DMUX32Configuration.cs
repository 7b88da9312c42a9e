namespace Vallario.ServiceTool.Plugin.DMUX32
{
    /// <summary>The element and attribute names of a DMUX32 plug-in entry in the host's configuration file.</summary>
    public static class DMUX32Configuration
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
            History_Reports_Folder
        }

        public enum XmlAttribute
        {
            Name
        }
    }
}
