/*
 * Reads diagnostic trouble code buffers from a control unit over KWP2000 and decodes them into
 * DTCData records. ReadBuffer copies each buffer's raw bytes through a request-upload,
 * transfer-data and transfer-exit sequence, and GetDTCs parses records from those bytes.
 * CheckAnswer turns any unexpected reply into a FacadeException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Vallario.KWP2000;
using Vallario.ServiceTool.Plugin.ZR32A.Diagnostics;
using Vallario.ZR32AFacade.Properties;

namespace Vallario.ZR32AFacade {
	public class DiagnosticUploader {
		public DiagnosticUploader(KWP2000Protocol kwp2k) {
			Kwp2k = kwp2k;
		}

		public KWP2000Protocol Kwp2k { get; private set; }

		/// <summary>
		/// Records from all buffers go into one list, in buffer order. With skipFirstOccuranceDTCs
		/// set, records are taken in consecutive pairs. If a pair has the same suspect parameter
		/// number and failure mode, only the second record is kept; otherwise both are kept. A last
		/// unpaired record is kept too, so A, A, B, C gives A, B, C.
		/// </summary>
		public IEnumerable<DTCData> GetDTCs(IEnumerable<DiagnosticUploadBufferInfo> bufferInfos, bool skipFirstOccuranceDTCs) {
			var dtcsFromAllBuffers = new List<DTCData>();

			foreach (var bufferInfo in bufferInfos) {
				using (var stream = new MemoryStream()) {
					using (var writer = new BinaryWriter(stream)) {
						var lengthOfReadData = ReadBuffer(bufferInfo, writer);

						if (lengthOfReadData > 0) {
							stream.Position = 0;

							var actualDataPos = 0;
							var actualData = stream.ToArray();
							DTCData bl1423Dtc = null;
							while (actualDataPos < lengthOfReadData) {
								var dtc = new DTCData();
								// Parse returns the number of bytes it consumed, which moves the
								// offset to the next record.
								actualDataPos += dtc.Parse(bufferInfo.DTCDataType, true, actualData, actualDataPos);

								if (skipFirstOccuranceDTCs) {
									if (bl1423Dtc == null) {
										bl1423Dtc = dtc;
									} else {
										if (bl1423Dtc.SuspectParameterNumber != dtc.SuspectParameterNumber || bl1423Dtc.FailureModeIdentifier != dtc.FailureModeIdentifier) {
											dtcsFromAllBuffers.Add(bl1423Dtc);
										}

										dtcsFromAllBuffers.Add(dtc);
										bl1423Dtc = null;
									}
								} else {
									dtcsFromAllBuffers.Add(dtc);
								}
							}

							//if there was just the single dtc without duplicate because of multiple occurences
							//then we have to add this also into result collection
							if (bl1423Dtc != null) {
								dtcsFromAllBuffers.Add(bl1423Dtc);
							}
						}
					}
				}
			}
			return dtcsFromAllBuffers;
		}

		private int ReadBuffer(DiagnosticUploadBufferInfo bufferInfo, BinaryWriter writer) {
			var requestUploadData = new byte[7];
			// Address and size are each sent as three big-endian bytes, so only their low 24 bits
			// are used. For example, 0x123456 becomes 0x12, 0x34, 0x56.
			requestUploadData[0] = (byte)((bufferInfo.Address & 0x00ff0000) >> 16);
			requestUploadData[1] = (byte)((bufferInfo.Address & 0x0000ff00) >> 8);
			requestUploadData[2] = (byte)((bufferInfo.Address & 0x000000ff) >> 0);
			requestUploadData[3] = 0; // mode=0 Addr+Size
			requestUploadData[4] = (byte)((bufferInfo.Size & 0x00ff0000) >> 16);
			requestUploadData[5] = (byte)((bufferInfo.Size & 0x0000ff00) >> 8);
			requestUploadData[6] = (byte)(bufferInfo.Size & 0x000000ff);

			var kwpAnswer = Kwp2k.RequestUpload(requestUploadData);
			CheckAnswer(kwpAnswer, 0x75, 0x02080100);
			var dataLength = kwpAnswer[1];

			var totalTransferedData = 0;
			var blockSequence = 0;
			// Blocks are requested until the buffer size is reached or a reply carries no payload.
			while (writer.BaseStream.Length < bufferInfo.Size) {
				var transferDataRequest = new byte[2];
				transferDataRequest[0] = (byte)blockSequence;
				kwpAnswer = Kwp2k.TransferData(transferDataRequest);
				CheckAnswer(kwpAnswer, 0x76, 0x00080300);

				// The payload starts after three reply bytes and is capped at the upload reply's
				// second byte minus 2.
				var requestBufferLengths = Math.Min(kwpAnswer.Length - 3, dataLength - 2);
				if (requestBufferLengths == 0) {
					break;
				}

				writer.Write(kwpAnswer, 3, requestBufferLengths);
				totalTransferedData += requestBufferLengths;
				blockSequence++;
			}

			writer.BaseStream.SetLength(totalTransferedData);

			// Transfer exit is sent even when the loop stopped early on an empty block.
			kwpAnswer = Kwp2k.RequestTransferExit(null);
			CheckAnswer(kwpAnswer, 0x77, 0x02080400);

			return totalTransferedData;
		}

		private void CheckAnswer(byte[] kwpAnswer, byte expectedResponseId, uint errorCode) {
			if (kwpAnswer[0] == expectedResponseId) {
				return;
			}

			// An all-zero three-byte reply is reported with the interface's last error message.
			// Any other mismatch ORs the reply's third byte into the code, so 0x02080100 with 0x31
			// gives 0x02080131.
			if (kwpAnswer.Length == 3 && kwpAnswer[0] == 0 && kwpAnswer[1] == 0 && kwpAnswer[2] == 0) {
				ThrowFacadeException(errorCode, string.Format(Resources.MESSAGE_ZR32A_ERROR_DIAGNOSTIC_DATA_UPLOAD_FAILED, Kwp2k.GetLastInterfaceErrorMessage()));
			}

			ThrowFacadeException(errorCode | kwpAnswer[2], null);
		}

		private void ThrowFacadeException(uint errorCode, string message) {
			throw new FacadeException(errorCode, message);
		}
	}
}
