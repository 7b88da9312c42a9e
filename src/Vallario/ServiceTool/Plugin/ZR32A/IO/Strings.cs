namespace Vallario.ServiceTool.Plugin.ZR32A.IO
{
    /// <summary>Texts of the IO monitor.</summary>
    internal static class Strings
    {
        /// <summary>The capture files' filter, of the extension the save dialog gives them.</summary>
        internal static string IO_Export_Filter
        {
            get
            {
                string extension = StringDecoder.DecodeBase64Unicode("bABzAHQA");
                return "IO capture (*." + extension + ")|*." + extension;
            }
        }
    }
}
