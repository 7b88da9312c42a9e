/*
 * Drives a control unit over KWP2000 through a SamDiaX ActiveX control hosted on a FormSamtec
 * form. It reads and clears fault codes, reads and writes identification data, reads and writes
 * memory by address, uploads a memory range to a file, and flashes three program areas plus an
 * EEPROM image. Each device operation opens its own secured session through StartSecuredSession
 * (device selection, start of communication, customer-code check, diagnostic session, seed and
 * key), runs its requests, and ends with StopCom; all of them except ReadASAM also refresh the
 * cached identification result through ReadEcuInfoData. Every reply goes through CheckResponse,
 * and failures leave through ThrowFacadeException, which closes communication before throwing a
 * FacadeException. Initialize must run first, because sessions use static customer-access and
 * device-selection objects shared by all instances.
 */
namespace Vallario.ServiceTool.Plugin.CBCU.Facade
{
    using KWP2000;
    using Common.Helpers;
    using Interface;
    using SamtecObject;
    using SAMDIAXLib;
    using AxSAMDIAXLib;
    using System;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Globalization;
    using System.Windows.Forms;
    using System.Threading;
    using Vallario.ZR32AFacade;


    public partial class CBCUFacade : ICBCUFacade
    {
        #region Constants

        /// <summary>
        /// Routine and local identifiers used in the requests below. WRT_ECU_INFO is the routine id
        /// under which the option bytes held in the fields further down are sent as data.
        /// WRT_WRITE_LOOP carries the flash erase request (data starting 0x09) and the area check
        /// request (data 0x0C).
        /// </summary>
        const byte WRT_ECU_INFO = 0xFC;
        const byte WRT_WRITE_LOOP = 0xFD;
        const byte RD_EEPROM_ISP3 = 0x09;
        const byte RD_EEPROM_IDSET = 0x0A;
        const byte RD_EEPROM_ECUSN = 0x0B;
        const byte RD_EEPROM_SWNR = 0x0C;
        const byte RD_EEPROM_SSPLCSVN = 0x0D;

        const byte RD_HWVERSION = 0x78;
        const byte RD_CBPARTNUMBER = 0x58;
        /// <summary>
        /// These four are the identification ids from which ReadEcuInfoData and VerifyEcuIdentity
        /// read the VIN, the 32-byte serial number, the seven-byte version text and the
        /// installation date; the installation date id is also the target of the date writes.
        /// </summary>
        const byte RD_REDUN_ECU_INFO = 0x90;
        const byte RD_APPSBVALIDFLAG = 0x8C;
        const byte RD_DIAGSBVALIDFLAG = 0x8B;
        const byte RD_ECU_INSTALATION_DATE = 0x9D;

        #endregion

        #region Class

        /// <summary>
        /// Kept as object and cast at each use through the static helpers below. samtecForm holds
        /// the form passed to the constructor, and protokoll holds the KWP2000Protocol built on
        /// that form's SamDiaX control.
        /// </summary>
        private object samtecForm;
        private object protokoll;
        /// <summary>
        /// Static, so the last Initialize call on any instance sets the customer access and device
        /// selection that every instance uses in StartSecuredSession.
        /// </summary>
        private static object currentCustomerAccess;
        private static object currentDeviceSelection;
        /// <summary>
        /// Replaced by a new EcuInfoCallResult on every ReadEcuInfoData call and returned by
        /// GetEcuInfo; it stays null until the first read.
        /// </summary>
        private object ecuInfo;

        /// <summary>
        /// Set by the SamDiaX event handlers and cleared before each block transfer. The polling
        /// loops in DownloadProgram run until one of the three is true.
        /// </summary>
        private bool transmissionCompleted;
        private bool transmissionStopped;
        private bool transmissionError;

        /// <summary>
        /// Option bytes taken from CBCURoutineEntryOption and sent as the single data byte of
        /// routine WRT_ECU_INFO. WRT_ECUSN fetches the customer code, WRT_SSPLCSVN carries the
        /// odometer write, RD_ECUINFO_OK reads the odometer back, and WRT_ECUISP1, WRT_STARTADDR
        /// and WRT_ECUISP3 frame the EEPROM writes.
        /// </summary>
        private byte WRT_ECUISP1 = (byte)CBCURoutineEntryOption.StartStopPLC;
        private byte WRT_STARTADDR = (byte)CBCURoutineEntryOption.TransferEepromVars;
        private byte WRT_ECUISP3 = (byte)CBCURoutineEntryOption.TransferEepromParams;
        private byte WRT_ECUSN = (byte)CBCURoutineEntryOption.GetCustomerNr;
        private byte WRT_SSPLCSVN = (byte)CBCURoutineEntryOption.SetOdoValue;

        private byte RD_ECUINFO_OK = (byte)CBCURoutineEntryOption.GetOdoValue;
        private byte RD_ECUINFO_NG;
        #endregion

        #region Members

        /// <summary>
        /// Raised synchronously on the calling thread with phase, step and percent; only
        /// DownloadProgram raises it.
        /// </summary>
        public event EventHandler<FacadeEventArgs> FacadeEvent;

        /// <summary>
        /// Keeps the form and builds the protocol object on the form's SamDiaX control; no device
        /// is selected until a session starts.
        /// </summary>
        public CBCUFacade(FormSamtec formSamtec)
        {
            samtecForm = formSamtec;
            protokoll = new KWP2000Protocol(formSamtec.AxSamDiax);
        }

        /// <summary>
        /// Stores the objects StartSecuredSession needs to choose the device and to check the
        /// customer code. It must run before any operation that opens a session, because the
        /// session calls methods on both objects.
        /// </summary>
        public void Initialize(ICustomerAccess customerAccess, IDeviceSelection deviceSelection,
                               ILocalizer localizer)
        {
            currentCustomerAccess = customerAccess;
            currentDeviceSelection = deviceSelection;
        }

        /// <summary>
        /// Returns the result of the latest ReadEcuInfoData. If a read failed partway, this is the
        /// new object with only the fields filled before the failure.
        /// </summary>
        public EcuInfoCallResult GetEcuInfo()
        {
            return (EcuInfoCallResult)ecuInfo;
        }

        /// <summary>
        /// Opens an extended session (0x83 with parameter 0x05, security level 1), reads the fault
        /// codes, then refreshes ecuInfo before closing. A failed reply throws and closes
        /// communication on the way out.
        /// </summary>
        public string[] ReadDiagnostics()
        {
            string[] dtcs = null;

            StartSecuredSession(0x83, 0x01, 0x05);

            dtcs = ReadDTC();

            // Read while the session is still open, so that GetEcuInfo afterwards describes the
            // unit just diagnosed.
            ReadEcuInfoData();
            StopCom();

            return dtcs;
        }

        /// <summary>
        /// Clears the DTCs of the unit given by ECUSN and SSPLCSVN and returns the DTCs left.
        /// </summary>
        public string[] ClearDiagnostics(string ECUSN, string SSPLCSVN)
        {
            string[] dtcs = null;
            byte[] pByte;

            // The session has to be open before the identity check, because the check reads from
            // the unit.
            StartSecuredSession(0x83, 0x01, 0x05);
            // Runs before the clear, so codes are only cleared on a unit whose serial number and
            // version text match the arguments; a mismatch throws 0x00060100 or 0x00060200.
            VerifyEcuIdentity(ECUSN, SSPLCSVN);

            // All groups of DTCs
            pByte = ClearDiagnosticInfo(protokoll, new byte[] { 0xFF, 0x00 });
            // 0x54 is the positive reply to the clear; any other first byte throws 0x00050100
            // combined with reply byte 2.
            CheckResponse(pByte, 0x54, 0x00050100U);

            // Reading again after the clear returns whatever codes the unit still reports.
            dtcs = ReadDTC();

            ReadEcuInfoData();
            StopCom();

            return dtcs;
        }

        /// <summary>
        /// Reads the DTCs of all groups. The reply holds their number, then the DTCs of equal
        /// length; each becomes the text of its bytes in hex, separated by spaces.
        /// </summary>
        private string[] ReadDTC()
        {
            byte[] pByte;
            string[] dtcs;
            int length;

            // Uses the status byte from CBCUDTCStatus and group bytes FF 00, the same group bytes
            // as the clear request; 0x58 is the positive reply.
            pByte = ReadDtcByStatus(protokoll, (byte)CBCUDTCStatus.VehicleManSpecfic3Byte, new byte[] { 0xFF, 0x00 });
            CheckResponse(pByte, 0x58, 0x00030100U);

            // pByte[1] is the code count, and the rest of the reply is split evenly. For example,
            // the reply 58 02 A1 B2 C3 D4 E5 F6 gives length (8 - 2) / 2 = 3 and the texts "A1 B2
            // C3" and "D4 E5 F6".
            dtcs = new string[pByte[1]];
            // A count of zero gives an empty array and avoids dividing by zero; leftover bytes
            // that do not fill a whole code are ignored.
            length = dtcs.Length == 0 ? 0 : (pByte.Length - 2) / dtcs.Length;
            for (int i = 0; i < dtcs.Length; i++)
            {
                dtcs[i] = BitConverter.ToString(pByte, 2 + i * length, length).Replace('-', ' ');
            }

            return dtcs;
        }

        /// <summary>
        /// Session, ReadEcuInfoData, StopCom; the values are then available through GetEcuInfo.
        /// </summary>
        public void ReadEcuInfo()
        {
            StartSecuredSession(0x83, 0x01, 0x05);
            ReadEcuInfoData();
            StopCom();
        }

        /// <summary>
        /// Flashes three program areas from three imported files, then sends the fourth file to
        /// EEPROM and activates it. The areas are written in a programming session (0x85, level 3),
        /// after which the unit is reset and communication closed. A second extended session (0x83,
        /// level 1) then carries the EEPROM blocks and the activating routines. Percent is measured
        /// over the summed length of all four files. A failed import, reply or transmission throws
        /// a 0x0007xxxx FacadeException after communication is closed.
        /// </summary>
        public void DownloadProgram(string path, int altCustomerCode)
        {
            bool imported = false;
            byte[] pByte = null;
            byte[] request = null;

            uint uiStartAddress = 0x00000000U;
            uint uiEndAddress = 0x00000000U;

            SAMDIAXLib.SamFileTransmission transmission = null;

            long firstFileLength = 0;
            long secondFileLength = 0;
            long thirdFileLength = 0;
            long fourthFileLength = 0;
            long totalLength = 0;
            long progressOffset = 0;
            long blockStart = 0;
            long position = 0;

            byte phase = 0;
            byte step = 0;
            byte percent = 0;

            int area;
            int block;

            // Phase 1 step 1 marks the import stage; percent stays 0 until the first transfer is
            // polled.
            phase = 1;
            step = 1;
            OnFacadeEvent(new FacadeEventArgs(phase, step, percent));

            // Import the download files
            SetTargetSystem(GetSamFiles(GetSamDiaX(samtecForm)), 0);
            // Every import reads from the folder given by path. Each source text is a fixed
            // prefix, the path and a fixed suffix joined by ConcatPaths, and each import uses type
            // 3 on target system 0.
            SetPcFolder(GetSamFiles(GetSamDiaX(samtecForm)), path);

            imported = ImportFile(GetSamFiles(GetSamDiaX(samtecForm)), StringDecoder.DecodeBase64Unicode("QwBCAEMAVQAuAHMAYgAyAA=="), 3,
                                  ConcatPaths(StringDecoder.DecodeBase64Unicode("MwA2ACAAJQBbAEwAZQBuAGcAdABoAD0AIAAxACwAIABJAG4AaQB0AFYAYQBsAHUAZQA9ADAALAAgAEkAbgBjAHIAZQBtAGUAbgB0ACAAPQAgADAAeAAwADEAXQBDACAAMAAwACAAJQBbAEwAZQBuAGcAdABoAD0AMgA1ADIALAAgAFMAcgBjAD0AIgA="),
                                              path,
                                              StringDecoder.DecodeBase64Unicode("XABDAEIAQwBVAC4AbQBoAHgAIgBdAEQAIAAlAFIA")));
            // Each of the four imports has its own code, 0x00070100 to 0x00070400, so the code
            // shows which file failed.
            if (!imported)
            {
                ThrowFacadeException(0x00070100U);
            }

            imported = ImportFile(GetSamFiles(GetSamDiaX(samtecForm)), StringDecoder.DecodeBase64Unicode("QQBTAEEATQAuAHMAYgAyAA=="), 3,
                                  ConcatPaths(StringDecoder.DecodeBase64Unicode("MwA2ACAAJQBbAEwAZQBuAGcAdABoAD0AIAAxACwAIABJAG4AaQB0AFYAYQBsAHUAZQA9ADAALAAgAEkAbgBjAHIAZQBtAGUAbgB0ACAAPQAgADAAeAAwADEAXQBDACAAMAAwACAAJQBbAEwAZQBuAGcAdABoAD0AMgA1ADIALAAgAFMAcgBjAD0AIgA="),
                                              path,
                                              StringDecoder.DecodeBase64Unicode("XABBAFMAQQBNAC4AbQBoAHgAIgBdAEQAIAAlAFIA")));
            if (!imported)
            {
                ThrowFacadeException(0x00070200U);
            }

            imported = ImportFile(GetSamFiles(GetSamDiaX(samtecForm)), StringDecoder.DecodeBase64Unicode("UABMAEEAVABGAE8AUgBNAC4AcwBiADIA"), 3,
                                  ConcatPaths(StringDecoder.DecodeBase64Unicode("MwA2ACAAJQBbAEwAZQBuAGcAdABoAD0AIAAxACwAIABJAG4AaQB0AFYAYQBsAHUAZQA9ADAALAAgAEkAbgBjAHIAZQBtAGUAbgB0ACAAPQAgADAAeAAwADEAXQBDACAAMAAwACAAJQBbAEwAZQBuAGcAdABoAD0AMgA1ADIALAAgAFMAcgBjAD0AIgA="),
                                              path,
                                              StringDecoder.DecodeBase64Unicode("XABLAFMAMwAyAF8AUABMAEEAVABGAE8AUgBNAF8ARgBJAEwARQAuAG0AaAB4ACIAXQBEACAAJQBSAA==")));
            if (!imported)
            {
                ThrowFacadeException(0x00070300U);
            }

            imported = ImportFile(GetSamFiles(GetSamDiaX(samtecForm)), StringDecoder.DecodeBase64Unicode("RQBFAFAAUgBPAE0ALgBzAGIAMgA="), 3,
                                  ConcatPaths(StringDecoder.DecodeBase64Unicode("MwBEACAAJQBbAEwAZQBuAGcAdABoAD0AIAAzACwAIABJAG4AaQB0AFYAYQBsAHUAZQA9AHMAdABhAGQAcgAsACAAQwBvAHUAbgB0AGUAbABlAG0AZQBuAHQAPQBhAGQAZAByAGUAcwBzAF0AQwAgACUAWwBMAGUAbgBnAHQAaAA9ACAAMQAsACAAQwBvAHUAbgB0AGUAbABlAG0AZQBuAHQAPQBiAHkAdABlAHMAXQBDACAAIAAlAFsAUwByAGMAPQAiAA=="),
                                              path,
                                              StringDecoder.DecodeBase64Unicode("XABLAFMAMwAyAF8ARQBFAFAAUgBPAE0AXwBGAEkATABFAC4AbQBoAHgAIgBdAEQAIAAlAFIA")));
            if (!imported)
            {
                ThrowFacadeException(0x00070400U);
            }

            // Lengths of the files for the progress display
            transmission = (SAMDIAXLib.SamFileTransmission)GetFileTransmission(GetFileByName(GetSamFiles(GetSamDiaX(samtecForm)), StringDecoder.DecodeBase64Unicode("QQBTAEEATQAuAHMAYgAyAA==")));
            // A file's length is the end of its last block (position plus size) minus the position
            // of its first block. For example, first block at 100 and last block at 600 with size
            // 400 gives 600 + 400 - 100 = 900.
            secondFileLength = GetBlockPosition(transmission, GetBlockNumber(transmission) - 1) + GetBlockSize(transmission, GetBlockNumber(transmission) - 1) - GetBlockPosition(transmission, 0);

            transmission = (SAMDIAXLib.SamFileTransmission)GetFileTransmission(GetFileByName(GetSamFiles(GetSamDiaX(samtecForm)), StringDecoder.DecodeBase64Unicode("UABMAEEAVABGAE8AUgBNAC4AcwBiADIA")));
            thirdFileLength = GetBlockPosition(transmission, GetBlockNumber(transmission) - 1) + GetBlockSize(transmission, GetBlockNumber(transmission) - 1) - GetBlockPosition(transmission, 0);

            transmission = (SAMDIAXLib.SamFileTransmission)GetFileTransmission(GetFileByName(GetSamFiles(GetSamDiaX(samtecForm)), StringDecoder.DecodeBase64Unicode("RQBFAFAAUgBPAE0ALgBzAGIAMgA=")));
            fourthFileLength = GetBlockPosition(transmission, GetBlockNumber(transmission) - 1) + GetBlockSize(transmission, GetBlockNumber(transmission) - 1) - GetBlockPosition(transmission, 0);

            // Measured last, which leaves transmission on this file; area 0 of the loop below uses
            // it without reloading. Reordering these four measurements would flash a different
            // file into area 0.
            transmission = (SAMDIAXLib.SamFileTransmission)GetFileTransmission(GetFileByName(GetSamFiles(GetSamDiaX(samtecForm)), StringDecoder.DecodeBase64Unicode("QwBCAEMAVQAuAHMAYgAyAA==")));
            firstFileLength = GetBlockPosition(transmission, GetBlockNumber(transmission) - 1) + GetBlockSize(transmission, GetBlockNumber(transmission) - 1) - GetBlockPosition(transmission, 0);

            // The denominator of every percent below; the files are sent in the order first,
            // second, third, fourth.
            totalLength = firstFileLength + secondFileLength + thirdFileLength + fourthFileLength;

            // Security Unlock (programming session)
            StartSecuredSession(0x85, 0x03, 0x05);

            #region Program Download

            // Each pass erases one fixed address range, downloads every block of its file and runs
            // the check routine. Area 0 takes the first file, area 1 the second and area 2 the
            // third.
            for (area = 0; area < 3; area++)
            {
                switch (area)
                {
                    case 0:
                        // The ranges are 0x080000–0x0DFFFF, 0x0E0000–0x0EFFFF and
                        // 0x0F0000–0x0F3FFF, end addresses included; only the low three bytes of
                        // each are sent.
                        uiStartAddress = 0x00080000U;
                        uiEndAddress = 0x000DFFFFU;
                        phase = 2;
                        progressOffset = 0;
                        blockStart = GetBlockPosition(transmission, 0);
                        break;
                    case 1:
                        uiStartAddress = 0x000E0000U;
                        uiEndAddress = 0x000EFFFFU;
                        transmission = (SAMDIAXLib.SamFileTransmission)GetFileTransmission(GetFileByName(GetSamFiles(GetSamDiaX(samtecForm)), StringDecoder.DecodeBase64Unicode("QQBTAEEATQAuAHMAYgAyAA==")));
                        phase = 3;
                        // progressOffset is the total length of the files already sent, so percent
                        // continues from where the previous area stopped instead of restarting at
                        // 0.
                        progressOffset = firstFileLength;
                        blockStart = GetBlockPosition(transmission, 0);
                        break;
                    case 2:
                        uiStartAddress = 0x000F0000U;
                        uiEndAddress = 0x000F3FFFU;
                        transmission = (SAMDIAXLib.SamFileTransmission)GetFileTransmission(GetFileByName(GetSamFiles(GetSamDiaX(samtecForm)), StringDecoder.DecodeBase64Unicode("UABMAEEAVABGAE8AUgBNAC4AcwBiADIA")));
                        phase = 4;
                        progressOffset = firstFileLength + secondFileLength;
                        blockStart = GetBlockPosition(transmission, 0);
                        break;
                }

                // Sets the reply pattern, mask and match options the control uses while sending
                // this file's blocks. The EEPROM stage later sets a different, longer pattern on
                // its own file.
                SetResponse(transmission, StringDecoder.DecodeBase64Unicode("NwA2ACAAMAAwACAAMAAwAA=="));
                SetResponseMask(transmission, StringDecoder.DecodeBase64Unicode("RgBGACAAMAAwACAAMAAwAA=="));
                SetResponseEqual(transmission, true);
                SetResponseWhole(transmission, true);
                SetSilent(transmission, false);

                step = 2;
                OnFacadeEvent(new FacadeEventArgs(phase, step, percent));

                //Erase Flash
                request = new byte[7];
                // Erase data is 0x09 followed by the start and end address as three big-endian
                // bytes each; area 0 gives 09 08 00 00 0D FF FF.
                request[0] = 0x09;
                request[1] = (byte)((uiStartAddress & 0x00FF0000U) >> 16); // Start Address 1st Format
                request[2] = (byte)((uiStartAddress & 0x0000FF00U) >> 8);  // Start Address 2nd Format
                request[3] = (byte)(uiStartAddress & 0x000000FFU);         // Start Address 3rd Format
                request[4] = (byte)((uiEndAddress & 0x00FF0000U) >> 16);   // End Address 1st Format
                request[5] = (byte)((uiEndAddress & 0x0000FF00U) >> 8);    // End Address 2nd Format
                request[6] = (byte)(uiEndAddress & 0x000000FFU);           // End Address 3rd Format

                pByte = StartRoutine(protokoll, WRT_WRITE_LOOP, request);
                // 0x71 is the positive routine reply; on failure the code is 0x00070500 combined
                // with reply byte 2.
                CheckResponse(pByte, 0x71, 0x00070500U);

                // Reused for each block's RequestDownload: three address bytes, a 0x00 byte, then
                // three size bytes.
                request = new byte[7];

                step = 3;
                OnFacadeEvent(new FacadeEventArgs(phase, step, percent));

                // Download sequence by transmission
                for (block = 0; block < GetBlockNumber(transmission); block++)
                {
                    // Address and size come from the control's block table, and only bits 16–23,
                    // 8–15 and 0–7 are sent. For example, address 0x0E1234 becomes 0E 12 34.
                    request[0] = (byte)((GetBlockMemoryAddress(transmission, block) & 0x00FF0000) >> 16);
                    request[1] = (byte)((GetBlockMemoryAddress(transmission, block) & 0x0000FF00) >> 8);
                    request[2] = (byte)(GetBlockMemoryAddress(transmission, block) & 0x000000FF);
                    request[3] = 0x00;
                    request[4] = (byte)((GetBlockMemorySize(transmission, block) & 0x00FF0000) >> 16);
                    request[5] = (byte)((GetBlockMemorySize(transmission, block) & 0x0000FF00) >> 8);
                    request[6] = (byte)(GetBlockMemorySize(transmission, block) & 0x000000FF);

                    //RequestDownload
                    pByte = RequestDownload(protokoll, request);
                    // 0x74 confirms the download request; the control then sends this one block.
                    CheckResponse(pByte, 0x74, 0x00070600U);

                    // The handlers are attached around each block and detached after it.
                    AddProgressHandler(GetSamDiaX(samtecForm), new AxSAMDIAXLib._DSamDiaXEvents_ProgressEventHandler(OnTransmissionProgress));
                    AddStatusMessageHandler(GetSamDiaX(samtecForm), new AxSAMDIAXLib._DSamDiaXEvents_StatusMessageEventHandler(OnTransmissionStatusMessage));

                    // Cleared before Start, so a flag left set by the previous block cannot end
                    // this wait at once.
                    transmissionCompleted = false;
                    transmissionStopped = false;
                    transmissionError = false;

                    // Whether the block completed, stopped or failed is learned only from the
                    // event flags polled below.
                    StartTransmission(transmission, block);

                    do
                    {
                        position = GetCurrentFilePosition(transmission);
                        if (position >= blockStart)
                        {
                            // percent = (offset + bytes of this file sent) × 100 / totalLength,
                            // computed in long before the byte cast. For example, offset 1000,
                            // position − blockStart 250 and total 2000 give 1250 × 100 / 2000 =
                            // 62. Positions before blockStart are not reported.
                            percent = (byte)((progressOffset + position - blockStart) * 100L / totalLength);
                            OnFacadeEvent(new FacadeEventArgs(phase, step, percent));
                        }

                        // DoEvents processes pending window messages, which lets the control raise
                        // its events during the wait; each poll then sleeps 100 ms.
                        ProcessUiEvents();
                        PauseThread(100);
                    } while (!transmissionCompleted && !transmissionStopped && !transmissionError);

                    // Removal works with new delegate objects, because delegates compare equal
                    // when their target and method are the same.
                    RemoveProgressHandler(GetSamDiaX(samtecForm), new AxSAMDIAXLib._DSamDiaXEvents_ProgressEventHandler(OnTransmissionProgress));
                    RemoveStatusMessageHandler(GetSamDiaX(samtecForm), new AxSAMDIAXLib._DSamDiaXEvents_StatusMessageEventHandler(OnTransmissionStatusMessage));

                    // Only an error throws. A stop also ends the wait and then goes on to the
                    // transfer exit, just as a completion does.
                    if (transmissionError)
                    {
                        ThrowFacadeException(0x00070700U);
                    }

                    // Request Transfer exit
                    pByte = RequestTransferExit(protokoll, null);
                    // 0x77 confirms the end of this block's transfer; the next block starts with a
                    // new RequestDownload.
                    CheckResponse(pByte, 0x77, 0x00070800U);
                }

                step = 4;
                OnFacadeEvent(new FacadeEventArgs(phase, step, percent));

                // Check the written area
                pByte = StartRoutine(protokoll, WRT_WRITE_LOOP, new byte[] { 0x0C });
                // Routine data 0x0C checks the area just written; it runs once per area, after all
                // of that area's blocks.
                CheckResponse(pByte, 0x71, 0x00070900U);
            }

            #endregion

            // Returns to phase 1 for the reset; percent keeps the last value reached by the third
            // file.
            phase = 1;
            step = 5;
            OnFacadeEvent(new FacadeEventArgs(phase, step, percent));

            // ECU reset
            pByte = ResetEcu(protokoll, new byte[] { 0x01 });
            // Reset data 0x01 with positive reply 0x51. StopCom then releases the device, and a
            // new session is opened for the EEPROM stage.
            CheckResponse(pByte, 0x51, 0x00070A00U);

            StopCom();

            #region EEPROM Download

            // Security Unlock (extended session)
            StartSecuredSession(0x83, 0x01, 0x05);

            // Stops option WRT_ECUISP1 before any EEPROM block is sent; the same option is started
            // again last, after WRT_STARTADDR and WRT_ECUISP3.
            pByte = StopRoutine(protokoll, WRT_ECU_INFO, new byte[] { WRT_ECUISP1 });
            CheckResponse(pByte, 0x72, 0x00070B00U);

            // The fourth file. Its progress offset is the sum of the three program files, so
            // percent runs on toward 100.
            transmission = (SAMDIAXLib.SamFileTransmission)GetFileTransmission(GetFileByName(GetSamFiles(GetSamDiaX(samtecForm)), StringDecoder.DecodeBase64Unicode("RQBFAFAAUgBPAE0ALgBzAGIAMgA=")));

            phase = 5;
            step = 3;
            OnFacadeEvent(new FacadeEventArgs(phase, step, percent));

            progressOffset = firstFileLength + secondFileLength + thirdFileLength;
            blockStart = GetBlockPosition(transmission, 0);

            // A longer reply pattern and mask than the program areas use; the match options are
            // the same.
            SetResponse(transmission, StringDecoder.DecodeBase64Unicode("NwBEACAAMAAwACAAMAAwACAAMAAwAA=="));
            SetResponseMask(transmission, StringDecoder.DecodeBase64Unicode("RgBGACAAMAAwACAAMAAwACAAMAAwAA=="));
            SetResponseEqual(transmission, true);
            SetResponseWhole(transmission, true);
            SetSilent(transmission, false);

            // Unlike the program areas, no RequestDownload or transfer exit surrounds these
            // blocks; the control sends each block under the reply pattern set above.
            for (block = 0; block < GetBlockNumber(transmission); block++)
            {
                AddProgressHandler(GetSamDiaX(samtecForm), new AxSAMDIAXLib._DSamDiaXEvents_ProgressEventHandler(OnTransmissionProgress));
                AddStatusMessageHandler(GetSamDiaX(samtecForm), new AxSAMDIAXLib._DSamDiaXEvents_StatusMessageEventHandler(OnTransmissionStatusMessage));

                transmissionCompleted = false;
                transmissionStopped = false;
                transmissionError = false;

                StartTransmission(transmission, block);

                do
                {
                    position = GetCurrentFilePosition(transmission);
                    if (position >= blockStart)
                    {
                        percent = (byte)((progressOffset + position - blockStart) * 100L / totalLength);
                        OnFacadeEvent(new FacadeEventArgs(phase, step, percent));
                    }

                    ProcessUiEvents();
                    PauseThread(100);
                } while (!transmissionCompleted && !transmissionStopped && !transmissionError);

                RemoveProgressHandler(GetSamDiaX(samtecForm), new AxSAMDIAXLib._DSamDiaXEvents_ProgressEventHandler(OnTransmissionProgress));
                RemoveStatusMessageHandler(GetSamDiaX(samtecForm), new AxSAMDIAXLib._DSamDiaXEvents_StatusMessageEventHandler(OnTransmissionStatusMessage));

                if (transmissionError)
                {
                    // 0x00070C00 separates an EEPROM block failure from a program block failure
                    // (0x00070700).
                    ThrowFacadeException(0x00070C00U);
                }
            }

            #endregion

            // Activation
            pByte = StartRoutine(protokoll, WRT_ECU_INFO, new byte[] { WRT_STARTADDR });
            // Activation runs the three options in this order, each with its own failure code:
            // 0x00070D00, 0x00070E00, then 0x00070F00.
            CheckResponse(pByte, 0x71, 0x00070D00U);

            pByte = StartRoutine(protokoll, WRT_ECU_INFO, new byte[] { WRT_ECUISP3 });
            CheckResponse(pByte, 0x71, 0x00070E00U);

            // Phase 0 step 0 is raised before the last routine, while communication is still open.
            phase = 0;
            step = 0;
            OnFacadeEvent(new FacadeEventArgs(phase, step, percent));

            pByte = StartRoutine(protokoll, WRT_ECU_INFO, new byte[] { WRT_ECUISP1 });
            CheckResponse(pByte, 0x71, 0x00070F00U);

            // Refreshes ecuInfo from the unit just written, before closing.
            ReadEcuInfoData();
            StopCom();
        }

        private void StopCom()
        {
            // Ends communication and sets the control's device to -1. No reply is checked here,
            // which lets ThrowFacadeException call it on every failure path.
            StopCommunication(protokoll);
            SetDevice(GetSamDiaX(samtecForm), -1);
        }

        private void CheckResponse(byte[] pByte, byte responseSID, uint errorCode)
        {
            // Only the first reply byte is compared with the expected positive service id.
            if (pByte[0] != responseSID)
            {
                // On a mismatch, the code is errorCode combined with pByte[2], the response code
                // of a KWP2000 negative reply (7F, service id, code). For example, 0x00050100 |
                // 0x22 = 0x00050122. The reply must therefore hold at least three bytes when it
                // fails.
                ThrowFacadeException(errorCode | pByte[2]);
            }
        }

        /// <summary>
        /// Same sequence as the three-argument overload below, except that the diagnostic session
        /// starts without a parameter byte.
        /// </summary>
        private void StartSecuredSession(byte sessionType, byte securityLevel)
        {
            byte customerCode = 0;
            bool customerAllowed = false;
            byte[] response = null;
            byte[] key;

            SetDevice(GetSamDiaX(samtecForm), GetDeviceId(currentDeviceSelection));
            if (GetDevice(GetSamDiaX(samtecForm)) != GetDeviceId(currentDeviceSelection))
            {
                ThrowFacadeException(0x00010100U);
            }

            response = StartCommunication(protokoll);
            CheckResponse(response, 0xC1, 0x00010500U);

            // Customer code of the ECU
            response = StartRoutine(protokoll, WRT_ECU_INFO, new byte[] { WRT_ECUSN });
            if (response[0] == 0x7F)
            {
                customerCode = 99;
                customerAllowed = true;
            }
            else
            {
                if (response[0] != 0x71)
                {
                    ThrowFacadeException(0x00010600U);
                }

                customerCode = response[2];
                foreach (int code in ((ICustomerAccess)currentCustomerAccess).GetECUCustomerPlugins(false))
                {
                    if (code == customerCode)
                    {
                        customerAllowed = true;
                    }
                }
            }

            if (!customerAllowed)
            {
                ThrowFacadeException(0x00010700U | customerCode);
            }

            response = StartDiagnosticSession(protokoll, sessionType);
            CheckResponse(response, 0x50, 0x00010800U);

            // Seed
            response = RequestSecurityAccess(protokoll, securityLevel, null);
            CheckResponse(response, 0x67, 0x00010900U);

            // Key
            key = CalculateKey(customerCode, securityLevel, new byte[] { response[2], response[3] });
            response = RequestSecurityAccess(protokoll, (byte)(securityLevel + 1), new byte[] { key[0], key[1] });
            CheckResponse(response, 0x67, 0x00010A00U);
        }

        /// <summary>
        /// Selects the device, starts communication (0xC1), fetches and checks the customer code,
        /// starts the diagnostic session with one parameter byte, then requests a seed at
        /// securityLevel and sends the key at securityLevel + 1. Each step has its own 0x0001xxxx
        /// failure code.
        /// </summary>
        private void StartSecuredSession(byte sessionType, byte securityLevel, byte sessionParameter)
        {
            byte customerCode = 0;
            bool customerAllowed = false;
            byte[] response = null;
            byte[] key;

            // The device is set and then read back. If the control does not report the same id,
            // the method throws 0x00010100 before sending any request.
            SetDevice(GetSamDiaX(samtecForm), GetDeviceId(currentDeviceSelection));
            if (GetDevice(GetSamDiaX(samtecForm)) != GetDeviceId(currentDeviceSelection))
            {
                ThrowFacadeException(0x00010100U);
            }

            response = StartCommunication(protokoll);
            CheckResponse(response, 0xC1, 0x00010500U);

            // Customer code of the ECU
            response = StartRoutine(protokoll, WRT_ECU_INFO, new byte[] { WRT_ECUSN });
            // A 0x7F reply to the customer-code routine is accepted as customer 99 without
            // consulting the plugin list; any reply other than 0x71 throws 0x00010600.
            if (response[0] == 0x7F)
            {
                customerCode = 99;
                customerAllowed = true;
            }
            else
            {
                if (response[0] != 0x71)
                {
                    ThrowFacadeException(0x00010600U);
                }

                // Otherwise the code is reply byte 2 and must appear among
                // GetECUCustomerPlugins(false); duplicate entries in that list change nothing.
                customerCode = response[2];
                foreach (int code in ((ICustomerAccess)currentCustomerAccess).GetECUCustomerPlugins(false))
                {
                    if (code == customerCode)
                    {
                        customerAllowed = true;
                    }
                }
            }

            if (!customerAllowed)
            {
                // The rejected code is combined into the error; for example, customer 65 gives
                // 0x00010700 | 0x41 = 0x00010741.
                ThrowFacadeException(0x00010700U | customerCode);
            }

            response = StartDiagnosticSessionWithData(protokoll, sessionType, new byte[] { sessionParameter });
            CheckResponse(response, 0x50, 0x00010800U);

            // Seed
            response = RequestSecurityAccess(protokoll, securityLevel, null);
            // The two seed bytes are taken from reply positions 2 and 3 and passed to
            // CalculateKey.
            CheckResponse(response, 0x67, 0x00010900U);

            // Key
            key = CalculateKey(customerCode, securityLevel, new byte[] { response[2], response[3] });
            // The key is sent at the next level number (for example, seed at 5, key at 6), and
            // 0x67 is the positive reply to both requests.
            response = RequestSecurityAccess(protokoll, (byte)(securityLevel + 1), new byte[] { key[0], key[1] });
            CheckResponse(response, 0x67, 0x00010A00U);
        }

        /// <summary>
        /// Picks four factors by customer code and, for codes 62 to 64, by security level 1, 3 or
        /// 5. Code 99 uses one set for every level, and any other code throws 0x00020100. The key
        /// is two bytes, computed in int and cut to their low eight bits by the byte casts.
        /// </summary>
        private byte[] CalculateKey(byte customerCode, byte securityLevel, byte[] seed)
        {
            byte factorA = 0;
            byte factorB = 0;
            byte factorC = 0;
            byte factorD = 0;
            byte keyHigh;
            byte keyLow;
            byte[] key;

            switch (customerCode)
            {
                case 62:
                    switch (securityLevel)
                    {
                        case 1:
                            factorA = 66; factorB = 97; factorC = 100; factorD = 101;
                            break;
                        case 3:
                            factorA = 114; factorB = 114; factorC = 111; factorD = 101;
                            break;
                        case 5:
                            factorA = 115; factorB = 99; factorC = 104; factorD = 104;
                            break;
                    }
                    break;
                case 63:
                    switch (securityLevel)
                    {
                        case 1:
                            factorA = 161; factorB = 127; factorC = 228; factorD = 40;
                            break;
                        case 3:
                            factorA = 29; factorB = 85; factorC = 254; factorD = 195;
                            break;
                        case 5:
                            factorA = 136; factorB = 204; factorC = 79; factorD = 115;
                            break;
                    }
                    break;
                case 64:
                    switch (securityLevel)
                    {
                        case 1:
                            factorA = 133; factorB = 234; factorC = 18; factorD = 207;
                            break;
                        case 3:
                            factorA = 79; factorB = 236; factorC = 103; factorD = 147;
                            break;
                        case 5:
                            factorA = 240; factorB = 90; factorC = 0; factorD = 65;
                            break;
                    }
                    break;
                case 99:
                    factorA = 41; factorB = 89; factorC = 54; factorD = 137;
                    break;
                default:
                    ThrowFacadeException(0x00020100U);
                    break;
            }

            // keyHigh = A·s0² + B·s1² + C·s0·s1 and keyLow = A·s0 + B·s1 + D·s0·s1, each mod 256.
            // For example, code 99 with seed 01 02 gives 41 + 356 + 108 = 505, which is 0xF9, and
            // 41 + 178 + 274 = 493, which is 0xED. No product exceeds 255·255·255, so int never
            // overflows before the cast.
            keyHigh = (byte)(factorA * seed[0] * seed[0] + factorB * seed[1] * seed[1] + factorC * seed[0] * seed[1]);
            keyLow = (byte)(factorA * seed[0] + factorB * seed[1] + factorD * seed[0] * seed[1]);

            key = new byte[2];
            key[0] = keyHigh;
            key[1] = keyLow;

            return key;
        }

        /// <summary>
        /// Fills a new EcuInfoCallResult from four identification reads and one routine call: VIN,
        /// serial number, version text, installation date and odometer, each with its own
        /// 0x0004xxxx failure code. An installation date that does not parse is overwritten in the
        /// unit with a fixed default and then read again.
        /// </summary>
        private void ReadEcuInfoData()
        {
            byte[] ResponseECUCom;
            StringBuilder sSsplcsvn;
            CultureInfo culture;

            // A new result per read, so the results of earlier actions stay as they were.
            ecuInfo = new EcuInfoCallResult();

            // VIN
            ResponseECUCom = ReadEcuIdentification(protokoll, RD_REDUN_ECU_INFO);
            CheckResponse(ResponseECUCom, 0x5A, 0x00040100U);
            // The VIN is every reply byte after the two header bytes, decoded with the system's
            // default encoding.
            SetEcuVin(ecuInfo, GetEncodedString(GetDefaultEncoding(), CopyBytesFrom(ResponseECUCom, 2)));

            // ECU SN (32 Byte)
            ResponseECUCom = ReadEcuIdentification(protokoll, RD_APPSBVALIDFLAG);
            CheckResponse(ResponseECUCom, 0x5A, 0x00040200U);
            // The serial number is the 32 bytes at reply offsets 29 to 60, so the reply must hold
            // at least 61 bytes; VerifyEcuIdentity reads it the same way.
            SetEcuSn(ecuInfo, GetEncodedString(GetDefaultEncoding(), CopyBytes(ResponseECUCom, 29, 32)));

            // SSPL CS VN (7 Byte)
            ResponseECUCom = ReadEcuIdentification(protokoll, RD_DIAGSBVALIDFLAG);
            CheckResponse(ResponseECUCom, 0x5A, 0x00040300U);

            sSsplcsvn = new StringBuilder();
            for (int i = 0; i < 7; i++)
            {
                // Each of the seven bytes after the header is formatted with the same format
                // string and appended. VerifyEcuIdentity builds identical text for its comparison.
                AppendText(sSsplcsvn, ResponseECUCom[i + 2].ToString(StringDecoder.DecodeBase64Unicode("WAAyAA==")));
            }
            SetEcuSsplcsvn(ecuInfo, sSsplcsvn.ToString());

            // ECU installation date
            culture = new CultureInfo(StringDecoder.DecodeBase64Unicode("ZQBuAC0AVQBTAA=="));

            // The culture created above is fixed, so the parse below does not depend on the
            // machine's regional settings.
            ResponseECUCom = ReadEcuIdentification(protokoll, RD_ECU_INSTALATION_DATE);
            CheckResponse(ResponseECUCom, 0x5A, 0x00040400U);

            try
            {
                // Reply bytes 2 to 5 are formatted and joined, with a separator before the third
                // and the fourth, and then parsed. A text that is not a valid date raises
                // FormatException.
                SetEcuInstallationDate(ecuInfo, ParseDateTime(ConcatStringArray(new string[] {
                    ResponseECUCom[2].ToString(StringDecoder.DecodeBase64Unicode("WAAyAA==")),
                    ResponseECUCom[3].ToString(StringDecoder.DecodeBase64Unicode("WAAyAA==")),
                    StringDecoder.DecodeBase64Unicode("LQA="),
                    ResponseECUCom[4].ToString(StringDecoder.DecodeBase64Unicode("WAAyAA==")),
                    StringDecoder.DecodeBase64Unicode("LQA="),
                    ResponseECUCom[5].ToString(StringDecoder.DecodeBase64Unicode("WAAyAA==")) }), culture));
            }
            catch (FormatException)
            {
                // Invalid date in the ECU: write the default date and read it again
                byte[] defaultDate = new byte[4];
                string defaultDateText = StringDecoder.DecodeBase64Unicode("OQA5ADkAOQAxADIAMwAxAA==");
                // The default text is parsed in base 16 and split into four big-endian bytes, the
                // same layout WriteEcuInfo writes.
                uint defaultDateHex = ParseUInt(defaultDateText, 16);

                defaultDate[0] = (byte)((defaultDateHex & 0xFF000000) >> 24);
                defaultDate[1] = (byte)((defaultDateHex & 0x00FF0000) >> 16);
                defaultDate[2] = (byte)((defaultDateHex & 0x0000FF00) >> 8);
                defaultDate[3] = (byte)(defaultDateHex & 0x000000FF);

                ResponseECUCom = WriteDataByLocalId(protokoll, RD_ECU_INSTALATION_DATE, defaultDate);
                // 0x7B confirms the write; the failure code 0x000B0300 is shared with the date
                // write in WriteEcuInfo.
                CheckResponse(ResponseECUCom, 0x7B, 0x000B0300U);

                ResponseECUCom = ReadEcuIdentification(protokoll, RD_ECU_INSTALATION_DATE);
                CheckResponse(ResponseECUCom, 0x5A, 0x00040400U);

                // A second FormatException from this parse is not caught here and propagates to
                // the caller.
                SetEcuInstallationDate(ecuInfo, ParseDateTime(ConcatStringArray(new string[] {
                    ResponseECUCom[2].ToString(StringDecoder.DecodeBase64Unicode("WAAyAA==")),
                    ResponseECUCom[3].ToString(StringDecoder.DecodeBase64Unicode("WAAyAA==")),
                    StringDecoder.DecodeBase64Unicode("LQA="),
                    ResponseECUCom[4].ToString(StringDecoder.DecodeBase64Unicode("WAAyAA==")),
                    StringDecoder.DecodeBase64Unicode("LQA="),
                    ResponseECUCom[5].ToString(StringDecoder.DecodeBase64Unicode("WAAyAA==")) }), culture));
            }

            // ODO
            ResponseECUCom = StartRoutine(protokoll, WRT_ECU_INFO, new byte[] { RD_ECUINFO_OK });
            // The odometer comes from routine WRT_ECU_INFO with option RD_ECUINFO_OK, positive
            // reply 0x71.
            CheckResponse(ResponseECUCom, 0x71, 0x00040500U);

            // Reply bytes 2 to 5 form a big-endian uint; for example, 00 01 86 A0 gives 100000.
            SetOdo(ecuInfo, ((uint)ResponseECUCom[2] << 24) + ((uint)ResponseECUCom[3] << 16) + ((uint)ResponseECUCom[4] << 8) + ResponseECUCom[5]);
        }

        /// <summary>
        /// Returns source from startIndex to its end; for example, 10 bytes from index 2 give 8. A
        /// startIndex equal to the length gives an empty array.
        /// </summary>
        private byte[] CopyBytesFrom(byte[] source, int startIndex)
        {
            byte[] result;

            result = new byte[source.Length - startIndex];
            for (int i = startIndex; i < source.Length; i++)
            {
                result[i - startIndex] = source[i];
            }

            return result;
        }

        /// <summary>
        /// Returns length bytes starting at startIndex; source must reach at least startIndex +
        /// length, or the loop runs past its end.
        /// </summary>
        private byte[] CopyBytes(byte[] source, int startIndex, int length)
        {
            byte[] result = new byte[length];

            for (int i = startIndex; i < (startIndex + length); i++)
            {
                result[i - startIndex] = source[i];
            }

            return result;

        }

        /// <summary>
        /// Turns space-separated hex pairs into bytes; for example, "0A FF" gives 0x0A, 0xFF. Empty
        /// text gives a one-byte array holding 0.
        /// </summary>
        private byte[] ParseHexBytes(string text)
        {
            string[] parts;
            byte[] bytes;
            int i = 0;

            parts = text.Split(' ');
            if (text.Length > 0)
            {
                bytes = new byte[(parts.Length)];

                    foreach (string part in parts)
                        bytes[i++] = Convert.ToByte(part, 16);
            }
            else
                bytes = new byte[1];

            return bytes;
        }

        /// <summary>
        /// Reads the serial number and the seven-byte version text exactly as ReadEcuInfoData does,
        /// and compares them with the arguments using ordinal string equality. A mismatch throws
        /// 0x00060100 for the serial number or 0x00060200 for the version text. Callers run it
        /// right after opening a session and before any clear or write.
        /// </summary>
        private void VerifyEcuIdentity(string ecuSn, string ssplcsvn)
        {
            byte[] response = null;
            StringBuilder text;

            response = ReadEcuIdentification(protokoll, RD_APPSBVALIDFLAG);
            CheckResponse(response, 0x5A, 0x00040200U);
            // All 32 decoded characters are compared, so any padding bytes stored in the unit must
            // also appear in ecuSn.
            if (NotEqualStrings(ecuSn, GetEncodedString(GetDefaultEncoding(), CopyBytes(response, 29, 32))))
            {
                ThrowFacadeException(0x00060100U);
            }

            response = ReadEcuIdentification(protokoll, RD_DIAGSBVALIDFLAG);
            CheckResponse(response, 0x5A, 0x00040300U);

            text = new StringBuilder();
            for (int i = 0; i < 7; i++)
            {
                AppendText(text, response[i + 2].ToString(StringDecoder.DecodeBase64Unicode("WAAyAA==")));
            }
            if (NotEqualStrings(ssplcsvn, text.ToString()))
            {
                ThrowFacadeException(0x00060200U);
            }
        }

        private void OnTransmissionProgress(object sender, AxSAMDIAXLib._DSamDiaXEvents_ProgressEvent e)
        {
            // Flag value 2 in lMode marks the transfer complete and 4 marks it stopped. One event
            // can set both, and other bits are ignored.
            if ((e.lMode & 2) == 2)
            {
                transmissionCompleted = true;
            }
            if ((e.lMode & 4) == 4)
            {
                transmissionStopped = true;
            }
        }

        /// <summary>
        /// Status message event of the transmission
        /// </summary>
        /// <param name="sender">SAMDIAX object that raised the event</param>
        /// <param name="e">Status message information; type 1 marks a failed transmission</param>
        private void OnTransmissionStatusMessage(object sender, AxSAMDIAXLib._DSamDiaXEvents_StatusMessageEvent e)
        {
            // Other message types leave the flag unchanged.
            if (e.lType == 1)
            {
                transmissionError = true;
            }
        }

        /// <summary>
        /// After a session and an identity check, writes whichever of odometer, VIN and
        /// installation date are given, in that order, then rereads ecuInfo. Null arguments are
        /// skipped, so a call with all three null only verifies and rereads.
        /// </summary>
        public void WriteEcuInfo(string ECUSN, string SSPLCSVN, string vin, System.Nullable<System.DateTime> ecuInstallationDate, System.Nullable<uint> odo)
        {
            StartSecuredSession(0x83, 0x01, 0x05);

            // Verification of the write data 
            VerifyEcuIdentity(ECUSN, SSPLCSVN);

            byte[] WriteCommand;
            byte[] odoASCII;
            System.Text.ASCIIEncoding asciiEncoding;

            if (odo.HasValue)
            {
                odoASCII = new byte[5];
                // Routine data is the WRT_SSPLCSVN option byte followed by the value as four
                // big-endian bytes; 100000 gives 00 01 86 A0.
                odoASCII[0] = WRT_SSPLCSVN;
                odoASCII[1] = (byte)((uint)(odo & 0xFF000000) >> 24);
                odoASCII[2] = (byte)((uint)(odo & 0x00FF0000) >> 16);
                odoASCII[3] = (byte)((uint)(odo & 0x0000FF00) >> 8);
                odoASCII[4] = (byte)((uint)(odo & 0x000000FF) >> 0);

                WriteCommand = ((KWP2000Protocol)protokoll).StartRoutineByLocalIdentifier(WRT_ECU_INFO, odoASCII);
                CheckResponse(WriteCommand, 0x71, 0x000B0100U);
            }

            if (vin != null)
            {
                asciiEncoding = new System.Text.ASCIIEncoding();
                // The VIN is encoded as ASCII, which replaces characters outside ASCII with '?';
                // 0x7B confirms the write.
                odoASCII = asciiEncoding.GetBytes(vin);

                WriteCommand = ((KWP2000Protocol)protokoll).WriteDataByLocalID(RD_REDUN_ECU_INFO, odoASCII);
                CheckResponse(WriteCommand, 0x7B, 0x000B0200U);
            }

            if (ecuInstallationDate != null)
            {
                byte[] ecuInstallationDateASCII = new byte[4];

                // Year, month and day are formatted to digit text, and that text is parsed in base
                // 16, so each decimal digit becomes one nibble of the four bytes. ReadEcuInfoData
                // turns the bytes back into text one byte at a time.
                string handedOverDate = ecuInstallationDate.Value.Year.ToString(StringDecoder.DecodeBase64Unicode("RAA0AA==")) +
                                        ecuInstallationDate.Value.Month.ToString(StringDecoder.DecodeBase64Unicode("RAAyAA==")) +
                                        ecuInstallationDate.Value.Day.ToString(StringDecoder.DecodeBase64Unicode("RAAyAA=="));

                UInt32 handedOverDateHex = Convert.ToUInt32(handedOverDate, 16);

                ecuInstallationDateASCII[0] = (byte)((handedOverDateHex & 0xFF000000) >> 24);
                ecuInstallationDateASCII[1] = (byte)((handedOverDateHex & 0x00FF0000) >> 16);
                ecuInstallationDateASCII[2] = (byte)((handedOverDateHex & 0x0000FF00) >> 8);
                ecuInstallationDateASCII[3] = (byte)((handedOverDateHex & 0x000000FF) >> 0);

                WriteCommand = ((KWP2000Protocol)protokoll).WriteDataByLocalID(RD_ECU_INSTALATION_DATE, ecuInstallationDateASCII);
                CheckResponse(WriteCommand, 0x7B, 0x000B0300U);
            }
            // Refreshes ecuInfo from the written unit while the session is still open.
            ReadEcuInfoData();
            StopCom();
        }

        #region Protocol helpers
        /// <summary>
        /// Thin wrappers that cast the protocol object to KWP2000Protocol and forward the call;
        /// each returns the raw reply, whose first byte CheckResponse tests.
        /// </summary>
        internal static byte[] ClearDiagnosticInfo(object protocol, byte[] data) { return ((Vallario.KWP2000.KWP2000Protocol)protocol).ClearDiagnosticInfo(data); }
        internal static byte[] StartRoutine(object protocol, byte routineId, byte[] data) { return ((Vallario.KWP2000.KWP2000Protocol)protocol).StartRoutineByLocalIdentifier(routineId, data); }
        internal static byte[] RequestDownload(object protocol, byte[] data) { return ((Vallario.KWP2000.KWP2000Protocol)protocol).RequestDownload(data); }
        internal static byte[] RequestTransferExit(object protocol, byte[] data) { return ((Vallario.KWP2000.KWP2000Protocol)protocol).RequestTransferExit(data); }
        internal static byte[] ResetEcu(object protocol, byte[] data) { return ((Vallario.KWP2000.KWP2000Protocol)protocol).EcuReset(data); }
        internal static byte[] StopRoutine(object protocol, byte routineId, byte[] data) { return ((Vallario.KWP2000.KWP2000Protocol)protocol).StopRoutineByLocalIdentifier(routineId, data); }
        internal static byte[] RequestUpload(object protocol, byte[] data) { return ((Vallario.KWP2000.KWP2000Protocol)protocol).RequestUpload(data); }
        internal static byte[] TransferData(object protocol, byte[] data) { return ((Vallario.KWP2000.KWP2000Protocol)protocol).TransferData(data); }
        internal static byte[] ReadMemory(object protocol, byte[] address, byte length) { return ((Vallario.KWP2000.KWP2000Protocol)protocol).ReadMemoryByAddress(address, length); }
        internal static byte[] WriteMemory(object protocol, byte[] address, byte length, byte[] data) { return ((Vallario.KWP2000.KWP2000Protocol)protocol).WriteMemoryByAddress(address, length, data); }
        internal static byte[] StopCommunication(object protocol) { return ((Vallario.KWP2000.KWP2000Protocol)protocol).StopCommunication(); }
        internal static byte[] StartCommunication(object protocol) { return ((Vallario.KWP2000.KWP2000Protocol)protocol).StartCommunication(); }
        internal static byte[] StartDiagnosticSession(object protocol, byte sessionType) { return ((Vallario.KWP2000.KWP2000Protocol)protocol).StartDiagnosticSession(sessionType); }
        internal static byte[] RequestSecurityAccess(object protocol, byte level, byte[] data) { return ((Vallario.KWP2000.KWP2000Protocol)protocol).SecurityAccess(level, data); }
        internal static byte[] StartDiagnosticSessionWithData(object protocol, byte sessionType, byte[] data) { return ((Vallario.KWP2000.KWP2000Protocol)protocol).StartDiagnosticSession(sessionType, data); }
        internal static byte[] ReadDtcByStatus(object protocol, byte status, byte[] data) { return ((Vallario.KWP2000.KWP2000Protocol)protocol).ReadDTCByStatus(status, data); }
        internal static byte[] ReadStatusOfDtc(object protocol, byte[] data) { return ((Vallario.KWP2000.KWP2000Protocol)protocol).ReadStatusOfDTC(data); }
        internal static byte[] ReadEcuIdentification(object protocol, byte identifier) { return ((Vallario.KWP2000.KWP2000Protocol)protocol).ReadEcuIdentification(identifier); }
        internal static byte[] WriteDataByLocalId(object protocol, byte identifier, byte[] data) { return ((Vallario.KWP2000.KWP2000Protocol)protocol).WriteDataByLocalID(identifier, data); }
        #endregion

        #region SamDiaX helpers
        /// <summary>
        /// Wrappers over the SamDiaX control, its file collection and its file transmissions; each
        /// one casts its object argument to the type it needs before using it.
        /// </summary>
        internal static object GetSamDiaX(object form) { return ((Vallario.ServiceTool.SamtecObject.FormSamtec)form).AxSamDiax; }
        internal static object GetSamFiles(object samDiaX) { return ((AxSAMDIAXLib.AxSamDiaX)samDiaX).Files; }
        internal static void SetTargetSystem(object files, int targetSystem) { ((SAMDIAXLib.ISamFileCollection)files).TargetSystem = targetSystem; }
        internal static void SetPcFolder(object files, object folder) { ((SAMDIAXLib.ISamFileCollection)files).PCFolder = (string)folder; }
        internal static object ConcatPaths(object first, object second, object third) { return string.Concat((string)first, (string)second, (string)third); }
        internal static bool ImportFile(object files, object name, int type, object source) { return ((SAMDIAXLib.ISamFileCollection)files).Import((string)name, type, (string)source); }
        internal static object GetFileByName(object files, object name) { return ((SAMDIAXLib.ISamFileCollection)files)[(string)name]; }
        internal static object GetFileTransmission(object file) { return ((SAMDIAXLib.ISamFile)file).FileTransmission; }
        internal static int GetBlockNumber(object transmission) { return ((SAMDIAXLib.ISamFileTransmission)transmission).BlockNumber; }
        internal static int GetBlockPosition(object transmission, int block) { return ((SAMDIAXLib.ISamFileTransmission)transmission).get_BlockPosition(block); }
        internal static int GetBlockSize(object transmission, int block) { return ((SAMDIAXLib.ISamFileTransmission)transmission).get_BlockSize(block); }
        internal static void SetResponse(object transmission, object response) { ((SAMDIAXLib.ISamFileTransmission)transmission).Response = (string)response; }
        internal static void SetResponseMask(object transmission, object mask) { ((SAMDIAXLib.ISamFileTransmission)transmission).ResponseMask = (string)mask; }
        internal static void SetResponseEqual(object transmission, bool value) { ((SAMDIAXLib.ISamFileTransmission)transmission).ResponseEqual = value; }
        internal static void SetResponseWhole(object transmission, bool value) { ((SAMDIAXLib.ISamFileTransmission)transmission).ResponseWhole = value; }
        internal static void SetSilent(object transmission, bool value) { ((SAMDIAXLib.ISamFileTransmission)transmission).Silent = value; }
        internal static int GetBlockMemoryAddress(object transmission, int block) { return ((SAMDIAXLib.ISamFileTransmission)transmission).get_BlockMemoryAddress(block); }
        internal static int GetBlockMemorySize(object transmission, int block) { return ((SAMDIAXLib.ISamFileTransmission)transmission).get_BlockMemorySize(block); }
        /// <summary>
        /// Event wiring used around each block transfer in DownloadProgram; each add is paired with
        /// a remove after the wait loop.
        /// </summary>
        internal static void AddProgressHandler(object samDiaX, object handler) { ((AxSAMDIAXLib.AxSamDiaX)samDiaX).Progress += (AxSAMDIAXLib._DSamDiaXEvents_ProgressEventHandler)handler; }
        internal static void AddStatusMessageHandler(object samDiaX, object handler) { ((AxSAMDIAXLib.AxSamDiaX)samDiaX).StatusMessage += (AxSAMDIAXLib._DSamDiaXEvents_StatusMessageEventHandler)handler; }
        /// <summary>
        /// Starts sending the given block; the outcome arrives through the Progress and
        /// StatusMessage events.
        /// </summary>
        internal static bool StartTransmission(object transmission, int block) { return ((SAMDIAXLib.ISamFileTransmission)transmission).Start(block); }
        internal static int GetCurrentFilePosition(object transmission) { return ((SAMDIAXLib.ISamFileTransmission)transmission).CurrentFilePosition; }
        /// <summary>
        /// Used by the polling loops: process pending window messages, then sleep the calling
        /// thread.
        /// </summary>
        internal static void ProcessUiEvents() { System.Windows.Forms.Application.DoEvents(); }
        internal static void PauseThread(int milliseconds) { System.Threading.Thread.Sleep(milliseconds); }
        internal static void RemoveProgressHandler(object samDiaX, object handler) { ((AxSAMDIAXLib.AxSamDiaX)samDiaX).Progress -= (AxSAMDIAXLib._DSamDiaXEvents_ProgressEventHandler)handler; }
        internal static void RemoveStatusMessageHandler(object samDiaX, object handler) { ((AxSAMDIAXLib.AxSamDiaX)samDiaX).StatusMessage -= (AxSAMDIAXLib._DSamDiaXEvents_StatusMessageEventHandler)handler; }
        /// <summary>
        /// StopCom sets -1 here after ending communication; StartSecuredSession sets the selected
        /// device id.
        /// </summary>
        internal static void SetDevice(object samDiaX, int device) { ((AxSAMDIAXLib.AxSamDiaX)samDiaX).Device = device; }
        internal static int GetDeviceId(object deviceSelection) { return ((IDeviceSelection)deviceSelection).GetDeviceID(); }
        internal static int GetDevice(object samDiaX) { return ((AxSAMDIAXLib.AxSamDiaX)samDiaX).Device; }
        #endregion

        #region Stream helpers
        /// <summary>
        /// Used by ReadASAM; CloseWriter also closes the FileStream beneath the writer.
        /// </summary>
        internal static void WriteBytes(object writer, byte[] buffer, int index, int count) { ((System.IO.BinaryWriter)writer).Write(buffer, index, count); }
        internal static object GetBaseStream(object writer) { return ((System.IO.BinaryWriter)writer).BaseStream; }
        internal static long GetStreamLength(object stream) { return ((System.IO.Stream)stream).Length; }
        internal static void SetStreamLength(object stream, long length) { ((System.IO.Stream)stream).SetLength(length); }
        internal static void CloseWriter(object writer) { ((System.IO.BinaryWriter)writer).Close(); }
        #endregion

        #region Conversion helpers
        /// <summary>
        /// Casting wrappers over string, encoding and Convert calls; ParseDateTime reads dates in
        /// the format of the given provider.
        /// </summary>
        internal static object ConcatStrings(object first, object second) { return string.Concat((string)first, (string)second); }
        internal static object ConcatStringArray(object values) { return string.Concat((string[])values); }
        internal static object GetDefaultEncoding() { return System.Text.Encoding.Default; }
        internal static object GetEncodedString(object encoding, byte[] bytes) { return ((System.Text.Encoding)encoding).GetString(bytes); }
        internal static object AppendText(object builder, object text) { return ((System.Text.StringBuilder)builder).Append((string)text); }
        internal static System.DateTime ParseDateTime(object text, object provider) { return System.Convert.ToDateTime((string)text, (System.IFormatProvider)provider); }
        internal static uint ParseUInt(object text, int fromBase) { return System.Convert.ToUInt32((string)text, fromBase); }
        internal static int GetStringLength(object text) { return ((string)text).Length; }
        internal static object SplitString(object text, char[] separators) { return ((string)text).Split(separators); }
        internal static byte ParseByte(object text, int fromBase) { return System.Convert.ToByte((string)text, fromBase); }
        /// <summary>
        /// Uses the string != operator, which compares ordinally and treats two nulls as equal.
        /// </summary>
        internal static bool NotEqualStrings(object first, object second) { return (string)first != (string)second; }
        #endregion

        #region ECU info helpers
        /// <summary>
        /// Setters on EcuInfoCallResult, used by ReadEcuInfoData.
        /// </summary>
        internal static void SetEcuVin(object info, object vin) { ((EcuInfoCallResult)info).VIN = (string)vin; }
        internal static void SetEcuSn(object info, object ecuSn) { ((EcuInfoCallResult)info).ECUSN = (string)ecuSn; }
        internal static void SetEcuSsplcsvn(object info, object ssplcsvn) { ((EcuInfoCallResult)info).SSPLCSVN = (string)ssplcsvn; }
        internal static void SetEcuInstallationDate(object info, System.DateTime date) { ((EcuInfoCallResult)info).EcuInstallationDate = date; }
        internal static void SetOdo(object info, uint odo) { ((EcuInfoCallResult)info).ODO = odo; }
        #endregion

        #region EEPROM helpers
        /// <summary>
        /// Access to EEPROMDataInfo. The length of Data doubles as the read length in
        /// ReadFromEeprom and WriteToEeprom.
        /// </summary>
        internal static void SetEepromData(object info, byte[] data) { ((Vallario.ServiceTool.Plugin.Common.Helpers.EEPROMDataInfo)info).Data = data; }
        internal static uint GetEepromAddress(object info) { return ((Vallario.ServiceTool.Plugin.Common.Helpers.EEPROMDataInfo)info).Address; }
        internal static byte[] GetEepromData(object info) { return ((Vallario.ServiceTool.Plugin.Common.Helpers.EEPROMDataInfo)info).Data; }
        #endregion
        #endregion

        #region Exception Handling
        private void ThrowFacadeException(uint errorCode)
        {
            // Closing first means every failure path leaves the control with device -1; this
            // method never returns normally.
            StopCom();
            throw new FacadeException(errorCode);
        }
        #endregion

        #region Event Handling

        protected void OnFacadeEvent(FacadeEventArgs facadeEventArgs)
        {
            // Calls subscribers synchronously; with none attached, nothing is raised.
            if (FacadeEvent != null)
            {
                FacadeEvent(this, facadeEventArgs);
            }
        }
        #endregion

        #region SSDownload section

        /// <summary>
        /// In a session 0x86 at security level 5, uploads memory from 0x0E0000 (requested size
        /// 0x010000) into a new file at fullPath. The first transfer reply carries the total length
        /// and the first data; later blocks are appended until the file is at least that long, and
        /// the file is then cut to that exact length. isCBCU3 is set false and is not changed later
        /// in this method.
        /// </summary>
        public void ReadASAM(string fullPath, out bool isCBCU3)
        {
            byte[] pByte = null;
            byte[] Request; // Request Data Level setting
            byte dataLength;

            uint uiStartAddress;
            uint uiTransferSize;
            uint uiTransLeng;
            uint uiBlockCounter;
            uint index;

            FileStream fs;
            BinaryWriter writer;

            isCBCU3 = false;
            Request = null;
            dataLength = 0;

            uiStartAddress = 0x000E0000U;
            uiTransferSize = 0x00010000U;
            uiTransLeng = 0;
            uiBlockCounter = 0;

            // FileMode.Create overwrites an existing file. The file is created before the session
            // starts, so a failed session leaves an empty file behind.
            fs = new FileStream(fullPath, FileMode.Create);
            writer = new BinaryWriter(fs);

            try
            {
                StartSecuredSession(0x86, 0x05, 0x05);

                // Request Upload
                Request = new byte[7];
                Request[0] = (byte)((uiStartAddress & 0x00FF0000U) >> 16);
                Request[1] = (byte)((uiStartAddress & 0x0000FF00U) >> 8);
                Request[2] = (byte)(uiStartAddress & 0x000000FFU);
                Request[3] = 0x00;
                Request[4] = (byte)((uiTransferSize & 0x00FF0000U) >> 16);
                Request[5] = (byte)((uiTransferSize & 0x0000FF00U) >> 8);
                Request[6] = (byte)(uiTransferSize & 0x000000FFU);

                pByte = RequestUpload(protokoll, Request);
                CheckResponse(pByte, 0x75, 0x00080100U);
                // Reply byte 1 of the upload request is the block length used for every later
                // write.
                dataLength = pByte[1];

                // First block holds the total length
                pByte = TransferData(protokoll, new byte[2] { (byte)uiBlockCounter, 0x00 });
                // Block counter 0 with 0x00; 0x76 is the positive reply to each transfer.
                CheckResponse(pByte, 0x76, 0x00080200U);

                for (index = 0; index < 4; index++)
                {
                    // The total length is in bytes 3 to 6, low byte first; for example, 00 10 00
                    // 00 gives 0x1000 = 4096. The first block's data then starts at byte 7, so
                    // dataLength − 6 bytes are written.
                    uiTransLeng += (uint)pByte[3 + index] << (int)(index * 8);
                }

                // File writing
                WriteBytes(writer, pByte, 7, dataLength - 6);

                // Later blocks carry data from byte 3, dataLength − 2 bytes each. The counter is
                // sent as a single byte, so it wraps after 255.
                for (uiBlockCounter = 1; GetStreamLength(GetBaseStream(writer)) < (long)uiTransLeng; uiBlockCounter++)
                {
                    pByte = TransferData(protokoll, new byte[2] { (byte)uiBlockCounter, 0x00 });
                    CheckResponse(pByte, 0x76, 0x00080300U);

                    WriteBytes(writer, pByte, 3, dataLength - 2);
                }

                // The last block may overrun the total; SetLength trims the file to exactly
                // uiTransLeng bytes.
                SetStreamLength(GetBaseStream(writer), uiTransLeng);
            }
            finally
            {
                // Closing the writer also closes the file, on success and on failure alike.
                CloseWriter(writer);
            }

            // Request Transfer exit
            pByte = RequestTransferExit(protokoll, null);
            // Reached only after a successful upload; 0x77 confirms the transfer exit.
            CheckResponse(pByte, 0x77, 0x00080400U);

            StopCom();
        }
        #endregion

        #region EEPROM

        /// <summary>
        /// Reads each address with the matching readLength entry in one session and returns the
        /// replies without their first byte. readLength must have at least as many entries as there
        /// are addresses. An empty address list still opens a session and refreshes ecuInfo.
        /// </summary>
        public byte[][] ReadEepromAddress(uint[] readEepromAddress, byte[] readLength)
        {
            byte[][] eepromData;
            byte[] pByte;
            byte[] request;   	// Request data storage array
            int index;

            eepromData = new byte[readEepromAddress.Length][];

            request = new byte[3];

            StartSecuredSession(0x83, 0x01, 0x05);

            for (index = 0; index < readEepromAddress.Length; index++)
            {
                // Only the low three address bytes are sent, big-endian; for example, 0x001234
                // gives 00 12 34.
                request[0] = (byte)((readEepromAddress[index] & 0x00FF0000U) >> 16);
                request[1] = (byte)((readEepromAddress[index] & 0x0000FF00U) >> 8);
                request[2] = (byte)((readEepromAddress[index] & 0x000000FFU) >> 0);
                pByte = ((KWP2000Protocol)protokoll).ReadMemoryByAddress(request, readLength[index]);
                CheckResponse(pByte, 0x63, 0x00090100U);
                // Drops the 0x63 reply byte, so each entry holds whatever follows it in the reply.
                eepromData[index] = pByte.Skip(1).ToArray();    // pByte[1]~
            }

            ReadEcuInfoData();
            StopCom();

            return eepromData;
        }

        /// <summary>
        /// After the identity check and within one session, writes each data block to its address,
        /// runs the routine options and then reads back the requested addresses. The order matches
        /// the EEPROM stage of DownloadProgram: stop WRT_ECUISP1, write, then start WRT_STARTADDR,
        /// WRT_ECUISP3 and WRT_ECUISP1.
        /// </summary>
        public byte[][] WriteEepromAddress(string ECUSN, string SSPLCSVN, uint[] writeEepromAddress, byte[][] writeData, uint[] readEepromAddress, byte[] readLength)
        {
            byte[] pByte;
            byte[] request; // Request Data Level setting
            byte[][] eepromData = null;
            int index;

            eepromData = new byte[readEepromAddress.Length][];
            request = new byte[3];

            StartSecuredSession(0x83, 0x01, 0x05);

            // Verification of the write data.
            VerifyEcuIdentity(ECUSN, SSPLCSVN);

            pByte = ((KWP2000Protocol)protokoll).StopRoutineByLocalIdentifier(WRT_ECU_INFO, new byte[] { WRT_ECUISP1 });
            CheckResponse(pByte, 0x72, 0x000A0100U);

            for (index = 0; index < writeEepromAddress.Length; index++)
            {
                request[0] = (byte)((writeEepromAddress[index] & 0x00FF0000U) >> 16);
                request[1] = (byte)((writeEepromAddress[index] & 0x0000FF00U) >> 8);
                request[2] = (byte)((writeEepromAddress[index] & 0x000000FFU) >> 0);

                // The length byte is writeData[index].Length cast to byte, so each block must be
                // at most 255 bytes; writeData needs one entry per address. 0x7D confirms each
                // write.
                pByte = ((KWP2000Protocol)protokoll).WriteMemoryByAddress(request, (byte)writeData[index].Length, writeData[index]);
                CheckResponse(pByte, 0x7D, 0x000A0200U);
            }

            pByte = ((KWP2000Protocol)protokoll).StartRoutineByLocalIdentifier(WRT_ECU_INFO, new byte[] { WRT_STARTADDR });
            CheckResponse(pByte, 0x71, 0x000A0300U);

            pByte = ((KWP2000Protocol)protokoll).StartRoutineByLocalIdentifier(WRT_ECU_INFO, new byte[] { WRT_ECUISP3 });
            CheckResponse(pByte, 0x71, 0x000A0400U);

            pByte = ((KWP2000Protocol)protokoll).StartRoutineByLocalIdentifier(WRT_ECU_INFO, new byte[] { WRT_ECUISP1 });
            CheckResponse(pByte, 0x71, 0x000A0500U);

            // The readback follows the routines and uses the same request layout as
            // ReadEepromAddress, with failure code 0x000A0600.
            for (index = 0; index < readEepromAddress.Length; index++)
            {
                request[0] = (byte)((readEepromAddress[index] & 0x00FF0000U) >> 16);
                request[1] = (byte)((readEepromAddress[index] & 0x0000FF00U) >> 8);
                request[2] = (byte)((readEepromAddress[index] & 0x000000FFU) >> 0);
                pByte = ((KWP2000Protocol)protokoll).ReadMemoryByAddress(request, readLength[index]);
                CheckResponse(pByte, 0x63, 0x000A0600U);
                eepromData[index] = pByte.Skip(1).ToArray();    // pByte[1]~
            }

            ReadEcuInfoData();
            StopCom();

            return eepromData;
        }

        /// <summary>
        /// Reads each entry's Address with the length of its current Data as the request, then
        /// replaces Data with the bytes read. Callers must size Data beforehand; a length above 255
        /// keeps only its low byte. Failures arrive as a FacadeException, not as false.
        /// </summary>
        public bool ReadFromEeprom(EEPROMDataInfo[] readDataInfos)
        {
            // eepromData = Read data
            byte[][] eepromData = ReadEepromAddress(readDataInfos.Select(b => GetEepromAddress(b)).ToArray(), readDataInfos.Select(b => (byte)GetEepromData(b).Length).ToArray());
            // readDataInfos
            if (eepromData != null)
            {
                for (int index = 0; index < readDataInfos.Length; index++)
                {
                    SetEepromData(readDataInfos[index], eepromData[index]);
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Writes each writeDataInfos entry's Data to its Address, then fills readDataInfos with
        /// data read back, sized by their current Data lengths. The two arrays are independent in
        /// length and in addresses.
        /// </summary>
        public bool WriteToEeprom(string ECUSN, string SSPLCSVN, EEPROMDataInfo[] writeDataInfos, EEPROMDataInfo[] readDataInfos)
        {
            // eepromData = Read data after writing
            byte[][] eepromData = WriteEepromAddress(ECUSN, SSPLCSVN, writeDataInfos.Select(b => GetEepromAddress(b)).ToArray(), writeDataInfos.Select(b => GetEepromData(b)).ToArray(), readDataInfos.Select(b => GetEepromAddress(b)).ToArray(), readDataInfos.Select(b => (byte)GetEepromData(b).Length).ToArray());

            if (eepromData != null)
            {
                for (int index = 0; index < readDataInfos.Length; index++)
                {
                    SetEepromData(readDataInfos[index], eepromData[index]);
                }

                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion
    }
}
