/*
 * Drives DMUX3Facade against a SimulatedEcu, which sits behind AxSamDiaX and FormSamtec, so every
 * request the facade sends reaches the simulator's records and memory. The constructor seeds the
 * identification records, wires simulator, device and facade, initializes the facade with device 0
 * and creates a temporary folder. xUnit builds a new instance for each test and calls Dispose
 * afterwards, which deletes that folder. The tests cover identification parsing, a rejected key, a
 * full download with its events, handler cleanup after a write error, and missing package files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using AxSAMDIAXLib;
using EcuSimulation;
using Vallario.DMUX3Facade;
using Vallario.ServiceTool.SamtecObject;
using Vallario.ZR32AFacade;
using Xunit;
using Facade = Vallario.DMUX3Facade.DMUX3Facade;

namespace Tests.DMUX3
{
    public class DMUX3FacadeTests : IDisposable
    {
        private const string EcuSerial = "HSN-000000000000000000000000-042";

        private readonly SimulatedEcu ecu;
        private readonly AxSamDiaX device;
        private readonly Facade facade;
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public DMUX3FacadeTests()
        {
            // The simulator hands out 4-byte seeds and accepts only the keys computed by Key.
            ecu = new SimulatedEcu { KeyRule = Key, SeedLength = 4 };
            // The record has 27 zero bytes before the serial, so the expected ECUSN shows the
            // facade reading it from offset 27.
            ecu.Records[0x8C] = new byte[27].Concat(Ascii(EcuSerial)).ToArray();
            // After a leading zero byte, the record holds three 12-character serials, each
            // followed by 3 bytes. The expected strings combine each serial with its bytes in hex.
            ecu.Records[0x94] = new byte[] { 0 }.Concat(Ascii("FLASH-SN-001")).Concat(new byte[] { 1, 2, 3 })
                .Concat(Ascii("SSECU-SN-002")).Concat(new byte[] { 4, 5, 6 })
                .Concat(Ascii("SSPLC-SN-003")).Concat(new byte[] { 7, 8, 9 }).ToArray();
            // The record is 22 bytes, 0x10 to 0x25. The version assertions show the first byte
            // skipped and the rest split into three groups of 4 and 3 bytes, e.g. 11 12 13 14 and
            // 15 16 17.
            ecu.Records[0x95] = Enumerable.Range(0, 22).Select(i => (byte)(0x10 + i)).ToArray();
            device = new AxSamDiaX(ecu);
            facade = new Facade(new FormSamtec(device));
            // The first argument is passed as null. DeviceZero always answers device id 0.
            facade.Initialize(null, new DeviceZero());
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private class DeviceZero : IDeviceSelection
        {
            public int GetDeviceID() { return 0; }
        }

        // The DMUX3 ECU's key rule (level 3 identify, level 5 program), from the facade's constants.
        private static byte[] Key(byte level, byte[] s)
        {
            // Levels other than 3 and 5 get four zero factors.
            int[] f = level == 3 ? new[] { 254, 106, 193, 221 } : level == 5 ? new[] { 32, 122, 44, 97 } : new int[4];
            int a = f[0], b = f[1], c = f[2], d = f[3];
            // Each int result is cut to its low 8 bits by the byte cast, so sums above 255 wrap.
            return new[]
            {
                a * s[0] * s[0] + b * s[1] * s[1] + c * s[0] * s[1],
                a * s[0] + b * s[1] + d * s[0] * s[1],
                (a + c) * s[2] * s[3] + b * s[3] * s[3],
                (a + d) * s[2] * s[3] + b * s[3],
            }.Select(k => (byte)k).ToArray();
        }

        private static byte[] Ascii(string text) { return Encoding.ASCII.GetBytes(text); }

        private static string Hex(params byte[] bytes)
        {
            // Each byte is formatted with a format string taken from the project's decoder. The
            // results are joined with no separator.
            return string.Concat(bytes.Select(b => b.ToString(StringDecoder.DecodeBase64Unicode("WAAyAA=="))));
        }

        private static byte[] Data(int length, int step)
        {
            // Byte i is i*step modulo 256. For example, Data(300, 3) reaches 255 at i = 85 and
            // gives 2 at i = 86.
            return Enumerable.Range(0, length).Select(i => (byte)(i * step)).ToArray();
        }

        // The basis file is found by the facade's hidden pattern; any wildcard is filled in here.
        private string BasisFile()
        {
            return Path.Combine(folder, StringDecoder.DecodeBase64Unicode("RABNADMAXwAqAC4AQgBJAE4A").Replace('*', '1').Replace('?', '1'));
        }

        [Fact]
        public void ReadEcuInfoFillsTheIdentification()
        {
            facade.ReadEcuInfo();

            EcuInfoCallResult info = facade.GetEcuInfo();
            string serial = StringDecoder.DecodeBase64Unicode("ewAwAH0AewAxAH0A");
            string version = StringDecoder.DecodeBase64Unicode("ewAwAH0AIAB7ADEAfQA=");
            Assert.Equal(EcuSerial, info.ECUSN);
            Assert.Equal(string.Format(serial, "FLASH-SN-001", Hex(1, 2, 3)), info.FlashSerialNumber);
            Assert.Equal(string.Format(serial, "SSECU-SN-002", Hex(4, 5, 6)), info.SSECUSN);
            Assert.Equal(string.Format(serial, "SSPLC-SN-003", Hex(7, 8, 9)), info.SspLcsNumber);
            Assert.Equal(string.Format(version, Hex(0x11, 0x12, 0x13, 0x14), Hex(0x15, 0x16, 0x17)), info.FlashVersionNumber);
            Assert.Equal(string.Format(version, Hex(0x18, 0x19, 0x1A, 0x1B), Hex(0x1C, 0x1D, 0x1E)), info.SSECUSVN);
            Assert.Equal(string.Format(version, Hex(0x1F, 0x20, 0x21, 0x22), Hex(0x23, 0x24, 0x25)), info.SspLcsVersionNumber);
            // Besides the values, the request log must contain the frame 10 83, and the final
            // request must start with 0x82.
            Assert.Contains(ecu.Requests, r => r.SequenceEqual(new byte[] { 0x10, 0x83 }));
            Assert.Equal(0x82, ecu.Requests.Last()[0]);
        }

        [Fact]
        public void WrongKeyFailsTheSession()
        {
            // Inverting every key byte makes the key wrong at each level.
            ecu.KeyRule = (level, seed) => Key(level, seed).Select(b => (byte)~b).ToArray();

            var error = Assert.Throws<FacadeException>(() => facade.ReadEcuInfo());
            // No request starting with 0x1A is logged, so the facade stops reading once the key is
            // refused.
            Assert.Equal(0x01010A35, error.ErrorCode);
            Assert.DoesNotContain(ecu.Requests, r => r[0] == 0x1A);
        }

        [Fact]
        public void DownloadProgramWritesBasisProgramAndParameters()
        {
            // Each image has its own length and step. A file written to the wrong address or cut
            // short fails its memory comparison.
            byte[] basis = Data(300, 3), program = Data(1000, 7), parameters = Data(200, 11);
            File.WriteAllBytes(BasisFile(), basis);
            File.WriteAllBytes(folder + StringDecoder.DecodeBase64Unicode("XABQAFIATwBHAC4AVgBSAFMA"), program);
            File.WriteAllBytes(folder + StringDecoder.DecodeBase64Unicode("XABEAE0AVQBYADMALgBQAEEAUgA="), parameters);
            var events = new List<FacadeEventArgs>();
            facade.FacadeEvent += (sender, e) => events.Add(e);

            facade.DownloadProgram(folder);

            // Basis, program and parameters are expected at 0x040000, 0x200000 and 0x603300
            // respectively.
            Assert.Equal(basis, ecu.ReadMemory(0x040000, 300));
            Assert.Equal(program, ecu.ReadMemory(0x200000, 1000));
            Assert.Equal(parameters, ecu.ReadMemory(0x603300, 200));
            Assert.Contains(ecu.Requests, r => r.SequenceEqual(new byte[] { 0x11, 0x01 }));
            Assert.Contains(ecu.Requests, r => r.SequenceEqual(new byte[] { 0x11, 0x81 }));
            // The filter keeps the first event and each event whose PartId differs from the one
            // before, giving the order of parts. Part 1 occurs twice, once between parts 4 and 5.
            Assert.Equal(new byte[] { 1, 3, 4, 1, 5 }, events.Where((e, i) => i == 0 || e.PartId != events[i - 1].PartId).Select(e => e.PartId));
            // The final event reports 100 percent in total.
            Assert.Equal(100, events.Last().TotalPercentage);
            // ReadEcuInfo is never called in this test, yet the serial is set. The download
            // therefore also fills the identification.
            Assert.Equal(EcuSerial, facade.GetEcuInfo().ECUSN);
        }

        // The interface loses the ECU once the program's download is open: the write error is
        // reported, and the facade leaves no handler on the interface to count a later transfer twice.
        [Fact]
        public void WriteErrorLeavesNoHandlerOnTheInterface()
        {
            // No parameter file is written, since the run fails before it would be needed.
            File.WriteAllBytes(BasisFile(), Data(10, 1));
            File.WriteAllBytes(folder + StringDecoder.DecodeBase64Unicode("XABQAFIATwBHAC4AVgBSAFMA"), Data(10, 2));
            // The handler fires on a part-4 event that comes right after a request starting with
            // 0x34. At that point it sets Device to 7, so the ECU is lost while the transfer is
            // open.
            facade.FacadeEvent += (sender, e) => { if (e.PartId == 4 && ecu.Requests.Last()[0] == 0x34) device.Device = 7; };

            Assert.Equal(0x01070B00, Assert.Throws<FacadeException>(() => facade.DownloadProgram(folder)).ErrorCode);
            // Reflection reads the private event fields. A null field means no handler the facade
            // attached is still there.
            foreach (string handler in new[] { "Progress", "StatusMessage" })
                Assert.Null(typeof(AxSamDiaX).GetField(handler, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(device));
        }

        [Fact]
        public void DownloadFolderWithoutARequiredFileFails()
        {
            // In an empty folder, the missing basis file gives 0x01071B00. Once the basis exists,
            // the missing program gives 0x01071C00, so the files are checked in that order.
            Assert.Equal(0x01071B00, Assert.Throws<FacadeException>(() => facade.DownloadProgram(folder)).ErrorCode);

            File.WriteAllBytes(BasisFile(), Data(10, 1));
            Assert.Equal(0x01071C00, Assert.Throws<FacadeException>(() => facade.DownloadProgram(folder)).ErrorCode);
            // No request reached the simulator, so the file checks run before any communication.
            Assert.Empty(ecu.Requests);
        }
    }
}
