/*
 * Holds the address, size and DTC data type of one diagnostic upload buffer, set once by the
 * constructor and read-only afterwards.
 */
using Vallario.ServiceTool.Plugin.ZR32A.Diagnostics;

namespace Vallario.ZR32AFacade
{
	public class DiagnosticUploadBufferInfo
	{
		public DiagnosticUploadBufferInfo(uint address, int size, DTCDataType dtcDataType)
		{
			Address = address;
			Size = size;
			DTCDataType = dtcDataType;
		}

		public uint Address { get; private set; }
		public int Size { get; private set; }
		public DTCDataType DTCDataType { get; private set; }
	}
}
