/*
 * Drives one ECU over KWP2000 through a SamDiaX ActiveX control hosted on a form. Each public
 * operation opens an authenticated diagnostic session, does its reads, writes, routine calls or
 * flash and EEPROM downloads, refreshes the cached ECU identification, then closes communication.
 * OpenSession selects the device, starts communication, reads a customer id, checks it against the
 * allowed customer plugins, starts the requested session and completes a seed/key exchange using
 * CalculateSecurityKey. Protocol replies go through CheckResponse, which on a mismatch closes
 * communication and throws a FacadeException carrying an operation-specific code. Initialize must
 * store the customer-access and device-selection services before any session is opened.
 */
namespace Vallario.ZR32AFacade
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Text;
  using System.Threading;
  using System.Windows.Forms;
  using AxSAMDIAXLib;
  using Vallario.KWP2000;
  using Vallario.ServiceTool.Plugin.ZR32A.Diagnostics;
  using Vallario.ServiceTool.SamtecObject;
  using SAMDIAXLib;
  using Vallario.ServiceTool.Interface;
  using Vallario.DMUX3Facade;

  public partial class ZR32AFacade : IZR32AFacade
  {
    /// <summary>
    /// Local identifier for the general routines. The first data byte carries one of the routine
    /// selector fields declared below, so one identifier serves customer id, checksum, finish,
    /// programming mode and diagnostic clearing.
    /// </summary>
    private const byte RoutineLocalIdentifier = 252;
    /// <summary>
    /// Local identifier used only by DownloadProgram. It is sent either with a first byte of 9 plus
    /// a start and end address, or with the single byte 12.
    /// </summary>
    private const byte DownloadRoutineLocalIdentifier = 253;
    /// <summary>
    /// Identification options shared by ReadEcuIdentification in UpdateEcuInfo and
    /// VerifyEcuIdentity. The VIN option is also used for WriteDataByLocalID.
    /// </summary>
    private const byte VinIdentificationOption = 144;
    private const byte EcuSerialNumberIdentificationOption = 140;
    private const byte SoftwareVersionIdentificationOption = 139;

    /// <summary>
    /// These two services are static, so the most recent Initialize call on any instance applies to
    /// every instance.
    /// </summary>
    private static ICustomerAccess _customerAccess;
    private static IDeviceSelection _deviceSelection;

    /// <summary>
    /// Host of the AxSamDiax control. Device selection, the SAM file collection and the
    /// Progress/StatusMessage events are all reached through it.
    /// </summary>
    private FormSamtec _samtecForm;
    private KWP2000Protocol _KWP2000Protocol;
    /// <summary>
    /// Returned as-is by GetEcuInfo. UpdateEcuInfo overwrites its VIN, ECUSN and SSPLCSVN at the
    /// end of most operations.
    /// </summary>
    private EcuInfoCallResult _ecuInfoCallResult;
    /// <summary>
    /// Buffer descriptions handed to DiagnosticUploader.GetDTCs by both extended-diagnostics
    /// operations.
    /// </summary>
    private readonly IEnumerable<DiagnosticUploadBufferInfo> _DiagnosticUploadBufferInfos;

    /// <summary>
    /// Completion flags written by OnSamProgress and OnSamStatusMessage. They are reset before each
    /// block starts, and the polling loops in DownloadProgram run until any one of them is true.
    /// </summary>
    private bool _transmissionAborted;
    private bool _transmissionFinished;
    private bool _transmissionError;

    /// <summary>
    /// Selector bytes sent as the first data byte after RoutineLocalIdentifier. The
    /// programming-mode routine is stopped before EEPROM writes and started again after the
    /// checksum and finish routines.
    /// </summary>
    private byte _programmingModeRoutine;
    private byte _checksumRoutine;
    private byte _finishRoutine;
    private byte _customerIdRoutine;
    private byte _clearDiagnosticsRoutine;
    private byte _diagnosticsRoutine;

    /// <summary>
    /// Raised through OnFacadeEvent with phase, step and percent while DownloadProgram runs.
    /// </summary>
    public event EventHandler<FacadeEventArgs> FacadeEvent;

    /// <summary>
    /// Must be called before any operation that opens a session, because OpenSession reads both
    /// services.
    /// </summary>
    public void Initialize(ICustomerAccess customerAccess, IDeviceSelection deviceSelection)
    {
      _customerAccess = customerAccess;
      _deviceSelection = deviceSelection;
    }

    /// <summary>
    /// Performs no communication; it returns whatever the last UpdateEcuInfo stored.
    /// </summary>
    public EcuInfoCallResult GetEcuInfo()
    {
      return _ecuInfoCallResult;
    }

    /// <summary>
    /// Uses session 131 with security level 1 and session parameter 5, the combination shared by
    /// the plain read operations. The ECU info is refreshed before communication closes.
    /// </summary>
    public string[] ReadDiagnostics()
    {
      string[] diagnosticsData = null;

      this.OpenSession(131, 1, 5);
      diagnosticsData = this.ReadDiagnosticsData();
      this.UpdateEcuInfo();
      this.CloseCommunication();

      return diagnosticsData;
    }

    /// <summary>
    /// The uploader is built on the same protocol object before the session opens. A
    /// FacadeException is rethrown after closing communication; any other exception is wrapped with
    /// code 0x02030300 so callers only see FacadeException.
    /// </summary>
    public IEnumerable<DTCData> ReadExtendedDiagnostics()
    {
      DiagnosticUploader diagnosticUploader = new DiagnosticUploader(_KWP2000Protocol);
      this.OpenSession(131, 1, 5);
      // Stays empty only if GetDTCs throws, in which case it is never returned.
      IEnumerable<DTCData> dtcs = new DTCData[0];
      try
      {
        dtcs = diagnosticUploader.GetDTCs(_DiagnosticUploadBufferInfos, true);
      }
      catch (FacadeException)
      {
        this.CloseCommunication();
        throw;
      }
      catch (Exception ex)
      {
        this.CloseCommunication();
        throw new FacadeException(0x02030300u, ex.Message);
      }
      this.UpdateEcuInfo();
      this.CloseCommunication();
      return dtcs;
    }

    /// <summary>
    /// The ECU serial and software version are checked first, so a mismatch aborts before anything
    /// is cleared. The clear routine then runs with sub-byte 1 and then 2, each expecting 0x71 and
    /// each with its own error code. The DTCs are read back afterwards so the caller sees what is
    /// still stored.
    /// </summary>
    public IEnumerable<DTCData> ClearExtendedDiagnostics(string ECUSN, string SSPLCSVN)
    {
      this.OpenSession(131, 1, 5);
      this.VerifyEcuIdentity(ECUSN, SSPLCSVN);
      byte[] data = _KWP2000Protocol.StartRoutineByLocalIdentifier(RoutineLocalIdentifier, new byte[] { _clearDiagnosticsRoutine, 0x01 });
      this.CheckResponse(data, 0x71, 0x02050200u);
      data = _KWP2000Protocol.StartRoutineByLocalIdentifier(RoutineLocalIdentifier, new byte[] { _clearDiagnosticsRoutine, 0x02 });
      this.CheckResponse(data, 0x71, 0x02050300u);
      DiagnosticUploader diagnosticUploader = new DiagnosticUploader(_KWP2000Protocol);
      // Stays empty only if GetDTCs throws, in which case it is never returned.
      IEnumerable<DTCData> dtcs = new DTCData[0];
      try
      {
        dtcs = diagnosticUploader.GetDTCs(_DiagnosticUploadBufferInfos, true);
      }
      catch (FacadeException)
      {
        this.CloseCommunication();
        throw;
      }
      catch (Exception ex)
      {
        this.CloseCommunication();
        throw new FacadeException(0x02050400u, ex.Message);
      }
      this.UpdateEcuInfo();
      this.CloseCommunication();
      return dtcs;
    }

    /// <summary>
    /// Opens and closes a session only to refresh the cached identification that GetEcuInfo
    /// returns.
    /// </summary>
    public void ReadEcuInfo()
    {
      this.OpenSession(131, 1, 5);
      this.UpdateEcuInfo();
      this.CloseCommunication();
    }

    /// <summary>
    /// Flashes and/or writes EEPROM images found in the folder at path, reporting progress through
    /// FacadeEvent. Images are imported into the SAM file collection, their byte spans are summed
    /// for the percentage, the five flash parts are downloaded in a programming session and the ECU
    /// is reset, then EEPROM data is transmitted in a normal session, followed by the checksum,
    /// finish and programming-mode routines and a second reset.
    /// </summary>
    public void DownloadProgram(string path)
    {
      bool imported;
      byte[] response;
      byte[] requestData;
      byte mode = 0;
      uint startAddress = 0;
      uint endAddress = 0;
      ISamFileTransmission transmission = null;
      long zr32mSize = 0;
      long zr32sSize = 0;
      long plcSize = 0;
      long asamSize = 0;
      long platformSize = 0;
      long eepromSize = 0;
      long totalSize = 0;
      long doneSize = 0;
      long blockStart = 0;
      long position = 0;
      byte phase = 0;
      byte step = 0;
      byte percent = 0;

      // Import descriptors are built by appending the folder path and a per-file suffix to one of
      // these headers; the result is passed as the third argument of Import.
      string importHeader = StringDecoder.DecodeBase64Unicode("MwA2ACAAJQBbAEwAZQBuAGcAdABoAD0AIAAxACwAIABJAG4AaQB0AFYAYQBsAHUAZQA9ADAALAAgAEkAbgBjAHIAZQBtAGUAbgB0ACAAPQAgADAAeAAwADEAXQBDACAAMAAwACAAJQBbAEwAZQBuAGcAdABoAD0AMgA1ADIALAAgAFMAcgBjAD0AIgA=");
      string eepromImportHeader = StringDecoder.DecodeBase64Unicode("MwBEACAAJQBbAEwAZQBuAGcAdABoAD0AIAAzACwAIABJAG4AaQB0AFYAYQBsAHUAZQA9AHMAdABhAGQAcgAsACAAQwBvAHUAbgB0AGUAbABlAG0AZQBuAHQAPQBhAGQAZAByAGUAcwBzAF0AQwAgACUAWwBMAGUAbgBnAHQAaAA9ACAAMQAsACAAQwBvAHUAbgB0AGUAbABlAG0AZQBuAHQAPQBiAHkAdABlAHMAXQBDACAAIAAlAFsAUwByAGMAPQAiAA==");
      // Names under which each image is registered in the SAM collection. GetTransmission later
      // looks each one up by the same name.
      string zr32mSamFile = StringDecoder.DecodeBase64Unicode("WgBSADMAMgBNAC4AcwBiADIA");
      string zr32sSamFile = StringDecoder.DecodeBase64Unicode("WgBSADMAMgBTAC4AcwBiADIA");
      string plcSamFile = "PGM.sb2";
      string asamSamFile = StringDecoder.DecodeBase64Unicode("QQBTAEEATQAuAHMAYgAyAA==");
      string platformSamFile = StringDecoder.DecodeBase64Unicode("UABMAEEAVABGAE8AUgBNAC4AcwBiADIA");
      string eepromSamFile = StringDecoder.DecodeBase64Unicode("RQBFAFAAUgBPAE0ALgBzAGIAMgA=");

      // Phase 1, step 1 at 0 percent is announced before any file is checked.
      phase = 1;
      step = 1;
      OnFacadeEvent(new FacadeEventArgs(phase, step, percent));

      bool zr32mExists = File.Exists(path + StringDecoder.DecodeBase64Unicode("XABaAFIAMwAyAE0ALgBNAEgAWAA="));
      bool zr32sExists = File.Exists(path + StringDecoder.DecodeBase64Unicode("XABaAFIAMwAyAFMALgBNAEgAWAA="));
      bool plcExists = File.Exists(path + StringDecoder.DecodeBase64Unicode("XABQAEwAQwAuAE0ASABYAA=="));
      bool asamExists = File.Exists(path + StringDecoder.DecodeBase64Unicode("XABBAFMAQQBNAC4ATQBIAFgA"));
      bool platformExists = File.Exists(path + StringDecoder.DecodeBase64Unicode("XABLAFMAMwAyAF8AUABMAEEAVABGAE8AUgBNAF8ARgBJAEwARQAuAE0ASABYAA=="));
      bool eepromExists = File.Exists(path + StringDecoder.DecodeBase64Unicode("XABLAFMAMwAyAF8ARQBFAFAAUgBPAE0AXwBGAEkATABFAC4ATQBIAFgA"));

      // Mode 1 is all five program images and no EEPROM image, mode 2 is all six, and mode 3 is
      // the EEPROM image alone. Any other combination throws 0x02070100 before anything is
      // imported.
      if (zr32mExists & zr32sExists & plcExists & asamExists & platformExists & !eepromExists)
      {
        mode = 1;
      }
      else if (zr32mExists & zr32sExists & plcExists & asamExists & platformExists & eepromExists)
      {
        mode = 2;
      }
      else if (!zr32mExists & !zr32sExists & !plcExists & !asamExists & !platformExists & eepromExists)
      {
        mode = 3;
      }
      else
      {
        this.ThrowFacadeError(0x02070100u);
      }

      // The collection's target system and PC folder are set before the imports.
      this.GetSamFiles().TargetSystem = 0;
      this.GetSamFiles().PCFolder = path;

      if ((mode == 1) | (mode == 2))
      {
        // Each failed import throws with its own code, ending 01 to 06, identifying which image
        // could not be imported.
        imported = this.GetSamFiles().Import(zr32mSamFile, 3, importHeader + path + StringDecoder.DecodeBase64Unicode("XABaAFIAMwAyAE0ALgBtAGgAeAAiAF0ARAAgACUAUgA="));
        if (!imported)
        {
          this.ThrowFacadeError(0x02070201u);
        }

        imported = this.GetSamFiles().Import(zr32sSamFile, 3, importHeader + path + StringDecoder.DecodeBase64Unicode("XABaAFIAMwAyAFMALgBtAGgAeAAiAF0ARAAgACUAUgA="));
        if (!imported)
        {
          this.ThrowFacadeError(0x02070202u);
        }

        imported = this.GetSamFiles().Import(plcSamFile, 3, importHeader + path + StringDecoder.DecodeBase64Unicode("XABQAEwAQwAuAG0AaAB4ACIAXQBEACAAJQBSAA=="));
        if (!imported)
        {
          this.ThrowFacadeError(0x02070203u);
        }

        imported = this.GetSamFiles().Import(asamSamFile, 3, importHeader + path + StringDecoder.DecodeBase64Unicode("XABBAFMAQQBNAC4AbQBoAHgAIgBdAEQAIAAlAFIA"));
        if (!imported)
        {
          this.ThrowFacadeError(0x02070204u);
        }

        imported = this.GetSamFiles().Import(platformSamFile, 3, importHeader + path + StringDecoder.DecodeBase64Unicode("XABLAFMAMwAyAF8AUABMAEEAVABGAE8AUgBNAF8ARgBJAEwARQAuAG0AaAB4ACIAXQBEACAAJQBSAA=="));
        if (!imported)
        {
          this.ThrowFacadeError(0x02070205u);
        }
      }

      if ((mode == 2) | (mode == 3))
      {
        imported = this.GetSamFiles().Import(eepromSamFile, 3, eepromImportHeader + path + StringDecoder.DecodeBase64Unicode("XABLAFMAMwAyAF8ARQBFAFAAUgBPAE0AXwBGAEkATABFAC4AbQBoAHgAIgBdAEQAIAAlAFIA"));
        if (!imported)
        {
          this.ThrowFacadeError(0x02070206u);
        }

        // In modes 2 and 3 the EEPROM size is taken right after its import.
        transmission = this.GetTransmission(eepromSamFile);
        eepromSize = this.GetTransmissionSize(transmission);
      }

      if ((mode == 1) | (mode == 2))
      {
        // Order matters here: the final GetTransmission leaves transmission on the zr32m image,
        // which part 0 of the flash loop uses without fetching it again.
        transmission = this.GetTransmission(platformSamFile);
        platformSize = this.GetTransmissionSize(transmission);
        transmission = this.GetTransmission(asamSamFile);
        asamSize = this.GetTransmissionSize(transmission);
        transmission = this.GetTransmission(plcSamFile);
        plcSize = this.GetTransmissionSize(transmission);
        transmission = this.GetTransmission(zr32sSamFile);
        zr32sSize = this.GetTransmissionSize(transmission);
        transmission = this.GetTransmission(zr32mSamFile);
        zr32mSize = this.GetTransmissionSize(transmission);
      }

      if (mode == 1)
      {
        // Mode 3 sets 1 only to keep the value non-zero; in that mode the EEPROM loop reports a
        // fixed 99 instead of dividing.
        totalSize = zr32mSize + zr32sSize + plcSize + asamSize + platformSize;
      }
      else if (mode == 2)
      {
        totalSize = zr32mSize + zr32sSize + plcSize + asamSize + platformSize + eepromSize;
      }
      else if (mode == 3)
      {
        totalSize = 1;
      }

      if ((mode == 1) | (mode == 2))
      {
        // Flash parts are written in session 133 at security level 3.
        this.OpenSession(133, 3, 5);

        // Parts are written in a fixed order, each with its own address range and phase (2 to 6).
        // doneSize is the total size of the parts already written, so the percentage keeps rising
        // across parts. For example, with zr32m at 100000 bytes, part 1 starts counting from
        // 100000.
        for (int part = 0; part < 5; part++)
        {
          switch (part)
          {
            case 0:
              startAddress = 0x080000;
              endAddress = 0x0DFFFF;
              phase = 2;
              doneSize = 0;
              // blockStart is the file position of the first block. The progress calculation
              // ignores positions before it.
              blockStart = transmission.get_BlockPosition(0);
              break;
            case 1:
              startAddress = 0x880000;
              endAddress = 0x8DFFFF;
              transmission = this.GetTransmission(zr32sSamFile);
              phase = 3;
              doneSize = zr32mSize;
              blockStart = transmission.get_BlockPosition(0);
              break;
            case 2:
              startAddress = 0x220000;
              endAddress = 0x29FFFF;
              transmission = this.GetTransmission(plcSamFile);
              phase = 4;
              doneSize = zr32mSize + zr32sSize;
              blockStart = transmission.get_BlockPosition(0);
              break;
            case 3:
              startAddress = 0x3C0000;
              endAddress = 0x3FFFFF;
              transmission = this.GetTransmission(asamSamFile);
              phase = 5;
              doneSize = zr32mSize + zr32sSize + plcSize;
              blockStart = transmission.get_BlockPosition(0);
              break;
            case 4:
              startAddress = 0x8E0000;
              endAddress = 0x8EFFFF;
              transmission = this.GetTransmission(platformSamFile);
              phase = 6;
              doneSize = zr32mSize + zr32sSize + plcSize + asamSize;
              blockStart = transmission.get_BlockPosition(0);
              break;
          }

          // Reply pattern and mask that the control matches against, requiring an equal and
          // whole-reply match; Silent is switched off.
          transmission.Response = StringDecoder.DecodeBase64Unicode("NwA2ACAAMAAwACAAMAAwAA==");
          transmission.ResponseMask = StringDecoder.DecodeBase64Unicode("RgBGACAAMAAwACAAMAAwAA==");
          transmission.ResponseEqual = true;
          transmission.ResponseWhole = true;
          transmission.Silent = false;

          step = 2;
          OnFacadeEvent(new FacadeEventArgs(phase, step, percent));

          // Builds byte 9 followed by the 24-bit start and end addresses, big-endian. For example,
          // 0x080000 to 0x0DFFFF becomes 09 08 00 00 0D FF FF.
          requestData = new byte[7];
          requestData[0] = 9;
          requestData[1] = (byte)((startAddress & 0xFF0000) >> 16);
          requestData[2] = (byte)((startAddress & 0xFF00) >> 8);
          requestData[3] = (byte)(startAddress & 0xFF);
          requestData[4] = (byte)((endAddress & 0xFF0000) >> 16);
          requestData[5] = (byte)((endAddress & 0xFF00) >> 8);
          requestData[6] = (byte)(endAddress & 0xFF);
          // A positive reply must start with 0x71. Any other reply throws 0x02070300, combined
          // with the reply's third byte.
          response = _KWP2000Protocol.StartRoutineByLocalIdentifier(DownloadRoutineLocalIdentifier, requestData);
          this.CheckResponse(response, 0x71, 0x02070300u);

          requestData = new byte[7];
          step = 3;
          OnFacadeEvent(new FacadeEventArgs(phase, step, percent));

          // Every block is announced with RequestDownload: a 24-bit address, a zero byte, then a
          // 24-bit size. A reply of 0x74 is required before the control transmits the block.
          for (int block = 0; block < transmission.BlockNumber; block++)
          {
            requestData[0] = (byte)((transmission.get_BlockMemoryAddress(block) & 0xFF0000) >> 16);
            requestData[1] = (byte)((transmission.get_BlockMemoryAddress(block) & 0xFF00) >> 8);
            requestData[2] = (byte)(transmission.get_BlockMemoryAddress(block) & 0xFF);
            requestData[3] = 0;
            requestData[4] = (byte)((transmission.get_BlockMemorySize(block) & 0xFF0000) >> 16);
            requestData[5] = (byte)((transmission.get_BlockMemorySize(block) & 0xFF00) >> 8);
            requestData[6] = (byte)(transmission.get_BlockMemorySize(block) & 0xFF);
            response = _KWP2000Protocol.RequestDownload(requestData);
            this.CheckResponse(response, 0x74, 0x02070400u);

            // Handlers are attached before Start and detached after the loop. Removing a freshly
            // created delegate works because delegates compare equal by target and method.
            _samtecForm.AxSamDiax.Progress += new _DSamDiaXEvents_ProgressEventHandler(OnSamProgress);
            _samtecForm.AxSamDiax.StatusMessage += new _DSamDiaXEvents_StatusMessageEventHandler(OnSamStatusMessage);
            _transmissionAborted = false;
            _transmissionFinished = false;
            _transmissionError = false;

            // The loop below polls until a handler reports finished, aborted or error.
            transmission.Start(block);

            do
            {
              position = transmission.CurrentFilePosition;
              if (position >= blockStart)
              {
                // Example: doneSize 100000, position 25000 bytes past blockStart, totalSize 500000
                // gives 125000 * 100 / 500000 = 25 percent.
                percent = (byte)((doneSize + position - blockStart) * 100L / totalSize);
                OnFacadeEvent(new FacadeEventArgs(phase, step, percent));
              }
              // DoEvents pumps the message queue so the control's events can be delivered on this
              // thread; the loop waits 100 ms between polls.
              Application.DoEvents();
              Thread.Sleep(100);
            }
            while (!_transmissionAborted && !_transmissionFinished && !_transmissionError);

            _samtecForm.AxSamDiax.Progress -= new _DSamDiaXEvents_ProgressEventHandler(OnSamProgress);
            _samtecForm.AxSamDiax.StatusMessage -= new _DSamDiaXEvents_StatusMessageEventHandler(OnSamStatusMessage);

            // An aborted or failed block throws 0x02070500 with the interface's last error
            // message. A finished block is closed with RequestTransferExit, which must return
            // 0x77.
            if (_transmissionError || _transmissionAborted)
            {
              this.ThrowFacadeError(0x02070500u, "UnknownErrorResponse " + _KWP2000Protocol.GetLastInterfaceErrorMessage() + ".");
            }

            response = _KWP2000Protocol.RequestTransferExit(null);
            this.CheckResponse(response, 0x77, 0x02070600u);
          }

          step = 4;
          OnFacadeEvent(new FacadeEventArgs(phase, step, percent));

          // After all blocks of a part, the download routine runs with the single byte 12 and must
          // return 0x71.
          response = _KWP2000Protocol.StartRoutineByLocalIdentifier(DownloadRoutineLocalIdentifier, new byte[] { 12 });
          this.CheckResponse(response, 0x71, 0x02070700u);
        }

        // After the five parts, the ECU is reset with 0x01, which must return 0x51. Communication
        // is then closed, so the next session starts afresh.
        phase = 1;
        step = 5;
        OnFacadeEvent(new FacadeEventArgs(phase, step, percent));

        response = _KWP2000Protocol.EcuReset(new byte[] { 0x01 });
        this.CheckResponse(response, 0x51, 0x02070800u);
        this.CloseCommunication();
      }

      // Runs in every mode. The programming-mode routine is stopped, which must return 0x72,
      // before any EEPROM data is sent.
      this.OpenSession(131, 1, 5);
      response = _KWP2000Protocol.StopRoutineByLocalIdentifier(RoutineLocalIdentifier, new byte[] { _programmingModeRoutine });
      this.CheckResponse(response, 0x72, 0x02070900u);

      if ((mode == 2) | (mode == 3))
      {
        // Phase 7 covers EEPROM. Unlike the flash parts, its blocks are not preceded by
        // RequestDownload or followed by a transfer exit.
        transmission = this.GetTransmission(eepromSamFile);
        phase = 7;
        step = 3;
        OnFacadeEvent(new FacadeEventArgs(phase, step, percent));
        blockStart = transmission.get_BlockPosition(0);

        if (mode == 2)
        {
          // In mode 2 the percentage continues after the five flash images; in mode 3 it starts
          // from 0.
          doneSize = zr32mSize + zr32sSize + plcSize + asamSize + platformSize;
        }
        else if (mode == 3)
        {
          doneSize = 0;
        }

        // EEPROM blocks are matched against a longer reply pattern than the flash blocks.
        transmission.Response = StringDecoder.DecodeBase64Unicode("NwBEACAAMAAwACAAMAAwACAAMAAwAA==");
        transmission.ResponseMask = StringDecoder.DecodeBase64Unicode("RgBGACAAMAAwACAAMAAwACAAMAAwAA==");
        transmission.ResponseEqual = true;
        transmission.ResponseWhole = true;
        transmission.Silent = false;

        for (int block = 0; block < transmission.BlockNumber; block++)
        {
          _samtecForm.AxSamDiax.Progress += new _DSamDiaXEvents_ProgressEventHandler(OnSamProgress);
          _samtecForm.AxSamDiax.StatusMessage += new _DSamDiaXEvents_StatusMessageEventHandler(OnSamStatusMessage);
          _transmissionAborted = false;
          _transmissionFinished = false;
          _transmissionError = false;

          transmission.Start(block);

          do
          {
            position = transmission.CurrentFilePosition;
            if (position >= blockStart)
            {
              // Mode 3 shows a fixed 99 percent, since its totalSize of 1 does not reflect any
              // real size.
              if (mode == 2)
              {
                percent = (byte)((doneSize + position - blockStart) * 100L / totalSize);
              }
              else if (mode == 3)
              {
                percent = 99;
              }
              OnFacadeEvent(new FacadeEventArgs(phase, step, percent));
            }
            Application.DoEvents();
            Thread.Sleep(100);
          }
          while (!_transmissionAborted && !_transmissionFinished && !_transmissionError);

          _samtecForm.AxSamDiax.Progress -= new _DSamDiaXEvents_ProgressEventHandler(OnSamProgress);
          _samtecForm.AxSamDiax.StatusMessage -= new _DSamDiaXEvents_StatusMessageEventHandler(OnSamStatusMessage);

          if (_transmissionError || _transmissionAborted)
          {
            this.ThrowFacadeError(0x02070A00u, "UnknownErrorResponse " + _KWP2000Protocol.GetLastInterfaceErrorMessage() + ".");
          }
        }

        // The checksum routine, then the finish routine, then a restart of the programming-mode
        // routine. Each must return 0x71 and has its own error code.
        response = _KWP2000Protocol.StartRoutineByLocalIdentifier(RoutineLocalIdentifier, new byte[] { _checksumRoutine });
        this.CheckResponse(response, 0x71, 0x02070B00u);
        response = _KWP2000Protocol.StartRoutineByLocalIdentifier(RoutineLocalIdentifier, new byte[] { _finishRoutine });
        this.CheckResponse(response, 0x71, 0x02070C00u);
        OnFacadeEvent(new FacadeEventArgs(phase, step, percent));

        response = _KWP2000Protocol.StartRoutineByLocalIdentifier(RoutineLocalIdentifier, new byte[] { _programmingModeRoutine });
        this.CheckResponse(response, 0x71, 0x02070D00u);

        phase = 1;
        step = 5;
        percent = 100;
        OnFacadeEvent(new FacadeEventArgs(phase, step, percent));

        // Reuses the flash reset's error code. The session is reopened afterwards so UpdateEcuInfo
        // can read the ECU after the reset.
        response = _KWP2000Protocol.EcuReset(new byte[] { 0x01 });
        this.CheckResponse(response, 0x51, 0x02070800u);
        this.OpenSession(131, 1, 5);
      }

      this.UpdateEcuInfo();
      this.CloseCommunication();
    }

    /// <summary>
    /// Uploads 0x40000 bytes starting at 0x3C0000, the same range as download part 3, into a new
    /// file. It uses session 134 at security level 5.
    /// </summary>
    public void ReadASAM(string fullPath)
    {
      byte[] result = null;
      byte[] request = null;
      byte blockLength = 0;
      uint startAddress = 0x3C0000;
      uint length = 0x40000;
      uint totalSize = 0;
      uint sequence = 0;

      // FileMode.Create creates the file or truncates an existing one. The writer is closed in
      // finally, so the file is released even if a check throws.
      FileStream fileStream = new FileStream(fullPath, FileMode.Create);
      BinaryWriter writer = new BinaryWriter(fileStream);

      try
      {
        this.OpenSession(134, 5, 5);

        request = new byte[7];
        request[0] = (byte)((startAddress & 0xFF0000) >> 16);
        request[1] = (byte)((startAddress & 0xFF00) >> 8);
        request[2] = (byte)(startAddress & 0xFF);
        request[3] = 0;
        request[4] = (byte)((length & 0xFF0000) >> 16);
        request[5] = (byte)((length & 0xFF00) >> 8);
        request[6] = (byte)(length & 0xFF);

        result = _KWP2000Protocol.RequestUpload(request);
        this.CheckResponse(result, 0x75, 0x02080100u);
        // Byte 1 of the upload reply gives the block length, which sets how many payload bytes
        // each TransferData reply carries.
        blockLength = result[1];

        // The first transfer uses sequence 0. Its reply carries the total size in bytes 3 to 6 and
        // payload from byte 7 onward.
        result = _KWP2000Protocol.TransferData(new byte[] { (byte)sequence, 0 });
        this.CheckResponse(result, 0x76, 0x02080200u);

        // get the size of the uploaded data
        for (uint index = 0; index < 4; index++)
        {
          // Little-endian assembly: bytes 00 00 04 00 at offsets 3 to 6 give 0x04 << 16 = 0x40000.
          totalSize += (uint)result[3 + index] << (int)(index * 8);
        }

        // The first reply yields blockLength - 6 payload bytes starting at offset 7. Later replies
        // yield blockLength - 2 bytes starting at offset 3.
        writer.Write(result, 7, blockLength - 6);
        sequence = 1;

        // Continues until the file holds at least totalSize bytes. The sequence number is cast to
        // a byte, so it wraps after 255.
        while (writer.BaseStream.Length < totalSize)
        {
          result = _KWP2000Protocol.TransferData(new byte[] { (byte)sequence, 0 });
          this.CheckResponse(result, 0x76, 0x02080300u);
          writer.Write(result, 3, blockLength - 2);
          sequence++;
        }

        // Trims any extra bytes the last block wrote beyond totalSize.
        writer.BaseStream.SetLength(totalSize);
      }
      finally
      {
        writer.Close();
      }

      // The transfer exit is sent only after the file has been closed and must return 0x77.
      result = _KWP2000Protocol.RequestTransferExit(null);
      this.CheckResponse(result, 0x77, 0x02080400u);
      this.CloseCommunication();
    }

    /// <summary>
    /// readLength must have at least as many entries as readEepromAddress. Each address is sent as
    /// 3 big-endian bytes, each reply must start with 0x63, and the bytes after it are returned in
    /// the same order as the addresses.
    /// </summary>
    public byte[][] ReadEepromAddress(uint[] readEepromAddress, byte[] readLength)
    {
      byte[][] buffer = new byte[readEepromAddress.Length][];
      byte[] data = new byte[3], result;

      this.OpenSession(131, 1, 5);

      for (int i = 0; i < readEepromAddress.Length; i++)
      {
        data[0] = (byte)((readEepromAddress[i] & 0xFF0000) >> 16);
        data[1] = (byte)((readEepromAddress[i] & 0xFF00) >> 8);
        data[2] = (byte)(readEepromAddress[i] & 0xFF);

        result = _KWP2000Protocol.ReadMemoryByAddress(data, readLength[i]);
        this.CheckResponse(result, 0x63, 0x02090100u);

        buffer[i] = CopyFrom(result, 1);
      }

      this.UpdateEcuInfo();
      this.CloseCommunication();

      return buffer;
    }

    /// <summary>
    /// Verifies the ECU identity, stops the programming-mode routine, writes each data array to its
    /// address, runs checksum, finish and programming-mode routines, resets, then reopens a session
    /// and reads the requested addresses back. writeData must have an entry for each write address.
    /// </summary>
    public byte[][] WriteEepromAddress(string ECUSN, string SSPLCSVN, uint[] writeEepromAddress, byte[][] writeData, uint[] readEepromAddress, byte[] readLength)
    {
      byte[][] buffer = new byte[readEepromAddress.Length][];
      byte[] data = new byte[3], result;
      int i, j;

      this.OpenSession(131, 1, 5);
      this.VerifyEcuIdentity(ECUSN, SSPLCSVN);

      result = _KWP2000Protocol.StopRoutineByLocalIdentifier(RoutineLocalIdentifier, new byte[] { _programmingModeRoutine });
      this.CheckResponse(result, 0x72, 0x020A0100u);

      for (j = 0; j < writeEepromAddress.Length; j++)
      {
        data[0] = (byte)((writeEepromAddress[j] & 0xFF0000) >> 16);
        data[1] = (byte)((writeEepromAddress[j] & 0xFF00) >> 8);
        data[2] = (byte)(writeEepromAddress[j] & 0xFF);

        // The data length is sent as a single byte; every write must return 0x7D.
        result = _KWP2000Protocol.WriteMemoryByAddress(data, (byte)writeData[j].Length, writeData[j]);
        this.CheckResponse(result, 0x7D, 0x020A0200u);
      }

      result = _KWP2000Protocol.StartRoutineByLocalIdentifier(RoutineLocalIdentifier, new byte[] { _checksumRoutine });
      this.CheckResponse(result, 0x71, 0x020A0300u);
      result = _KWP2000Protocol.StartRoutineByLocalIdentifier(RoutineLocalIdentifier, new byte[] { _finishRoutine });
      this.CheckResponse(result, 0x71, 0x020A0400u);
      result = _KWP2000Protocol.StartRoutineByLocalIdentifier(RoutineLocalIdentifier, new byte[] { _programmingModeRoutine });
      this.CheckResponse(result, 0x71, 0x020A0500u);

      // The reset reuses DownloadProgram's reset error code. A new session is needed afterwards
      // because the reset ends the current one.
      result = _KWP2000Protocol.EcuReset(new byte[] { 0x01 });
      this.CheckResponse(result, 0x51, 0x02070800u);

      this.OpenSession(131, 1, 5);

      for (i = 0; i < readEepromAddress.Length; i++)
      {
        data[0] = (byte)((readEepromAddress[i] & 0xFF0000) >> 16);
        data[1] = (byte)((readEepromAddress[i] & 0xFF00) >> 8);
        data[2] = (byte)(readEepromAddress[i] & 0xFF);

        result = _KWP2000Protocol.ReadMemoryByAddress(data, readLength[i]);
        this.CheckResponse(result, 0x63, 0x020A0600u);
        buffer[i] = CopyFrom(result, 1);
      }

      this.UpdateEcuInfo();
      this.CloseCommunication();

      return buffer;
    }

    /// <summary>
    /// Identity is checked in session 131 before switching to session 134 at level 5 for the VIN
    /// write. A null vin skips the write and only refreshes the ECU info.
    /// </summary>
    public void WriteEcuInfo(string ECUSN, string SSPLCSVN, string vin)
    {
      byte[] data;
      ASCIIEncoding encodedAscii;
      byte[] vinEncoded;

      this.OpenSession(131, 1, 5);
      this.VerifyEcuIdentity(ECUSN, SSPLCSVN);

      if (vin != null)
      {
        this.CloseCommunication();
        this.OpenSession(134, 5, 5);

        encodedAscii = new ASCIIEncoding();
        // ASCIIEncoding replaces any non-ASCII character with '?', so the ECU always receives one
        // byte per character.
        vinEncoded = encodedAscii.GetBytes(vin);
        data = _KWP2000Protocol.WriteDataByLocalID(VinIdentificationOption, vinEncoded);
        this.CheckResponse(data, 0x7B, 0x020B0100u);

        this.CloseCommunication();
        this.OpenSession(131, 1, 5);
      }

      this.UpdateEcuInfo();
      this.CloseCommunication();
    }

    /// <summary>
    /// Opens the session used by DoReadMemory. EndReadMemory must be called afterwards to refresh
    /// the info and close communication.
    /// </summary>
    public void BeginReadMemory()
    {
      OpenSession(131, 1, 5);
    }

    /// <summary>
    /// Each size is cast to a byte. Unlike the other operations, a reply that does not start with
    /// 0x63 throws nothing: that entry is null and the loop carries on.
    /// </summary>
    public byte[][] DoReadMemory(uint[] addresses, int[] sizes)
    {
      byte[][] buffer = new byte[addresses.Length][];
      byte[] address = new byte[3], response;

      for (int i = 0; i < addresses.Length; i++)
      {
        address[0] = (byte)((addresses[i] & 0xFF0000) >> 16);
        address[1] = (byte)((addresses[i] & 0xFF00) >> 8);
        address[2] = (byte)(addresses[i] & 0xFF);

        response = _KWP2000Protocol.ReadMemoryByAddress(address, (byte)sizes[i]);

        buffer[i] = response[0] == 0x63 ? this.CopyFrom(response, 1) : null;
      }

      return buffer;
    }

    public void EndReadMemory()
    {
      UpdateEcuInfo();
      CloseCommunication();
    }

    /// <summary>
    /// The null check keeps DownloadProgram working when nothing is subscribed.
    /// </summary>
    protected void OnFacadeEvent(FacadeEventArgs facadeEventArgs)
    {
      if (FacadeEvent != null)
      {
        this.FacadeEvent(this, facadeEventArgs);
      }
    }

    /// <summary>
    /// Setting Device to -1 deselects the interface device. OpenSession selects it again on the
    /// next call.
    /// </summary>
    private void CloseCommunication()
    {
      _KWP2000Protocol.StopCommunication();
      _samtecForm.AxSamDiax.Device = -1;
    }

    private ISamFileCollection GetSamFiles()
    {
      return (ISamFileCollection)_samtecForm.AxSamDiax.Files;
    }

    /// <summary>
    /// The file must already have been imported under fileName; GetTransmission is only called
    /// after Import has succeeded.
    /// </summary>
    private ISamFileTransmission GetTransmission(string fileName)
    {
      return (ISamFileTransmission)((ISamFile)this.GetSamFiles()[fileName]).FileTransmission;
    }

    /// <summary>
    /// Spans from the start of the first block to the end of the last block, gaps included.
    /// Example: first block at 100, last block at 400 with size 80, gives 400 + 80 - 100 = 380.
    /// </summary>
    private long GetTransmissionSize(ISamFileTransmission transmission)
    {
      return transmission.get_BlockPosition(transmission.BlockNumber - 1) + transmission.get_BlockSize(transmission.BlockNumber - 1) - transmission.get_BlockPosition(0);
    }

    /// <summary>
    /// Same sequence as the three-argument overload, but StartDiagnosticSession is called without a
    /// session parameter and the error codes are different.
    /// </summary>
    private void OpenSession(byte session, byte securityLevel)
    {
      byte customerId = 0;
      bool customerAllowed = false;
      byte[] response = null;
      byte[] key;

      _samtecForm.AxSamDiax.Device = _deviceSelection.GetDeviceID();
      if (_samtecForm.AxSamDiax.Device != _deviceSelection.GetDeviceID())
      {
        this.ThrowFacadeError(0x02010100u);
      }

      response = _KWP2000Protocol.StartCommunication();
      this.CheckResponse(response, 0xC1, 0x02010200u);

      response = _KWP2000Protocol.StartRoutineByLocalIdentifier(RoutineLocalIdentifier, new byte[] { _customerIdRoutine });
      if (response[0] == 0x7F)
      {
        customerId = 99;
        customerAllowed = true;
      }
      else
      {
        if (response[0] != 0x71)
        {
          this.ThrowFacadeError(0x02010300u, "UnknownResponse on RequestSeed service " + _KWP2000Protocol.GetLastInterfaceErrorMessage() + ".");
        }

        customerId = response[2];

        foreach (int customerPlugin in _customerAccess.GetECUCustomerPlugins())
        {
          if (customerPlugin == customerId)
          {
            customerAllowed = true;
          }
        }
      }

      if (!customerAllowed)
      {
        this.ThrowFacadeError(0x02010400u | customerId);
      }

      response = _KWP2000Protocol.StartDiagnosticSession(session);
      this.CheckResponse(response, 0x50, 0x02010600u);

      response = _KWP2000Protocol.SecurityAccess(securityLevel, null);
      this.CheckResponse(response, 0x67, 0x02010700u);

      key = this.CalculateSecurityKey(customerId, securityLevel, new byte[] { response[2], response[3] });

      response = _KWP2000Protocol.SecurityAccess((byte)(securityLevel + 1), new byte[] { key[0], key[1] });
      this.CheckResponse(response, 0x67, 0x02010800u);
    }

    /// <summary>
    /// The device is selected and then read back to confirm the selection took effect. Next come
    /// StartCommunication (0xC1), a customer id routine, the session start (0x50), a seed request
    /// at securityLevel and the key at securityLevel + 1 (both 0x67).
    /// </summary>
    private void OpenSession(byte session, byte securityLevel, byte sessionParameter)
    {
      byte customerId = 0;
      bool customerAllowed = false;
      byte[] response = null;
      byte[] key;

      _samtecForm.AxSamDiax.Device = _deviceSelection.GetDeviceID();
      if (_samtecForm.AxSamDiax.Device != _deviceSelection.GetDeviceID())
      {
        this.ThrowFacadeError(0x02010800u);
      }

      response = _KWP2000Protocol.StartCommunication();
      this.CheckResponse(response, 0xC1, 0x02010900u);

      response = _KWP2000Protocol.StartRoutineByLocalIdentifier(RoutineLocalIdentifier, new byte[] { _customerIdRoutine });
      // A negative reply of 0x7F is treated as customer 99 and allowed without consulting the
      // plugin list.
      if (response[0] == 0x7F)
      {
        customerId = 99;
        customerAllowed = true;
      }
      else
      {
        if (response[0] != 0x71)
        {
          this.ThrowFacadeError(0x02010A00u, "UnknownResponse on RequestSeed service " + _KWP2000Protocol.GetLastInterfaceErrorMessage() + ".");
        }

        // Byte 2 of the positive reply is the customer id. It must match one of the ids returned
        // by GetECUCustomerPlugins.
        customerId = response[2];

        foreach (int customerPlugin in _customerAccess.GetECUCustomerPlugins())
        {
          if (customerPlugin == customerId)
          {
            customerAllowed = true;
          }
        }
      }

      if (!customerAllowed)
      {
        // The customer id is ORed into the low byte of the code. For example, customer 31 gives
        // 0x02010B1F.
        this.ThrowFacadeError(0x02010B00u | customerId);
      }

      response = _KWP2000Protocol.StartDiagnosticSession(session, new byte[] { sessionParameter });
      this.CheckResponse(response, 0x50, 0x02010C00u);

      response = _KWP2000Protocol.SecurityAccess(securityLevel, null);
      this.CheckResponse(response, 0x67, 0x02010D00u);

      // The two seed bytes come from offsets 2 and 3 of the seed reply. Only the two bytes of the
      // computed key are sent back.
      key = this.CalculateSecurityKey(customerId, securityLevel, new byte[] { response[2], response[3] });

      response = _KWP2000Protocol.SecurityAccess((byte)(securityLevel + 1), new byte[] { key[0], key[1] });
      this.CheckResponse(response, 0x67, 0x02010E00u);
    }

    /// <summary>
    /// Picks four factors by customer id and security level, then mixes the two seed bytes with
    /// them. Customer 99 uses a single set for every level. An unlisted customer throws 0x02020100.
    /// A listed customer with a level other than 1, 3 or 5 leaves every factor at zero, so the key
    /// is 00 00.
    /// </summary>
    private byte[] CalculateSecurityKey(byte customerId, byte securityLevel, byte[] seed)
    {
      byte keyHigh = 0;
      byte keyLow = 0;
      byte factor1 = 0;
      byte factor2 = 0;
      byte factor3 = 0;
      byte factor4 = 0;
      byte[] key;

      switch (customerId)
      {
        case 26:
          switch (securityLevel)
          {
            case 1:
              factor1 = 134; factor2 = 243; factor3 = 171; factor4 = 65;
              break;
            case 3:
              factor1 = 153; factor2 = 195; factor3 = 42; factor4 = 199;
              break;
            case 5:
              factor1 = 189; factor2 = 89; factor3 = 3; factor4 = 225;
              break;
          }
          break;
        case 31:
          switch (securityLevel)
          {
            case 1:
              factor1 = 79; factor2 = 25; factor3 = 122; factor4 = 227;
              break;
            case 3:
              factor1 = 107; factor2 = 181; factor3 = 40; factor4 = 42;
              break;
            case 5:
              factor1 = 136; factor2 = 239; factor3 = 202; factor4 = 66;
              break;
          }
          break;
        case 32:
          switch (securityLevel)
          {
            case 1:
              factor1 = 118; factor2 = 250; factor3 = 212; factor4 = 182;
              break;
            case 3:
              factor1 = 230; factor2 = 143; factor3 = 66; factor4 = 237;
              break;
            case 5:
              factor1 = 16; factor2 = 100; factor3 = 170; factor4 = 113;
              break;
          }
          break;
        case 33:
          switch (securityLevel)
          {
            case 1:
              factor1 = 106; factor2 = 254; factor3 = 180; factor4 = 81;
              break;
            case 3:
              factor1 = 25; factor2 = 229; factor3 = 171; factor4 = 65;
              break;
            case 5:
              factor1 = 240; factor2 = 86; factor3 = 0; factor4 = 163;
              break;
          }
          break;
        case 34:
          switch (securityLevel)
          {
            case 1:
              factor1 = 131; factor2 = 78; factor3 = 206; factor4 = 106;
              break;
            case 3:
              factor1 = 17; factor2 = 4; factor3 = 254; factor4 = 91;
              break;
            case 5:
              factor1 = 2; factor2 = 86; factor3 = 171; factor4 = 192;
              break;
          }
          break;
        case 37:
          switch (securityLevel)
          {
            case 1:
              factor1 = 52; factor2 = 164; factor3 = 188; factor4 = 4;
              break;
            case 3:
              factor1 = 103; factor2 = 152; factor3 = 31; factor4 = 250;
              break;
            case 5:
              factor1 = 238; factor2 = 80; factor3 = 83; factor4 = 224;
              break;
          }
          break;
        case 39:
          switch (securityLevel)
          {
            case 1:
              factor1 = 150; factor2 = 252; factor3 = 33; factor4 = 15;
              break;
            case 3:
              factor1 = 65; factor2 = 171; factor3 = 82; factor4 = 204;
              break;
            case 5:
              factor1 = 180; factor2 = 224; factor3 = 157; factor4 = 75;
              break;
          }
          break;
        case 99:
          factor1 = 41; factor2 = 89; factor3 = 54; factor4 = 137;
          break;
        default:
          this.ThrowFacadeError(0x02020100u);
          break;
      }

      // Arithmetic is done in int, and only the low 8 bits of each sum are kept, so each key byte
      // is its sum modulo 256.
      keyHigh = (byte)(factor1 * (seed[0] * seed[0]) + factor2 * (seed[1] * seed[1]) + factor3 * (seed[0] * seed[1]));
      keyLow = (byte)(factor1 * seed[0] + factor2 * seed[1] + factor4 * (seed[0] * seed[1]));

      key = new byte[2];
      key[0] = keyHigh;
      key[1] = keyLow;
      return key;
    }

    private void ThrowFacadeError(uint errorCode)
    {
      ThrowFacadeError(errorCode, null);
    }

    /// <summary>
    /// Closes communication before throwing, so callers that fail through this method need no
    /// cleanup of their own.
    /// </summary>
    private void ThrowFacadeError(uint errorCode, string errorMessage)
    {
      this.CloseCommunication();
      throw new FacadeException(errorCode, errorMessage);
    }

    /// <summary>
    /// Reads three identification records, each of which must return 0x5A. The VIN is taken from
    /// byte 2 to the end. The serial number is 32 bytes from offset 29. The software version is 7
    /// bytes from offset 2, each formatted with the same format string VerifyEcuIdentity uses and
    /// concatenated. Text is decoded with the system default code page.
    /// </summary>
    private void UpdateEcuInfo()
    {
      byte[] buffer;
      StringBuilder stringBuilder;

      buffer = this._KWP2000Protocol.ReadEcuIdentification(VinIdentificationOption);
      this.CheckResponse(buffer, 0x5A, 0x02040100u);
      this._ecuInfoCallResult.VIN = Encoding.Default.GetString(this.CopyFrom(buffer, 2));

      buffer = this._KWP2000Protocol.ReadEcuIdentification(EcuSerialNumberIdentificationOption);
      this.CheckResponse(buffer, 0x5A, 0x02040200u);
      this._ecuInfoCallResult.ECUSN = Encoding.Default.GetString(this.CopyRange(buffer, 29, 32));

      buffer = this._KWP2000Protocol.ReadEcuIdentification(SoftwareVersionIdentificationOption);
      this.CheckResponse(buffer, 0x5A, 0x02040300u);
      stringBuilder = new StringBuilder();

      for (int i = 0; i < 7; i++)
      {
        stringBuilder.Append(buffer[i + 2].ToString(StringDecoder.DecodeBase64Unicode("WAAyAA==")));
      }

      _ecuInfoCallResult.SSPLCSVN = stringBuilder.ToString();
    }

    /// <summary>
    /// Returns the bytes from index to the end. An index equal to the length gives an empty array.
    /// </summary>
    private byte[] CopyFrom(byte[] data, int index)
    {
      byte[] result = new byte[data.Length - index];

      for (int i = index; i < data.Length; i++)
      {
        result[i - index] = data[i];
      }

      return result;
    }

    /// <summary>
    /// Throws IndexOutOfRangeException if data is shorter than from + length; UpdateEcuInfo and
    /// VerifyEcuIdentity need replies of at least 61 bytes.
    /// </summary>
    private byte[] CopyRange(byte[] data, int from, int length)
    {
      byte[] returnValue = new byte[length];

      for (int i = from; i < from + length; i++)
      {
        returnValue[i - from] = data[i];
      }

      return returnValue;
    }

    /// <summary>
    /// Converts space-separated hex tokens into bytes. An empty string yields a single zero byte,
    /// not an empty array.
    /// </summary>
    private byte[] ParseHexString(string valueString)
    {
      string[] valueBytes;
      byte[] returnValue;
      int i = 0;
      if (valueString.Length > 0)
      {
        valueBytes = valueString.Split(new char[] { ' ' });

        returnValue = new byte[valueBytes.Length];

        foreach (string valueByte in valueBytes)
        {
          returnValue[i++] = Convert.ToByte(valueByte, 16);
        }

        return returnValue;
      }
      else
      {
        return new byte[1];
      }
    }

    /// <summary>
    /// Compares only the first byte. A mismatching 3-byte reply of all zeros is reported with the
    /// interface's last error message. Any other mismatch throws errorCode ORed with the third
    /// byte, when there is one. Example: reply 7F 31 22 against 0x02050200 gives 0x02050222.
    /// </summary>
    private void CheckResponse(byte[] response, byte expectedResponseId, uint errorCode)
    {
      if (response[0] != expectedResponseId)
      {
        if ((response.Length != 3) || (response[0] != 0) || (response[1] != 0) || (response[2] != 0))
        {
          this.ThrowFacadeError(errorCode | (response.Length > 2 ? response[2] : 0u));
        }
        ThrowFacadeError(errorCode, "UnknownErrorResponse " + this._KWP2000Protocol.GetLastInterfaceErrorMessage() + ".");
      }
    }

    /// <summary>
    /// Rebuilds the serial number and software version exactly as UpdateEcuInfo does and compares
    /// them by exact string equality. A serial mismatch throws 0x02060200; a version mismatch
    /// throws 0x02060400.
    /// </summary>
    private void VerifyEcuIdentity(string ECUSN, string SSPLCSVN)
    {
      byte[] response = null;
      StringBuilder softwareVersion;

      response = this._KWP2000Protocol.ReadEcuIdentification(EcuSerialNumberIdentificationOption);
      this.CheckResponse(response, 0x5A, 0x02060100u);

      if (ECUSN != Encoding.Default.GetString(this.CopyRange(response, 29, 32)))
      {
        this.ThrowFacadeError(0x02060200u);
      }

      response = this._KWP2000Protocol.ReadEcuIdentification(SoftwareVersionIdentificationOption);
      this.CheckResponse(response, 0x5A, 0x02060300u);

      softwareVersion = new StringBuilder();

      for (int i = 0; i < 7; i++)
      {
        softwareVersion.Append(response[i + 2].ToString(StringDecoder.DecodeBase64Unicode("WAAyAA==")));
      }

      if (SSPLCSVN != softwareVersion.ToString())
      {
        this.ThrowFacadeError(0x02060400u);
      }
    }

    /// <summary>
    /// Bit 2 of lMode marks the transmission finished and bit 4 marks it aborted. One event can set
    /// both flags.
    /// </summary>
    private void OnSamProgress(object sender, _DSamDiaXEvents_ProgressEvent e)
    {
      if ((e.lMode & 2) == 2)
      {
        _transmissionFinished = true;
      }

      if ((e.lMode & 4) == 4)
      {
        _transmissionAborted = true;
      }
    }

    /// <summary>
    /// A status message of type 1 counts as a transmission error and ends the current polling loop.
    /// </summary>
    private void OnSamStatusMessage(object sender, _DSamDiaXEvents_StatusMessageEvent e)
    {
      if (e.lType == 1)
      {
        _transmissionError = true;
      }
    }
  }
}
