#region Using directives

using System;
using System.Collections.Generic;

using Vallario.ServiceTool.Interface;
using Vallario.ServiceTool.Plugin.CBCU.Download;
using Vallario.ZR32AFacade;

#endregion

namespace Vallario.ServiceTool.Plugin.CBCU.Facade
{
    #region Enums
    /// <summary>
    /// Routine list identifier
    /// </summary>
    public enum CBCURoutineLID
    {
        EraseFlashArea = 0x09,
        EraseFlash = 0x0A,
        EraseSector = 0x0B,
        CalculateCRC = 0x0C,
        BlankCheck = 0x0D,
        ReadFlashMemory = 0x58,
        WriteFlashMemory = 0x78,
        VehicleManufacturerECUSoftwareNumber = 0x88,
        SystemSupplierPlcSoftwareVersionNumber = 0x8B,
        SystemSupplierEolData = 0x8C,
        VIN = 0x90,
        VehicleManufacturerECUHardwareNumber = 0x91,
        SystemSupplierEcuHardwareNumber = 0x92,
        SystemSupplierEcuSoftwareNumber = 0x94,
        SystemSupplierEcuSoftwareVersionNumber = 0x95,
        EcuInstallationDate = 0x9D,
        EcuSpecificServices = 0xFC,
        FlashLoaderFunctions = 0xFD,
    }

    /// <summary>
    /// Routine entry options
    /// </summary>
    public enum CBCURoutineEntryOption
    {
        StartStopPLC = 0x01,
        TransferEepromVars = 0x02,
        TransferEepromParams = 0x03,
        GetCustomerNr = 0x20,
        SetOdoValue = 0x30,
        GetOdoValue = 0x31
    }

    public enum CBCUDTCStatus
    {
        VehicleManSpecfic3Byte = 0xF0
    }
    #endregion

    /// <summary>
    /// Facade for CBCU
    /// </summary>
    public interface ICBCUFacade
    {

        event EventHandler<FacadeEventArgs> FacadeEvent;

        /// <summary>
        /// Initializes the facade
        /// </summary>
        void Initialize(ICustomerAccess customerAccess,
                        IDeviceSelection deviceSelection,
                        ILocalizer localizer);

        /// <summary>
        /// Reads the ECU info.
        /// </summary>
        void ReadEcuInfo();

        /// <summary>
        /// Gets the ECU info.
        /// </summary>
        /// <returns>EcuInfoCallResult</returns>
        EcuInfoCallResult GetEcuInfo();

        /// <summary>
        /// Writes the ECU info.
        /// </summary>
        /// <param name="ECUSN">The ECUSN.</param>
        /// <param name="SSPLCSVN">The SSPLCSVN.</param>
        /// <param name="vin">The VIN.</param>
        /// <param name="ecuInstallationDate">The ECU installation date.</param>
        /// <param name="odo">The odometer.</param>
        void WriteEcuInfo(string ECUSN,
                          string SSPLCSVN,
                          string vin,
                          DateTime? ecuInstallationDate,
                          uint? odo);

        /// <summary>
        /// Reads the diagnostics.
        /// </summary>
        string[] ReadDiagnostics();

        /// <summary>
        /// Clears the diagnostics.
        /// </summary>
        /// <param name="ECUSN">The ECUSN.</param>
        /// <param name="SSPLCSVN">The SSPLCSVN.</param>
        /// <returns>Log</returns>
        string[] ClearDiagnostics(string ECUSN, string SSPLCSVN);


        /// <summary>
        /// Reads the ASAM D file
        /// </summary>
        /// <param name="fullPath">The full asam D file path.</param>
        void ReadASAM(string fullPath, out bool isCBCU3);

        /// <summary>
        /// Reads from eeprom.
        /// </summary>
        bool ReadFromEeprom(
            Vallario.ServiceTool.Plugin.Common.Helpers.EEPROMDataInfo[] readDataInfos);

        /// <summary>
        /// Writes to eeprom.
        /// </summary>
        bool WriteToEeprom(string ecusn, string ssplcsvn,
            Vallario.ServiceTool.Plugin.Common.Helpers.EEPROMDataInfo[] writeDataInfos,
            Vallario.ServiceTool.Plugin.Common.Helpers.EEPROMDataInfo[] readDataInfos);

        /// <summary>
        /// Downloads the hex file
        /// </summary>
        /// <param name="fullPath">The full HEX file path.</param>
        /// <param name="altCustomerCode">The customer code if interface fails to provide one.</param>
        void DownloadProgram(string fullPath, int altCustomerCode);
    }

    public interface ICustomerAccess
    {
        /// <summary>
        /// Gets the ECU customer plugins.
        /// </summary>
        /// <param name="isCBCU3">if set to <c>true</c> [is CBCU3].</param>
        /// <returns>List of customer code</returns>
        List<int> GetECUCustomerPlugins(bool isCBCU3);

        /// <summary>
        /// Gets the interface customer codes.
        /// </summary>
        /// <returns>List of customer code</returns>
        List<int> GetInterfaceCustomerCodes();

        /// <summary>
        /// Gets the enabled functionality.
        /// </summary>
        /// <returns>List of functionality</returns>
        List<Functionality> GetEnabledFunctionality();
    }

    public interface IDeviceSelection
    {
        int GetDeviceID();
    }
}
