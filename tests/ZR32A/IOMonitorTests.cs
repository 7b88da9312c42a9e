/*
 * Tests the ZR32A I/O monitor's data path without its window. An A2L text is written to a temp
 * file and parsed into signal metadata. Samples are read from a simulated ECU's memory through the
 * facade and converted by each signal, and a capture is serialized to XML and read back. Parse
 * overwrites the same temp file on each call, and Dispose deletes it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using AxSAMDIAXLib;
using EcuSimulation;
using Vallario.DMUX3Facade;
using Vallario.ServiceTool.Plugin.ZR32A.IO;
using Vallario.ServiceTool.Plugin.ZR32A.IO.A2L;
using Vallario.ServiceTool.SamtecObject;
using Vallario.ZR32AFacade;
using Xunit;
using Facade = Vallario.ZR32AFacade.ZR32AFacade;

namespace Tests.ZR32A
{
    public class IOMonitorTests : IDisposable
    {
        // Laid out line by line as IOA2LParam's patterns read a CHARACTERISTIC and a MEASUREMENT.
        private const string A2l = @"
/begin COMPU_METHOD CM_Level """" RAT_FUNC ""%5.1"" ""%""
  COEFFS 0 2 0 0 0 1
/end COMPU_METHOD
/begin COMPU_METHOD CM_Speed """" RAT_FUNC ""%6.1"" ""rpm""
  COEFFS 0 4 0 0 0 1
/end COMPU_METHOD
/begin RECORD_LAYOUT RL_Byte FNC_VALUES 1 UBYTE COLUMN_DIR DIRECT /end RECORD_LAYOUT
/begin CHARACTERISTIC
  Level
  ""Tank level""
  RL_Byte
  CM_Level
  0
  0
  0
  200
  /begin IF_DATA ASAP1B_ADDRESS
    /begin KP_BLOB
      0xC020 INTERN 1
    /end KP_BLOB
  /end IF_DATA
/end CHARACTERISTIC
/begin MEASUREMENT
  Speed
  ""Engine speed""
  UWORD
  0 0
  DIRECT
  1
  CM_Speed
  0
  40000
  /begin IF_DATA ASAP1B_ADDRESS
    /begin KP_BLOB
      0xC000 INTERN 2
    /end KP_BLOB
  /end IF_DATA
/end MEASUREMENT
/begin MEASUREMENT
  Torque
  ""Engine torque""
  SWORD
  0 0
  DIRECT
  1
  NO_COMPU_METHOD
  0
  1000
  /begin IF_DATA ASAP1B_ADDRESS
    /begin KP_BLOB
      0xC010 INTERN 2
    /end KP_BLOB
  /end IF_DATA
/end MEASUREMENT
/begin MEASUREMENT
  Pressure
  ""Oil pressure""
  FLOAT32_IEEE
  0 0
  DIRECT
  1
  NO_COMPU_METHOD
  0
  10
  /begin IF_DATA ASAP1B_ADDRESS
    /begin KP_BLOB
      0xC040 INTERN 4
    /end KP_BLOB
  /end IF_DATA
/end MEASUREMENT
/begin MEASUREMENT
  Temperatures
  ""Cylinder temperatures""
  UBYTE
  0 0
  DIRECT
  1
  NO_COMPU_METHOD
  0
  255
  NUMBER 4
  /begin IF_DATA ASAP1B_ADDRESS
    /begin KP_BLOB
      0xC030 INTERN 4
    /end KP_BLOB
  /end IF_DATA
/end MEASUREMENT
";

        /// <summary>
        /// GetTempFileName creates an empty file, which Parse and the capture test then overwrite.
        /// </summary>
        private readonly string file = Path.GetTempFileName();

        public void Dispose()
        {
            File.Delete(file);
        }

        /// <summary>
        /// Gives the facade no ECU customer plug-ins and no interface customer codes.
        /// </summary>
        private class NoCustomers : ICustomerAccess
        {
            public List<int> GetECUCustomerPlugins() { return new List<int>(); }

            public List<int> GetInterfaceCustomerCodes() { return new List<int>(); }
        }

        /// <summary>
        /// Writes the A2L text and returns the metas in the order their blocks appear in the file.
        /// </summary>
        private List<IOSignalMeta> Parse()
        {
            File.WriteAllText(file, A2l);
            return IOA2LFile.Load(file).SignalMetas;
        }

        // Each characteristic and measurement becomes a signal (an array none): a characteristic
        // takes its data type from its record layout, unit, digits and coefficients come from its
        // COMPU_METHOD, and one without a method converts 1:1.
        [Fact]
        public void A2lFileParsesIntoSignals()
        {
            List<IOSignalMeta> metas = Parse();

            // Temperatures is missing from the result; it carries NUMBER 4, so it is an array.
            Assert.Equal(new[] { "Level", "Speed", "Torque", "Pressure" }, metas.Select(meta => meta.Name));
            Assert.Equal(new[] { "Tank level", "Engine speed", "Engine torque", "Oil pressure" }, metas.Select(meta => meta.Remarks));
            Assert.Equal(new uint[] { 0xC020, 0xC000, 0xC010, 0xC040 }, metas.Select(meta => meta.Address));
            // Level's UBYTE comes from RL_Byte and not from its own lines; FLOAT32_IEEE shows up
            // as FLOAT.
            Assert.Equal(new[] { "UBYTE", "UWORD", "SWORD", "FLOAT" }, metas.Select(meta => meta.DataType.ToString()));
            Assert.Equal(new[] { "%", "rpm", "", "" }, metas.Select(meta => meta.Unit));
            // The digits follow the fraction part of each COMPU_METHOD format: "%5.1" and "%6.1"
            // give 1, and signals without a method give 0.
            Assert.Equal(new[] { 1, 1, 0, 0 }, metas.Select(meta => meta.FractionalDigits));
            // Speed's COEFFS line is taken as the six coefficients in order.
            Assert.Equal(new double[] { 0, 4, 0, 0, 0, 1 }, metas[1].Coefficients);
            // NO_COMPU_METHOD yields 0 1 0 0 0 1, the identity conversion.
            Assert.Equal(new double[] { 0, 1, 0, 0, 0, 1 }, metas[2].Coefficients);
            // The raw limits come from the MEASUREMENT's lower and upper limit lines, 0 and 40000.
            Assert.Equal(new double[] { 0, 40000 }, new[] { metas[1].RawMinValue, metas[1].RawMaxValue });
        }

        // A sample as the IO monitor's sampler takes it (IOSignalSampleProvider: each signal's
        // address and size, read in one session, the big-endian bytes given to each signal):
        // through the facade, since the sampler is bound to EcuDevice, which Mono cannot load
        // once its IPlugin side (WPF types) is built. An ECU without a customer code is customer 99.
        [Fact]
        public void SignalsAreSampledFromTheEcuMemory()
        {
            // These are the same customer 99 factors as in ZR32AFacadeTests, so the key the ECU
            // expects is the one the facade computes for an ECU without a customer code.
            int[] factors = { 41, 89, 54, 137 };
            SimulatedEcu ecu = new SimulatedEcu
            {
                KeyRule = (level, s) => new[] { (byte)(factors[0] * s[0] * s[0] + factors[1] * s[1] * s[1] + factors[2] * s[0] * s[1]), (byte)(factors[0] * s[0] + factors[1] * s[1] + factors[3] * s[0] * s[1]) }
            };
            // Speed is read big-endian as 0x1234 = 4660; with raw = 4·value, the value is 4660 / 4
            // = 1165.
            ecu.WriteMemory(0xC000, new byte[] { 0x12, 0x34 });
            // As a signed big-endian word, 0xFF38 is -200, and Torque has no conversion.
            ecu.WriteMemory(0xC010, new byte[] { 0xFF, 0x38 });
            // Level is 0x41 = 65; with raw = 2·value, the value is 32.5.
            ecu.WriteMemory(0xC020, new byte[] { 0x41 });
            // Read as a big-endian IEEE float, 0x402C0000 has exponent 1 and mantissa 1.34375,
            // giving 2.6875.
            ecu.WriteMemory(0xC040, new byte[] { 0x40, 0x2C, 0x00, 0x00 });
            // Zero-filled contents for records 0x90, 0x8C and 0x8B.
            ecu.Records[0x90] = new byte[17];
            ecu.Records[0x8C] = new byte[61];
            ecu.Records[0x8B] = new byte[9];
            Facade facade = new Facade(new FormSamtec(new AxSamDiaX(ecu)));
            facade.Initialize(new NoCustomers(), new DeviceSelectionDummy());
            // Each sample info takes its signal's address and size, and the two arrays below are
            // built from them by index.
            List<IOSignal> signals = Parse().Select(meta => new IOSignal(meta)).ToList();
            IOECUSignalSampleInfo[] infos = signals.Select(signal => new IOECUSignalSampleInfo(signal)).ToArray();

            // All four reads happen between one BeginReadMemory and one EndReadMemory.
            facade.BeginReadMemory();
            byte[][] values = facade.DoReadMemory(infos.Select(info => info.Address).ToArray(), infos.Select(info => info.Size).ToArray());
            facade.EndReadMemory();
            for (int i = 0; i < infos.Length; i++)
            {
                // SetValue converts the bytes with the signal's conversion, leaving exactly one
                // sample per signal here.
                infos[i].SetValue(values[i], true);
            }

            Assert.Equal(new[] { 32.5, 1165, -200, 2.6875 }, signals.Select(signal => signal.Samples.Single().Value));
            // The Speed read appears as 0x23, the three address bytes 00 C0 00, and size 2.
            Assert.Contains(ecu.Requests, request => request.SequenceEqual(new byte[] { 0x23, 0x00, 0xC0, 0x00, 0x02 }));
        }

        // A capture saved as the monitor saves it and opened as it opens it gives the same
        // signals: meta data, view flags, samples with their times and breaks.
        [Fact]
        public void CaptureIsSavedAndOpenedAgain()
        {
            // IsInGraph is set so the round trip shows one view flag set and one left clear.
            IOSignal speed = new IOSignal(Parse()[1]) { IsInGraph = true };
            IOECUSignalSampleInfo info = new IOECUSignalSampleInfo(speed);
            // Raw 0x0010 = 16 gives 16 / 4 = 4; the later 0x0020 = 32 gives 8.
            info.SetValue(new byte[] { 0x00, 0x10 }, true);
            // The break is stored as a NaN sample between the two values, and the file must keep
            // it.
            speed.AddBreak();
            info.SetValue(new byte[] { 0x00, 0x20 }, true);

            using (FileStream stream = new FileStream(file, FileMode.Create))
            {
                new XmlSerializer(typeof(IOSignalStorage)).Serialize(stream, new IOSignalStorage(new[] { speed }));
            }
            IOSignalStorage storage;
            using (FileStream stream = new FileStream(file, FileMode.Open))
            using (XmlReader reader = XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
            {
                storage = (IOSignalStorage)new XmlSerializer(typeof(IOSignalStorage)).Deserialize(reader);
            }
            // The stored signal is wrapped in a new IOSignal before any comparison.
            IOSignal opened = new IOSignal(storage.Signals.Single());

            Assert.Equal("Speed", opened.SignalMeta.Name);
            Assert.Equal(0xC000u, opened.SignalMeta.Address);
            Assert.Equal(speed.SignalMeta.Coefficients, opened.SignalMeta.Coefficients);
            Assert.True(opened.IsInGraph);
            Assert.False(opened.IsInDashboard);
            // Assert.Equal on doubles uses double.Equals, under which NaN equals NaN, so the break
            // sample can be compared.
            Assert.Equal(new[] { 4, double.NaN, 8 }, opened.Samples.Select(sample => sample.Value));
            Assert.Equal(speed.Samples.Select(sample => sample.Timestamp), opened.Samples.Select(sample => sample.Timestamp));
        }
    }
}
