/*
 * Downloads a file held by the SamDiaX ActiveX control into a CBCU over KWP2000 in three phases,
 * run from ExecuteBegin before the base step: an optional start routine, a block loop and an
 * optional end routine. SetTransmissionData, called from BeginTransmission, loads the file
 * transmission object into sft, so it must run before PerformTransmission. For each block, a
 * requestDownload opens the transfer and the control sends the data while the UI thread polls and
 * pumps messages. Two event handlers turn control events into flags that end the wait, and a
 * requestTransferExit then closes the block. Subclasses supply the memory range and file key, and
 * IsCBCU3 switches between two protocol variants.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Vallario.ServiceTool.Interface;
using Vallario.ServiceTool.Plugin.Common.Operations;
using Vallario.ServiceTool.SamtecObject;

namespace Vallario.ServiceTool.Plugin.CBCU.Facade.Operations
{
    public abstract class TransmitDownloadCBCUOperation : DownloadCBCUOperation
    {
        /// <summary>
        /// Set only by SetTransmissionData; every later step reads block addresses, sizes and
        /// positions from it.
        /// </summary>
        private SAMDIAXLib.ISamFileTransmission sft;
        /// <summary>
        /// Position of block 0, used as the zero point of the progress value for every block.
        /// </summary>
        private int blockBeginAddress;
        /// <summary>
        /// Set by the progress handler when an event carries bit 2; it ends the wait loop for the
        /// current block.
        /// </summary>
        private bool transmitNegotiationError;
        /// <summary>
        /// Counts consecutive progress events carrying bit 4 and drops to 0 on any event without
        /// it; the wait ends at 4 on a CBCU3 and at 1 otherwise.
        /// </summary>
        private int currentPossibleResend;
        /// <summary>
        /// Set when a status message of type 1 or 2 arrives; the block then fails with error
        /// 0x70700.
        /// </summary>
        private bool isResendByNegotiationContinueRequest;

        /// <summary>
        /// Pattern and mask are decoded from base64 Unicode text and handed to the control in
        /// SetTransmissionData; both are virtual so subclasses can change the expected reply.
        /// </summary>
        public virtual String ResponsePattern => StringDecoder.DecodeBase64Unicode("NwA2ACAAMAAwACAAMAAwAA==");

        public virtual String ResponseMask => StringDecoder.DecodeBase64Unicode("RgBGACAAMAAwACAAMAAwAA==");

        public abstract int MemoryBeginAddress { get; }

        public abstract int MemoryEndAddress { get; }

        public abstract String FileKey { get; }

        public override float BeginProgressWeight => 1;

        /// <summary>
        /// Size recorded for FileKey in TransmitSizes, or 0 when there is no entry; it is the
        /// denominator of the block progress.
        /// </summary>
        public long TransmitSize => TransmitSizes.ContainsKey(FileKey)
            ? TransmitSizes[FileKey]
            : 0;

        /// <summary>
        /// False when no size was recorded or the size is 0, in which case ExecuteBegin skips the
        /// transfer entirely.
        /// </summary>
        public bool IsLoaded => (TransmitSize > 0);

        public TransmitDownloadCBCUOperation(Operation operation, float progressWeight)
            : base(operation, progressWeight)
        {
        }

        protected override void ExecuteBegin()
        {
            // Each step stops the operation on failure, so base.ExecuteBegin runs only after a
            // full transfer or when nothing is loaded.
            if (IsLoaded)
            {
                if (!BeginTransmission())
                {
                    return;
                }

                if (!PerformTransmission())
                {
                    return;
                }

                if (!EndTransmission())
                {
                    return;
                }
            }

            base.ExecuteBegin();
        }

        /// <summary>
        /// starts the file transmission
        /// </summary>
        /// <returns><c>true</c> on success, <c>false</c> on on error</returns>
        /// <remarks>
        /// sends startRoutine via KWP2000 protocol
        /// </remarks>
        protected virtual bool BeginTransmission()
        {
            SetTransmissionData();

            // On a CBCU3 no start routine is sent; only the control is prepared.
            if (IsCBCU3 != true)
            {
                const int memoryRange = 3 + 3;
                // Seven bytes: 0x09 followed by the begin and end addresses as three big-endian
                // bytes each, so only the low 24 bits count; a begin of 0x012345 becomes 01 23 45.
                byte[] request = new byte[memoryRange + 1];
                request[0] = 0x09;
                request[1] = (byte)((MemoryBeginAddress & 0xff0000) >> 16);
                request[2] = (byte)((MemoryBeginAddress & 0xff00) >> 8);
                request[3] = (byte)(MemoryBeginAddress & 0xff);
                request[4] = (byte)((MemoryEndAddress & 0xff0000) >> 16);
                request[5] = (byte)((MemoryEndAddress & 0xff00) >> 8);
                request[6] = (byte)(MemoryEndAddress & 0xff);
                byte[] response = Kwp2000.StartRoutineByLocalIdentifier(0xfd, request);
                // 0x71 is the KWP2000 positive reply to startRoutineByLocalIdentifier; any other
                // reply fails with 0x70500.
                if (!CheckKWPResult(response, 0x71, 0x70500))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// performs the transmission
        /// </summary>
        /// <returns><c>true</c> on success, <c>false</c> on on error</returns>
        /// <remarks>
        /// performs all needed message exchanges and callbacks for each block
        /// </remarks>
        protected virtual bool PerformTransmission()
        {
            ActionId = 3;
            Progress = 0.1f;

            // Blocks go strictly in order; a failed block ends the whole transfer without trying
            // later ones.
            for (int i = 0; i < sft.BlockNumber; i++)
            {
                if (!BeginBlockTransmission(i))
                {
                    return false;
                }

                AxSAMDIAXLib._DSamDiaXEvents_ProgressEventHandler samDiaXProgressEventHandler = SamDiaXProgressEventHandler;
                AxSAMDIAXLib._DSamDiaXEvents_StatusMessageEventHandler statusMessageEventHandler = SAMDiaXStatusMessageEventHandler;
                AxSAMDIAXLib.AxSamDiaX axSamDiaX = FormSamtec.AxSamDiax;

                // Handlers are attached per block and detached after the wait, so they never pile
                // up and fire twice in a later block.
                axSamDiaX.Progress += samDiaXProgressEventHandler;
                axSamDiaX.StatusMessage += statusMessageEventHandler;

                // Flags are reset before Start so events from the previous block cannot end this
                // block's wait at once.
                transmitNegotiationError = false;
                currentPossibleResend = 0;
                isResendByNegotiationContinueRequest = false;
                sft.Start(i);

                do
                {
                    // Progress runs from 0.1 upward by 0.98 times the share of TransmitSize sent
                    // since block 0; with begin 200, size 1000 and position 700 it is 0.1 + 0.5 *
                    // 0.98 = 0.59.
                    int position = sft.CurrentFilePosition;
                    if (position >= blockBeginAddress)
                    {
                        float value = 0.1f + ((position - blockBeginAddress) / (float)TransmitSize) * 0.98f;
                        Progress = value;
                    }

                    // DoEvents lets the form process pending messages, which is how the control's
                    // events reach the handlers; nothing else in the loop changes the exit flags.
                    Application.DoEvents();
                    Thread.Sleep(100);

                    // On a CBCU3 a pending resend is answered by resuming the transfer, repeated
                    // until the counter reaches 4.
                    if ((currentPossibleResend > 0) && (IsCBCU3 == true))
                    {
                        sft.Resume();
                    }
                }
                // Waits for a negotiation error, the resend limit or a type 1 or 2 status message;
                // none of these is treated as success here.
                while (!transmitNegotiationError &&
                       (((currentPossibleResend < 4) && (IsCBCU3 == true)) || (currentPossibleResend < 1)) &&
                       !isResendByNegotiationContinueRequest);

                axSamDiaX.Progress -= samDiaXProgressEventHandler;
                axSamDiaX.StatusMessage -= statusMessageEventHandler;

                // Only a continue request fails the block at this point; a negotiation error or
                // reaching the resend limit still goes on to the transfer exit, whose reply
                // decides the outcome.
                if (isResendByNegotiationContinueRequest)
                {
                    ProcessError(0x70700);
                    return false;
                }

                if (!EndBlockTransmission())
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// ends the file transmission
        /// </summary>
        /// <returns><c>true</c> on success, <c>false</c> on on error</returns>
        /// <remarks>
        /// sends startRoutine via KWP2000 protocol
        /// </remarks>
        protected virtual bool EndTransmission()
        {
            ActionId = 4;
            Progress = 1.0f;

            if (IsCBCU3 != true)
            {
                // The end routine uses the same local identifier 0xfd as the start routine, with
                // 0x0c as its only argument; CBCU3 units skip it.
                byte[] response = Kwp2000.StartRoutineByLocalIdentifier(0xfd, new byte[] { 0x0c });
                if (!CheckKWPResult(response, 0x71, 0x70900))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// set transmission data
        /// </summary>
        /// <remarks>
        /// Combines several steps to prepare the file transmission: 
        /// getting the data to transmit and the size where to transmit
        /// </remarks>
        protected void SetTransmissionData()
        {
            ActionId = 2;
            Progress = 0f;
            // The file is looked up in the control by FileKey, the same key that gives
            // TransmitSize.
            sft = FormSamtec.AxSamDiax.Files[FileKey].FileTransmission;
            blockBeginAddress = sft.get_BlockPosition(0);
            // Response, mask and the two match flags are set once before any block, since
            // PerformTransmission only calls Start per block.
            sft.Response = ResponsePattern;
            sft.ResponseMask = ResponseMask;
            sft.ResponseEqual = true;
            sft.ResponseWhole = true;
            sft.Silent = false;
        }

        /// <summary>
        /// transmits one block of the file
        /// </summary>
        /// <param name="index">index of block</param>
        /// <returns><c>true</c> on success, <c>false</c> on on error</returns>
        /// <remarks>
        /// sends requestDownload via KWP2000 protocol
        /// </remarks>
        protected virtual bool BeginBlockTransmission(int index)
        {
            int blockAddress = sft.get_BlockMemoryAddress(index);
            int blockSize = sft.get_BlockMemorySize(index);
            // Seven bytes: 3-byte big-endian block address, a zero in the data format position of
            // a KWP2000 requestDownload, then 3-byte big-endian block size; a size of 0x000800
            // becomes 00 08 00.
            byte[] request = new byte[7];
            request[0] = (byte)((blockAddress & 0xff0000) >> 16);
            request[1] = (byte)((blockAddress & 0xff00) >> 8);
            request[2] = (byte)(blockAddress & 0xff);
            request[3] = 0;
            request[4] = (byte)((blockSize & 0xff0000) >> 16);
            request[5] = (byte)((blockSize & 0xff00) >> 8);
            request[6] = (byte)(blockSize & 0xff);
            byte[] response = Kwp2000.RequestDownload(request);
            // 0x74 is the KWP2000 positive reply to requestDownload.
            if (!CheckKWPResult(response, 0x74, 0x70600))
            {
                return false;
            }

            if (IsCBCU3 == true)
            {
                // A CBCU3 gets a fixed four-second pause after the download is accepted and before
                // data is sent.
                Thread.Sleep(4000);
            }
            return true;
        }

        /// <summary>
        /// ends one block of the file transmission
        /// </summary>
        /// <returns><c>true</c> on success, <c>false</c> on on error</returns>
        /// <remarks>
        /// sends requestTransferExit via KWP2000 protocol
        /// </remarks>
        protected virtual bool EndBlockTransmission()
        {
            byte[] response = Kwp2000.RequestTransferExit(null);

            // Interface errors are checked first so the byte checks below only read a reply that
            // actually arrived.
            if (!CheckInterfaceError(response, 0x70800))
            {
                return false;
            }

            // A CBCU3 that rejects the exit is asked for its identification under 0xfe; if that
            // read is not a negative reply (0x7f), the code is 0x70800 ORed with response[2], e.g.
            // 0x22 gives 0x70822, and the read bytes go into a CbcuSystemStateException.
            if ((IsCBCU3 == true) && response[0] != 0x77)
            {
                byte[] regionId = Kwp2000.ReadEcuIdentification(0xfe);
                if (regionId[0] != 0x7f)
                {
                    ProcessError((0x70800 | response[2]),
                        response[2],
                        new CbcuSystemStateException(Localizer, regionId));
                    return false;
                }
            }

            // Also reached when the identification read was refused, so the rejected exit is still
            // reported through the 0x77 check.
            if (!CheckKWPResult(response, 0x77, 0x70800))
            {
                return false;
            }

            return true;
        }

        private void SamDiaXProgressEventHandler(object sender, AxSAMDIAXLib._DSamDiaXEvents_ProgressEvent e)
        {
            // Bits of lMode are tested separately, so one event can both flag an error and count a
            // resend.
            if ((e.lMode & 2) == 2)
            {
                transmitNegotiationError = true;
            }

            if ((e.lMode & 4) == 4)
            {
                currentPossibleResend += 1;
            }
            else
            {
                currentPossibleResend = 0;
            }
        }

        private void SAMDiaXStatusMessageEventHandler(object sender, AxSAMDIAXLib._DSamDiaXEvents_StatusMessageEvent e)
        {
            // Status types other than 1 and 2 are ignored.
            if ((e.lType == 1) || (e.lType == 2))
            {
                isResendByNegotiationContinueRequest = true;
            }
        }
    }
}
