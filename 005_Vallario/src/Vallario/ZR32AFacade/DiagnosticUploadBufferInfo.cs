using Vallario.ServiceTool.Plugin.ZR32A.Diagnostics;

namespace Vallario.ZR32AFacade
{
	public class DiagnosticUploadBufferInfo
	{
		public uint Address { get; private set; }
		public int Size { get; private set; }
		public DTCDataType DTCDataType { get; private set; }
	}
}
