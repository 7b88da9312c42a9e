using System;
using System.Windows.Forms;

using AxSAMDIAXLib;
using Vallario.ServiceTool.Interface;
using Vallario.ServiceTool.Plugin.Common.Helpers;
using Vallario.ServiceTool.Plugin.Common.Operations;
using Vallario.ServiceTool.Plugin.CBCU.Facade.Operations;
using Vallario.ServiceTool.SamtecObject;

namespace Vallario.ServiceTool.Plugin.CBCU.Facade
{
	public class CBCUFacadeOp : ICBCUFacade
	{
		#region Variables

		private static ICustomerAccess m_CustomerAccess;
		private OperationManager m_OperationManager;
		private EcuInfoCallResult m_EcuInfo;
		private FormSamtec m_FormSamtec;
		private static IDeviceSelection m_DeviceSelection;
		private ILocalizer m_Localizer;
		private KWP2000.KWP2000Protocol m_KWP2000;

		#endregion

		#region Events

		public event EventHandler<FacadeEventArgs> FacadeEvent;

		#endregion

		#region Properties

		/// <summary>
		/// Get whether the CBCU Device is CBCU3.
		/// The value is true if it is CBCU3 and false if it is not CBCU3 and null if unavailable.
		/// </summary>
		public bool? IsCBCU3 { get; private set; }

		#endregion

		#region Methods

		/// <summary>
		/// Initialize the CBCUFacade.
		/// </summary>
		/// <param name="customerAccess">ICustomerAccess object.</param>
		/// <param name="deviceSelection">IDeviceSelection object.</param>
		/// <param name="localizer">ILocalizer object.</param>
		public void Initialize(ICustomerAccess customerAccess, IDeviceSelection deviceSelection, ILocalizer localizer)
		{
			m_CustomerAccess = customerAccess;
			m_DeviceSelection = deviceSelection;
			this.m_Localizer = localizer;
		}

		private void CbcuFacade_OperationManagerOperationFinished(object sender, OperationEventArgs e)
		{
			var operation = e.Operation as DownloadProgramCBCUOperation;
			if (operation != null)
				OnFacadeEvent(new FacadeEventArgs((byte)operation.PartId, (byte)operation.ActionId, (byte)(operation.Progress * 100f)));
		}

		private void OperationManager_AsamOperationFinished(object sender, OperationEventArgs e)
		{
			IsCBCU3 = ((CBCUOperation)e.Operation).IsCBCU3;
		}

		private void CbcuFacade_OperationManagerOperationStarted(object sender, OperationEventArgs eop)
		{
			throw eop.Operation.Exception;
		}

		private void CbcuFacade_InitializeOperation(object sender, OperationEventArgs e)
		{
			SetCommonOperationParams(e.Operation as CBCUOperation);
			((CBCUOperation)e.Operation).IsCBCU3 = IsCBCU3;
		}

		private void SetCommonOperationParams(CBCUOperation operation)
		{
			if(operation != null)
			{
				operation.Kwp2000 = m_KWP2000;
				operation.FormSamtec = m_FormSamtec;
				operation.DeviceSelection = m_DeviceSelection;
				operation.CustomerAccess = m_CustomerAccess;
				operation.Localizer = m_Localizer;
			}
		}

		/// <summary>
		/// Get the most recent ECU information read from the CBCU.
		/// </summary>
		/// <returns>ECU information</returns>
		public EcuInfoCallResult GetEcuInfo()
		{
			return m_EcuInfo;
		}

		/// <summary>
		/// Read diagnostic code from CBCU device.
		/// </summary>
		/// <returns>CBCU diagnostic codes.</returns>
		public string[] ReadDiagnostics()
		{
			ReadDiagnosticsCBCUOperation readDiagnosticsCbcuOperation = m_OperationManager.Run(new ReadDiagnosticsCBCUOperation());

			if (readDiagnosticsCbcuOperation != null)
			{
				m_EcuInfo = readDiagnosticsCbcuOperation.ECUInfo;
				return readDiagnosticsCbcuOperation.DiagnosticInfo;
			}

			return null;
		}

		/// <summary>
		/// Clear diagnostic code from CBCU device.
		/// </summary>
		/// <returns>CBCU diagnostic codes.</returns>
		public string[] ClearDiagnostics(string ecusn, string ssplcsvn)
		{
			ClearDiagnosticsCBCUOperation clearDiagnosticCbcuOperation =
				m_OperationManager.Run(new ClearDiagnosticsCBCUOperation(ecusn, ssplcsvn));

			if (clearDiagnosticCbcuOperation != null)
			{
				m_EcuInfo = clearDiagnosticCbcuOperation.ECUInfo;
				return clearDiagnosticCbcuOperation.DiagnosticInfo;
			}

			return null;
		}

		/// <summary>
		/// Read ECU information from the CBCU device.
		/// </summary>
		public void ReadEcuInfo()
		{
			ReadEcuInfoCBCUOperation readEcuInfoCbcuOperation = m_OperationManager.Run(new ReadEcuInfoCBCUOperation());

			if (readEcuInfoCbcuOperation != null)
			{
				m_EcuInfo = readEcuInfoCbcuOperation.ECUInfo;
			}
		}

		/// <summary>
		/// Write ECU information to the CBCU device and then read them back to confirm the write.
		/// </summary>
		/// <param name="ecusn">ECU 6-docking number - optional (it will be read from device if null).</param>
		/// <param name="ssplcsvn">SSPL CSV number - optional (it will be read from device if null).</param>
		/// <param name="vin">Vehicle information number.</param>
		/// <param name="ecuInstallationDate">Equipment installation date.</param>
		/// <param name="odo">Equipment usage hours.</param>
		public void WriteEcuInfo(string ecusn,
			string ssplcsvn, string vin, DateTime? ecuInstallationDate, uint? odo)
		{
			WriteEcuInfoCBCUOperation writeEcuInfoCbcuOperation =
				m_OperationManager.Run(new WriteEcuInfoCBCUOperation(ecusn, ssplcsvn, vin, ecuInstallationDate, odo));

			if (writeEcuInfoCbcuOperation != null)
			{
				m_EcuInfo = writeEcuInfoCbcuOperation.ECUInfo;
			}
		}

		/// <summary>
		/// Downloads a program from CBCU onto the device.
		/// </summary>
		/// <param name="path">The path of the program to download.</param>
		/// <param name="altCustomerCode">Alternative customer code.</param>
		public void DownloadProgram(string path, int altCustomerCode)
		{
			m_OperationManager.Run(new DownloadProgramCBCUOperation(path, altCustomerCode));
		}

		/// <summary>
		/// Read the ASAM file and set the isCBCU3 property.
		/// </summary>
		/// <param name="fullPath">Full path of ASAM file.</param>
		/// <param name="isCBCU3">If the CBCU device is CBCU3.</param>
		public void ReadASAM(string fullPath, out bool isCBCU3)
		{
			m_OperationManager.Run(new ReadAsamCBCUOperation(fullPath));
			isCBCU3 = IsCBCU3.HasValue ? IsCBCU3.Value : false;
		}

		/// <summary>
		/// Read memory from the device.
		/// </summary>
		/// <returns>Whether the operation was successful.</returns>
		public bool ReadFromEeprom(EEPROMDataInfo[] readDataInfos)
		{
			ReadEepromCBCUOperation readEepromCBCUOperation =
				m_OperationManager.Run(new ReadEepromCBCUOperation(readDataInfos));

			if (readEepromCBCUOperation != null)
			{
				m_EcuInfo = readEepromCBCUOperation.ECUInfo;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Write memory with CAN and VIN to the device.
		/// </summary>
		/// <param name="ecusn">ECU 6-docking number (optional).</param>
		/// <param name="ssplcsvn">SSPL CSV number (optional).</param>
		/// <returns>Whether the operation was successful.</returns>
		public bool WriteToEeprom(string ecusn, string ssplcsvn, EEPROMDataInfo[] writeDataInfos, EEPROMDataInfo[] readDataInfos)
		{
			WriteEepromCBCUOperation writeEepromCBCUOperation =
				m_OperationManager.Run(new WriteEepromCBCUOperation(ecusn, ssplcsvn, writeDataInfos, readDataInfos));

			if (writeEepromCBCUOperation != null)
			{
				m_EcuInfo = writeEepromCBCUOperation.ECUInfo;
				return true;
			}

			return false;
		}

		protected void OnFacadeEvent(FacadeEventArgs facadeEventArgs)
		{
			if (FacadeEvent != null)
			{
				FacadeEvent(this, facadeEventArgs);
			}
		}

		#endregion
	}
}
