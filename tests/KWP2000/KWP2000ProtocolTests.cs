using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AxSAMDIAXLib;
using EcuSimulation;
using SAMDIAXLib;
using Vallario.KWP2000;
using Xunit;

namespace Tests.KWP2000
{
    public class KWP2000ProtocolTests
    {
        private readonly SimulatedEcu ecu;
        private readonly AxSamDiaX device;
        private readonly KWP2000Protocol kwp;

        public KWP2000ProtocolTests()
        {
            ecu = new SimulatedEcu(1) { KeyRule = Key };
            device = new AxSamDiaX(ecu);
            device.Device = 0;
            kwp = new KWP2000Protocol(device);
        }

        // The test's own key rule: each seed byte XOR the seed level.
        private static byte[] Key(byte level, byte[] seed)
        {
            return seed.Select(b => (byte)(b ^ level)).ToArray();
        }

        private void Unlock()
        {
            Assert.Equal(0xC1, kwp.StartCommunication()[0]);
            Assert.Equal(0x50, kwp.StartDiagnosticSession(0x85, new byte[] { 0x05 })[0]);
            byte[] seed = kwp.SecurityAccess(0x03, null).Skip(2).ToArray();
            Assert.Equal(new byte[] { 0x67, 0x04 }, kwp.SecurityAccess(0x04, Key(0x03, seed)));
        }

        private static byte[] Range(uint address, uint size)
        {
            return new byte[] { (byte)(address >> 16), (byte)(address >> 8), (byte)address, 0x00, (byte)(size >> 16), (byte)(size >> 8), (byte)size };
        }

        [Fact]
        public void SessionAndSecurityAccess()
        {
            ecu.SeedLength = 4;
            Assert.Equal(new byte[] { 0xC1 }, kwp.StartCommunication());
            Assert.Equal(new byte[] { 0x50, 0x83 }, kwp.StartDiagnosticSession(0x83));

            byte[] seedReply = kwp.SecurityAccess(0x03, null);
            Assert.Equal(6, seedReply.Length);
            Assert.Equal(new byte[] { 0x67, 0x03 }, seedReply.Take(2));
            Assert.Equal(new byte[] { 0x7F, 0x27, 0x35 }, kwp.SecurityAccess(0x04, new byte[4]));

            byte[] seed = kwp.SecurityAccess(0x03, null).Skip(2).ToArray();
            Assert.Equal(new byte[] { 0x67, 0x04 }, kwp.SecurityAccess(0x04, Key(0x03, seed)));
            Assert.Equal(0x7B, kwp.WriteDataByLocalID(0x90, new byte[] { 1 })[0]);
            Assert.Equal(0xC2, kwp.StopCommunication()[0]);
        }

        [Fact]
        public void IdentificationWriteReadsBack()
        {
            ecu.Records[0x90] = new byte[] { 0x41, 0x42 };
            Assert.Equal(new byte[] { 0x5A, 0x90, 0x41, 0x42 }, kwp.ReadEcuIdentification(0x90));

            Unlock();
            Assert.Equal(0x7B, kwp.WriteDataByLocalID(0x90, new byte[] { 0x43, 0x44, 0x45 })[0]);
            Assert.Equal(new byte[] { 0x5A, 0x90, 0x43, 0x44, 0x45 }, kwp.ReadEcuIdentification(0x90));
        }

        [Fact]
        public void MemoryWriteReadsBack()
        {
            Unlock();
            byte[] address = { 0x01, 0x02, 0x00 };
            Assert.Equal(new byte[] { 0x7D }, kwp.WriteMemoryByAddress(address, 3, new byte[] { 7, 8, 9 }));
            Assert.Equal(new byte[] { 0x63, 7, 8, 9, 0xFF }, kwp.ReadMemoryByAddress(address, 4));
        }

        [Fact]
        public void DownloadTransferExit()
        {
            Unlock();
            byte[] download = kwp.RequestDownload(Range(0x080000, 4));
            Assert.Equal(0x74, download[0]);
            Assert.True(download[1] > 0);
            Assert.Equal(new byte[] { 0x76 }, kwp.TransferData(new byte[] { 1, 2 }));
            Assert.Equal(new byte[] { 0x76 }, kwp.TransferData(new byte[] { 3, 4 }));
            Assert.Equal(new byte[] { 0x77 }, kwp.RequestTransferExit(null));
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, ecu.ReadMemory(0x080000, 4));
        }

        [Fact]
        public void Upload()
        {
            byte[] image = Enumerable.Range(0, 300).Select(i => (byte)i).ToArray();
            ecu.WriteMemory(0x0E0000, image);
            ecu.ImageUploadAddresses.Add(0x0E0000);
            Unlock();

            // Image: the first frame holds the total length, little-endian, in [3..6].
            byte[] reply = kwp.RequestUpload(Range(0x0E0000, 300));
            Assert.Equal(0x75, reply[0]);
            int length = reply[1];
            reply = kwp.TransferData(new byte[] { 0, 0 });
            Assert.Equal(new byte[] { 0x76, 0, 0 }, reply.Take(3));
            Assert.Equal(300, BitConverter.ToInt32(reply, 3));
            var read = new List<byte>(reply.Skip(7));
            for (byte seq = 1; read.Count < 300; seq++)
            {
                reply = kwp.TransferData(new byte[] { seq, 0 });
                Assert.Equal(length + 1, reply.Length);
                read.AddRange(reply.Skip(3));
            }
            Assert.Equal(image, read.Take(300));
            Assert.Equal(new byte[] { 0x77 }, kwp.RequestTransferExit(null));

            // Plain upload: no length, the last frame ends at the range.
            kwp.RequestUpload(Range(0x0E0010, 5));
            Assert.Equal(new byte[] { 0x76, 0, 0, 0x10, 0x11, 0x12, 0x13, 0x14 }, kwp.TransferData(new byte[] { 0, 0 }));
            kwp.RequestTransferExit(null);
        }

        [Fact]
        public void Routines()
        {
            ecu.CustomerCode = 62;
            Assert.Equal(new byte[] { 0x71, 0xFC, 62 }, kwp.StartRoutineByLocalIdentifier(0xFC, new byte[] { 0x20 }));

            Unlock();
            Assert.Equal(0x71, kwp.StartRoutineByLocalIdentifier(0xFC, new byte[] { 0x30, 0x00, 0x01, 0x86, 0xA0 })[0]);
            Assert.Equal(new byte[] { 0x71, 0xFC, 0x00, 0x01, 0x86, 0xA0 }, kwp.StartRoutineByLocalIdentifier(0xFC, new byte[] { 0x31 }));
            Assert.Equal(100000u, ecu.Odometer);

            Assert.Equal(0x71, kwp.StartRoutineByLocalIdentifier(0xFC, new byte[] { 0x01 })[0]);
            Assert.True(ecu.PlcRunning);
            Assert.Equal(0x72, kwp.StopRoutineByLocalIdentifier(0xFC, new byte[] { 0x01 })[0]);
            Assert.False(ecu.PlcRunning);

            ecu.WriteMemory(0x080000, new byte[] { 1, 2, 3 });
            Assert.Equal(new byte[] { 0x71, 0xFD }, kwp.StartRoutineByLocalIdentifier(0xFD, new byte[] { 0x09, 0x08, 0x00, 0x00, 0x08, 0x00, 0x01 }));
            Assert.Equal(new byte[] { 0xFF, 0xFF, 3 }, ecu.ReadMemory(0x080000, 3));
            Assert.Equal(new byte[] { 0x71, 0xFD }, kwp.StartRoutineByLocalIdentifier(0xFD, new byte[] { 0x0A }));
            Assert.Equal(new byte[] { 0x71, 0xFD }, kwp.StartRoutineByLocalIdentifier(0xFD, new byte[] { 0x0C }));

            ecu.CustomerCode = null;
            Assert.Equal(new byte[] { 0x7F, 0x31, 0x12 }, kwp.StartRoutineByLocalIdentifier(0xFC, new byte[] { 0x20 }));
        }

        [Fact]
        public void DtcsReadAndClear()
        {
            ecu.Dtcs.Add(new byte[] { 0x12, 0x34, 0xE0 });
            ecu.Dtcs.Add(new byte[] { 0x56, 0x78, 0x60 });
            Assert.Equal(new byte[] { 0x58, 2, 0x12, 0x34, 0xE0, 0x56, 0x78, 0x60 }, kwp.ReadDTCByStatus(0xF0, new byte[] { 0xFF, 0x00 }));
            Assert.Equal(0x57, kwp.ReadStatusOfDTC(new byte[] { 0x12, 0x34 })[0]);

            Assert.Equal(0x54, kwp.ClearDiagnosticInfo(new byte[] { 0xFF, 0x00 })[0]);
            Assert.Equal(new byte[] { 0x58, 0 }, kwp.ReadDTCByStatus(0xF0, null));

            // ZR32A's clear routine
            ecu.Dtcs.Add(new byte[] { 0x12, 0x34, 0xE0 });
            Unlock();
            Assert.Equal(0x71, kwp.StartRoutineByLocalIdentifier(0xFC, new byte[] { 0x04, 0x01 })[0]);
            Assert.Empty(ecu.Dtcs);
        }

        [Fact]
        public void ResetEndsTheUnlock()
        {
            Unlock();
            Assert.Equal(new byte[] { 0x51 }, kwp.EcuReset(new byte[] { 0x01 }));
            Assert.Equal(new byte[] { 0x7F, 0x3D, 0x33 }, kwp.WriteMemoryByAddress(new byte[3], 1, new byte[] { 1 }));
        }

        [Fact]
        public void NegativeRepliesAreReturned()
        {
            Assert.Equal(new byte[] { 0x7F, 0x1A, 0x12 }, kwp.ReadEcuIdentification(0x8C));
            Assert.Equal(new byte[] { 0x7F, 0x3B, 0x33 }, kwp.WriteDataByLocalID(0x90, new byte[] { 1 }));
            Assert.Equal(new byte[] { 0x7F, 0x99, 0x11 }, ecu.Handle(new byte[] { 0x99 }));
            Assert.Equal("", kwp.GetLastInterfaceErrorMessage());
        }

        [Fact]
        public void NoEcuOnTheDeviceIsAnInterfaceError()
        {
            device.Device = 3;
            Assert.Equal(-1, device.Device);
            Assert.Equal(new byte[3], kwp.StartCommunication());
            Assert.NotEmpty(kwp.GetLastInterfaceErrorMessage());

            device.Device = 0;
            kwp.StartCommunication();
            Assert.Equal("", kwp.GetLastInterfaceErrorMessage());
        }

        [Fact]
        public void FileTransmissionWritesTheImportedFile()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                byte[] data = Enumerable.Range(0, 1000).Select(i => (byte)(i * 7)).ToArray();
                File.WriteAllBytes(Path.Combine(folder, "BLOCK.BIN"), data);
                File.WriteAllBytes(Path.Combine(folder, "K.BIN"), new byte[] { 1 });
                device.Files.PCFolder = folder;
                Assert.False(device.Files.Import("missing", 3, "[" + folder + "\\OTHER.BIN]"));
                Assert.True(device.Files.Import("prog", 3, "[" + folder + "\\block.bin]"));

                var transmission = (SamFileTransmission)device.Files["prog"].FileTransmission;
                var modes = new List<int>();
                device.Progress += (sender, e) => modes.Add(e.lMode);
                Unlock();

                for (int block = 0; block < transmission.BlockNumber; block++)
                {
                    uint address = (uint)transmission.get_BlockMemoryAddress(block);
                    Assert.Equal(0x74, kwp.RequestDownload(Range(address, (uint)transmission.get_BlockMemorySize(block)))[0]);
                    Assert.True(transmission.Start(block));
                    Assert.Equal(transmission.get_BlockPosition(block) + transmission.get_BlockSize(block), transmission.CurrentFilePosition);
                    Assert.Equal(0x77, kwp.RequestTransferExit(null)[0]);
                }

                Assert.Equal(2, modes.Last());
                Assert.Equal(data, ecu.ReadMemory(0, 1000));
                Assert.Contains(ecu.Requests, r => r[0] == 0x36);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
