/*
 * Names the data elements of a translation file entry: text, attached document, unit, offset and
 * resolution.
 */
#region Using Directives


#endregion

namespace Vallario.ServiceTool.Plugin.CBCU.Diagnostics
{
    /// <summary>
    /// TranslationFileDataElementNames
    /// </summary>
    public enum TranslationFileDataElementNames
    {
        Text,
        AttachedDocument,
        Unit,
        Offset,
        Resolution
    }
}
