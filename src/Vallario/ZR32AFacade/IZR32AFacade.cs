/*
 * Declares the ZR32A facade: Initialize takes the customer access and device selection, and the
 * other calls cover ECU information, diagnostics, program download, EEPROM access and a memory
 * read split into Begin, Do and End calls. FacadeEvent is its only event.
 */
using System;
using System.Collections.Generic;
using Vallario.DMUX3Facade;
using Vallario.ServiceTool.Plugin.ZR32A.Diagnostics;

namespace Vallario.ZR32AFacade
{
	public interface IZR32AFacade
	{
		event EventHandler<FacadeEventArgs> FacadeEvent;

		void Initialize(ICustomerAccess customerAccess, IDeviceSelection deviceSelection);

		EcuInfoCallResult GetEcuInfo();

		string[] ReadDiagnostics();

		IEnumerable<DTCData> ReadExtendedDiagnostics();

		IEnumerable<DTCData> ClearExtendedDiagnostics(string ECUSN, string SSPLCSVN);

		void ReadEcuInfo();

		void DownloadProgram(string path);

		void ReadASAM(string fullPath);

		/// <summary>
		/// Addresses and lengths pair by index; each length is a byte, so one address can ask for
		/// at most 255 bytes.
		/// </summary>
		byte[][] ReadEepromAddress(uint[] readEepromAddress, byte[] readLength);

		byte[][] WriteEepromAddress(string ECUSN, string SSPLCSVN, uint[] writeEepromAddress, byte[][] writeData, uint[] readEepromAddress, byte[] readLength);

		void WriteEcuInfo(string ECUSN, string SSPLCSVN, string vin);

		void BeginReadMemory();

		byte[][] DoReadMemory(uint[] addresses, int[] sizes);

		void EndReadMemory();
	}
}
