/*
 * Reads identification data from an ECU and flashes files to it over KWP2000, through the SamDiaX
 * ActiveX control held by the FormSamtec device. Every session first selects the device, then
 * starts communication and a diagnostic session, then unlocks security access with a seed/key
 * exchange computed locally. DownloadProgram imports the files into the control's file collection
 * and measures each transfer, so one 0–100 progress scale spans all phases. Each phase then sends
 * RequestDownload, lets the control stream the file while a polling loop raises FacadeEvent, and
 * finishes with RequestTransferExit. The control's Progress and StatusMessage handlers set
 * instance flags that the polling loops read. Failures close communication and throw a
 * FacadeException with a numeric code, and Initialize must run before any session opens.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Vallario.KWP2000;
using Vallario.ServiceTool.SamtecObject;
using Vallario.ZR32AFacade;
using SAMDIAXLib;
namespace Vallario.DMUX3Facade
{
    public class DMUX3Facade : IDMUX3Facade
    {
        private const byte ReservedOptionFC = 252;
        /// <summary>
        /// Identification option bytes passed to ReadEcuIdentification by ReadIdentification; each
        /// selects a record whose fields are cut out at fixed byte offsets there.
        /// </summary>
        private const byte IdentificationEcuSerialNumber = 140;
        private const byte IdentificationSerialNumbers = 148;
        private const byte IdentificationSoftwareVersions = 149;
        private const byte ReservedOption1F = 31;

        /// <summary>
        /// Supplies the AxSamDiax control used both by m_Protocol and by the SamDiaXControl
        /// property, so both act on the same interface.
        /// </summary>
        private FormSamtec m_Device;
        private KWP2000Protocol m_Protocol;
        /// <summary>
        /// Static, so the customer access and device selection set by Initialize are shared by
        /// every instance, and the last call to Initialize wins.
        /// </summary>
        private static ICustomerAccess m_CustomerAccess;
        private static IDeviceSelection m_DeviceSelection;
        /// <summary>
        /// One object filled in place by ReadIdentification and handed out by GetEcuInfo, so a
        /// caller holding it sees values from later reads.
        /// </summary>
        private EcuInfoCallResult m_EcuInfoCallResult;
        /// <summary>
        /// Set by OnProgress when a progress event carries mode bit 2; ends the current transfer
        /// loop.
        /// </summary>
        private bool m_bIsWriting;
        /// <summary>
        /// Set by OnStatusMessage on a type 1 status message; ends the loop and turns into an
        /// exception after the handlers are detached.
        /// </summary>
        private bool m_bErrorWriting;
        /// <summary>
        /// Count of consecutive progress events with mode bit 4; reset to zero by any event without
        /// that bit.
        /// </summary>
        private int m_iProgressCallCount;

        public event EventHandler<FacadeEventArgs> FacadeEvent;

        /// <summary>
        /// The protocol object wraps the device's control; no connection is opened until a session
        /// method runs.
        /// </summary>
        public DMUX3Facade(FormSamtec device)
        {
            m_Device = device;
            m_Protocol = new KWP2000Protocol(device.AxSamDiax);
            m_EcuInfoCallResult = new EcuInfoCallResult();
        }

        #region Public Methods
        /// <summary>
        /// Stores the collaborators in static fields; OpenSession and OpenParameterizedSession read
        /// m_DeviceSelection and would fail before this has run.
        /// </summary>
        public void Initialize(ICustomerAccess customerAccess, IDeviceSelection deviceSelection)
        {
            m_CustomerAccess = customerAccess;
            m_DeviceSelection = deviceSelection;
        }

        /// <summary>
        /// Returns the stored result without contacting the ECU; its fields stay unset until
        /// ReadEcuInfo or DownloadProgram has read identification.
        /// </summary>
        public EcuInfoCallResult GetEcuInfo()
        {
            return m_EcuInfoCallResult;
        }

        /// <summary>
        /// Session type 0x83 with security level 3 and a single attempt; a failure reported through
        /// CheckResponse closes communication before the exception leaves.
        /// </summary>
        public void ReadEcuInfo()
        {
            OpenSession(0x83, 3);
            ReadIdentification();
            CloseCommunication();
        }

        /// <summary>
        /// path must be a folder: the basis file is searched in it, and the other files are found
        /// by appending fixed names directly to path rather than by Path.Combine.
        /// </summary>
        public void DownloadProgram(String path)
        {
            long basisLength = 0;
            long programLength = 0;
            long parameterLength = 0;
            long totalLength = 0;
            long progressOffset = 0;
            long blockStart = 0;
            long position = 0;
            byte progressId = 0;
            byte progressMode = 0;
            byte progress = 0;
            byte lastProgress = 0;
            bool hasParameterFile = false;
            bool imported;
            Byte[] RequestData;
            Byte[] ResponseResult;
            SamFileTransmission samFileTransmission;

            progressId = 1;
            progressMode = 1;
            // First event of the run, with progress still 0.
            OnFacadeEvent(new FacadeEventArgs(progressId, progressMode, progress));

            // Only the first match of the fixed search pattern is used; if several files match,
            // the order from Directory.GetFiles decides which one.
            String basisFile = Directory.GetFiles(path, StringDecoder.DecodeBase64Unicode("RABNADMAXwAqAC4AQgBJAE4A")).FirstOrDefault();
            // ThrowFacadeError also calls CloseCommunication, so the device is released even
            // though no session is open yet.
            if (String.IsNullOrEmpty(basisFile))
                ThrowFacadeError(0x01071B00);
            if (!File.Exists(path + StringDecoder.DecodeBase64Unicode("XABQAFIATwBHAC4AVgBSAFMA")))
                ThrowFacadeError(0x01071C00);

            // The control is configured before the imports, since Import reads files relative to
            // PCFolder.
            SamFiles.TargetSystem = 0;
            SamDiaXControl.SyncTimeout = 60000;
            SamFiles.PCFolder = path;
            // Each Import returning false aborts with its own code, so the caller can tell which
            // file failed.
            imported = SamFiles.Import(StringDecoder.DecodeBase64Unicode("QgBBAFMASQBTAC4AcwBiADIA"), 3, StringDecoder.DecodeBase64Unicode("") + basisFile + StringDecoder.DecodeBase64Unicode("IgAsACAARgBtAHQAPQBiAGkAbgAsAF0ARAAgACUAUgA="));
            if (!imported)
                ThrowFacadeError(0x01070100);
            imported = SamFiles.Import(StringDecoder.DecodeBase64Unicode("UABSAE8ARwAuAHMAYgAyAA=="), 3, StringDecoder.DecodeBase64Unicode("") + path + StringDecoder.DecodeBase64Unicode("XABQAFIATwBHAC4AVgBSAFMAIgAsACAARgBtAHQAPQBiAGkAbgAsAF0ARAAgACUAUgA="));
            if (!imported)
                ThrowFacadeError(0x01070200);
            // The parameter file is optional; hasParameterFile becomes true only after it is found
            // and imported successfully.
            if (File.Exists(path + StringDecoder.DecodeBase64Unicode("XABEAE0AVQBYADMALgBQAEEAUgA=")))
            {
                imported = SamFiles.Import(StringDecoder.DecodeBase64Unicode(""), 3, StringDecoder.DecodeBase64Unicode("") + path + StringDecoder.DecodeBase64Unicode("XABEAE0AVQBYADMALgBQAEEAUgAiACwAIABGAG0AdAA9AGIAaQBuACwAXQBEACAAJQBSAA=="));
                if (!imported)
                    ThrowFacadeError(0x01070300);
                hasParameterFile = true;
            }
            // All lengths are measured before any transfer so that totalLength covers every phase.
            // Example: basis 40000, program 50000, parameter 10000 gives 100000, and the program
            // phase starts at 40%.
            if (hasParameterFile)
            {
                samFileTransmission = GetFileTransmission(StringDecoder.DecodeBase64Unicode(""));
                parameterLength = GetDataLength(samFileTransmission);
            }
            samFileTransmission = GetFileTransmission(StringDecoder.DecodeBase64Unicode("UABSAE8ARwAuAHMAYgAyAA=="));
            programLength = GetDataLength(samFileTransmission);
            // samFileTransmission is left on the basis transmission, which the basis phase below
            // configures and starts.
            samFileTransmission = GetFileTransmission(StringDecoder.DecodeBase64Unicode("QgBBAFMASQBTAC4AcwBiADIA"));
            basisLength = GetDataLength(samFileTransmission);
            totalLength = programLength + basisLength + parameterLength;

            #region Basis
            // Sets the reply the control accepts for each streamed block; the same five settings
            // are repeated for every phase's transmission.
            samFileTransmission.Response = StringDecoder.DecodeBase64Unicode("NwA2ACAAMAAwACAAMAAwAA==");
            samFileTransmission.ResponseMask = StringDecoder.DecodeBase64Unicode("RgBGACAAMAAwACAAMAAwAA==");
            samFileTransmission.ResponseEqual = true;
            samFileTransmission.ResponseWhole = true;
            samFileTransmission.Silent = false;
            // Session type 0x85 with session parameter byte 5 and security level 5, one attempt.
            OpenParameterizedSession(0x85, 5, 5);
            progressId = 3;
            progressMode = 3;
            OnFacadeEvent(new FacadeEventArgs(progressId, progressMode, progress));
            progressOffset = 0;
            // Progress counts only file positions at or past the first block's position.
            blockStart = samFileTransmission.get_BlockPosition(0);
            RequestData = new Byte[] { 0x04, 0x00, 0x00, 0x00, 0x0E, 0x00, 0x00 };
            // A positive reply begins with 0x74, the KWP2000 positive response to RequestDownload
            // (0x34 + 0x40); otherwise the code is combined with the negative response code.
            ResponseResult = m_Protocol.RequestDownload(RequestData);
            CheckResponse(ResponseResult, 0x74, 0x01070400);
            // Fixed 4000 ms pause after the download is accepted, before the handlers are attached
            // and streaming starts.
            Thread.Sleep(4000);
            // Handlers are attached only for this transfer; the matching -= works with a new
            // delegate instance because delegates compare equal by target and method.
            SamDiaXControl.Progress += new AxSAMDIAXLib._DSamDiaXEvents_ProgressEventHandler(OnProgress);
            SamDiaXControl.StatusMessage += new AxSAMDIAXLib._DSamDiaXEvents_StatusMessageEventHandler(OnStatusMessage);
            // Flags are reset so state left by an earlier transfer cannot end this loop at once.
            m_bIsWriting = false;
            m_bErrorWriting = false;
            m_iProgressCallCount = 0;
            samFileTransmission.Start(0);
            // Polls about every 100 ms. DoEvents pumps the message queue so the ActiveX events can
            // reach OnProgress and OnStatusMessage on this thread.
            do
            {
                lastProgress = progress;
                position = samFileTransmission.CurrentFilePosition;
                if (position >= blockStart)
                {
                    // Overall percentage. Example: offset 0, position 20000 past blockStart, total
                    // 100000 gives 20. A value more than 2 above the previous one is dropped: last
                    // 10 and computed 14 reports 10 again.
                    progress = (byte)((progressOffset + position - blockStart) * 100L / totalLength);
                    if (progress > lastProgress + 2)
                        progress = lastProgress;
                    OnFacadeEvent(new FacadeEventArgs(progressId, progressMode, progress));
                }
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(100);
                // Once a progress event with mode bit 4 has arrived, the stream is resumed on each
                // poll.
                if (m_iProgressCallCount > 0)
                    samFileTransmission.Resume();
                // The loop ends when a write mode was reported, after four consecutive mode-4
                // events, or through the while test when a status error arrived.
                if (m_bIsWriting || m_iProgressCallCount >= 4)
                    break;
            }
            while (!m_bErrorWriting);
            SamDiaXControl.Progress -= new AxSAMDIAXLib._DSamDiaXEvents_ProgressEventHandler(OnProgress);
            SamDiaXControl.StatusMessage -= new AxSAMDIAXLib._DSamDiaXEvents_StatusMessageEventHandler(OnStatusMessage);
            // Checked only after the handlers are removed, so no handler stays attached when the
            // exception leaves.
            if (m_bErrorWriting)
                CloseAndThrow(0x01070600, GetInterfaceErrorText());
            // 0x77 is the positive response to RequestTransferExit (0x37 + 0x40).
            ResponseResult = m_Protocol.RequestTransferExit(null);
            CheckResponse(ResponseResult, 0x77, 0x01070700);
            progressId = 4;
            progressMode = 3;
            OnFacadeEvent(new FacadeEventArgs(progressId, progressMode, progress));
            #endregion

            #region Program
            // Program phase reuses the session opened for the basis and starts its progress at
            // basisLength, so the percentage continues from where the basis phase stopped.
            samFileTransmission = GetFileTransmission(StringDecoder.DecodeBase64Unicode("UABSAE8ARwAuAHMAYgAyAA=="));
            samFileTransmission.Response = StringDecoder.DecodeBase64Unicode("NwA2ACAAMAAwACAAMAAwAA==");
            samFileTransmission.ResponseMask = StringDecoder.DecodeBase64Unicode("RgBGACAAMAAwACAAMAAwAA==");
            samFileTransmission.ResponseEqual = true;
            samFileTransmission.ResponseWhole = true;
            samFileTransmission.Silent = false;
            progressOffset = basisLength;
            RequestData = new Byte[] { 0x20, 0x00, 0x00, 0x00, 0x20, 0x00, 0x00 };
            ResponseResult = m_Protocol.RequestDownload(RequestData);
            CheckResponse(ResponseResult, 0x74, 0x01070900);
            Thread.Sleep(4000);
            // Re-reports the current progress with the end-of-phase id set above before streaming
            // starts.
            OnFacadeEvent(new FacadeEventArgs(progressId, progressMode, progress));
            SamDiaXControl.Progress += new AxSAMDIAXLib._DSamDiaXEvents_ProgressEventHandler(OnProgress);
            SamDiaXControl.StatusMessage += new AxSAMDIAXLib._DSamDiaXEvents_StatusMessageEventHandler(OnStatusMessage);
            m_bIsWriting = false;
            m_bErrorWriting = false;
            m_iProgressCallCount = 0;
            blockStart = samFileTransmission.get_BlockPosition(0);
            samFileTransmission.Start(0);
            do
            {
                lastProgress = progress;
                position = samFileTransmission.CurrentFilePosition;
                if (position >= blockStart)
                {
                    progress = (byte)((progressOffset + position - blockStart) * 100L / totalLength);
                    if (progress > lastProgress + 2)
                        progress = lastProgress;
                    OnFacadeEvent(new FacadeEventArgs(progressId, progressMode, progress));
                }
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(100);
                if (m_iProgressCallCount > 0)
                    samFileTransmission.Resume();
                if (m_bIsWriting || m_iProgressCallCount >= 4)
                    break;
            }
            while (!m_bErrorWriting);
            SamDiaXControl.Progress -= new AxSAMDIAXLib._DSamDiaXEvents_ProgressEventHandler(OnProgress);
            SamDiaXControl.StatusMessage -= new AxSAMDIAXLib._DSamDiaXEvents_StatusMessageEventHandler(OnStatusMessage);
            // The same code, 0x01070B00, is used by the reset check below and by the data phase's
            // stream error.
            if (m_bErrorWriting)
                CloseAndThrow(0x01070B00, GetInterfaceErrorText());
            ResponseResult = m_Protocol.RequestTransferExit(null);
            CheckResponse(ResponseResult, 0x77, 0x01070A00);
            progressId = 4;
            progressMode = 3;
            OnFacadeEvent(new FacadeEventArgs(progressId, progressMode, progress));
            progressId = 1;
            progressMode = 5;
            // Reset with option 0x01; 0x51 is the positive response to ECUReset (0x11 + 0x40).
            ResponseResult = m_Protocol.EcuReset(new Byte[] { 0x01 });
            CheckResponse(ResponseResult, 0x51, 0x01070B00);
            OnFacadeEvent(new FacadeEventArgs(progressId, progressMode, progress));
            CloseCommunication();
            // After the reset the connection is closed, then a 3000 ms pause comes before any new
            // session.
            Thread.Sleep(3000);
            #endregion

            #region Data
            // Data phase, only when the parameter file was imported.
            if (hasParameterFile)
            {
                progressId = 5;
                progressMode = 3;
                OnFacadeEvent(new FacadeEventArgs(progressId, progressMode, progress));
                // Up to 20 attempts, 200 ms apart, since the ECU has just been reset.
                OpenSession(0x83, 3, 20);
                samFileTransmission = GetFileTransmission(StringDecoder.DecodeBase64Unicode(""));
                samFileTransmission.Response = StringDecoder.DecodeBase64Unicode("NwA2ACAAMAAwACAAMAAwAA==");
                samFileTransmission.ResponseMask = StringDecoder.DecodeBase64Unicode("RgBGACAAMAAwACAAMAAwAA==");
                samFileTransmission.ResponseEqual = true;
                samFileTransmission.ResponseWhole = true;
                samFileTransmission.Silent = false;
                // Continues the scale after basis and program: offset basisLength + programLength.
                progressOffset = basisLength + programLength;
                blockStart = samFileTransmission.get_BlockPosition(0);
                RequestData = new Byte[] { 0x60, 0x33, 0x00, 0x00, 0x00, 0x06, 0x00 };
                ResponseResult = m_Protocol.RequestDownload(RequestData);
                CheckResponse(ResponseResult, 0x74, 0x01070D00);
                Thread.Sleep(2000);
                SamDiaXControl.Progress += new AxSAMDIAXLib._DSamDiaXEvents_ProgressEventHandler(OnProgress);
                SamDiaXControl.StatusMessage += new AxSAMDIAXLib._DSamDiaXEvents_StatusMessageEventHandler(OnStatusMessage);
                m_bIsWriting = false;
                m_bErrorWriting = false;
                m_iProgressCallCount = 0;
                samFileTransmission.Start(0);
                do
                {
                    lastProgress = progress;
                    position = samFileTransmission.CurrentFilePosition;
                    if (position >= blockStart)
                    {
                        progress = (byte)((progressOffset + position - blockStart) * 100L / totalLength);
                        if (progress > lastProgress + 2)
                            progress = lastProgress;
                        OnFacadeEvent(new FacadeEventArgs(progressId, progressMode, progress));
                    }
                    System.Windows.Forms.Application.DoEvents();
                    Thread.Sleep(100);
                    if (m_iProgressCallCount > 0)
                        samFileTransmission.Resume();
                    if (m_bIsWriting || m_iProgressCallCount >= 4)
                        break;
                }
                while (!m_bErrorWriting);
                SamDiaXControl.Progress -= new AxSAMDIAXLib._DSamDiaXEvents_ProgressEventHandler(OnProgress);
                SamDiaXControl.StatusMessage -= new AxSAMDIAXLib._DSamDiaXEvents_StatusMessageEventHandler(OnStatusMessage);
                if (m_bErrorWriting)
                    CloseAndThrow(0x01070B00, GetInterfaceErrorText());
                ResponseResult = m_Protocol.RequestTransferExit(null);
                CheckResponse(ResponseResult, 0x77, 0x01070E00);
                // The current value of this control parameter is kept in p2Max and replaced by a
                // fixed value only around the reset with option 0x81.
                String p2Max = (String)GetParameter(StringDecoder.DecodeBase64Unicode("UABJAEQAXwBQADIATQBBAFgA")).Value;
                GetParameter(StringDecoder.DecodeBase64Unicode("UABJAEQAXwBQADIATQBBAFgA")).Value = StringDecoder.DecodeBase64Unicode("MgAwADAAMAAwAA==");
                ResponseResult = m_Protocol.EcuReset(new Byte[] { 0x81 });
                // Restored before CheckResponse so that a rejected reset still leaves the
                // parameter as it was; an exception thrown inside EcuReset would skip this
                // restore.
                GetParameter(StringDecoder.DecodeBase64Unicode("UABJAEQAXwBQADIATQBBAFgA")).Value = p2Max;
                CheckResponse(ResponseResult, 0x51, 0x01070F00);
                CloseCommunication();
            }
            #endregion

            // Reopens and reads identification again, so GetEcuInfo reflects the flashed ECU, then
            // reports 100 with the last phase's id and mode: 1/5 without a parameter file, 5/3
            // with one.
            OpenSession(0x83, 3, 20);
            ReadIdentification();
            progress = 100;
            OnFacadeEvent(new FacadeEventArgs(progressId, progressMode, progress));
            CloseCommunication();
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Raises FacadeEvent only when there are subscribers; handlers run synchronously on the
        /// calling thread, inside the transfer loops.
        /// </summary>
        protected void OnFacadeEvent(FacadeEventArgs facadeEventArgs)
        {
            if (FacadeEvent != null)
                FacadeEvent(this, facadeEventArgs);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Cast on every access; the property returns the same control object that m_Protocol was
        /// built with.
        /// </summary>
        private AxSAMDIAXLib.AxSamDiaX SamDiaXControl
        {
            get { return (AxSAMDIAXLib.AxSamDiaX)m_Device.AxSamDiax; }
        }

        private ISamFileCollection SamFiles
        {
            get { return (ISamFileCollection)SamDiaXControl.Files; }
        }

        /// <summary>
        /// Looks up a file by name in the control's collection; it works only for names imported
        /// earlier in DownloadProgram.
        /// </summary>
        private SamFileTransmission GetFileTransmission(String name)
        {
            return (SamFileTransmission)((ISamFile)SamFiles[name]).FileTransmission;
        }

        private ISamParameter GetParameter(String name)
        {
            return (ISamParameter)((ISamParameterCollection)SamDiaXControl.Parameters)[name];
        }

        /// <summary>
        /// Span from the start of the first block to the end of the last one, gaps between blocks
        /// included. Example: blocks at 0x1000 (size 0x800) and 0x1800 (size 0x400) give 0x1800 +
        /// 0x400 − 0x1000 = 0xC00. It expects BlockNumber to be at least 1.
        /// </summary>
        private static int GetDataLength(SamFileTransmission samFileTransmission)
        {
            return samFileTransmission.get_BlockPosition(samFileTransmission.BlockNumber - 1) + samFileTransmission.get_BlockSize(samFileTransmission.BlockNumber - 1) - samFileTransmission.get_BlockPosition(0);
        }

        /// <summary>
        /// Builds the exception message from the protocol's last interface error, placed between
        /// two fixed strings.
        /// </summary>
        private String GetInterfaceErrorText()
        {
            return StringDecoder.DecodeBase64Unicode("") + m_Protocol.GetLastInterfaceErrorMessage() + StringDecoder.DecodeBase64Unicode("");
        }

        /// <summary>
        /// Stops communication, then detaches the control by setting Device to -1; both session
        /// methods select the device again before use.
        /// </summary>
        private void CloseCommunication()
        {
            m_Protocol.StopCommunication();
            SamDiaXControl.Device = -1;
        }

        /// <summary>
        /// Single-attempt form of the method below.
        /// </summary>
        private void OpenParameterizedSession(byte sessionType, byte securityLevel, byte sessionParameter)
        {
            OpenParameterizedSession(sessionType, securityLevel, sessionParameter, 1);
        }

        /// <summary>
        /// Retries in two stages. expected and errorCode track the stage: 0xC1 until
        /// StartCommunication succeeds, then 0x50 for StartDiagnosticSession, which alone is
        /// retried after that. Example with count 1: communication accepted and session rejected
        /// ends the loop, and CheckResponse throws 0x01010300 combined with the negative response
        /// code.
        /// </summary>
        private void OpenParameterizedSession(byte sessionType, byte securityLevel, byte sessionParameter, int count)
        {
            byte[] ResponseResult = null;
            SamDiaXControl.Device = m_DeviceSelection.GetDeviceID();
            // Reading Device back catches a device ID that the control did not accept.
            if (SamDiaXControl.Device != m_DeviceSelection.GetDeviceID())
                ThrowFacadeError(0x01010100);
            byte expected = 0xC1;
            uint errorCode = 0x01010200;
            int attempt = 0;
            while (attempt < count)
            {
                if (expected == 0xC1)
                {
                    ResponseResult = m_Protocol.StartCommunication();
                    if (ResponseResult[0] == expected)
                    {
                        expected = 0x50;
                        errorCode = 0x01010300;
                    }
                }
                if (expected == 0x50)
                {
                    ResponseResult = m_Protocol.StartDiagnosticSession(sessionType, new byte[] { sessionParameter });
                    if (ResponseResult[0] == expected)
                        break;
                }
                // The 200 ms pause also follows the last failed attempt.
                Thread.Sleep(200);
                attempt++;
            }
            // Applies to the last response received, so a failed retry loop ends in the error code
            // of the stage it reached.
            CheckResponse(ResponseResult, expected, errorCode);
            ResponseResult = m_Protocol.SecurityAccess(securityLevel, null);
            CheckResponse(ResponseResult, 0x67, 0x01010400);
            // The seed is bytes 2 to 5 of the positive SecurityAccess reply; the key goes back
            // with level + 1, the key-sending level that pairs with this seed request.
            byte[] key = ComputeSecurityKey(securityLevel, new byte[] { ResponseResult[2], ResponseResult[3], ResponseResult[4], ResponseResult[5] });
            ResponseResult = m_Protocol.SecurityAccess((byte)(securityLevel + 1), new byte[] { key[0], key[1], key[2], key[3] });
            CheckResponse(ResponseResult, 0x67, 0x01010500);
        }

        /// <summary>
        /// Single-attempt form of the method below.
        /// </summary>
        private void OpenSession(byte sessionType, byte securityLevel)
        {
            OpenSession(sessionType, securityLevel, 1);
        }

        /// <summary>
        /// Same sequence as OpenParameterizedSession, but the diagnostic session starts without a
        /// parameter byte and failures use the 0x010106xx to 0x01010Axx codes.
        /// </summary>
        private void OpenSession(byte sessionType, byte securityLevel, int count)
        {
            byte[] ResponseResult = null;
            SamDiaXControl.Device = m_DeviceSelection.GetDeviceID();
            if (SamDiaXControl.Device != m_DeviceSelection.GetDeviceID())
                ThrowFacadeError(0x01010600);
            byte expected = 0xC1;
            uint errorCode = 0x01010700;
            int attempt = 0;
            while (attempt < count)
            {
                if (expected == 0xC1)
                {
                    ResponseResult = m_Protocol.StartCommunication();
                    if (ResponseResult[0] == expected)
                    {
                        expected = 0x50;
                        errorCode = 0x01010800;
                    }
                }
                if (expected == 0x50)
                {
                    ResponseResult = m_Protocol.StartDiagnosticSession(sessionType);
                    if (ResponseResult[0] == expected)
                        break;
                }
                Thread.Sleep(200);
                attempt++;
            }
            CheckResponse(ResponseResult, expected, errorCode);
            ResponseResult = m_Protocol.SecurityAccess(securityLevel, null);
            CheckResponse(ResponseResult, 0x67, 0x01010900);
            byte[] key = ComputeSecurityKey(securityLevel, new byte[] { ResponseResult[2], ResponseResult[3], ResponseResult[4], ResponseResult[5] });
            ResponseResult = m_Protocol.SecurityAccess((byte)(securityLevel + 1), new byte[] { key[0], key[1], key[2], key[3] });
            CheckResponse(ResponseResult, 0x67, 0x01010A00);
        }

        /// <summary>
        /// Each key byte is a weighted sum of seed bytes and their products. It is computed in int
        /// and truncated to its low 8 bits by the cast. Key bytes 0 and 1 use seed bytes 0 and 1,
        /// key bytes 2 and 3 use seed bytes 2 and 3. Example for level 1 with seed[0]=1 and
        /// seed[1]=2: key[1] = 98 + 342 + 32 = 472, and 472 − 256 gives 216.
        /// </summary>
        private byte[] ComputeSecurityKey(byte securityLevel, byte[] seed)
        {
            byte[] key = new byte[4];
            byte factorA = 0;
            byte factorB = 0;
            byte factorC = 0;
            byte factorD = 0;
            switch (securityLevel)
            {
                case 1:
                    factorA = 98; factorB = 171; factorC = 94; factorD = 16; break;
                case 3:
                    factorA = 254; factorB = 106; factorC = 193; factorD = 221; break;
                case 5:
                    factorA = 32; factorB = 122; factorC = 44; factorD = 97; break;
            }
            key[0] = (byte)(factorA * (seed[0] * seed[0]) + factorB * (seed[1] * seed[1]) + factorC * (seed[0] * seed[1]));
            key[1] = (byte)(factorA * seed[0] + factorB * seed[1] + factorD * (seed[0] * seed[1]));
            key[2] = (byte)(factorA * (seed[2] * seed[3]) + factorB * (seed[3] * seed[3]) + factorC * (seed[2] * seed[3]));
            key[3] = (byte)(factorA * (seed[2] * seed[3]) + factorB * seed[3] + factorD * (seed[2] * seed[3]));
            return key;
        }

        /// <summary>
        /// Throws without a message; the code alone identifies the failure.
        /// </summary>
        private void ThrowFacadeError(uint errorCode)
        {
            CloseAndThrow(errorCode, null);
        }

        /// <summary>
        /// Closes communication before throwing so the device is released on every error path; it
        /// never returns normally.
        /// </summary>
        private void CloseAndThrow(uint errorCode, String message)
        {
            CloseCommunication();
            throw new FacadeException(errorCode, message);
        }

        /// <summary>
        /// Three identification reads, each checked for 0x5A (ReadEcuIdentification 0x1A + 0x40);
        /// the second and third share the code 0x01040400.
        /// </summary>
        private void ReadIdentification()
        {
            Byte[] ResponseResult;
            ResponseResult = m_Protocol.ReadEcuIdentification(IdentificationEcuSerialNumber);
            CheckResponse(ResponseResult, 0x5A, 0x01040100);
            // Bytes 29 to 60 are decoded as text with Encoding.Default, the system's ANSI code
            // page.
            m_EcuInfoCallResult.ECUSN = Encoding.Default.GetString(SubArray(ResponseResult, 29, 32));

            ResponseResult = m_Protocol.ReadEcuIdentification(IdentificationSerialNumbers);
            CheckResponse(ResponseResult, 0x5A, 0x01040400);
            // The three records follow each other every 15 bytes, from offset 3 (then 18 and 33):
            // 12 bytes of text, then 3 bytes shown in hex.
            m_EcuInfoCallResult.FlashSerialNumber = String.Format(StringDecoder.DecodeBase64Unicode("ewAwAH0AewAxAH0A"), Encoding.Default.GetString(SubArray(ResponseResult, 3, 12)), ToHexText(ResponseResult.Skip(15).Take(3)));
            m_EcuInfoCallResult.SSECUSN = String.Format(StringDecoder.DecodeBase64Unicode("ewAwAH0AewAxAH0A"), Encoding.Default.GetString(SubArray(ResponseResult, 18, 12)), ToHexText(ResponseResult.Skip(30).Take(3)));
            m_EcuInfoCallResult.SspLcsNumber = String.Format(StringDecoder.DecodeBase64Unicode("ewAwAH0AewAxAH0A"), Encoding.Default.GetString(SubArray(ResponseResult, 33, 12)), ToHexText(ResponseResult.Skip(45).Take(3)));

            ResponseResult = m_Protocol.ReadEcuIdentification(IdentificationSoftwareVersions);
            CheckResponse(ResponseResult, 0x5A, 0x01040400);
            // The three version fields follow each other every 7 bytes, from offset 3 (then 10 and
            // 17): 4 bytes in hex, then 3 more in hex.
            m_EcuInfoCallResult.FlashVersionNumber = String.Format(StringDecoder.DecodeBase64Unicode("ewAwAH0AIAB7ADEAfQA="), ToHexText(ResponseResult.Skip(3).Take(4)), ToHexText(ResponseResult.Skip(7).Take(3)));
            m_EcuInfoCallResult.SSECUSVN = String.Format(StringDecoder.DecodeBase64Unicode("ewAwAH0AIAB7ADEAfQA="), ToHexText(ResponseResult.Skip(10).Take(4)), ToHexText(ResponseResult.Skip(14).Take(3)));
            m_EcuInfoCallResult.SspLcsVersionNumber = String.Format(StringDecoder.DecodeBase64Unicode("ewAwAH0AIAB7ADEAfQA="), ToHexText(ResponseResult.Skip(17).Take(4)), ToHexText(ResponseResult.Skip(21).Take(3)));
        }

        /// <summary>
        /// Formats each byte with a fixed format string and joins the results with no separator.
        /// </summary>
        private static String ToHexText(IEnumerable<byte> bytes)
        {
            return String.Join("", bytes.Select(value => value.ToString(StringDecoder.DecodeBase64Unicode("WAAyAA=="))).ToArray());
        }

        /// <summary>
        /// Copies data from offset to the end; an offset beyond data.Length makes the array size
        /// negative and throws.
        /// </summary>
        private byte[] SkipBytes(byte[] data, int offset)
        {
            byte[] result = new byte[data.Length - offset];
            for (int i = offset; i < data.Length; i++)
                result[i - offset] = data[i];
            return result;
        }

        /// <summary>
        /// Copies length bytes from start; throws IndexOutOfRangeException when data is shorter
        /// than start + length, for example with a truncated reply.
        /// </summary>
        private byte[] SubArray(byte[] data, int start, int length)
        {
            byte[] result = new byte[length];
            for (int i = start; i < start + length; i++)
                result[i - start] = data[i];
            return result;
        }

        /// <summary>
        /// Matching first byte means success. A reply of exactly three zero bytes is treated as an
        /// interface failure and carries its message. Otherwise byte 2, the response code in a
        /// KWP2000 negative reply (7F, service, code), is ORed into errorCode: reply 7F 34 22 with
        /// 0x01070400 gives 0x01070422.
        /// </summary>
        private void CheckResponse(byte[] response, byte expected, uint errorCode)
        {
            if (response[0] == expected)
                return;
            if (response.Length == 3 && response[0] == 0 && response[1] == 0 && response[2] == 0)
                CloseAndThrow(errorCode, GetInterfaceErrorText());
            ThrowFacadeError(errorCode | response[2]);
        }

        /// <summary>
        /// An empty string gives three zero bytes. Otherwise one leading character is dropped when
        /// the string starts with a fixed prefix, and the rest is split on spaces into base-16
        /// bytes: "0A 1F" gives {0x0A, 0x1F}. An empty token, as from a double space, makes
        /// Convert.ToByte throw.
        /// </summary>
        private byte[] ParseHexString(string value)
        {
            byte[] result = null;
            string[] splittedHex;
            int i;
            if (value.Length <= 0)
            {
                result = new Byte[3];
                return result;
            }

            if (value.StartsWith(StringDecoder.DecodeBase64Unicode("IAA=")))
            {
                value = value.Remove(0, 1);
            }

            splittedHex = value.Split(new char[] { ' ' });
            result = new Byte[splittedHex.Length];
            i = 0;
            foreach (String hex in splittedHex)
            {
                result[i++] = Convert.ToByte(hex, 16);
            }

            return result;
        }

        /// <summary>
        /// Like ParseHexString, but skips the first 36 tokens and fills a fixed 15-byte array:
        /// fewer remaining tokens leave trailing zeros, more throw IndexOutOfRangeException.
        /// </summary>
        private byte[] ParseHexStringFromOffset(string value)
        {
            byte[] result = null;
            string[] splittedHex;
            int i;
            if (value.Length <= 0)
            {
                result = new Byte[3];
                return result;
            }
            if (value.StartsWith(StringDecoder.DecodeBase64Unicode("IAA=")))
            {
                value = value.Remove(0, 1);
            }

            splittedHex = value.Split(new char[] { ' ' });
            result = new Byte[15];
            i = 0;
            foreach (String hex in splittedHex.Skip(36))
            {
                result[i++] = Convert.ToByte(hex, 16);
            }

            return result;
        }

        /// <summary>
        /// Streams a file by explicit TransferData calls instead of the control's file
        /// transmission. An empty file sends nothing at all, not even RequestDownload.
        /// </summary>
        private void DownloadFile(String filename, uint txID, uint rxId, int wait, int progressTotal, int progressMin, byte progressId, byte progressMode)
        {
            using (FileStream fsStream = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
                if (fsStream.Length > 0)
                {
                    int length = (int)fsStream.Length;
                    Byte[] requestData = new Byte[7];
                    // The low 24 bits of each ID are packed big-endian, txID into bytes 0–2 and
                    // rxId into bytes 4–6, with byte 3 zero: txID 0x123456 gives 12 34 56.
                    requestData[0] = (byte)((txID & 0xFF0000) >> 16);
                    requestData[1] = (byte)((txID & 0xFF00) >> 8);
                    requestData[2] = (byte)(txID & 0xFF);
                    requestData[3] = 0;
                    requestData[4] = (byte)((rxId & 0xFF0000) >> 16);
                    requestData[5] = (byte)((rxId & 0xFF00) >> 8);
                    requestData[6] = (byte)(rxId & 0xFF);

                    Byte[] responseData = m_Protocol.RequestDownload(requestData);
                    CheckResponse(responseData, 0x74, 0x01074100);
                    Thread.Sleep(wait);
                    // Chunk size comes from byte 1 of the RequestDownload reply.
                    byte bytesPerMessage = responseData[1];

                    int bytesRead = 0;
                    // Starting at −3 lets the first chunk's value, even 0, pass the "more than 2
                    // above" test, so at least one event is raised.
                    int oldProgress = -3;
                    int sentData = 0;
                    byte progress;
                    while (sentData < length)
                    {
                        bytesRead = Math.Min(bytesPerMessage, length - sentData);
                        Byte[] buffer = new Byte[bytesRead];
                        fsStream.Read(buffer, 0, bytesRead);
                        responseData = m_Protocol.TransferData(buffer);
                        CheckResponse(responseData, 0x76, 0x01074200);
                        // Percentage of progressTotal, counting progressMin as already done.
                        // Example: progressMin 1000, 500 bytes sent, total 3000 gives 50.
                        progress = (byte)((progressMin + sentData) * 100 / progressTotal);
                        if (progress > oldProgress + 2)
                        {
                            oldProgress = progress;
                            OnFacadeEvent(new FacadeEventArgs(progressId, progressMode, progress));
                        }
                        System.Windows.Forms.Application.DoEvents();
                        Thread.Sleep(1);
                        sentData += bytesRead;
                    }

                    // Runs only after every byte is sent; any rejected chunk has already thrown
                    // through CheckResponse.
                    responseData = m_Protocol.RequestTransferExit(null);
                    CheckResponse(responseData, 0x77, 0x01074300);
                }
            }
        }

        /// <summary>
        /// Mode bit 2 ends the transfer loop. Bit 4 counts consecutive events and any event without
        /// it resets the count: lMode 6 sets m_bIsWriting and adds one to the count.
        /// </summary>
        private void OnProgress(object sender, AxSAMDIAXLib._DSamDiaXEvents_ProgressEvent e)
        {
            if ((e.lMode & 2) == 2)
                m_bIsWriting = true;
            if ((e.lMode & 4) == 4)
                m_iProgressCallCount++;
            else
                m_iProgressCallCount = 0;
        }

        /// <summary>
        /// Only type 1 messages count as errors; the flag stays set until the next transfer resets
        /// it.
        /// </summary>
        private void OnStatusMessage(object sender, AxSAMDIAXLib._DSamDiaXEvents_StatusMessageEvent e)
        {
            if (e.lType == 1)
                m_bErrorWriting = true;
        }
        #endregion
    }
}
