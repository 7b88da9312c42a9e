namespace Vallario.ZR32AFacade.Properties
{
	internal static class Resources
	{
		/// <summary>{0}: the interface's text for the failed exchange.</summary>
		internal const string MESSAGE_ZR32A_ERROR_DIAGNOSTIC_DATA_UPLOAD_FAILED = "Diagnostic data upload failed: {0}";
	}
}
