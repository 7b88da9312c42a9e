/*
 * Drives the ZR32A facade against a simulated ECU behind the AxSamDiaX and FormSamtec layers, then
 * inspects the requests the ECU recorded. The constructor gives the ECU customer code 26, a key
 * rule built from that customer's factors, and VIN, serial and version records. It then
 * initializes the facade with a customer list holding 26. Helpers build test data, compressed DTC
 * records and keys, and search or group the recorded requests. Tests cover ECU info, the customer
 * and key gates, diagnostics, memory and EEPROM access, image upload and program download.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using AxSAMDIAXLib;
using EcuSimulation;
using Vallario.DMUX3Facade;
using Vallario.ServiceTool.SamtecObject;
using Vallario.ZR32AFacade;
using Xunit;
using Facade = Vallario.ZR32AFacade.ZR32AFacade;

namespace Tests.ZR32A
{
    public class ZR32AFacadeTests : IDisposable
    {
        private const string EcuSerial = "ZR32A-SN-00000000000000000000042";
        private const string Vin = "WVAL0000000000001";

        private readonly SimulatedEcu ecu;
        private readonly Facade facade;
        /// <summary>
        /// The facade keeps this list after Initialize, so tests change the allowed customers by
        /// editing it in place.
        /// </summary>
        private readonly Customers customers = new Customers { 26 };
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public ZR32AFacadeTests()
        {
            // The ECU expects the key made from customer 26's factors for the seed level it is
            // asked for.
            ecu = new SimulatedEcu { CustomerCode = 26, KeyRule = (level, seed) => Key(Customer26[level], seed) };
            ecu.Records[0x90] = Ascii(Vin);
            // Record 0x8C holds 27 zero bytes followed by the serial.
            ecu.Records[0x8C] = new byte[27].Concat(Ascii(EcuSerial)).ToArray();
            ecu.Records[0x8B] = new byte[] { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0xAB };
            facade = new Facade(new FormSamtec(new AxSamDiaX(ecu)));
            facade.Initialize(customers, new DeviceSelectionDummy());
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// GetECUCustomerPlugins returns a copy of the list's current contents.
        /// </summary>
        private class Customers : List<int>, ICustomerAccess
        {
            public List<int> GetECUCustomerPlugins() { return new List<int>(this); }

            public List<int> GetInterfaceCustomerCodes() { return new List<int>(); }
        }

        // Factors (f1..f4) of customer 26 per seed level, and of customer 99, from the facade's table.
        private static readonly Dictionary<byte, int[]> Customer26 = new Dictionary<byte, int[]>
        {
            { 1, new[] { 134, 243, 171, 65 } }, { 3, new[] { 153, 195, 42, 199 } }, { 5, new[] { 189, 89, 3, 225 } },
        };
        /// <summary>
        /// This factor set applies to an ECU that reports no customer code.
        /// </summary>
        private static readonly int[] Customer99 = { 41, 89, 54, 137 };

        // The ZR32A key: (f1·s0² + f2·s1² + f3·s0·s1, f1·s0 + f2·s1 + f4·s0·s1) mod 256.
        private static byte[] Key(int[] f, byte[] s)
        {
            // The byte casts keep each sum mod 256. For level 1 and seed 12 34 the sums are 860544
            // and 75888, so the key is 0x80 0x70.
            return new[] { (byte)(f[0] * s[0] * s[0] + f[1] * s[1] * s[1] + f[2] * s[0] * s[1]), (byte)(f[0] * s[0] + f[1] * s[1] + f[3] * s[0] * s[1]) };
        }

        private static byte[] Ascii(string text) { return Encoding.ASCII.GetBytes(text); }

        private static byte[] Data(int length, int step)
        {
            // Byte i is i·step + 1, cut to a byte, so different steps give distinguishable
            // contents; Data(3, 7) is 1, 8, 15.
            return Enumerable.Range(0, length).Select(i => (byte)(i * step + 1)).ToArray();
        }

        // A compressed DTC record: SPN bits 0-15, then SPN bits 16-18 above the 5-bit FMI; then no env data.
        private static byte[] Dtc(int spn, int fmi)
        {
            // For example, Dtc(524000, 3) packs 0x7FEE0 as E0, FE, then (7 << 5) | 3 = E3, then
            // 00.
            return new[] { (byte)spn, (byte)(spn >> 8), (byte)(((spn >> 16) << 5) | fmi), (byte)0 };
        }

        private bool Sent(params byte[] request)
        {
            // True when any recorded request equals these bytes exactly.
            return ecu.Requests.Any(r => r.SequenceEqual(request));
        }

        // The data of each download (34 … 37) as the ECU received it in 36 frames.
        private List<byte[]> Downloads()
        {
            // A 0x34 opens a buffer, each 0x36 appends its data without the service id, and 0x37
            // closes the buffer. Frames outside an open download are ignored.
            var downloads = new List<byte[]>();
            List<byte> current = null;
            foreach (byte[] request in ecu.Requests)
            {
                if (request[0] == 0x34)
                    current = new List<byte>();
                else if (request[0] == 0x36 && current != null)
                    current.AddRange(request.Skip(1));
                else if (request[0] == 0x37 && current != null)
                {
                    downloads.Add(current.ToArray());
                    current = null;
                }
            }
            return downloads;
        }

        [Fact]
        public void ReadEcuInfo()
        {
            facade.ReadEcuInfo();

            EcuInfoCallResult info = facade.GetEcuInfo();
            Assert.Equal(Vin, info.VIN);
            Assert.Equal(EcuSerial, info.ECUSN);
            // The expected version text is each byte of record 0x8B formatted with the decoded
            // format string, then concatenated.
            Assert.Equal(string.Concat(ecu.Records[0x8B].Select(b => b.ToString(StringDecoder.DecodeBase64Unicode("WAAyAA==")))), info.SSPLCSVN);
            // Reading the info runs routine FC with argument 20 and opens session 0x83.
            Assert.True(Sent(0x31, 0xFC, 0x20));
            Assert.True(Sent(0x10, 0x83, 0x05));
            // The last request is StopCommunication (0x82), so the session is closed after the
            // read.
            Assert.Equal(0x82, ecu.Requests.Last()[0]);
        }

        [Fact]
        public void WriteVin()
        {
            facade.ReadEcuInfo();
            EcuInfoCallResult info = facade.GetEcuInfo();

            // The serial and version passed in are the ones just read, and the write runs in
            // session 0x86.
            facade.WriteEcuInfo(info.ECUSN, info.SSPLCSVN, "WVAL0000000000002");

            Assert.Equal("WVAL0000000000002", facade.GetEcuInfo().VIN);
            Assert.True(Sent(0x10, 0x86, 0x05));
        }

        [Fact]
        public void WritesAreRefusedForAnotherEcu()
        {
            facade.ReadEcuInfo();
            EcuInfoCallResult info = facade.GetEcuInfo();

            // A serial that does not match the connected ECU is refused with an error code.
            Assert.Equal(0x02060200, Assert.Throws<FacadeException>(() => facade.WriteEcuInfo("another ECU", info.SSPLCSVN, "X")).ErrorCode);
            // The right serial with version "0000" instead of the one read is refused with a
            // different code.
            Assert.Equal(0x02060400, Assert.Throws<FacadeException>(() => facade.WriteEepromAddress(info.ECUSN, "0000", new uint[] { 0x1000 }, new[] { new byte[] { 1 } }, new uint[0], new byte[0])).ErrorCode);
            Assert.Equal(0x02060200, Assert.Throws<FacadeException>(() => facade.ClearExtendedDiagnostics("another ECU", info.SSPLCSVN)).ErrorCode);
            // Besides 0x3B, 0x3D and 0x32, no four-byte 0x31 frame went out, the length that
            // routine calls with an argument such as FC 04 01 have.
            Assert.DoesNotContain(ecu.Requests, r => r[0] == 0x3B || r[0] == 0x3D || r[0] == 0x32 || (r[0] == 0x31 && r.Length == 4));
        }

        [Fact]
        public void CustomerGateAndSeedKey()
        {
            // Checks the helper against one known seed/key pair before the facade depends on it.
            Assert.Equal(new byte[] { 0x80, 0x70 }, Key(Customer26[1], new byte[] { 0x12, 0x34 }));
            customers.Clear();
            customers.Add(31);
            // With only customer 31 allowed, the facade stops before any diagnostic session
            // request.
            Assert.Equal(0x02010B1A, Assert.Throws<FacadeException>(() => facade.ReadEcuInfo()).ErrorCode);
            Assert.DoesNotContain(ecu.Requests, r => r[0] == 0x10);

            customers.Add(26);
            // Customer 26 is allowed again, but the ECU now expects customer 99's key, so the
            // unlock fails with another code.
            ecu.KeyRule = (level, seed) => Key(Customer99, seed);
            Assert.Equal(0x02010E35, Assert.Throws<FacadeException>(() => facade.ReadEcuInfo()).ErrorCode);

            // An ECU that answers 7F to the customer routine is customer 99, with its own key.
            ecu.CustomerCode = null;
            // An empty list still succeeds here: the key rule is still customer 99's from above.
            customers.Clear();
            facade.ReadEcuInfo();
            Assert.Equal(Vin, facade.GetEcuInfo().VIN);
        }

        [Fact]
        public void ReadDiagnosticsPlainAndExtended()
        {
            // Records come in pairs; a pair of one DTC is its first and last occurrence.
            byte[] records = Dtc(524000, 3).Concat(Dtc(524000, 3)).Concat(Dtc(110, 0)).Concat(Dtc(190, 31)).ToArray();
            ecu.WriteMemory(0x8F0000, records);

            // ReadDiagnostics returns every record as "SPN FMI", repeats included. The extended
            // read gives one entry per pair, so the 524000 3 pair counts once.
            Assert.Equal(new[] { "524000 3", "524000 3", "110 0", "190 31" }, facade.ReadDiagnostics());
            Assert.Equal(new[] { "524000 3", "110 0", "190 31" }, facade.ReadExtendedDiagnostics().Select(d => d.SuspectParameterNumber + " " + d.FailureModeIdentifier));
            // The upload request carries address 8F 00 00 and size 0x600 as 00 06 00.
            Assert.True(Sent(0x35, 0x8F, 0x00, 0x00, 0x00, 0x00, 0x06, 0x00));
        }

        [Fact]
        public void ClearDiagnostics()
        {
            // DtcBuffers gives the simulated ECU the 0x600 size of the buffer at 0x8F0000.
            ecu.DtcBuffers[0x8F0000] = 0x600;
            ecu.WriteMemory(0x8F0000, Dtc(110, 0).Concat(Dtc(190, 31)).ToArray());
            facade.ReadEcuInfo();
            EcuInfoCallResult info = facade.GetEcuInfo();

            // The clear returns no DTCs left; afterwards both routines FC 04 01 and FC 04 02 must
            // have been sent.
            Assert.Empty(facade.ClearExtendedDiagnostics(info.ECUSN, info.SSPLCSVN));

            Assert.True(Sent(0x31, 0xFC, 0x04, 0x01));
            Assert.True(Sent(0x31, 0xFC, 0x04, 0x02));
            Assert.Empty(facade.ReadExtendedDiagnostics());
        }

        [Fact]
        public void ReadAsamImage()
        {
            // Only the first 300 bytes of the image are known; the file must still be 0x40000
            // bytes long.
            byte[] image = Data(300, 7);
            ecu.WriteMemory(0x3C0000, image);
            ecu.ImageUploadAddresses.Add(0x3C0000);
            string file = Path.Combine(folder, "asam.bin");

            facade.ReadASAM(file);

            byte[] read = File.ReadAllBytes(file);
            Assert.Equal(0x40000, read.Length);
            Assert.Equal(image, read.Take(300));
            Assert.True(Sent(0x10, 0x86, 0x05));
        }

        [Fact]
        public void ReadEeprom()
        {
            ecu.WriteMemory(0x1000, new byte[] { 1, 2 });
            ecu.WriteMemory(0x2000, new byte[] { 3, 4, 5 });

            // Addresses and lengths pair up by index, with one result array per address.
            byte[][] read = facade.ReadEepromAddress(new uint[] { 0x1000, 0x2000 }, new byte[] { 2, 3 });

            Assert.Equal(new[] { new byte[] { 1, 2 }, new byte[] { 3, 4, 5 } }, read);
        }

        [Fact]
        public void WriteEepromReadsBack()
        {
            facade.ReadEcuInfo();
            EcuInfoCallResult info = facade.GetEcuInfo();

            // Reading 5 bytes from 0x0FFF frames the 3 written bytes with one byte on each side,
            // and those bytes read as 0xFF.
            byte[][] read = facade.WriteEepromAddress(info.ECUSN, info.SSPLCSVN, new uint[] { 0x1000 }, new[] { new byte[] { 9, 8, 7 } }, new uint[] { 0x0FFF }, new byte[] { 5 });

            Assert.Equal(new[] { new byte[] { 0xFF, 9, 8, 7, 0xFF } }, read);
            // The stop routine FC 01 and the start routines FC 02 and FC 03 are sent, and the
            // simulated PLC ends up running.
            Assert.True(Sent(0x32, 0xFC, 0x01));
            Assert.True(Sent(0x31, 0xFC, 0x02));
            Assert.True(Sent(0x31, 0xFC, 0x03));
            Assert.True(ecu.PlcRunning);
        }

        [Fact]
        public void IoMonitorMemoryReads()
        {
            ecu.WriteMemory(0x00C000, new byte[] { 0x12, 0x34 });

            facade.BeginReadMemory();
            // The reads may overlap: 0x00C001 returns the second byte of the word at 0x00C000.
            byte[][] read = facade.DoReadMemory(new uint[] { 0x00C000, 0x00C001 }, new[] { 2, 1 });
            facade.EndReadMemory();

            Assert.Equal(new[] { new byte[] { 0x12, 0x34 }, new byte[] { 0x34 } }, read);
            // The memory session ends with StopCommunication.
            Assert.Equal(0x82, ecu.Requests.Last()[0]);
        }

        // Mode 1: the five flash files; 2: those and the EEPROM file; 3: the EEPROM file alone.
        [Theory]
        [InlineData(1, new byte[] { 1, 2, 3, 4, 5, 6, 1 })]
        [InlineData(2, new byte[] { 1, 2, 3, 4, 5, 6, 1, 7, 1 })]
        [InlineData(3, new byte[] { 1, 7, 1 })]
        public void DownloadProgram(int mode, byte[] parts)
        {
            // The file names are decoded with StringDecoder before the files are written.
            string[] flashNames =
            {
                "XABaAFIAMwAyAE0ALgBNAEgAWAA=", "XABaAFIAMwAyAFMALgBNAEgAWAA=", "XABQAEwAQwAuAE0ASABYAA==",
                "XABBAFMAQQBNAC4ATQBIAFgA", "XABLAFMAMwAyAF8AUABMAEEAVABGAE8AUgBNAF8ARgBJAEwARQAuAE0ASABYAA==",
            };
            // File i has 200 + 50·i bytes with step i + 2, so every file's content is distinct,
            // from 200 to 400 bytes.
            byte[][] flash = flashNames.Select((name, i) => Data(200 + 50 * i, i + 2)).ToArray();
            byte[] eeprom = Data(100, 13);
            if (mode != 3)
                for (int i = 0; i < flash.Length; i++)
                    File.WriteAllBytes(folder + StringDecoder.DecodeBase64Unicode(flashNames[i]), flash[i]);
            if (mode != 1)
                File.WriteAllBytes(folder + StringDecoder.DecodeBase64Unicode("XABLAFMAMwAyAF8ARQBFAFAAUgBPAE0AXwBGAEkATABFAC4ATQBIAFgA"), eeprom);
            var events = new List<FacadeEventArgs>();
            // Every progress event is kept, so the sequence of parts and the final percentage can
            // be checked.
            facade.FacadeEvent += (sender, e) => events.Add(e);

            facade.DownloadProgram(folder);

            // Mode 3 produces no 0x34 download; the EEPROM data is checked in ECU memory from
            // address 0.
            Assert.Equal(mode == 3 ? new byte[0][] : flash, Downloads());
            if (mode != 1)
                Assert.Equal(eeprom, ecu.ReadMemory(0, eeprom.Length));
            // Runs of events with the same PartId collapse to one. That gives the order of parts,
            // ending on part 1 in every mode, for example 1, 7, 1 in mode 3.
            Assert.Equal(parts, events.Where((e, i) => i == 0 || e.PartId != events[i - 1].PartId).Select(e => e.PartId));
            Assert.Equal(100, events.Last().TotalPercentage);
            // After the download, GetEcuInfo holds the ECU's serial.
            Assert.Equal(EcuSerial, facade.GetEcuInfo().ECUSN);
        }

        [Fact]
        public void DownloadOfAnIncompletePackageFails()
        {
            // Only one file of the package is present, and the folder is refused before any 0x34
            // request.
            File.WriteAllBytes(folder + StringDecoder.DecodeBase64Unicode("XABaAFIAMwAyAE0ALgBNAEgAWAA="), Data(10, 1));

            Assert.Equal(0x02070100, Assert.Throws<FacadeException>(() => facade.DownloadProgram(folder)).ErrorCode);
            Assert.DoesNotContain(ecu.Requests, r => r[0] == 0x34);
        }

        // The interface reports the EEPROM file's transfer as stopped (Progress lMode 4): the
        // download fails there and the ECU is not reset as if the image were complete.
        [Fact]
        public void StoppedTransferFailsTheDownload()
        {
            // A second device and facade on the same ECU, whose Progress handler sets lMode to 4
            // on every report.
            AxSamDiaX device = new AxSamDiaX(ecu);
            device.Progress += (sender, e) => e.lMode = 4;
            Facade stopped = new Facade(new FormSamtec(device));
            stopped.Initialize(customers, new DeviceSelectionDummy());
            File.WriteAllBytes(folder + StringDecoder.DecodeBase64Unicode("XABLAFMAMwAyAF8ARQBFAFAAUgBPAE0AXwBGAEkATABFAC4ATQBIAFgA"), Data(100, 13));

            Assert.Throws<FacadeException>(() => stopped.DownloadProgram(folder));
            // No 0x11 ECUReset request reaches the ECU.
            Assert.DoesNotContain(ecu.Requests, r => r[0] == 0x11);
        }
    }
}
