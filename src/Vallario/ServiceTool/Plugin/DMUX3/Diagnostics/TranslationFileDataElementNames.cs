/*
 * Five translation-file data element kinds, with implicit values 0 to 4.
 */
namespace Vallario.ServiceTool.Plugin.DMUX3.Diagnostics
{
    public enum TranslationFileDataElementNames
    {
        Text,
        AttachedDocument,
        Unit,
        Offset,
        Resolution
    }
}
