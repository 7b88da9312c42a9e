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

        private object logProtocol;
        object formSamtec;

        private static object deviceSelection;
        static object customerAccess;
        private object ecuInfoCallResult;

        private bool transmissionFinished;

        private bool transmissionAborted;

        private bool errorMessageReceived;

        public event EventHandler<FacadeEventArgs> FacadeEvent;

        public DMUX32Facade(FormSamtec formSamtec)
        {
            this.formSamtec = formSamtec;
            this.logProtocol = new KWP2000Protocol(formSamtec.AxSamDiax);
            this.ecuInfoCallResult = new EcuInfoCallResult();
        }

        public void Initialize(ICustomerAccess customerAccess, IDeviceSelection deviceSelection)
        {
            DMUX32Facade.customerAccess = customerAccess;
            DMUX32Facade.deviceSelection = deviceSelection;
        }

        public EcuInfoCallResult GetEcuInfo()
        {
            return (EcuInfoCallResult)this.ecuInfoCallResult;
        }

        public void ReadEcuInfo()
        {
            StartSession(131, 3);
            ReadEcuIdentification();
            StopCommunication();
        }

        public void DownloadProgram(string path, string extension)
        {
            bool imported;
            byte[] response;
            byte[] request;
            SamFileTransmission transmission;
            long firstFileSize = 0L;
            long secondFileSize = 0L;
            long programFileSize = 0L;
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

            if (!FileExists(CombineStrings(path, StringDecoder.DecodeBase64Unicode("XABEAE0AMwAyADEAMAA1AC4AQgBJAE4A"))))
            {
                ThrowFacadeError(17242880u);
            }

            if (!FileExists(CombineStrings(path, StringDecoder.DecodeBase64Unicode("XABQAFIATwBHAC4AVgBSAFMA"))))
            {
                ThrowFacadeError(17243136u);
            }

            parameterText = (string)ConvertDbf(CombinePaths(path, StringDecoder.DecodeBase64Unicode("UABBAFIAQQBfAEEAUgBUAC4ARABCAEYA")), CombinePaths(path, StringDecoder.DecodeBase64Unicode("UABBAFIAQQBNAEUAVABFAC4ARABCAEYA")));
            if (IsEmptyString(parameterText) && !FileExists(CombineStrings(path, StringDecoder.DecodeBase64Unicode("XABEAE0AMwAyADEAMAA1AC4AUABBAFIA"))))
            {
                ThrowFacadeError(17243392u);
            }

            SetTargetSystem(GetFiles(GetAxSamDiax(formSamtec)), 0);
            SetSyncTimeout(GetAxSamDiax(formSamtec), 60000);
            SetPcFolder(GetFiles(GetAxSamDiax(formSamtec)), path);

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

            transmission = (SamFileTransmission)GetFileTransmission(GetFileByName(GetFiles(GetAxSamDiax(formSamtec)), StringDecoder.DecodeBase64Unicode("UABSAE8ARwAuAHMAYgAyAA==")));
            programFileSize = GetBlockPosition(transmission, GetBlockNumber(transmission) - 1) + GetBlockSize(transmission, GetBlockNumber(transmission) - 1) - GetBlockPosition(transmission, 0);

            transmission = (SamFileTransmission)GetFileTransmission(GetFileByName(GetFiles(GetAxSamDiax(formSamtec)), StringDecoder.DecodeBase64Unicode("")));
            secondFileSize = GetBlockPosition(transmission, GetBlockNumber(transmission) - 1) + GetBlockSize(transmission, GetBlockNumber(transmission) - 1) - GetBlockPosition(transmission, 0);

            transmission = (SamFileTransmission)GetFileTransmission(GetFileByName(GetFiles(GetAxSamDiax(formSamtec)), StringDecoder.DecodeBase64Unicode("XABEAE0AMwAyADEAMAA1AC4AQgBJAE4A")));
            firstFileSize = GetBlockPosition(transmission, GetBlockNumber(transmission) - 1) + GetBlockSize(transmission, GetBlockNumber(transmission) - 1) - GetBlockPosition(transmission, 0);

            totalSize = programFileSize + secondFileSize + firstFileSize + additionalSize;

            SetResponse(transmission, StringDecoder.DecodeBase64Unicode("NwAxACAARgBEAA=="));
            SetResponseMask(transmission, StringDecoder.DecodeBase64Unicode("RgBGACAARgBGAA=="));
            SetResponseEqual(transmission, true);
            SetResponseWhole(transmission, true);
            SetSilent(transmission, false);

            StartSessionWithData(133, 5, 5);

            status = 1;
            step = 2;
            OnFacadeEvent(new FacadeEventArgs(status, step, progress));

            offset = 0L;
            startPosition = GetBlockPosition(transmission, 0);

            request = new byte[7];
            request[0] = 8;
            request[1] = 0;
            request[2] = 0;
            request[3] = 0;
            request[4] = 8;
            request[5] = 0;
            request[6] = 0;
            response = RequestDownloadBytes(logProtocol, request);
            CheckResponse(response, 116, 17236992u);

            response = StartRoutineByLocalId(logProtocol, 253, new byte[] { 10 });
            CheckResponse(response, 113, 17237248u);

            status = 3;
            step = 3;

            AddProgressHandler(GetAxSamDiax(formSamtec), new _DSamDiaXEvents_ProgressEventHandler(OnAxSamDiaxProgress));
            AddStatusMessageHandler(GetAxSamDiax(formSamtec), new _DSamDiaXEvents_StatusMessageEventHandler(OnAxSamDiaxStatusMessage));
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
                ThrowFacadeError(17237504u, (string)ConcatThreeStrings(StringDecoder.DecodeBase64Unicode(""), GetLastErrorMessage(logProtocol), StringDecoder.DecodeBase64Unicode("")));
            }

            transmission = (SamFileTransmission)GetFileTransmission(GetFileByName(GetFiles(GetAxSamDiax(formSamtec)), StringDecoder.DecodeBase64Unicode("")));
            SetResponse(transmission, StringDecoder.DecodeBase64Unicode("NwAxACAARgBEAA=="));
            SetResponseMask(transmission, StringDecoder.DecodeBase64Unicode("RgBGACAARgBGAA=="));
            SetResponseEqual(transmission, true);
            SetResponseWhole(transmission, true);
            SetSilent(transmission, false);

            AddProgressHandler(GetAxSamDiax(formSamtec), new _DSamDiaXEvents_ProgressEventHandler(OnAxSamDiaxProgress));
            AddStatusMessageHandler(GetAxSamDiax(formSamtec), new _DSamDiaXEvents_StatusMessageEventHandler(OnAxSamDiaxStatusMessage));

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
                ThrowFacadeError(17237760u, (string)ConcatThreeStrings(StringDecoder.DecodeBase64Unicode(""), GetLastErrorMessage(logProtocol), StringDecoder.DecodeBase64Unicode("")));
            }

            status = 3;
            step = 4;
            OnFacadeEvent(new FacadeEventArgs(status, step, progress));

            response = StartRoutineByLocalId(logProtocol, 253, new byte[] { 12 });
            CheckResponse(response, 113, 17238016u);

            StopCommunication();
            StartSessionWithData(133, 5, 5, 20);

            transmission = (SamFileTransmission)GetFileTransmission(GetFileByName(GetFiles(GetAxSamDiax(formSamtec)), StringDecoder.DecodeBase64Unicode("UABSAE8ARwAuAHMAYgAyAA==")));
            SetResponse(transmission, StringDecoder.DecodeBase64Unicode("NwAxACAARgBEAA=="));
            SetResponseMask(transmission, StringDecoder.DecodeBase64Unicode("RgBGACAARgBGAA=="));
            SetResponseEqual(transmission, true);
            SetResponseWhole(transmission, true);
            SetSilent(transmission, false);

            offset = firstFileSize + secondFileSize;
            startPosition = GetBlockPosition(transmission, 0);

            request = new byte[7];
            request[0] = 34;
            request[1] = 0;
            request[2] = 0;
            request[3] = 0;
            request[4] = 30;
            request[5] = 0;
            request[6] = 0;
            response = RequestDownloadBytes(logProtocol, request);
            CheckResponse(response, 116, 17238272u);

            status = 4;
            step = 2;
            OnFacadeEvent(new FacadeEventArgs(status, step, progress));

            response = StartRoutineByLocalId(logProtocol, 253, new byte[] { 10 });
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
                ThrowFacadeError(17238784u, (string)ConcatThreeStrings(StringDecoder.DecodeBase64Unicode(""), GetLastErrorMessage(logProtocol), StringDecoder.DecodeBase64Unicode("")));
            }

            status = 4;
            step = 4;
            response = StartRoutineByLocalId(logProtocol, 253, new byte[] { 12 });
            CheckResponse(response, 113, 17239040u);
            OnFacadeEvent(new FacadeEventArgs(status, step, progress));

            status = 1;
            step = 5;
            response = ResetEcu(logProtocol, new byte[] { 1 });
            CheckResponse(response, 81, 17239296u);
            OnFacadeEvent(new FacadeEventArgs(status, step, progress));

            StopCommunication();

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
            progress = 99;
            OnFacadeEvent(new FacadeEventArgs(status, step, progress));

            StartSession(131, 3, 20);

            response = WriteDataByLocalId(logProtocol, 31, new byte[] { 43 });
            CheckResponse(response, 123, 17239808u);

            if (AreStringsEqual(extension, StringDecoder.DecodeBase64Unicode("TQBPAEsASQAzADIAQwBfAEEA")) || AreStringsEqual(extension, StringDecoder.DecodeBase64Unicode("TQBPAEsASQAzADIATQBfAEEA")))
            {
                response = WriteDataByLocalId(logProtocol, 0, ParseHexLine((string)ReadLine2(reader)));
                CheckResponse(response, 123, 17240064u);

                response = WriteDataByLocalId(logProtocol, 31, new byte[] { 23 });
                CheckResponse(response, 123, 17240320u);

                for (byte index = 1; index <= 12; index++)
                {
                    response = WriteDataByLocalId(logProtocol, index, ParseHexLine((string)ReadLine2(reader)));
                    CheckResponse(response, 123, 17240576u);
                }
            }
            else if (AreStringsEqual(extension, StringDecoder.DecodeBase64Unicode("RABNAFUAWAAzADIAQwBfAEEA")) || AreStringsEqual(extension, StringDecoder.DecodeBase64Unicode("RABNAFUAWAAzADIATQBfAEEA")))
            {
                response = WriteDataByLocalId(logProtocol, 0, ParseHexLineTail((string)ReadLine2(reader)));
                CheckResponse(response, 123, 17240064u);

                for (byte index = 1; index <= 12; index++)
                {
                    ReadLine2(reader);
                }
            }

            response = WriteDataByLocalId(logProtocol, 31, new byte[] { 230 });
            CheckResponse(response, 123, 17240832u);

            response = WriteDataByLocalId(logProtocol, 1, ParseHexLine((string)ReadLine2(reader)));
            CheckResponse(response, 123, 17241088u);

            response = WriteDataByLocalId(logProtocol, 2, ParseHexLine((string)ReadLine2(reader)));
            CheckResponse(response, 123, 17241344u);

            response = WriteDataByLocalId(logProtocol, 4, ParseHexLine((string)ReadLine2(reader)));
            CheckResponse(response, 123, 17241600u);

            response = WriteDataByLocalId(logProtocol, 31, new byte[] { 43 });
            CheckResponse(response, 123, 17241856u);

            response = WriteDataByLocalId(logProtocol, 1, ParseHexLine((string)ReadLine2(reader)));
            CheckResponse(response, 123, 17242112u);

            response = WriteDataByLocalId(logProtocol, 2, ParseHexLine((string)ReadLine2(reader)));
            CheckResponse(response, 123, 17242368u);

            CloseReader(reader);

            savedParameterValue = (string)GetParameterValue(GetParameterByName(GetParameters(GetAxSamDiax(formSamtec)), StringDecoder.DecodeBase64Unicode("UABJAEQAXwBQADIATQBBAFgA")));
            SetParameterValue(GetParameterByName(GetParameters(GetAxSamDiax(formSamtec)), StringDecoder.DecodeBase64Unicode("UABJAEQAXwBQADIATQBBAFgA")), StringDecoder.DecodeBase64Unicode("MgAwADAAMAAwAA=="));

            response = ResetEcu(logProtocol, new byte[] { 129 });
            CheckResponse(response, 81, 17242624u);

            SetParameterValue(GetParameterByName(GetParameters(GetAxSamDiax(formSamtec)), StringDecoder.DecodeBase64Unicode("UABJAEQAXwBQADIATQBBAFgA")), savedParameterValue);

            StopCommunication();
            StartSession(131, 3, 20);
            ReadEcuIdentification();

            progress = 100;
            OnFacadeEvent(new FacadeEventArgs(status, step, progress));

            StopCommunication();
        }

        #region Event handlers

        protected void OnFacadeEvent(FacadeEventArgs facadeEventArgs)
        {
            var handler = this.FacadeEvent;
            if (handler != null)
            {
                handler(this, facadeEventArgs);
            }
        }

        #endregion

        private void StopCommunication()
        {
            StopProtocolCommunication(logProtocol);
            SetDevice(GetAxSamDiax(formSamtec), -1);
        }

        private void StartSessionWithData(byte session, byte securityLevel, byte sessionData)
        {
            StartSessionWithData(session, securityLevel, sessionData, 1);
        }

        private void StartSessionWithData(byte session, byte securityLevel, byte sessionData, int attempts)
        {
            byte[] response = null;
            byte expected;
            uint errorCode;

            SetDevice(GetAxSamDiax(formSamtec), GetDeviceId(deviceSelection));
            if (GetDevice(GetAxSamDiax(formSamtec)) != GetDeviceId(deviceSelection))
            {
                ThrowFacadeError(16843008u);
            }

            expected = 193;
            errorCode = 16843264u;
            for (int attempt = 0; attempt < attempts; attempt++)
            {
                if (expected == 193)
                {
                    response = StartProtocolCommunication(logProtocol);
                    if (response[0] == expected)
                    {
                        expected = 80;
                        errorCode = 16843520u;
                    }
                }

                if (expected == 80)
                {
                    response = StartDiagnosticSessionWithData(logProtocol, session, new byte[] { sessionData });
                    if (response[0] == expected)
                    {
                        break;
                    }
                }

                Sleep(200);
            }

            CheckResponse(response, expected, errorCode);

            response = RequestSecurityAccess(logProtocol, securityLevel, null);
            CheckResponse(response, 103, 16843776u);

            byte[] key = CalculateKey(securityLevel, new byte[] { response[2], response[3], response[4], response[5] });
            response = RequestSecurityAccess(logProtocol, (byte)(securityLevel + 1), new byte[] { key[0], key[1], key[2], key[3] });
            CheckResponse(response, 103, 16844032u);
        }

        private void StartSession(byte session, byte securityLevel)
        {
            StartSession(session, securityLevel, 1);
        }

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

            expected = 193;
            errorCode = 16844544u;
            for (int attempt = 0; attempt < attempts; attempt++)
            {
                if (expected == 193)
                {
                    response = StartProtocolCommunication(logProtocol);
                    if (response[0] == expected)
                    {
                        expected = 80;
                        errorCode = 16844800u;
                    }
                }

                if (expected == 80)
                {
                    response = StartDefaultDiagnosticSession(logProtocol, session);
                    if (response[0] == expected)
                    {
                        break;
                    }
                }

                Sleep(200);
            }

            CheckResponse(response, expected, errorCode);

            response = RequestSecurityAccess(logProtocol, securityLevel, null);
            CheckResponse(response, 103, 16845056u);

            byte[] key = CalculateKey(securityLevel, new byte[] { response[2], response[3], response[4], response[5] });
            response = RequestSecurityAccess(logProtocol, (byte)(securityLevel + 1), new byte[] { key[0], key[1], key[2], key[3] });
            CheckResponse(response, 103, 16845312u);
        }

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

            seedValue = seed[3] + ((uint)seed[2] << 8) + ((uint)seed[1] << 16) + ((uint)seed[0] << 24);
            key = quadraticFactor * (seedValue * seedValue) + linearFactor * seedValue + constant;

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

        private void ThrowFacadeError(uint errorCode, string message)
        {
            StopCommunication();
            throw new FacadeException(errorCode, message);
        }

        private byte[] CopyRange(byte[] buf1, int index, int len)
        {
            var buf2 = new byte[len];
            int k = 0;
            for (int i = index; i < index + len; i++)
            {
                buf2[k] = buf1[i];
                k++;
            }
            return buf2;
        }

        private byte[] CopyFrom(byte[] buf1, int index)
        {
            var buf2 = new byte[buf1.Length - index];
            for (int i = index; i < buf1.Length; i++)
            {
                buf2[i - index] = buf1[i];
            }
            return buf2;
        }

        private void ReadEcuIdentification()
        {
            byte[] buf;
            int j;
            StringBuilder hex;

            buf = ReadEcuIdentificationData(logProtocol, 160);
            CheckResponse(buf, 90, 17039616u);
            SetEcuSerialNumber(ecuInfoCallResult, DecodeString(GetDefaultEncoding(), CopyRange(buf, 5, 6)));

            buf = ReadEcuIdentificationData(logProtocol, 141);
            CheckResponse(buf, 90, 17039872u);
            SetSsfldSerialNumber(ecuInfoCallResult, DecodeString(GetDefaultEncoding(), CopyRange(buf, 2, 4)));
            hex = new StringBuilder();
            for (j = 6; j < 9; j++)
            {
                AppendText(hex, buf[j].ToString("X2"));
            }
            SetSsfldSerialNumber(ecuInfoCallResult, CombineStrings(GetSsfldSerialNumber(ecuInfoCallResult), hex.ToString()));

            buf = ReadEcuIdentificationData(logProtocol, 142);
            CheckResponse(buf, 90, 17040128u);
            hex = new StringBuilder();
            for (j = 2; j < 9; j++)
            {
                AppendText(hex, buf[j].ToString("X2"));
            }
            SetSsfldVersionNumber(ecuInfoCallResult, hex.ToString());

            buf = ReadEcuIdentificationData(logProtocol, 148);
            CheckResponse(buf, 90, 17040384u);
            SetSsecuSerialNumber(ecuInfoCallResult, DecodeString(GetDefaultEncoding(), CopyFrom(buf, 2)));

            buf = ReadEcuIdentificationData(logProtocol, 149);
            CheckResponse(buf, 90, 17040640u);
            hex = new StringBuilder();
            for (j = 2; j < 9; j++)
            {
                AppendText(hex, buf[j].ToString("X2"));
            }
            SetSsecuVersionNumber(ecuInfoCallResult, hex.ToString());

            buf = ReadEcuIdentificationData(logProtocol, 252);
            CheckResponse(buf, 90, 17040896u);
            SetSplcSerialNumber(ecuInfoCallResult, DecodeString(GetDefaultEncoding(), CopyFrom(buf, 2)));

            buf = ReadEcuIdentificationData(logProtocol, 253);
            CheckResponse(buf, 90, 17041152u);
            SetSplcVersionNumber(ecuInfoCallResult, DecodeString(GetDefaultEncoding(), CopyFrom(buf, 2)));
        }

        private void CheckResponse(byte[] response, byte expected, uint errorCode)
        {
            if (response[0] == expected)
            {
                return;
            }

            if (response.Length == 3 && response[0] == 0 && response[1] == 0 && response[2] == 0)
            {
                ThrowFacadeError(errorCode, (string)ConcatThreeStrings(StringDecoder.DecodeBase64Unicode(""), GetLastErrorMessage(logProtocol), StringDecoder.DecodeBase64Unicode("")));
                return;
            }

            ThrowFacadeError(errorCode | response[2]);
        }

        private byte[] ParseHexLine(string line)
        {
            byte[] result;

            if (GetStringLength(line) > 0)
            {
                if (StringStartsWith(line, StringDecoder.DecodeBase64Unicode("IAA=")))
                {
                    line = (string)RemoveChars(line, 0, 1);
                }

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

        private void OnAxSamDiaxStatusMessage(object sender, _DSamDiaXEvents_StatusMessageEvent e)
        {
            if (e.lType == 1)
            {
                this.errorMessageReceived = true;
            }
        }

        internal static object CombineStrings(object b, object e) { return string.Concat((string)b, (string)e); }

        internal static bool FileExists(object b) { return System.IO.File.Exists((string)b); }

        internal static object CombinePaths(object b, object e) { return System.IO.Path.Combine((string)b, (string)e); }

        internal static object ConvertDbf(object b, object e) { return Vallario.DMUX32Facade.DbfImport.DbfParConverter.Convert((string)b, (string)e); }

        internal static bool IsEmptyString(object b) { return string.IsNullOrEmpty((string)b); }

        internal static object GetAxSamDiax(object b) { return ((Vallario.ServiceTool.SamtecObject.FormSamtec)b).AxSamDiax; }

        internal static object GetFiles(object b) { return ((AxSAMDIAXLib.AxSamDiaX)b).Files; }

        internal static void SetTargetSystem(object b, int e) { ((SAMDIAXLib.ISamFileCollection)b).TargetSystem = e; }

        internal static void SetSyncTimeout(object b, int e) { ((AxSAMDIAXLib.AxSamDiaX)b).SyncTimeout = e; }

        internal static void SetPcFolder(object b, object e) { ((SAMDIAXLib.ISamFileCollection)b).PCFolder = (string)e; }

        internal static object ConcatThreeStrings(object b, object e, object p) { return string.Concat((string)b, (string)e, (string)p); }

        internal static bool ImportFile(object b, object e, int p, object @as) { return ((SAMDIAXLib.ISamFileCollection)b).Import((string)e, p, (string)@as); }

        internal static object GetFileByName(object b, object e) { return ((SAMDIAXLib.ISamFileCollection)b)[(string)e]; }

        internal static object GetFileTransmission(object b) { return ((SAMDIAXLib.ISamFile)b).FileTransmission; }

        internal static int GetBlockNumber(object b) { return ((SAMDIAXLib.ISamFileTransmission)b).BlockNumber; }

        internal static int GetBlockPosition(object b, int e) { return ((SAMDIAXLib.ISamFileTransmission)b).get_BlockPosition(e); }

        internal static int GetBlockSize(object b, int e) { return ((SAMDIAXLib.ISamFileTransmission)b).get_BlockSize(e); }

        internal static void SetResponse(object b, object e) { ((SAMDIAXLib.ISamFileTransmission)b).Response = (string)e; }

        internal static void SetResponseMask(object b, object e) { ((SAMDIAXLib.ISamFileTransmission)b).ResponseMask = (string)e; }

        internal static void SetResponseEqual(object b, bool e) { ((SAMDIAXLib.ISamFileTransmission)b).ResponseEqual = e; }

        internal static void SetResponseWhole(object b, bool e) { ((SAMDIAXLib.ISamFileTransmission)b).ResponseWhole = e; }

        internal static void SetSilent(object b, bool e) { ((SAMDIAXLib.ISamFileTransmission)b).Silent = e; }

        internal static byte[] RequestDownloadBytes(object b, byte[] e) { return ((Vallario.KWP2000.KWP2000Protocol)b).RequestDownload(e); }

        internal static byte[] StartRoutineByLocalId(object b, byte e, byte[] p) { return ((Vallario.KWP2000.KWP2000Protocol)b).StartRoutineByLocalIdentifier(e, p); }

        internal static void AddProgressHandler(object b, object e) { ((AxSAMDIAXLib.AxSamDiaX)b).Progress += (AxSAMDIAXLib._DSamDiaXEvents_ProgressEventHandler)e; }

        internal static void AddStatusMessageHandler(object b, object e) { ((AxSAMDIAXLib.AxSamDiaX)b).StatusMessage += (AxSAMDIAXLib._DSamDiaXEvents_StatusMessageEventHandler)e; }

        internal static bool StartTransmission(object b, int e) { return ((SAMDIAXLib.ISamFileTransmission)b).Start(e); }

        internal static int GetCurrentFilePosition(object b) { return ((SAMDIAXLib.ISamFileTransmission)b).CurrentFilePosition; }

        internal static void ProcessMessages() { System.Windows.Forms.Application.DoEvents(); }

        internal static void Sleep(int b) { System.Threading.Thread.Sleep(b); }

        internal static object GetLastErrorMessage(object e) { return ((Vallario.KWP2000.KWP2000Protocol)e).GetLastInterfaceErrorMessage(); }

        internal static void RemoveProgressHandler(object b, object e) { ((AxSAMDIAXLib.AxSamDiaX)b).Progress -= (AxSAMDIAXLib._DSamDiaXEvents_ProgressEventHandler)e; }

        internal static void RemoveStatusMessageHandler(object b, object e) { ((AxSAMDIAXLib.AxSamDiaX)b).StatusMessage -= (AxSAMDIAXLib._DSamDiaXEvents_StatusMessageEventHandler)e; }

        internal static byte[] ResetEcu(object b, byte[] e) { return ((Vallario.KWP2000.KWP2000Protocol)b).EcuReset(e); }

        internal static object OpenTextFile(object b) { return new System.IO.StringReader(System.IO.File.ReadAllText((string)b)); }

        internal static byte[] WriteDataByLocalId(object b, byte e, byte[] p) { return ((Vallario.KWP2000.KWP2000Protocol)b).WriteDataByLocalID(e, p); }

        internal static bool AreStringsEqual(object b, object e) { return (string)b == (string)e; }

        internal static object ReadLine2(object b) { return ((System.IO.TextReader)b).ReadLine(); }

        internal static void CloseReader(object b) { ((System.IO.TextReader)b).Close(); }

        internal static object GetParameters(object b) { return ((AxSAMDIAXLib.AxSamDiaX)b).Parameters; }

        internal static object GetParameterByName(object b, object e) { return ((SAMDIAXLib.ISamParameterCollection)b)[e]; }

        internal static object GetParameterValue(object b) { return ((SAMDIAXLib.ISamParameter)b).Value; }

        internal static void SetParameterValue(object b, object e) { ((SAMDIAXLib.ISamParameter)b).Value = (string)e; }

        internal static byte[] StopProtocolCommunication(object b) { return ((Vallario.KWP2000.KWP2000Protocol)b).StopCommunication(); }

        internal static void SetDevice(object b, int e) { ((AxSAMDIAXLib.AxSamDiaX)b).Device = e; }

        internal static int GetDeviceId(object b) { return ((IDeviceSelection)b).GetDeviceID(); }

        internal static int GetDevice(object b) { return ((AxSAMDIAXLib.AxSamDiaX)b).Device; }

        internal static byte[] StartProtocolCommunication(object b) { return ((Vallario.KWP2000.KWP2000Protocol)b).StartCommunication(); }

        internal static byte[] StartDiagnosticSessionWithData(object b, byte e, byte[] p) { return ((Vallario.KWP2000.KWP2000Protocol)b).StartDiagnosticSession(e, p); }

        internal static byte[] RequestSecurityAccess(object b, byte e, byte[] p) { return ((Vallario.KWP2000.KWP2000Protocol)b).SecurityAccess(e, p); }

        internal static byte[] StartDefaultDiagnosticSession(object b, byte e) { return ((Vallario.KWP2000.KWP2000Protocol)b).StartDiagnosticSession(e); }

        internal static byte[] ReadEcuIdentificationData(object b, byte e) { return ((Vallario.KWP2000.KWP2000Protocol)b).ReadEcuIdentification(e); }

        internal static object GetDefaultEncoding() { return System.Text.Encoding.Default; }

        internal static object DecodeString(object b, byte[] e) { return ((System.Text.Encoding)b).GetString(e); }

        internal static void SetEcuSerialNumber(object b, object e) { ((Vallario.ZR32AFacade.EcuInfoCallResult)b).ECUSN = (string)e; }

        internal static void SetSsfldSerialNumber(object b, object e) { ((Vallario.ZR32AFacade.EcuInfoCallResult)b).SSFLDSN = (string)e; }

        internal static object AppendText(object b, object e) { return ((System.Text.StringBuilder)b).Append((string)e); }

        internal static object GetSsfldSerialNumber(object b) { return ((Vallario.ZR32AFacade.EcuInfoCallResult)b).SSFLDSN; }

        internal static void SetSsfldVersionNumber(object b, object e) { ((Vallario.ZR32AFacade.EcuInfoCallResult)b).SSFLDSVN = (string)e; }

        internal static void SetSsecuSerialNumber(object b, object e) { ((Vallario.ZR32AFacade.EcuInfoCallResult)b).SSECUSN = (string)e; }

        internal static void SetSsecuVersionNumber(object b, object e) { ((Vallario.ZR32AFacade.EcuInfoCallResult)b).SSECUSVN = (string)e; }

        internal static void SetSplcSerialNumber(object b, object e) { ((Vallario.ZR32AFacade.EcuInfoCallResult)b).SSPLCSN = (string)e; }

        internal static void SetSplcVersionNumber(object b, object e) { ((Vallario.ZR32AFacade.EcuInfoCallResult)b).SSPLCSVN = (string)e; }

        internal static int GetStringLength(object b) { return ((string)b).Length; }

        internal static bool StringStartsWith(object b, object e) { return ((string)b).StartsWith((string)e); }

        internal static object RemoveChars(object b, int e, int p) { return ((string)b).Remove(e, p); }

        internal static object SplitString(object b, char[] e) { return ((string)b).Split(e); }

        internal static byte ParseHexByte(object b, int e) { return System.Convert.ToByte((string)b, e); }
    }
}
