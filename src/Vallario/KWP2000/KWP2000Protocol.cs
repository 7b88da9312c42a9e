/*
 * Builds KWP2000 requests as a service id byte followed by argument byte arrays, exchanges each
 * one through the device and returns the raw reply. Every public method hands its own service id
 * and arguments to Send. Send skips null parts, so optional arguments may be left null.
 * lastInterfaceError is state shared by all calls: each Send overwrites it, so
 * GetLastInterfaceErrorMessage describes only the most recent exchange.
 */
using System.Collections.Generic;

namespace Vallario.KWP2000
{
	/// <summary>
	/// KWP2000 services over the Samtec interface. Each method sends one request (service id, then
	/// its arguments) and returns the reply unchanged, negative replies included. When nothing
	/// answers, the reply is 00 00 00 and GetLastInterfaceErrorMessage tells why.
	/// </summary>
	public class KWP2000Protocol
	{
		private readonly AxSAMDIAXLib.AxSamDiaX device;

		/// <summary>
		/// Starts empty, so the message is empty before any request has been sent.
		/// </summary>
		private string lastInterfaceError = "";

		public KWP2000Protocol(AxSAMDIAXLib.AxSamDiaX device)
		{
			this.device = device;
		}

		public string GetLastInterfaceErrorMessage()
		{
			return lastInterfaceError;
		}

		public byte[] StartCommunication()
		{
			return Send(0x81);
		}

		public byte[] StopCommunication()
		{
			return Send(0x82);
		}

		public byte[] StartDiagnosticSession(byte sessionType, byte[] data = null)
		{
			// With data left null only the session type follows the id:
			// StartDiagnosticSession(0x85) sends 10 85.
			return Send(0x10, new[] { sessionType }, data);
		}

		/// <summary>An odd level with no data asks for the seed; the next level sends the key.</summary>
		public byte[] SecurityAccess(byte level, byte[] key)
		{
			return Send(0x27, new[] { level }, key);
		}

		public byte[] ReadEcuIdentification(byte option)
		{
			return Send(0x1A, new[] { option });
		}

		public byte[] WriteDataByLocalID(byte identifier, byte[] data)
		{
			return Send(0x3B, new[] { identifier }, data);
		}

		public byte[] StartRoutineByLocalIdentifier(byte routine, byte[] data)
		{
			return Send(0x31, new[] { routine }, data);
		}

		public byte[] StopRoutineByLocalIdentifier(byte routine, byte[] data)
		{
			return Send(0x32, new[] { routine }, data);
		}

		public byte[] RequestDownload(byte[] data)
		{
			return Send(0x34, data);
		}

		public byte[] RequestUpload(byte[] data)
		{
			return Send(0x35, data);
		}

		public byte[] TransferData(byte[] data)
		{
			return Send(0x36, data);
		}

		public byte[] RequestTransferExit(byte[] data)
		{
			return Send(0x37, data);
		}

		public byte[] EcuReset(byte[] data)
		{
			return Send(0x11, data);
		}

		public byte[] ReadMemoryByAddress(byte[] address, byte length)
		{
			// Address bytes come first, then the single length byte: address { 0x01, 0x02, 0x03 }
			// and length 4 send 23 01 02 03 04.
			return Send(0x23, address, new[] { length });
		}

		public byte[] WriteMemoryByAddress(byte[] address, byte length, byte[] data)
		{
			// Same layout as ReadMemoryByAddress, with the data to write appended after the length
			// byte.
			return Send(0x3D, address, new[] { length }, data);
		}

		public byte[] ClearDiagnosticInfo(byte[] data)
		{
			return Send(0x14, data);
		}

		public byte[] ReadDTCByStatus(byte status, byte[] data)
		{
			return Send(0x18, new[] { status }, data);
		}

		public byte[] ReadStatusOfDTC(byte[] data)
		{
			return Send(0x17, data);
		}

		private byte[] Send(byte serviceId, params byte[][] parts)
		{
			var request = new List<byte> { serviceId };
			foreach (byte[] part in parts)
			{
				if (part != null)
					request.AddRange(part);
			}

			byte[] reply = device.Exchange(request.ToArray());
			if (reply == null)
			{
				// X2 pads the id to two hex digits, so service 0x27 reads "0x27".
				lastInterfaceError = string.Format("No answer from the interface to service 0x{0:X2} (device {1}).", serviceId, device.Device);
				// The zero-filled three-byte array marks "no answer"; only in this case does the
				// error message become non-empty.
				return new byte[3];
			}

			// Cleared after a real reply so that an earlier failure is not reported for this call.
			lastInterfaceError = "";
			return reply;
		}
	}
}
