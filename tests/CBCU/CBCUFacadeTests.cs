/*
 * Runs CBCUFacade against a simulated ECU behind the diagnostic interface control. Each test gets
 * a fresh ECU primed with identification records, a fixed seed and a key rule, plus a facade
 * initialized with a customer list the test may change, plus a temporary folder. The tests read
 * and write ECU information, DTCs, EEPROM and the ASAM image, run a package download and check
 * refusals. They inspect both what the facade returns and the requests and memory the ECU
 * recorded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using AxSAMDIAXLib;
using EcuSimulation;
using Vallario.ServiceTool.Plugin.CBCU;
using Vallario.ServiceTool.Plugin.CBCU.Facade;
using Vallario.ServiceTool.Plugin.Common.Helpers;
using Vallario.ServiceTool.SamtecObject;
using Vallario.ZR32AFacade;
using Xunit;

namespace Tests.CBCU
{
    public class CBCUFacadeTests : IDisposable
    {
        private const string Vin = "WDB9634031L123456";
        /// <summary>
        /// The serial number is padded to 32 characters, the width the facade is expected to
        /// return.
        /// </summary>
        private static readonly string EcuSn = "CBCU-4711".PadRight(32);

        // The ECU's keys for seed 01 02, by customer code and security level (gaps/CBCU.md §6).
        private static readonly Dictionary<int, byte[]> Keys = new Dictionary<int, byte[]>
        {
            { 62 * 10 + 1, new byte[] { 0x8E, 0xCE } },
            { 62 * 10 + 3, new byte[] { 0x18, 0x20 } },
            { 62 * 10 + 5, new byte[] { 0xCF, 0x09 } },
            { 99 * 10 + 1, new byte[] { 0xF9, 0xED } },
        };

        private readonly SimulatedEcu ecu;
        private readonly AxSamDiaX device;
        private readonly CBCUFacade facade;
        private readonly List<int> customers = new List<int> { 62 };
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public CBCUFacadeTests()
        {
            ecu = new SimulatedEcu { CustomerCode = 62, FixedSeed = new byte[] { 0x01, 0x02 }, Odometer = 100000 };
            // The key is looked up as customer code × 10 + security level, so customer 62 at level
            // 3 gives 623. An ECU with no customer code counts as 99, and any seed other than 01
            // 02 gets null.
            ecu.KeyRule = (level, seed) => seed[0] == 1 && seed[1] == 2 ? Keys[(ecu.CustomerCode ?? 99) * 10 + level] : null;
            ecu.Records[0x90] = Encoding.ASCII.GetBytes(Vin);
            // The serial number follows 27 leading bytes in record 8C.
            ecu.Records[0x8C] = new byte[27].Concat(Encoding.ASCII.GetBytes(EcuSn)).ToArray();
            ecu.Records[0x8B] = new byte[] { 1, 2, 3, 4, 5, 6, 7 };
            // The installation date record holds four BCD bytes: two for the year, then month and
            // day.
            ecu.Records[0x9D] = new byte[] { 0x20, 0x24, 0x05, 0x17 };
            device = new AxSamDiaX(ecu);
            facade = new CBCUFacade(new FormSamtec(device));
            facade.Initialize(new CustomerList(customers), new DeviceZero(), null);
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private class CustomerList : ICustomerAccess
        {
            private readonly List<int> codes;
            public CustomerList(List<int> codes) { this.codes = codes; }
            public List<int> GetECUCustomerPlugins(bool isCBCU3) { return codes; }
            public List<int> GetInterfaceCustomerCodes() { return codes; }
            public List<Functionality> GetEnabledFunctionality() { return new List<Functionality>(); }
        }

        private class DeviceZero : IDeviceSelection
        {
            public int GetDeviceID() { return 0; }
        }

        private EcuInfoCallResult ReadInfo()
        {
            facade.ReadEcuInfo();
            return facade.GetEcuInfo();
        }

        [Fact]
        public void ReadEcuInfo()
        {
            EcuInfoCallResult info = ReadInfo();

            Assert.Equal(Vin, info.VIN);
            Assert.Equal(EcuSn, info.ECUSN);
            Assert.Equal("01020304050607", info.SSPLCSVN);
            Assert.Equal(new DateTime(2024, 5, 17), info.EcuInstallationDate);
            Assert.Equal(100000u, info.ODO);
            // The device is expected to report -1 once the call is over; the refusal test checks
            // the same.
            Assert.Equal(-1, device.Device);
        }

        [Fact]
        public void WriteEcuInfo()
        {
            EcuInfoCallResult read = ReadInfo();
            // Serial number and software version are passed back as read, which identifies this
            // unit so the write is accepted.
            facade.WriteEcuInfo(read.ECUSN, read.SSPLCSVN, "YV2A4B2A5XA123456", new DateTime(2025, 1, 31), 4242u);

            EcuInfoCallResult written = facade.GetEcuInfo();
            Assert.Equal("YV2A4B2A5XA123456", written.VIN);
            Assert.Equal(new DateTime(2025, 1, 31), written.EcuInstallationDate);
            Assert.Equal(4242u, written.ODO);
            // The new installation date lands in record 9D as BCD, two digits per byte.
            Assert.Equal(new byte[] { 0x20, 0x25, 0x01, 0x31 }, ecu.Records[0x9D]);
            // The result read before the write still holds the old VIN, so a later write does not
            // change an earlier result.
            Assert.Equal(Vin, read.VIN);
        }

        [Fact]
        public void ReadDiagnostics()
        {
            ecu.Dtcs.Add(new byte[] { 0x12, 0x34, 0x56, 0xE0 });
            ecu.Dtcs.Add(new byte[] { 0x0A, 0x0B, 0x0C, 0x60 });

            // Each DTC comes back as its bytes in upper-case hex joined by spaces, in the ECU's
            // order. This read also fills GetEcuInfo.
            Assert.Equal(new[] { "12 34 56 E0", "0A 0B 0C 60" }, facade.ReadDiagnostics());
            Assert.Equal(Vin, facade.GetEcuInfo().VIN);
        }

        [Fact]
        public void ClearDiagnostics()
        {
            ecu.Dtcs.Add(new byte[] { 0x12, 0x34, 0x56, 0xE0 });
            EcuInfoCallResult info = ReadInfo();

            // An accepted clear returns an empty result and leaves the ECU with no DTCs.
            Assert.Empty(facade.ClearDiagnostics(info.ECUSN, info.SSPLCSVN));
            Assert.Empty(ecu.Dtcs);
        }

        [Fact]
        public void ReadAsamFile()
        {
            byte[] image = Enumerable.Range(0, 300).Select(i => (byte)i).ToArray();
            ecu.ImageUploadAddresses.Add(0x0E0000);
            ecu.WriteMemory(0x0E0000, image);
            string file = Path.Combine(folder, "asam.zip");

            bool isCBCU3;
            facade.ReadASAM(file, out isCBCU3);

            byte[] written = File.ReadAllBytes(file);
            // The file holds 0x10000 (65536) bytes with the 300-byte image at its start.
            Assert.Equal(0x10000, written.Length);
            Assert.Equal(image, written.Take(300));
            Assert.False(isCBCU3);
        }

        // A refused session ends the upload with the file closed, so it can be opened again.
        [Fact]
        public void RefusedAsamUploadReleasesItsFile()
        {
            // Customer 63 is not in the list, so the facade refuses before any session, as the
            // refusal test below also shows.
            ecu.CustomerCode = 63;
            string file = Path.Combine(folder, "asam.zip");

            bool isCBCU3;
            Assert.Throws<FacadeException>(() => facade.ReadASAM(file, out isCBCU3));

            // Opening with FileShare.None succeeds only if no other handle to the file is still
            // open.
            using (new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
        }

        [Fact]
        public void ReadEepromValues()
        {
            ecu.WriteMemory(0x2000, new byte[] { 1, 2, 3, 4 });
            var info = new EEPROMDataInfo(0x2000, false, new byte[4]);

            Assert.True(facade.ReadFromEeprom(new[] { info }));
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, info.Data);
        }

        [Fact]
        public void WriteEepromValuesAndReadBack()
        {
            EcuInfoCallResult ecuInfo = ReadInfo();
            var write = new EEPROMDataInfo(0x2000, false, new byte[] { 9, 8, 7 });
            var readBack = new EEPROMDataInfo(0x2000, false, new byte[3]);

            // The write list goes to memory, then the read-back list is filled from it. The ECU's
            // PLC is expected to be running when the call ends.
            Assert.True(facade.WriteToEeprom(ecuInfo.ECUSN, ecuInfo.SSPLCSVN, new[] { write }, new[] { readBack }));
            Assert.Equal(new byte[] { 9, 8, 7 }, readBack.Data);
            Assert.Equal(new byte[] { 9, 8, 7 }, ecu.ReadMemory(0x2000, 3));
            Assert.True(ecu.PlcRunning);
        }

        [Fact]
        public void SoftwareDownload()
        {
            // The four files of an unpacked package, named as the facade's import specs name them.
            string[] specEnds =
            {
                "XABDAEIAQwBVAC4AbQBoAHgAIgBdAEQAIAAlAFIA",
                "XABBAFMAQQBNAC4AbQBoAHgAIgBdAEQAIAAlAFIA",
                "XABLAFMAMwAyAF8AUABMAEEAVABGAE8AUgBNAF8ARgBJAEwARQAuAG0AaAB4ACIAXQBEACAAJQBSAA==",
                "XABLAFMAMwAyAF8ARQBFAFAAUgBPAE0AXwBGAEkATABFAC4AbQBoAHgAIgBdAEQAIAAlAFIA",
            };
            // Each file has its own size and fill value, so any mix-up or truncation shows in the
            // comparison.
            byte[][] contents = { Fill(400, 1), Fill(300, 2), Fill(200, 3), Fill(20, 4) };
            for (int i = 0; i < 4; i++)
                File.WriteAllBytes(Path.Combine(folder, FileName(specEnds[i])), contents[i]);
            var events = new List<FacadeEventArgs>();
            facade.FacadeEvent += (sender, e) => events.Add(e);

            facade.DownloadProgram(folder, -1);

            // The payloads of all 36 frames, each without its service byte and joined in order,
            // must equal the first three files back to back. The fourth file goes through 3D
            // memory writes at its file offset, so its 20 bytes land at address 0.
            byte[] flashed = ecu.Requests.Where(r => r[0] == 0x36).SelectMany(r => r.Skip(1)).ToArray();
            Assert.Equal(contents[0].Concat(contents[1]).Concat(contents[2]), flashed);
            Assert.Equal(contents[3], ecu.ReadMemory(0, 20));
            Assert.True(ecu.PlcRunning);
            // Progress events name parts 1 to 5 in that order, then 0.
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 0 }, events.Select(e => e.PartId).Distinct());
            // The total percentage never decreases across events and ends at 100.
            Assert.Equal(events.Select(e => e.TotalPercentage).OrderBy(p => p), events.Select(e => e.TotalPercentage));
            Assert.Equal(100, events.Last().TotalPercentage);
        }

        private static byte[] Fill(int length, byte value)
        {
            return Enumerable.Repeat(value, length).ToArray();
        }

        // The spec ends with the path separator, the file name, then the spec's own characters.
        private static string FileName(string encodedSpecEnd)
        {
            string specEnd = StringDecoder.DecodeBase64Unicode(encodedSpecEnd);
            // Skip(1) drops the leading separator. The name then runs while characters are
            // letters, digits, dots or underscores, and stops at the first other character.
            return new string(specEnd.Skip(1).TakeWhile(c => char.IsLetterOrDigit(c) || c == '.' || c == '_').ToArray());
        }

        [Fact]
        public void UnlistedCustomerIsRefused()
        {
            ecu.CustomerCode = 63;

            var refused = Assert.Throws<FacadeException>(() => facade.ReadEcuInfo());

            Assert.Equal(0x0001073FL, refused.ErrorCode);
            // The refusal comes before any request with service byte 10, 27 or 1A reaches the ECU,
            // so before session start, security access or identification read.
            Assert.DoesNotContain(ecu.Requests, r => r[0] == 0x10 || r[0] == 0x27 || r[0] == 0x1A);
            Assert.Equal(-1, device.Device);
        }

        [Fact]
        public void EcuWithoutCustomerCodeIsCustomer99()
        {
            // With no customer code, the key rule uses customer 99, whose level-1 key is in Keys.
            // The read succeeds even with the customer list emptied.
            ecu.CustomerCode = null;
            customers.Clear();

            Assert.Equal(Vin, ReadInfo().VIN);
        }

        [Fact]
        public void OtherUnitIsNotWritten()
        {
            EcuInfoCallResult info = ReadInfo();
            ecu.Dtcs.Add(new byte[] { 0x12, 0x34, 0x56, 0xE0 });

            // A serial number other than the unit's is refused with this error code.
            var refused = Assert.Throws<FacadeException>(() => facade.WriteEcuInfo("another unit", info.SSPLCSVN, "YV2A4B2A5XA123456", null, null));
            Assert.Equal(0x00060100L, refused.ErrorCode);
            Assert.Throws<FacadeException>(() => facade.ClearDiagnostics(info.ECUSN, "another version"));
            // Neither refused call changed the ECU: the VIN record and the single DTC are still
            // there.
            Assert.Equal(Vin, Encoding.ASCII.GetString(ecu.Records[0x90]));
            Assert.Single(ecu.Dtcs);
        }

        [Fact]
        public void InvalidInstallationDateIsRewritten()
        {
            // A record of four zero bytes counts as invalid. The read replaces it and returns the
            // date it wrote.
            ecu.Records[0x9D] = new byte[4];

            DateTime date = ReadInfo().EcuInstallationDate;

            byte[] record = ecu.Records[0x9D];
            Assert.NotEqual(new byte[4], record);
            // The returned date must match the new record decoded as BCD: the year from the first
            // two bytes, then month and day.
            Assert.Equal(new DateTime(Bcd(record[0]) * 100 + Bcd(record[1]), Bcd(record[2]), Bcd(record[3])), date);
        }

        private static int Bcd(byte value)
        {
            // Worked example: 0x17 gives 1 × 10 + 7 = 17.
            return (value >> 4) * 10 + (value & 0x0F);
        }
    }
}
