/*
 * Runs DMUX32Facade against a SimulatedEcu with seeded identification records, through AxSamDiaX
 * and FormSamtec. Package file names and kind extensions stay encoded and pass through
 * StringDecoder wherever they are used. WritePackage lays out the BIN, program and parameter files
 * in a fresh temporary folder, which Dispose removes. The tests cover identification reading, the
 * error codes of failing steps, the requests and events of a download for each kind, missing
 * files, and a transmission stopped by the interface.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using AxSAMDIAXLib;
using EcuSimulation;
using Vallario.DMUX32Facade;
using Vallario.ServiceTool.SamtecObject;
using Vallario.ZR32AFacade;
using DeviceSelectionDummy = Vallario.DMUX32Facade.DeviceSelectionDummy;
using Xunit;

namespace Tests.DMUX32
{
    public class DMUX32FacadeTests : IDisposable
    {
        // Hidden names, passed through the project's own decoder as the facade does.
        private const string BinFile = "XABEAE0AMwAyADEAMAA1AC4AQgBJAE4A";
        private const string ProgramFile = "XABQAFIATwBHAC4AVgBSAFMA";
        private const string ParameterFile = "XABEAE0AMwAyADEAMAA1AC4AUABBAFIA";
        private const string KindA = "TQBPAEsASQAzADIAQwBfAEEA";
        private const string KindB = "RABNAFUAWAAzADIAQwBfAEEA";

        private readonly SimulatedEcu ecu;
        private readonly AxSamDiaX device;
        private readonly DMUX32Facade facade;
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public DMUX32FacadeTests()
        {
            // Seeds are 4 bytes long, and keys are checked with Key.
            ecu = new SimulatedEcu(1) { SeedLength = 4, KeyRule = Key };
            // The record starts with three filler characters. The expected ECUSN "ECU123" shows
            // the facade dropping them.
            ecu.Records[0xA0] = Ascii("---ECU123");
            // The expected SSFLDSN is the ASCII part followed by the three bytes in hex:
            // FL01123456.
            ecu.Records[0x8D] = Ascii("FL01").Concat(new byte[] { 0x12, 0x34, 0x56 }).ToArray();
            // Version records are expected as plain hex with no spaces, e.g. 01020304050607.
            ecu.Records[0x8E] = new byte[] { 1, 2, 3, 4, 5, 6, 7 };
            ecu.Records[0x94] = Ascii("SSECU-SN");
            ecu.Records[0x95] = new byte[] { 0xA1, 0xA2, 0xA3, 0xA4, 0xA5, 0xA6, 0xA7 };
            ecu.Records[0xFC] = Ascii("PLC-SN");
            ecu.Records[0xFD] = Ascii("PLC-V2");
            device = new AxSamDiaX(ecu);
            facade = new DMUX32Facade(new FormSamtec(device));
            facade.Initialize(null, new DeviceSelectionDummy());
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        // DMUX32 key rule: a·s²+b·s+c mod 2³² over the big-endian seed; (73,135,93) at level 3,
        // (103,109,80) at level 5.
        private static byte[] Key(byte level, byte[] seed)
        {
            uint a = level == 3 ? 73u : level == 5 ? 103u : 0u;
            uint b = level == 3 ? 135u : level == 5 ? 109u : 0u;
            uint c = level == 3 ? 93u : level == 5 ? 80u : 0u;
            // The four seed bytes are packed big-endian, e.g. 00 00 00 01 gives s = 1.
            uint s = (uint)(seed[0] << 24 | seed[1] << 16 | seed[2] << 8 | seed[3]);
            // For s = 1 at level 3 the key is 73 + 135 + 93 = 301 = 0x12D, sent as 00 00 01 2D.
            // unchecked keeps the wrap-around even under overflow checking.
            uint key = unchecked(a * s * s + b * s + c);
            return new[] { (byte)(key >> 24), (byte)(key >> 16), (byte)(key >> 8), (byte)key };
        }

        private static byte[] Ascii(string text)
        {
            return Encoding.ASCII.GetBytes(text);
        }

        private static string Hex(IEnumerable<byte> bytes)
        {
            // Unlike the DMUX3 helper, this Hex joins bytes with spaces, e.g. "1F 2B".
            return string.Join(" ", bytes.Select(b => b.ToString("X2")));
        }

        // PAR line 1: 51 bytes 00..32; line n > 1: two bytes n, 0x40 + n.
        private static string Line(int n)
        {
            // For example, Line(3) is "03 43".
            return n == 1 ? Hex(Enumerable.Range(0, 51).Select(i => (byte)i)) : Hex(new[] { (byte)n, (byte)(0x40 + n) });
        }

        private void WritePackage()
        {
            File.WriteAllBytes(folder + StringDecoder.DecodeBase64Unicode(BinFile), new byte[] { 1, 2, 3, 4, 5, 6, 7 });
            File.WriteAllBytes(folder + StringDecoder.DecodeBase64Unicode(ProgramFile), new byte[] { 9, 8, 7, 6, 5, 4, 3 });
            // The parameter file has 18 lines, each ending in CRLF.
            File.WriteAllText(folder + StringDecoder.DecodeBase64Unicode(ParameterFile),
                string.Concat(Enumerable.Range(1, 18).Select(n => Line(n) + "\r\n")));
        }

        [Fact]
        public void ReadEcuInfoReadsEveryIdentificationRecord()
        {
            facade.ReadEcuInfo();

            EcuInfoCallResult info = facade.GetEcuInfo();
            Assert.Equal("ECU123", info.ECUSN);
            Assert.Equal("FL01123456", info.SSFLDSN);
            Assert.Equal("01020304050607", info.SSFLDSVN);
            Assert.Equal("SSECU-SN", info.SSECUSN);
            Assert.Equal("A1A2A3A4A5A6A7", info.SSECUSVN);
            Assert.Equal("PLC-SN", info.SSPLCSN);
            Assert.Equal("PLC-V2", info.SSPLCSVN);
        }

        [Fact]
        public void ReadEcuInfoFailsWithTheStepCodeAndTheEcuReply()
        {
            // Every level gets the level-5 key, so any access at another level is refused.
            ecu.KeyRule = (level, seed) => Key(5, seed);
            Assert.Equal(0x01010A35, Assert.Throws<FacadeException>(() => facade.ReadEcuInfo()).ErrorCode);

            ecu.KeyRule = Key;
            // With record 0xFD removed, only the last identification read fails. Its code differs
            // from the key failure, so the code tells which step stopped.
            ecu.Records.Remove(0xFD);
            Assert.Equal(0x01040712, Assert.Throws<FacadeException>(() => facade.ReadEcuInfo()).ErrorCode);
        }

        [Theory]
        [InlineData(KindA)]
        [InlineData(KindB)]
        [InlineData(null)]
        public void DownloadProgramSendsPackageAndParameters(string kind)
        {
            WritePackage();
            var events = new List<string>();
            // Each event is logged as "part.action:percent".
            facade.FacadeEvent += (sender, e) => events.Add($"{e.PartId}.{e.ActionId}:{e.TotalPercentage}");

            string extension = kind == null ? "" : StringDecoder.DecodeBase64Unicode(kind);
            facade.DownloadProgram(folder, extension);

            // The two boot imports are two entries; both send the BIN after the 34 at 080000 (the
            // stand-in reads no address range), the program goes to 220000.
            Assert.NotSame(device.Files[StringDecoder.DecodeBase64Unicode(BinFile)], device.Files[""]);
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6, 7, 1, 2, 3, 4, 5, 6, 7 }, ecu.ReadMemory(0x080000, 14));
            Assert.Equal(new byte[] { 9, 8, 7, 6, 5, 4, 3 }, ecu.ReadMemory(0x220000, 7));
            // The log fixes the exact order of parts and actions, with the percentage reaching 99
            // and then 100 at the end.
            Assert.Equal(new[] { "1.1:0", "1.2:0", "3.3:1", "3.3:2", "3.4:2", "4.2:2", "4.3:3", "4.4:3", "1.5:3", "5.3:99", "5.3:100" }, events);

            // Only requests starting with 0x3B are compared, by the bytes after that first byte.
            // Every kind begins with 1F 2B.
            var expected = new List<string> { "1F 2B" };
            if (kind == KindA)
                expected.AddRange(new[] { "00 " + Line(1), "1F 17" }.Concat(Enumerable.Range(2, 12).Select(n => $"{n - 1:X2} {Line(n)}")));
            else if (kind == KindB)
                expected.Add("00 " + Hex(Enumerable.Range(36, 15).Select(i => (byte)i)));
            int next = kind == null ? 1 : 14;
            expected.AddRange(new[] { "1F E6", "01 " + Line(next), "02 " + Line(next + 1), "04 " + Line(next + 2), "1F 2B", "01 " + Line(next + 3), "02 " + Line(next + 4) });
            Assert.Equal(expected, ecu.Requests.Where(r => r[0] == 0x3B).Select(r => Hex(r.Skip(1))));

            // The frame 11 81 must have been sent.
            Assert.Contains(ecu.Requests, r => Hex(r) == "11 81");
            // After the download the facade holds identification that was read again, up to the
            // last record.
            Assert.Equal("PLC-V2", facade.GetEcuInfo().SSPLCSVN);
        }

        [Theory]
        [InlineData(BinFile, 0x01071B00)]
        [InlineData(ProgramFile, 0x01071C00)]
        [InlineData(ParameterFile, 0x01071D00)]
        public void DownloadProgramNeedsEveryPackageFile(string missing, long code)
        {
            // All three files are written and then one is deleted, so the error code names the
            // missing file.
            WritePackage();
            File.Delete(folder + StringDecoder.DecodeBase64Unicode(missing));

            Assert.Equal(code, Assert.Throws<FacadeException>(() => facade.DownloadProgram(folder, "")).ErrorCode);
            // No request reached the simulator, so the package is checked before any
            // communication.
            Assert.Empty(ecu.Requests);
        }

        // The interface reports the first transmission stopped instead of done: the download fails
        // with that step's code and goes no further.
        [Fact]
        public void DownloadProgramFailsWhenTheTransmissionIsStopped()
        {
            WritePackage();
            // Setting lMode to 4 on every Progress event reports each transmission as stopped.
            device.Progress += (sender, e) => e.lMode = 4;

            // The download fails with the first transmission's code, and no request starting with
            // 0x11 is sent.
            Assert.Equal(0x01070600, Assert.Throws<FacadeException>(() => facade.DownloadProgram(folder, "")).ErrorCode);
            Assert.DoesNotContain(ecu.Requests, r => r[0] == 0x11);
        }
    }
}
