/*
 * Drives an ECU over KWP2000 through the form's AxSamDiaX control, either to read identification
 * strings into an EcuInfoCallResult or to flash three imported files and then write parameter
 * lines. Each session selects the device chosen through the static IDeviceSelection, starts
 * communication, opens a diagnostic session, and passes a seed/key security check. Initialize must
 * run before any session because only it sets that selection. During file transfers the control's
 * Progress and StatusMessage events set three flags, and polling loops read them. Every failure
 * goes through ThrowFacadeError, which stops communication before it throws, and progress is
 * reported through FacadeEvent.
 */
namespace Vallario.DMUX32Facade
{
    using System;
    using AxSAMDIAXLib;
    using Vallario.DMUX32Facade.DbfImport;
    using Vallario.KWP2000;
    using SAMDIAXLib;
    using System.Text;
    using System.Threading;
    using System.IO;
    using System.Linq;
    using Vallario.ServiceTool.SamtecObject;
    using Vallario.DMUX3Facade;
    using Vallario.ZR32AFacade;

    public class DMUX32Facade : IDMUX32Facade
    {
        const byte TheNextIndex = 0xfc;
        const byte StayWithLastReadEeprom = 0xfd;

        const byte EcuInfoReadEcuSupplier = 0x0A;
        const byte EcuInfoReadProgrammingCounter = 0x0C;

        const byte EcuInfoStartEeprom = 0xA0;
        const byte EcuInfoStartFlash = 0x8D;
        const byte DownloadProgramStart = 0x8E;
        const byte DownloadProgramStop = 0x94;
        const byte DownloadProgramFinish = 0x95;

        const byte DownloadBootStart = 0xfc;
        const byte DownloadBootRequest = 0xfd;

        const byte ReadEcuInfoRoutineIndex = 0x1f;

        /// <summary>
        /// Holds the KWP2000Protocol built in the constructor; every protocol helper below casts it
        /// back to that type.
        /// </summary>
        private object protocol;
        object formSamtec;

        /// <summary>
        /// Static, so the selection passed to Initialize on any instance is the one every instance
        /// uses when it opens a session.
        /// </summary>
        private static object deviceSelection;
        static object customerAccess;
        /// <summary>
        /// One result object made in the constructor and reused; ReadEcuIdentification overwrites
        /// its fields, and GetEcuInfo returns this same object.
        /// </summary>
        private object ecuInfoCallResult;

        /// <summary>
        /// Set by OnAxSamDiaxProgress; it is reset to false before each StartTransmission and ends
        /// the polling loop that follows.
        /// </summary>
        private bool transmissionFinished;

        /// <summary>
        /// Set when a progress event carries the abort bit; after a loop ends, this flag and
        /// errorMessageReceived decide whether the transfer is reported as failed.
        /// </summary>
        private bool transmissionAborted;

        /// <summary>
        /// Set by OnAxSamDiaxStatusMessage for messages of type 1; it stops the current transfer
        /// loop and turns it into a FacadeException.
        /// </summary>
        private bool errorMessageReceived;

        public event EventHandler<FacadeEventArgs> FacadeEvent;

        /// <summary>
        /// The protocol object is bound to the form's control, so this facade and the file
        /// transfers it starts share one device connection.
        /// </summary>
        public DMUX32Facade(FormSamtec formSamtec)
        {
            this.formSamtec = formSamtec;
            this.protocol = new KWP2000Protocol(formSamtec.AxSamDiax);
            this.ecuInfoCallResult = new EcuInfoCallResult();
        }

        /// <summary>
        /// Must be called before ReadEcuInfo or DownloadProgram, because StartSession and
        /// StartSessionWithData read the device ID from the stored selection.
        /// </summary>
        public void Initialize(ICustomerAccess customerAccess, IDeviceSelection deviceSelection)
        {
            DMUX32Facade.customerAccess = customerAccess;
            DMUX32Facade.deviceSelection = deviceSelection;
        }

        /// <summary>
        /// Returns the shared result object. Before any read it holds whatever a new
        /// EcuInfoCallResult holds, and after a read or download it holds the values from the last
        /// ReadEcuIdentification.
        /// </summary>
        public EcuInfoCallResult GetEcuInfo()
        {
            return (EcuInfoCallResult)this.ecuInfoCallResult;
        }

        /// <summary>
        /// Session 131 with security level 3 and a single attempt. If a read fails,
        /// ThrowFacadeError has already stopped communication, so StopCommunication only runs on
        /// success.
        /// </summary>
        public void ReadEcuInfo()
        {
            StartSession(131, 3);
            ReadEcuIdentification();
            StopCommunication();
        }

        /// <summary>
        /// Flashes three files in two security sessions, resets the ECU, writes parameter lines in
        /// a third session, and reads identification again. Progress events carry status, step and
        /// a percentage computed over the combined size of the three files.
        /// </summary>
        public void DownloadProgram(string path, string extension)
        {
            bool imported;
            byte[] response;
            byte[] request;
            SamFileTransmission transmission;
            // The three sizes are each worked out from the block layout of the matching file's
            // transmission and are summed into totalSize for the progress percentage.
            long firstFileSize = 0L;
            long secondFileSize = 0L;
            long programFileSize = 0L;
            // A fixed amount is added to the file sizes, so totalSize is never zero and the
            // progress division below cannot divide by zero.
            long additionalSize = 628L;
            long totalSize = 0L;
            long offset = 0L;
            long startPosition = 0L;
            long position = 0L;
            byte status = 0;
            byte step = 0;
            byte progress = 0;
            byte lastProgress = 0;
            string parameterText;
            TextReader reader;
            string savedParameterValue;

            status = 1;
            step = 1;
            OnFacadeEvent(new FacadeEventArgs(status, step, progress));

            // The path and the name are joined by plain concatenation (CombineStrings), so the
            // name literal must carry any separator itself; CombinePaths uses Path.Combine
            // instead.
            if (!FileExists(CombineStrings(path, StringDecoder.DecodeBase64Unicode("XABEAE0AMwAyADEAMAA1AC4AQgBJAE4A"))))
            {
                ThrowFacadeError(17242880u);
            }

            if (!FileExists(CombineStrings(path, StringDecoder.DecodeBase64Unicode("XABQAFIATwBHAC4AVgBSAFMA"))))
            {
                ThrowFacadeError(17243136u);
            }

            // Builds the parameter text from two DBF files in the folder. The fallback text file
            // is required only when this conversion yields null or an empty string.
            parameterText = (string)ConvertDbf(CombinePaths(path, StringDecoder.DecodeBase64Unicode("UABBAFIAQQBfAEEAUgBUAC4ARABCAEYA")), CombinePaths(path, StringDecoder.DecodeBase64Unicode("UABBAFIAQQBNAEUAVABFAC4ARABCAEYA")));
            if (IsEmptyString(parameterText) && !FileExists(CombineStrings(path, StringDecoder.DecodeBase64Unicode("XABEAE0AMwAyADEAMAA1AC4AUABBAFIA"))))
            {
                ThrowFacadeError(17243392u);
            }

            // Sets up the control's file collection: target system 0, a 60000 ms synchronous
            // timeout, and the folder that the import specs refer to.
            SetTargetSystem(GetFiles(GetAxSamDiax(formSamtec)), 0);
            SetSyncTimeout(GetAxSamDiax(formSamtec), 60000);
            SetPcFolder(GetFiles(GetAxSamDiax(formSamtec)), path);

            // Each import passes a name, type 3 and a spec made from a prefix, the folder path and
            // a suffix. A false result stops the download before any ECU session is opened.
            imported = ImportFile(GetFiles(GetAxSamDiax(formSamtec)), StringDecoder.DecodeBase64Unicode("XABEAE0AMwAyADEAMAA1AC4AQgBJAE4A"), 3, ConcatThreeStrings(StringDecoder.DecodeBase64Unicode("MwAxACAARgBEACAANwA4ACAAJQBbAEwAZQBuAGcAdABoAD0AIAAzACwAIABJAG4AaQB0AFYAYQBsAHUAZQA9ADAAeAAwADgAMAAwADAAMAAsACAASQBuAGMAcgBlAG0AZQBuAHQAIAA9ACAAMAB4ADAAMQAsACAAQwBvAHUAbgB0AEUAbABlAG0AZQBuAHQAPQBBAGQAZAByAGUAcwBzAF0AQwAlAFsATABlAG4AZwB0AGgAPQAxACwAIABJAG4AaQB0AFYAYQBsAHUAZQA9ADAAeAAwADAALAAgAEkAbgBjAHIAZQBtAGUAbgB0ACAAPQAgADAAeAAwADEALAAgAEMAbwB1AG4AdABFAGwAZQBtAGUAbgB0AD0AQgB5AHQAZQBzAF0AQwAlAFsATABlAG4AZwB0AGgAPQAyADQAMAAsACAAUwByAGMAPQAiAA=="), path, StringDecoder.DecodeBase64Unicode("XABEAE0AMwAyADEAMAA1AC4AQgBJAE4AIgAsACAARgBtAHQAPQBiAGkAbgAsACAAcwB0AG8AcABhAGQAcgA9ADAAeAAwADYARgBGAEYARgBdAEQAIAAlAFIA")));
            if (!imported)
            {
                ThrowFacadeError(17236224u);
            }

            imported = ImportFile(GetFiles(GetAxSamDiax(formSamtec)), StringDecoder.DecodeBase64Unicode(""), 3, ConcatThreeStrings(StringDecoder.DecodeBase64Unicode("MwAxACAARgBEACAANwA4ACAAJQBbAEwAZQBuAGcAdABoAD0AIAAzACwAIABJAG4AaQB0AFYAYQBsAHUAZQA9ADAAeAAwAEYAOAAwADAAMAAsACAASQBuAGMAcgBlAG0AZQBuAHQAIAA9ACAAMAB4ADAAMQAsACAAQwBvAHUAbgB0AEUAbABlAG0AZQBuAHQAPQBBAGQAZAByAGUAcwBzAF0AQwAlAFsATABlAG4AZwB0AGgAPQAxACwAIABJAG4AaQB0AFYAYQBsAHUAZQA9ADAAeAAwADAALAAgAEkAbgBjAHIAZQBtAGUAbgB0ACAAPQAgADAAeAAwADEALAAgAEMAbwB1AG4AdABFAGwAZQBtAGUAbgB0AD0AQgB5AHQAZQBzAF0AQwAlAFsATABlAG4AZwB0AGgAPQAyADQAMAAsACAAUwByAGMAPQAiAA=="), path, StringDecoder.DecodeBase64Unicode("XABEAE0AMwAyADEAMAA1AC4AQgBJAE4AIgAsACAARgBtAHQAPQBiAGkAbgAsACAAcwB0AGEAcgB0AGEAZAByAD0AMAB4ADAANwA4ADAAMAAwAF0ARAAgACUAUgA=")));
            if (!imported)
            {
                ThrowFacadeError(17236480u);
            }

            imported = ImportFile(GetFiles(GetAxSamDiax(formSamtec)), StringDecoder.DecodeBase64Unicode("UABSAE8ARwAuAHMAYgAyAA=="), 3, ConcatThreeStrings(StringDecoder.DecodeBase64Unicode("MwAxACAARgBEACAANwA4ACAAJQBbAEwAZQBuAGcAdABoAD0AIAAzACwAIABJAG4AaQB0AFYAYQBsAHUAZQA9ADAAeAAyADIAMAAwADAAMAAsACAASQBuAGMAcgBlAG0AZQBuAHQAIAA9ACAAMAB4ADAAMQAsACAAQwBvAHUAbgB0AEUAbABlAG0AZQBuAHQAPQBBAGQAZAByAGUAcwBzAF0AQwAlAFsATABlAG4AZwB0AGgAPQAxACwAIABJAG4AaQB0AFYAYQBsAHUAZQA9ADAAeAAwADAALAAgAEkAbgBjAHIAZQBtAGUAbgB0ACAAPQAgADAAeAAwADEALAAgAEMAbwB1AG4AdABFAGwAZQBtAGUAbgB0AD0AQgB5AHQAZQBzAF0AQwAlAFsATABlAG4AZwB0AGgAPQAyADQAMAAsACAAUwByAGMAPQAiAA=="), path, StringDecoder.DecodeBase64Unicode("XABQAFIATwBHAC4AVgBSAFMAIgAsACAARgBtAHQAPQBiAGkAbgAsAF0ARAAgACUAUgA=")));
            if (!imported)
            {
                ThrowFacadeError(17236736u);
            }

            // A transmission's size is its last block's position plus that block's size, minus the
            // first block's position. For example, blocks at 0x1000 (size 0x800) and 0x1800 (size
            // 0x400) give 0x1800 + 0x400 − 0x1000 = 0xC00, or 3072 bytes.
            transmission = (SamFileTransmission)GetFileTransmission(GetFileByName(GetFiles(GetAxSamDiax(formSamtec)), StringDecoder.DecodeBase64Unicode("UABSAE8ARwAuAHMAYgAyAA==")));
            programFileSize = GetBlockPosition(transmission, GetBlockNumber(transmission) - 1) + GetBlockSize(transmission, GetBlockNumber(transmission) - 1) - GetBlockPosition(transmission, 0);

            transmission = (SamFileTransmission)GetFileTransmission(GetFileByName(GetFiles(GetAxSamDiax(formSamtec)), StringDecoder.DecodeBase64Unicode("")));
            secondFileSize = GetBlockPosition(transmission, GetBlockNumber(transmission) - 1) + GetBlockSize(transmission, GetBlockNumber(transmission) - 1) - GetBlockPosition(transmission, 0);

            // After this line `transmission` holds the file from the first import, and that file
            // is the first one sent below, with offset 0.
            transmission = (SamFileTransmission)GetFileTransmission(GetFileByName(GetFiles(GetAxSamDiax(formSamtec)), StringDecoder.DecodeBase64Unicode("XABEAE0AMwAyADEAMAA1AC4AQgBJAE4A")));
            firstFileSize = GetBlockPosition(transmission, GetBlockNumber(transmission) - 1) + GetBlockSize(transmission, GetBlockNumber(transmission) - 1) - GetBlockPosition(transmission, 0);

            totalSize = programFileSize + secondFileSize + firstFileSize + additionalSize;

            // The expected response, mask and match flags are set on each transmission just before
            // it starts; the second and third transmissions get the same settings.
            SetResponse(transmission, StringDecoder.DecodeBase64Unicode("NwAxACAARgBEAA=="));
            SetResponseMask(transmission, StringDecoder.DecodeBase64Unicode("RgBGACAARgBGAA=="));
            SetResponseEqual(transmission, true);
            SetResponseWhole(transmission, true);
            SetSilent(transmission, false);

            // The first flashing session uses session 133, security level 5 and session data byte
            // 5, with one attempt.
            StartSessionWithData(133, 5, 5);

            status = 1;
            step = 2;
            OnFacadeEvent(new FacadeEventArgs(status, step, progress));

            offset = 0L;
            startPosition = GetBlockPosition(transmission, 0);

            // Seven request bytes are sent as a RequestDownload; the first reply byte must be 116,
            // or the download stops with that step's error code.
            request = new byte[7];
            request[0] = 8;
            request[1] = 0;
            request[2] = 0;
            request[3] = 0;
            request[4] = 8;
            request[5] = 0;
            request[6] = 0;
            response = RequestDownloadBytes(protocol, request);
            CheckResponse(response, 116, 17236992u);

            // Routine 253 is started with argument 10 before the transfers in this session;
            // argument 12 is sent only after the second transfer has finished.
            response = StartRoutineByLocalId(protocol, 253, new byte[] { 10 });
            CheckResponse(response, 113, 17237248u);

            status = 3;
            step = 3;

            // The handlers are attached before the flags are cleared and the transfer is started,
            // so events raised by Start update the flags the loop reads.
            AddProgressHandler(GetAxSamDiax(formSamtec), new _DSamDiaXEvents_ProgressEventHandler(OnAxSamDiaxProgress));
            AddStatusMessageHandler(GetAxSamDiax(formSamtec), new _DSamDiaXEvents_StatusMessageEventHandler(OnAxSamDiaxStatusMessage));
            transmissionFinished = false;
            transmissionAborted = false;
            errorMessageReceived = false;
            StartTransmission(transmission, 0);

            // Polls every 100 ms until an event marks the transfer finished, aborted or failed.
            // Progress is reported only once the file position has reached the first block.
            do
            {
                lastProgress = progress;
                position = GetCurrentFilePosition(transmission);
                if (position >= startPosition)
                {
                    // Progress is the bytes already counted in earlier files plus those sent in
                    // this file, over the total. For example, offset 20000, 10000 bytes in and
                    // total 100000 give 30; if the last value was 10 it is held at 12, so each
                    // poll adds at most 2.
                    progress = (byte)((offset + position - startPosition) * 100L / totalSize);
                    if (progress > lastProgress + 2)
                    {
                        progress = (byte)(lastProgress + 2);
                    }

                    OnFacadeEvent(new FacadeEventArgs(status, step, progress));
                }

                // DoEvents handles pending window messages so that the control's event handlers
                // can run on this thread and change the flags in the loop condition.
                ProcessMessages();
                Sleep(100);
            }
            while (!transmissionFinished && !transmissionAborted && !errorMessageReceived);

            // A new delegate for the same method on the same instance compares equal to the one
            // added, so this removal detaches the handler added before the transfer.
            RemoveProgressHandler(GetAxSamDiax(formSamtec), new _DSamDiaXEvents_ProgressEventHandler(OnAxSamDiaxProgress));
            RemoveStatusMessageHandler(GetAxSamDiax(formSamtec), new _DSamDiaXEvents_StatusMessageEventHandler(OnAxSamDiaxStatusMessage));

            // An abort or an error message is raised with the protocol's last interface error
            // text; a normal finish continues to the next file.
            if (errorMessageReceived || transmissionAborted)
            {
                ThrowFacadeError(17237504u, (string)ConcatThreeStrings(StringDecoder.DecodeBase64Unicode(""), GetLastErrorMessage(protocol), StringDecoder.DecodeBase64Unicode("")));
            }

            // The second transfer is looked up by the same name as the second import and continues
            // in the same session, after the same routine-10 call.
            transmission = (SamFileTransmission)GetFileTransmission(GetFileByName(GetFiles(GetAxSamDiax(formSamtec)), StringDecoder.DecodeBase64Unicode("")));
            SetResponse(transmission, StringDecoder.DecodeBase64Unicode("NwAxACAARgBEAA=="));
            SetResponseMask(transmission, StringDecoder.DecodeBase64Unicode("RgBGACAARgBGAA=="));
            SetResponseEqual(transmission, true);
            SetResponseWhole(transmission, true);
            SetSilent(transmission, false);

            AddProgressHandler(GetAxSamDiax(formSamtec), new _DSamDiaXEvents_ProgressEventHandler(OnAxSamDiaxProgress));
            AddStatusMessageHandler(GetAxSamDiax(formSamtec), new _DSamDiaXEvents_StatusMessageEventHandler(OnAxSamDiaxStatusMessage));

            // Progress for this file starts after the bytes of the first file.
            offset = firstFileSize;
            startPosition = GetBlockPosition(transmission, 0);
            transmissionFinished = false;
            transmissionAborted = false;
            errorMessageReceived = false;
            StartTransmission(transmission, 0);

            do
            {
                lastProgress = progress;
                position = GetCurrentFilePosition(transmission);
                if (position >= startPosition)
                {
                    progress = (byte)((offset + position - startPosition) * 100L / totalSize);
                    if (progress > lastProgress + 2)
                    {
                        progress = (byte)(lastProgress + 2);
                    }

                    OnFacadeEvent(new FacadeEventArgs(status, step, progress));
                }

                ProcessMessages();
                Sleep(100);
            }
            while (!transmissionFinished && !transmissionAborted && !errorMessageReceived);

            RemoveProgressHandler(GetAxSamDiax(formSamtec), new _DSamDiaXEvents_ProgressEventHandler(OnAxSamDiaxProgress));
            RemoveStatusMessageHandler(GetAxSamDiax(formSamtec), new _DSamDiaXEvents_StatusMessageEventHandler(OnAxSamDiaxStatusMessage));

            if (errorMessageReceived || transmissionAborted)
            {
                ThrowFacadeError(17237760u, (string)ConcatThreeStrings(StringDecoder.DecodeBase64Unicode(""), GetLastErrorMessage(protocol), StringDecoder.DecodeBase64Unicode("")));
            }

            status = 3;
            step = 4;
            OnFacadeEvent(new FacadeEventArgs(status, step, progress));

            // Routine 253 with argument 12 closes the two transfers of this session before the
            // connection is dropped.
            response = StartRoutineByLocalId(protocol, 253, new byte[] { 12 });
            CheckResponse(response, 113, 17238016u);

            StopCommunication();
            // The third file needs a new session of the same kind, with up to 20 attempts because
            // the ECU may not answer at once.
            StartSessionWithData(133, 5, 5, 20);

            transmission = (SamFileTransmission)GetFileTransmission(GetFileByName(GetFiles(GetAxSamDiax(formSamtec)), StringDecoder.DecodeBase64Unicode("UABSAE8ARwAuAHMAYgAyAA==")));
            SetResponse(transmission, StringDecoder.DecodeBase64Unicode("NwAxACAARgBEAA=="));
            SetResponseMask(transmission, StringDecoder.DecodeBase64Unicode("RgBGACAARgBGAA=="));
            SetResponseEqual(transmission, true);
            SetResponseWhole(transmission, true);
            SetSilent(transmission, false);

            // Progress for the third file starts after the first two files.
            offset = firstFileSize + secondFileSize;
            startPosition = GetBlockPosition(transmission, 0);

            // This download request carries different bytes from the first one and is checked for
            // the same reply byte, 116.
            request = new byte[7];
            request[0] = 34;
            request[1] = 0;
            request[2] = 0;
            request[3] = 0;
            request[4] = 30;
            request[5] = 0;
            request[6] = 0;
            response = RequestDownloadBytes(protocol, request);
            CheckResponse(response, 116, 17238272u);

            status = 4;
            step = 2;
            OnFacadeEvent(new FacadeEventArgs(status, step, progress));

            // As in the first session, routine 253 with argument 10 comes before the transfer and
            // argument 12 after it.
            response = StartRoutineByLocalId(protocol, 253, new byte[] { 10 });
            CheckResponse(response, 113, 17238528u);

            AddProgressHandler(GetAxSamDiax(formSamtec), new _DSamDiaXEvents_ProgressEventHandler(OnAxSamDiaxProgress));
            AddStatusMessageHandler(GetAxSamDiax(formSamtec), new _DSamDiaXEvents_StatusMessageEventHandler(OnAxSamDiaxStatusMessage));
            transmissionFinished = false;
            transmissionAborted = false;
            errorMessageReceived = false;

            status = 4;
            step = 3;
            StartTransmission(transmission, 0);

            do
            {
                lastProgress = progress;
                position = GetCurrentFilePosition(transmission);
                if (position >= startPosition)
                {
                    progress = (byte)((offset + position - startPosition) * 100L / totalSize);
                    if (progress > lastProgress + 2)
                    {
                        progress = (byte)(lastProgress + 2);
                    }

                    OnFacadeEvent(new FacadeEventArgs(status, step, progress));
                }

                ProcessMessages();
                Sleep(100);
            }
            while (!transmissionFinished && !transmissionAborted && !errorMessageReceived);

            RemoveProgressHandler(GetAxSamDiax(formSamtec), new _DSamDiaXEvents_ProgressEventHandler(OnAxSamDiaxProgress));
            RemoveStatusMessageHandler(GetAxSamDiax(formSamtec), new _DSamDiaXEvents_StatusMessageEventHandler(OnAxSamDiaxStatusMessage));

            if (errorMessageReceived || transmissionAborted)
            {
                ThrowFacadeError(17238784u, (string)ConcatThreeStrings(StringDecoder.DecodeBase64Unicode(""), GetLastErrorMessage(protocol), StringDecoder.DecodeBase64Unicode("")));
            }

            status = 4;
            step = 4;
            response = StartRoutineByLocalId(protocol, 253, new byte[] { 12 });
            CheckResponse(response, 113, 17239040u);
            OnFacadeEvent(new FacadeEventArgs(status, step, progress));

            status = 1;
            step = 5;
            // The ECU is reset with argument 1 after the last transfer. This session is then
            // closed before the parameter phase opens a new one.
            response = ResetEcu(protocol, new byte[] { 1 });
            CheckResponse(response, 81, 17239296u);
            OnFacadeEvent(new FacadeEventArgs(status, step, progress));

            StopCommunication();

            // Parameter lines come from the converted DBF text if it is not empty, and from the
            // text file otherwise; the check near the top ensures one of the two exists.
            if (IsEmptyString(parameterText))
            {
                reader = (TextReader)OpenTextFile(CombineStrings(path, StringDecoder.DecodeBase64Unicode("XABEAE0AMwAyADEAMAA1AC4AUABBAFIA")));
            }
            else
            {
                reader = new StringReader(parameterText);
            }

            status = 5;
            step = 3;
            // Progress is set to 99 here and to 100 only after the final identification read.
            progress = 99;
            OnFacadeEvent(new FacadeEventArgs(status, step, progress));

            // The parameter phase uses session 131 with security level 3 and up to 20 attempts.
            StartSession(131, 3, 20);

            // Local ID 31 is written before a group of writes to other local IDs and again between
            // groups, as with 230 and 43 below.
            response = WriteDataByLocalId(protocol, 31, new byte[] { 43 });
            CheckResponse(response, 123, 17239808u);

            // The number of lines taken depends on the extension. Either matching pair of names
            // takes 13 lines; any other extension takes none, so the fixed writes below then start
            // at the first line.
            if (AreStringsEqual(extension, StringDecoder.DecodeBase64Unicode("TQBPAEsASQAzADIAQwBfAEEA")) || AreStringsEqual(extension, StringDecoder.DecodeBase64Unicode("TQBPAEsASQAzADIATQBfAEEA")))
            {
                response = WriteDataByLocalId(protocol, 0, ParseHexLine((string)ReadLine(reader)));
                CheckResponse(response, 123, 17240064u);

                response = WriteDataByLocalId(protocol, 31, new byte[] { 23 });
                CheckResponse(response, 123, 17240320u);

                for (byte index = 1; index <= 12; index++)
                {
                    response = WriteDataByLocalId(protocol, index, ParseHexLine((string)ReadLine(reader)));
                    CheckResponse(response, 123, 17240576u);
                }
            }
            else if (AreStringsEqual(extension, StringDecoder.DecodeBase64Unicode("RABNAFUAWAAzADIAQwBfAEEA")) || AreStringsEqual(extension, StringDecoder.DecodeBase64Unicode("RABNAFUAWAAzADIATQBfAEEA")))
            {
                response = WriteDataByLocalId(protocol, 0, ParseHexLineTail((string)ReadLine(reader)));
                CheckResponse(response, 123, 17240064u);

                for (byte index = 1; index <= 12; index++)
                {
                    ReadLine(reader);
                }
            }

            response = WriteDataByLocalId(protocol, 31, new byte[] { 230 });
            CheckResponse(response, 123, 17240832u);

            response = WriteDataByLocalId(protocol, 1, ParseHexLine((string)ReadLine(reader)));
            CheckResponse(response, 123, 17241088u);

            response = WriteDataByLocalId(protocol, 2, ParseHexLine((string)ReadLine(reader)));
            CheckResponse(response, 123, 17241344u);

            response = WriteDataByLocalId(protocol, 4, ParseHexLine((string)ReadLine(reader)));
            CheckResponse(response, 123, 17241600u);

            response = WriteDataByLocalId(protocol, 31, new byte[] { 43 });
            CheckResponse(response, 123, 17241856u);

            response = WriteDataByLocalId(protocol, 1, ParseHexLine((string)ReadLine(reader)));
            CheckResponse(response, 123, 17242112u);

            response = WriteDataByLocalId(protocol, 2, ParseHexLine((string)ReadLine(reader)));
            CheckResponse(response, 123, 17242368u);

            // The reader is closed here on the normal path only; an error above throws before this
            // line.
            CloseReader(reader);

            // The named control parameter is saved, set to a fixed literal for the reset with
            // argument 129, and then put back to the saved value.
            savedParameterValue = (string)GetParameterValue(GetParameterByName(GetParameters(GetAxSamDiax(formSamtec)), StringDecoder.DecodeBase64Unicode("UABJAEQAXwBQADIATQBBAFgA")));
            SetParameterValue(GetParameterByName(GetParameters(GetAxSamDiax(formSamtec)), StringDecoder.DecodeBase64Unicode("UABJAEQAXwBQADIATQBBAFgA")), StringDecoder.DecodeBase64Unicode("MgAwADAAMAAwAA=="));

            response = ResetEcu(protocol, new byte[] { 129 });
            CheckResponse(response, 81, 17242624u);

            SetParameterValue(GetParameterByName(GetParameters(GetAxSamDiax(formSamtec)), StringDecoder.DecodeBase64Unicode("UABJAEQAXwBQADIATQBBAFgA")), savedParameterValue);

            // A new session is opened after the reset so that ReadEcuIdentification can fill the
            // result object with the values the ECU now reports.
            StopCommunication();
            StartSession(131, 3, 20);
            ReadEcuIdentification();

            progress = 100;
            OnFacadeEvent(new FacadeEventArgs(status, step, progress));

            StopCommunication();
        }

        #region Event handlers

        /// <summary>
        /// The handler is copied to a local first, so a subscriber that detaches between the null
        /// check and the call cannot cause a null invocation.
        /// </summary>
        protected void OnFacadeEvent(FacadeEventArgs facadeEventArgs)
        {
            var handler = this.FacadeEvent;
            if (handler != null)
            {
                handler(this, facadeEventArgs);
            }
        }

        #endregion

        /// <summary>
        /// Stops the protocol and sets the control's Device to −1. ThrowFacadeError calls this too,
        /// so every error path also ends the session.
        /// </summary>
        private void StopCommunication()
        {
            StopProtocolCommunication(protocol);
            SetDevice(GetAxSamDiax(formSamtec), -1);
        }

        private void StartSessionWithData(byte session, byte securityLevel, byte sessionData)
        {
            StartSessionWithData(session, securityLevel, sessionData, 1);
        }

        /// <summary>
        /// The same as StartSession except that the diagnostic session is started with one data
        /// byte, and the error codes differ.
        /// </summary>
        private void StartSessionWithData(byte session, byte securityLevel, byte sessionData, int attempts)
        {
            byte[] response = null;
            byte expected;
            uint errorCode;

            // The selected device is written to the control and read back; if the control did not
            // keep it, the session is not started.
            SetDevice(GetAxSamDiax(formSamtec), GetDeviceId(deviceSelection));
            if (GetDevice(GetAxSamDiax(formSamtec)) != GetDeviceId(deviceSelection))
            {
                ThrowFacadeError(16843008u);
            }

            // `expected` tracks the stage: 193 while starting communication, then 80 for the
            // diagnostic session. A failed stage is retried after 200 ms, and a stage that has
            // succeeded is not repeated.
            expected = 193;
            errorCode = 16843264u;
            for (int attempt = 0; attempt < attempts; attempt++)
            {
                if (expected == 193)
                {
                    response = StartProtocolCommunication(protocol);
                    if (response[0] == expected)
                    {
                        expected = 80;
                        errorCode = 16843520u;
                    }
                }

                if (expected == 80)
                {
                    response = StartDiagnosticSessionWithData(protocol, session, new byte[] { sessionData });
                    if (response[0] == expected)
                    {
                        break;
                    }
                }

                Sleep(200);
            }

            // After the loop, the last response is checked against the stage that was reached, so
            // the error code tells whether communication or the session failed.
            CheckResponse(response, expected, errorCode);

            // The seed request uses the security level itself, and the first reply byte must be
            // 103.
            response = RequestSecurityAccess(protocol, securityLevel, null);
            CheckResponse(response, 103, 16843776u);

            // Reply bytes 2 to 5 are the seed. The key is sent with level + 1; for example, level
            // 5 asks for the seed with 5 and sends the key with 6.
            byte[] key = CalculateKey(securityLevel, new byte[] { response[2], response[3], response[4], response[5] });
            response = RequestSecurityAccess(protocol, (byte)(securityLevel + 1), new byte[] { key[0], key[1], key[2], key[3] });
            CheckResponse(response, 103, 16844032u);
        }

        private void StartSession(byte session, byte securityLevel)
        {
            StartSession(session, securityLevel, 1);
        }

        /// <summary>
        /// Opens a default diagnostic session with the given number, after the same device check
        /// and staged retry as StartSessionWithData, and then passes the same seed/key exchange.
        /// </summary>
        private void StartSession(byte session, byte securityLevel, int attempts)
        {
            byte[] response = null;
            byte expected;
            uint errorCode;

            SetDevice(GetAxSamDiax(formSamtec), GetDeviceId(deviceSelection));
            if (GetDevice(GetAxSamDiax(formSamtec)) != GetDeviceId(deviceSelection))
            {
                ThrowFacadeError(16844288u);
            }

            // Retry rule: each attempt repeats only the stage that has not yet returned its
            // expected byte, and a success in the diagnostic stage ends the loop.
            expected = 193;
            errorCode = 16844544u;
            for (int attempt = 0; attempt < attempts; attempt++)
            {
                if (expected == 193)
                {
                    response = StartProtocolCommunication(protocol);
                    if (response[0] == expected)
                    {
                        expected = 80;
                        errorCode = 16844800u;
                    }
                }

                if (expected == 80)
                {
                    response = StartDefaultDiagnosticSession(protocol, session);
                    if (response[0] == expected)
                    {
                        break;
                    }
                }

                Sleep(200);
            }

            CheckResponse(response, expected, errorCode);

            response = RequestSecurityAccess(protocol, securityLevel, null);
            CheckResponse(response, 103, 16845056u);

            byte[] key = CalculateKey(securityLevel, new byte[] { response[2], response[3], response[4], response[5] });
            response = RequestSecurityAccess(protocol, (byte)(securityLevel + 1), new byte[] { key[0], key[1], key[2], key[3] });
            CheckResponse(response, 103, 16845312u);
        }

        /// <summary>
        /// Works out a four-byte key as a quadratic in the seed, with coefficients chosen by
        /// security level. Levels other than 3 and 5 leave every coefficient 0, so the key is all
        /// zero bytes.
        /// </summary>
        private byte[] CalculateKey(byte securityLevel, byte[] seed)
        {
            uint key;
            uint seedValue;
            byte quadraticFactor = 0;
            byte linearFactor = 0;
            byte constant = 0;
            byte[] result;

            switch (securityLevel)
            {
                case 3:
                    linearFactor = 135;
                    constant = 93;
                    quadraticFactor = 73;
                    break;
                case 5:
                    linearFactor = 109;
                    constant = 80;
                    quadraticFactor = 103;
                    break;
            }

            // The seed bytes are read big-endian: byte 0 is the most significant.
            seedValue = seed[3] + ((uint)seed[2] << 8) + ((uint)seed[1] << 16) + ((uint)seed[0] << 24);
            // In C#'s default unchecked context this wraps modulo 2^32. For example, level 3 with
            // seed 00 00 00 02 gives 73·4 + 135·2 + 93 = 655 = 0x0000028F.
            key = quadraticFactor * (seedValue * seedValue) + linearFactor * seedValue + constant;

            // The key is written back big-endian, so 0x0000028F becomes 00 00 02 8F.
            result = new byte[4];
            result[0] = (byte)((key & 0xFF000000u) >> 24);
            result[1] = (byte)((key & 0x00FF0000u) >> 16);
            result[2] = (byte)((key & 0x0000FF00u) >> 8);
            result[3] = (byte)(key & 0x000000FFu);
            return result;
        }

        private void ThrowFacadeError(uint errorCode)
        {
            ThrowFacadeError(errorCode, null);
        }

        /// <summary>
        /// Communication is stopped before the exception is thrown, so a caller never has to close
        /// a half-open session after a FacadeException.
        /// </summary>
        private void ThrowFacadeError(uint errorCode, string message)
        {
            StopCommunication();
            throw new FacadeException(errorCode, message);
        }

        /// <summary>
        /// Copies `length` bytes starting at `index`. For example, index 5 and length 6 copy bytes
        /// 5 to 10; a source that is too short throws IndexOutOfRangeException.
        /// </summary>
        private byte[] CopyRange(byte[] source, int index, int length)
        {
            var copy = new byte[length];
            int position = 0;
            for (int i = index; i < index + length; i++)
            {
                copy[position] = source[i];
                position++;
            }
            return copy;
        }

        /// <summary>
        /// Copies from `index` to the end; an index equal to the array length gives an empty array.
        /// </summary>
        private byte[] CopyFrom(byte[] source, int index)
        {
            var copy = new byte[source.Length - index];
            for (int i = index; i < source.Length; i++)
            {
                copy[i - index] = source[i];
            }
            return copy;
        }

        /// <summary>
        /// Reads seven identification options in order and fills the result's fields. Each reply's
        /// first byte must be 90, and each option has its own error code.
        /// </summary>
        private void ReadEcuIdentification()
        {
            byte[] response;
            int index;
            StringBuilder hex;

            // Option 160: six bytes from offset 5 are decoded as text with the default encoding.
            response = ReadEcuIdentificationData(protocol, 160);
            CheckResponse(response, 90, 17039616u);
            SetEcuSerialNumber(ecuInfoCallResult, DecodeString(GetDefaultEncoding(), CopyRange(response, 5, 6)));

            // Option 141: bytes 2 to 5 are decoded as text, then bytes 6 to 8 are appended as
            // uppercase hex. For example, 01 AB 3C gives "01AB3C".
            response = ReadEcuIdentificationData(protocol, 141);
            CheckResponse(response, 90, 17039872u);
            SetSsfldSerialNumber(ecuInfoCallResult, DecodeString(GetDefaultEncoding(), CopyRange(response, 2, 4)));
            hex = new StringBuilder();
            for (index = 6; index < 9; index++)
            {
                AppendText(hex, response[index].ToString("X2"));
            }
            SetSsfldSerialNumber(ecuInfoCallResult, CombineStrings(GetSsfldSerialNumber(ecuInfoCallResult), hex.ToString()));

            // Options 142 and 149 turn bytes 2 to 8 into 14 hex characters, so their replies must
            // be at least 9 bytes long.
            response = ReadEcuIdentificationData(protocol, 142);
            CheckResponse(response, 90, 17040128u);
            hex = new StringBuilder();
            for (index = 2; index < 9; index++)
            {
                AppendText(hex, response[index].ToString("X2"));
            }
            SetSsfldVersionNumber(ecuInfoCallResult, hex.ToString());

            // Options 148, 252 and 253 decode everything from byte 2 to the end as text, so their
            // length comes from the reply.
            response = ReadEcuIdentificationData(protocol, 148);
            CheckResponse(response, 90, 17040384u);
            SetSsecuSerialNumber(ecuInfoCallResult, DecodeString(GetDefaultEncoding(), CopyFrom(response, 2)));

            response = ReadEcuIdentificationData(protocol, 149);
            CheckResponse(response, 90, 17040640u);
            hex = new StringBuilder();
            for (index = 2; index < 9; index++)
            {
                AppendText(hex, response[index].ToString("X2"));
            }
            SetSsecuVersionNumber(ecuInfoCallResult, hex.ToString());

            response = ReadEcuIdentificationData(protocol, 252);
            CheckResponse(response, 90, 17040896u);
            SetSplcSerialNumber(ecuInfoCallResult, DecodeString(GetDefaultEncoding(), CopyFrom(response, 2)));

            response = ReadEcuIdentificationData(protocol, 253);
            CheckResponse(response, 90, 17041152u);
            SetSplcVersionNumber(ecuInfoCallResult, DecodeString(GetDefaultEncoding(), CopyFrom(response, 2)));
        }

        /// <summary>
        /// Returns when the first byte matches. An all-zero three-byte reply is treated as an
        /// interface failure and reported with the protocol's last error text. Any other reply is
        /// reported as the error code combined with its third byte.
        /// </summary>
        private void CheckResponse(byte[] response, byte expected, uint errorCode)
        {
            if (response[0] == expected)
            {
                return;
            }

            if (response.Length == 3 && response[0] == 0 && response[1] == 0 && response[2] == 0)
            {
                ThrowFacadeError(errorCode, (string)ConcatThreeStrings(StringDecoder.DecodeBase64Unicode(""), GetLastErrorMessage(protocol), StringDecoder.DecodeBase64Unicode("")));
                return;
            }

            // The error codes are multiples of 256, so the OR puts reply byte 2 into the empty low
            // byte. For example, 16843776 | 0x35 = 16843829.
            ThrowFacadeError(errorCode | response[2]);
        }

        /// <summary>
        /// Turns one text line into bytes: tokens separated by single spaces, each parsed as hex.
        /// For example, "0A FF 10" gives 0A FF 10. An empty line gives three zero bytes.
        /// </summary>
        private byte[] ParseHexLine(string line)
        {
            byte[] result;

            if (GetStringLength(line) > 0)
            {
                // If the line starts with the literal prefix, only its first character is removed
                // before splitting.
                if (StringStartsWith(line, StringDecoder.DecodeBase64Unicode("IAA=")))
                {
                    line = (string)RemoveChars(line, 0, 1);
                }

                // Each single space separates two tokens, so a double space or a trailing space
                // produces an empty token, which ParseHexByte cannot convert.
                string[] parts = (string[])SplitString(line, new char[] { ' ' });
                result = new byte[parts.Length];
                int index = 0;
                foreach (string part in parts)
                {
                    result[index++] = ParseHexByte(part, 16);
                }
            }
            else
            {
                result = new byte[3];
            }

            return result;
        }

        /// <summary>
        /// Like ParseHexLine, but it drops the first 36 tokens and writes the rest into a fixed
        /// 15-byte array. Fewer than 15 remaining tokens leave zero bytes at the end; more than 15
        /// overrun the array.
        /// </summary>
        private byte[] ParseHexLineTail(string line)
        {
            byte[] result;

            if (GetStringLength(line) > 0)
            {
                if (StringStartsWith(line, StringDecoder.DecodeBase64Unicode("IAA=")))
                {
                    line = (string)RemoveChars(line, 0, 1);
                }

                string[] parts = (string[])SplitString(line, new char[] { ' ' });
                result = new byte[15];
                int index = 0;
                foreach (string part in parts.Skip(36))
                {
                    result[index++] = ParseHexByte(part, 16);
                }
            }
            else
            {
                result = new byte[3];
            }

            return result;
        }

        /// <summary>
        /// Bit 0x02 of lMode marks the transfer finished and bit 0x04 marks it aborted; one event
        /// can set both. Neither flag is cleared here.
        /// </summary>
        private void OnAxSamDiaxProgress(object sender, _DSamDiaXEvents_ProgressEvent e)
        {
            if ((e.lMode & 0x02) == 0x02)
            {
                this.transmissionFinished = true;
            }

            if ((e.lMode & 0x04) == 0x04)
            {
                this.transmissionAborted = true;
            }
        }

        /// <summary>
        /// Only type-1 status messages count as errors; every other type is ignored.
        /// </summary>
        private void OnAxSamDiaxStatusMessage(object sender, _DSamDiaXEvents_StatusMessageEvent e)
        {
            if (e.lType == 1)
            {
                this.errorMessageReceived = true;
            }
        }

        /// <summary>
        /// Plain concatenation with no separator added; compare CombinePaths.
        /// </summary>
        internal static object CombineStrings(object first, object second) { return string.Concat((string)first, (string)second); }

        internal static bool FileExists(object path) { return System.IO.File.Exists((string)path); }

        internal static object CombinePaths(object first, object second) { return System.IO.Path.Combine((string)first, (string)second); }

        /// <summary>
        /// Returns the converted text of the two DBF files. DownloadProgram treats a null or empty
        /// result as a request to use the fallback text file.
        /// </summary>
        internal static object ConvertDbf(object parArtFile, object parameterFile) { return Vallario.DMUX32Facade.DbfImport.DbfParConverter.Convert((string)parArtFile, (string)parameterFile); }

        internal static bool IsEmptyString(object text) { return string.IsNullOrEmpty((string)text); }

        internal static object GetAxSamDiax(object formSamtec) { return ((Vallario.ServiceTool.SamtecObject.FormSamtec)formSamtec).AxSamDiax; }

        internal static object GetFiles(object device) { return ((AxSAMDIAXLib.AxSamDiaX)device).Files; }

        internal static void SetTargetSystem(object files, int targetSystem) { ((SAMDIAXLib.ISamFileCollection)files).TargetSystem = targetSystem; }

        internal static void SetSyncTimeout(object device, int timeout) { ((AxSAMDIAXLib.AxSamDiaX)device).SyncTimeout = timeout; }

        internal static void SetPcFolder(object files, object folder) { ((SAMDIAXLib.ISamFileCollection)files).PCFolder = (string)folder; }

        internal static object ConcatThreeStrings(object first, object second, object third) { return string.Concat((string)first, (string)second, (string)third); }

        /// <summary>
        /// Returns the collection's Import result; DownloadProgram stops with a different error
        /// code for each import that returns false.
        /// </summary>
        internal static bool ImportFile(object files, object name, int type, object spec) { return ((SAMDIAXLib.ISamFileCollection)files).Import((string)name, type, (string)spec); }

        internal static object GetFileByName(object files, object name) { return ((SAMDIAXLib.ISamFileCollection)files)[(string)name]; }

        internal static object GetFileTransmission(object file) { return ((SAMDIAXLib.ISamFile)file).FileTransmission; }

        internal static int GetBlockNumber(object transmission) { return ((SAMDIAXLib.ISamFileTransmission)transmission).BlockNumber; }

        /// <summary>
        /// Block positions and sizes are indexed from 0 to BlockNumber − 1; the size formula in
        /// DownloadProgram uses the first and last.
        /// </summary>
        internal static int GetBlockPosition(object transmission, int block) { return ((SAMDIAXLib.ISamFileTransmission)transmission).get_BlockPosition(block); }

        internal static int GetBlockSize(object transmission, int block) { return ((SAMDIAXLib.ISamFileTransmission)transmission).get_BlockSize(block); }

        internal static void SetResponse(object transmission, object response) { ((SAMDIAXLib.ISamFileTransmission)transmission).Response = (string)response; }

        internal static void SetResponseMask(object transmission, object mask) { ((SAMDIAXLib.ISamFileTransmission)transmission).ResponseMask = (string)mask; }

        internal static void SetResponseEqual(object transmission, bool equal) { ((SAMDIAXLib.ISamFileTransmission)transmission).ResponseEqual = equal; }

        internal static void SetResponseWhole(object transmission, bool whole) { ((SAMDIAXLib.ISamFileTransmission)transmission).ResponseWhole = whole; }

        internal static void SetSilent(object transmission, bool silent) { ((SAMDIAXLib.ISamFileTransmission)transmission).Silent = silent; }

        internal static byte[] RequestDownloadBytes(object protocol, byte[] request) { return ((Vallario.KWP2000.KWP2000Protocol)protocol).RequestDownload(request); }

        internal static byte[] StartRoutineByLocalId(object protocol, byte routine, byte[] parameters) { return ((Vallario.KWP2000.KWP2000Protocol)protocol).StartRoutineByLocalIdentifier(routine, parameters); }

        internal static void AddProgressHandler(object device, object handler) { ((AxSAMDIAXLib.AxSamDiaX)device).Progress += (AxSAMDIAXLib._DSamDiaXEvents_ProgressEventHandler)handler; }

        internal static void AddStatusMessageHandler(object device, object handler) { ((AxSAMDIAXLib.AxSamDiaX)device).StatusMessage += (AxSAMDIAXLib._DSamDiaXEvents_StatusMessageEventHandler)handler; }

        /// <summary>
        /// Starts the transfer at block 0 in every call from DownloadProgram. The end of the
        /// transfer is signalled through the Progress event, not through this return value.
        /// </summary>
        internal static bool StartTransmission(object transmission, int block) { return ((SAMDIAXLib.ISamFileTransmission)transmission).Start(block); }

        internal static int GetCurrentFilePosition(object transmission) { return ((SAMDIAXLib.ISamFileTransmission)transmission).CurrentFilePosition; }

        /// <summary>
        /// Application.DoEvents handles the calling thread's message queue; it is what lets the
        /// polling loops see event-driven flag changes.
        /// </summary>
        internal static void ProcessMessages() { System.Windows.Forms.Application.DoEvents(); }

        internal static void Sleep(int milliseconds) { System.Threading.Thread.Sleep(milliseconds); }

        internal static object GetLastErrorMessage(object protocol) { return ((Vallario.KWP2000.KWP2000Protocol)protocol).GetLastInterfaceErrorMessage(); }

        internal static void RemoveProgressHandler(object device, object handler) { ((AxSAMDIAXLib.AxSamDiaX)device).Progress -= (AxSAMDIAXLib._DSamDiaXEvents_ProgressEventHandler)handler; }

        internal static void RemoveStatusMessageHandler(object device, object handler) { ((AxSAMDIAXLib.AxSamDiaX)device).StatusMessage -= (AxSAMDIAXLib._DSamDiaXEvents_StatusMessageEventHandler)handler; }

        internal static byte[] ResetEcu(object protocol, byte[] data) { return ((Vallario.KWP2000.KWP2000Protocol)protocol).EcuReset(data); }

        /// <summary>
        /// The whole file is read at once and wrapped in a StringReader, so the file is not held
        /// open while the parameter writes run.
        /// </summary>
        internal static object OpenTextFile(object path) { return new System.IO.StringReader(System.IO.File.ReadAllText((string)path)); }

        internal static byte[] WriteDataByLocalId(object protocol, byte localId, byte[] data) { return ((Vallario.KWP2000.KWP2000Protocol)protocol).WriteDataByLocalID(localId, data); }

        /// <summary>
        /// Uses the string == operator: ordinal and case-sensitive, so an extension differing only
        /// in case matches no branch.
        /// </summary>
        internal static bool AreStringsEqual(object first, object second) { return (string)first == (string)second; }

        internal static object ReadLine(object reader) { return ((System.IO.TextReader)reader).ReadLine(); }

        internal static void CloseReader(object reader) { ((System.IO.TextReader)reader).Close(); }

        internal static object GetParameters(object device) { return ((AxSAMDIAXLib.AxSamDiaX)device).Parameters; }

        /// <summary>
        /// The name is passed to the collection's indexer as an object; DownloadProgram uses this
        /// to look up the same parameter before and after its reset.
        /// </summary>
        internal static object GetParameterByName(object parameters, object name) { return ((SAMDIAXLib.ISamParameterCollection)parameters)[name]; }

        internal static object GetParameterValue(object parameter) { return ((SAMDIAXLib.ISamParameter)parameter).Value; }

        internal static void SetParameterValue(object parameter, object value) { ((SAMDIAXLib.ISamParameter)parameter).Value = (string)value; }

        internal static byte[] StopProtocolCommunication(object protocol) { return ((Vallario.KWP2000.KWP2000Protocol)protocol).StopCommunication(); }

        /// <summary>
        /// Assigning −1 is how StopCommunication deselects the device after each session.
        /// </summary>
        internal static void SetDevice(object device, int deviceId) { ((AxSAMDIAXLib.AxSamDiaX)device).Device = deviceId; }

        internal static int GetDeviceId(object deviceSelection) { return ((IDeviceSelection)deviceSelection).GetDeviceID(); }

        internal static int GetDevice(object device) { return ((AxSAMDIAXLib.AxSamDiaX)device).Device; }

        internal static byte[] StartProtocolCommunication(object protocol) { return ((Vallario.KWP2000.KWP2000Protocol)protocol).StartCommunication(); }

        internal static byte[] StartDiagnosticSessionWithData(object protocol, byte session, byte[] data) { return ((Vallario.KWP2000.KWP2000Protocol)protocol).StartDiagnosticSession(session, data); }

        internal static byte[] RequestSecurityAccess(object protocol, byte level, byte[] key) { return ((Vallario.KWP2000.KWP2000Protocol)protocol).SecurityAccess(level, key); }

        internal static byte[] StartDefaultDiagnosticSession(object protocol, byte session) { return ((Vallario.KWP2000.KWP2000Protocol)protocol).StartDiagnosticSession(session); }

        internal static byte[] ReadEcuIdentificationData(object protocol, byte option) { return ((Vallario.KWP2000.KWP2000Protocol)protocol).ReadEcuIdentification(option); }

        /// <summary>
        /// Encoding.Default depends on the runtime and system, so the decoded identification
        /// strings can vary from machine to machine.
        /// </summary>
        internal static object GetDefaultEncoding() { return System.Text.Encoding.Default; }

        internal static object DecodeString(object encoding, byte[] bytes) { return ((System.Text.Encoding)encoding).GetString(bytes); }

        internal static void SetEcuSerialNumber(object ecuInfo, object value) { ((Vallario.ZR32AFacade.EcuInfoCallResult)ecuInfo).ECUSN = (string)value; }

        internal static void SetSsfldSerialNumber(object ecuInfo, object value) { ((Vallario.ZR32AFacade.EcuInfoCallResult)ecuInfo).SSFLDSN = (string)value; }

        internal static object AppendText(object builder, object text) { return ((System.Text.StringBuilder)builder).Append((string)text); }

        internal static object GetSsfldSerialNumber(object ecuInfo) { return ((Vallario.ZR32AFacade.EcuInfoCallResult)ecuInfo).SSFLDSN; }

        internal static void SetSsfldVersionNumber(object ecuInfo, object value) { ((Vallario.ZR32AFacade.EcuInfoCallResult)ecuInfo).SSFLDSVN = (string)value; }

        internal static void SetSsecuSerialNumber(object ecuInfo, object value) { ((Vallario.ZR32AFacade.EcuInfoCallResult)ecuInfo).SSECUSN = (string)value; }

        internal static void SetSsecuVersionNumber(object ecuInfo, object value) { ((Vallario.ZR32AFacade.EcuInfoCallResult)ecuInfo).SSECUSVN = (string)value; }

        internal static void SetSplcSerialNumber(object ecuInfo, object value) { ((Vallario.ZR32AFacade.EcuInfoCallResult)ecuInfo).SSPLCSN = (string)value; }

        internal static void SetSplcVersionNumber(object ecuInfo, object value) { ((Vallario.ZR32AFacade.EcuInfoCallResult)ecuInfo).SSPLCSVN = (string)value; }

        internal static int GetStringLength(object text) { return ((string)text).Length; }

        internal static bool StringStartsWith(object text, object prefix) { return ((string)text).StartsWith((string)prefix); }

        internal static object RemoveChars(object text, int startIndex, int count) { return ((string)text).Remove(startIndex, count); }

        internal static object SplitString(object text, char[] separators) { return ((string)text).Split(separators); }

        /// <summary>
        /// Convert.ToByte with base 16 throws FormatException for text that is not hex and
        /// OverflowException for values above FF, and those exceptions leave the session open.
        /// </summary>
        internal static byte ParseHexByte(object text, int fromBase) { return System.Convert.ToByte((string)text, fromBase); }
    }
}
