namespace Vallario.ServiceTool.Plugin.ZR32A.Diagnostics
{
    using Vallario.ServiceTool.Plugin.CBCU.Diagnostics;

    /// <summary>The document attached to a DTC: the one recorded, else the one the translation file names for its SPN.</summary>
    public class AdditionalInfoItem
    {
        public AdditionalInfoItem(string attachedDocument, string spn, DiagnosticsTranslator translator)
        {
            AttachedDocument = attachedDocument.Length > 0 || translator == null ? attachedDocument : translator.GetAttachedDocument(spn);
        }

        public string AttachedDocument { get; private set; }
    }
}
