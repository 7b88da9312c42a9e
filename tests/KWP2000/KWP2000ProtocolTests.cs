/*
 * Checks the frames KWP2000Protocol sends through an AxSamDiaX device to a simulated ECU that
 * records every request. One test calls each service once and compares the recorded requests in
 * order. The other selects a device with no ECU, checks the interface error that results, and then
 * switches back.
 */
using System.Collections.Generic;
using AxSAMDIAXLib;
using EcuSimulation;
using Vallario.KWP2000;
using Xunit;

namespace Tests.KWP2000
{
    public class KWP2000ProtocolTests
    {
        private readonly SimulatedEcu ecu;
        private readonly AxSamDiaX device;
        private readonly KWP2000Protocol kwp;

        /// <summary>
        /// Device 0 is the one the simulated ECU answers on; the second test relies on device 3
        /// having none.
        /// </summary>
        public KWP2000ProtocolTests()
        {
            ecu = new SimulatedEcu(1);
            device = new AxSamDiaX(ecu);
            device.Device = 0;
            kwp = new KWP2000Protocol(device);
        }

        // Each service is one request, its id then its arguments in order (null parts left out);
        // the ECU's reply comes back unchanged, a negative one included.
        [Fact]
        public void EachServiceIsFramedAsOneRequest()
        {
            // These seven bytes pass through unchanged; the expected frames show them after 0x34
            // and after 0x35.
            byte[] range = { 0x08, 0x00, 0x00, 0x00, 0x00, 0x00, 0x04 };
            kwp.StartCommunication();
            kwp.StopCommunication();
            kwp.StartDiagnosticSession(0x85, new byte[] { 0x05 });
            // The null argument adds nothing, so the frame is only 0x27 and the level.
            kwp.SecurityAccess(0x03, null);
            kwp.ReadEcuIdentification(0x90);
            // The simulated ECU rejects this write with 0x7F followed by the service id 0x3B and a
            // code byte. The method returns that reply instead of throwing.
            Assert.Equal(new byte[] { 0x7F, 0x3B, 0x33 }, kwp.WriteDataByLocalID(0x90, new byte[] { 0x41, 0x42 }));
            kwp.StartRoutineByLocalIdentifier(0xFC, new byte[] { 0x20 });
            kwp.StopRoutineByLocalIdentifier(0xFC, new byte[] { 0x01 });
            kwp.RequestDownload(range);
            kwp.RequestUpload(range);
            kwp.TransferData(new byte[] { 1, 2 });
            kwp.RequestTransferExit(null);
            kwp.EcuReset(new byte[] { 0x01 });
            // The size byte follows the three address bytes: 0x23 01 02 00 04.
            kwp.ReadMemoryByAddress(new byte[] { 0x01, 0x02, 0x00 }, 4);
            // The address comes first, then the size, then the data: 0x3D 01 02 00 02 07 08.
            kwp.WriteMemoryByAddress(new byte[] { 0x01, 0x02, 0x00 }, 2, new byte[] { 7, 8 });
            kwp.ClearDiagnosticInfo(new byte[] { 0xFF, 0x00 });
            kwp.ReadDTCByStatus(0xF0, new byte[] { 0xFF, 0x00 });
            kwp.ReadStatusOfDTC(new byte[] { 0x12, 0x34 });

            Assert.Equal(new List<byte[]>
            {
                new byte[] { 0x81 },
                new byte[] { 0x82 },
                new byte[] { 0x10, 0x85, 0x05 },
                new byte[] { 0x27, 0x03 },
                new byte[] { 0x1A, 0x90 },
                new byte[] { 0x3B, 0x90, 0x41, 0x42 },
                new byte[] { 0x31, 0xFC, 0x20 },
                new byte[] { 0x32, 0xFC, 0x01 },
                new byte[] { 0x34, 0x08, 0x00, 0x00, 0x00, 0x00, 0x00, 0x04 },
                new byte[] { 0x35, 0x08, 0x00, 0x00, 0x00, 0x00, 0x00, 0x04 },
                new byte[] { 0x36, 1, 2 },
                new byte[] { 0x37 },
                new byte[] { 0x11, 0x01 },
                new byte[] { 0x23, 0x01, 0x02, 0x00, 4 },
                new byte[] { 0x3D, 0x01, 0x02, 0x00, 2, 7, 8 },
                new byte[] { 0x14, 0xFF, 0x00 },
                new byte[] { 0x18, 0xF0, 0xFF, 0x00 },
                new byte[] { 0x17, 0x12, 0x34 }
            }, ecu.Requests);
            // The message is empty after every call, so the negative reply did not count as an
            // interface error.
            Assert.Equal("", kwp.GetLastInterfaceErrorMessage());
        }

        [Fact]
        public void NoEcuOnTheDeviceIsAnInterfaceError()
        {
            // Selecting a device with no ECU reads back as -1.
            device.Device = 3;
            Assert.Equal(-1, device.Device);
            // On an interface error, StartCommunication returns three zero bytes and sets the
            // error message.
            Assert.Equal(new byte[3], kwp.StartCommunication());
            Assert.NotEmpty(kwp.GetLastInterfaceErrorMessage());

            // After device 0 is selected again, one successful call clears the message.
            device.Device = 0;
            kwp.StartCommunication();
            Assert.Equal("", kwp.GetLastInterfaceErrorMessage());
        }
    }
}
