/*
 * Runs the ZR32A diagnostics path against a simulated ECU. A DTC buffer written into ECU memory is
 * uploaded over KWP2000 after a seed/key handshake. The DTC is then turned into text with SPN and
 * FMI translation files, and its environment data is scaled by a meta file. A second test expects
 * an absent or malformed meta file to load as null. Each instance gets a fresh temp folder, which
 * Dispose removes with its contents.
 */
using System;
using System.IO;
using System.Linq;
using AxSAMDIAXLib;
using EcuSimulation;
using Vallario.KWP2000;
using Vallario.ServiceTool.Plugin.ZR32A.Diagnostics;
using Vallario.ZR32AFacade;
using Xunit;
using DiagnosticsTranslator = Vallario.ServiceTool.Plugin.CBCU.Diagnostics.DiagnosticsTranslator;

namespace Tests.ZR32A
{
    public class ZR32ADiagnosticsTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "Zr32aDiagnostics" + Guid.NewGuid().ToString("N"));

        public ZR32ADiagnosticsTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Writes text into the test folder and returns the full path, so the path can be passed
        /// straight to a loader.
        /// </summary>
        private string Write(string name, string text)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, text);
            return path;
        }

        // An uploaded DTC (SPN 110, FMI 3) with two signals of environment data: the translation
        // files give its text and attached document; the meta file names signal 7 and scales its
        // little-endian samples (raw = 10·x + 400); signal 9, not in the meta file, stays raw.
        [Fact]
        public void UploadedDtcIsTranslatedAndItsEnvDataDecoded()
        {
            // This KeyRule returns the seed, so the valid key is the seed itself.
            SimulatedEcu ecu = new SimulatedEcu { KeyRule = (level, seed) => seed };
            // The bytes 110, 0, 3 are SPN 110 with FMI 3 in the compressed layout. Two env signals
            // follow: code 7 with two little-endian samples, 0x019A = 410 and 0x01F4 = 500, then
            // code 9 with one sample of 5.
            ecu.WriteMemory(0x8F0000, new byte[] { 110, 0, 3, 2, 7, 2, 0x9A, 0x01, 0xF4, 0x01, 9, 1, 5, 0 });
            KWP2000Protocol kwp = new KWP2000Protocol(new AxSamDiaX(ecu) { Device = 0 });
            kwp.StartCommunication();
            // Skip(2) drops the response id and the level from the level-1 reply, leaving the
            // seed, which is sent back unchanged as the level-2 key.
            kwp.SecurityAccess(0x02, kwp.SecurityAccess(0x01, null).Skip(2).ToArray());
            // The upload reads 0x600 bytes from 0x8F0000 as compressed records with env data.
            DiagnosticUploadBufferInfo buffer = new DiagnosticUploadBufferInfo(0x8F0000, 0x600, DTCDataType.CompressedWithEnvData);
            DTCData dtc = new DiagnosticUploader(kwp).GetDTCs(new[] { buffer }, true).Single();

            DiagnosticsTranslator translator = new DiagnosticsTranslator(
                Write("spn.xml", "<SPN><Entry Name=\"110\"><Text>Coolant temperature</Text><AttachedDocument>coolant.pdf</AttachedDocument></Entry></SPN>"),
                Write("fmi.xml", "<FMI><Entry Name=\"3\"><Text>Voltage above normal</Text></Entry></FMI>"),
                Write("ff.xml", "<FreezeFrames />"));
            string spn = dtc.SuspectParameterNumber.ToString();
            // The AdditionalInfoItem is keyed by the SPN, which is how it finds the attached
            // document of the SPN entry.
            DiagnosticItem item = new DiagnosticItem(spn, dtc.FailureModeIdentifier.ToString(), "", "", "", "", "", new AdditionalInfoItem("", spn, translator), translator, dtc.EnvDataList);
            // The DTC joins SPN and FMI with a dash, and the description joins the SPN text and
            // the FMI text with a space.
            Assert.Equal(("110-3", "Coolant temperature Voltage above normal", "coolant.pdf"), (item.DTC, item.Description, ((AdditionalInfoItem)item.AdditionalInformation).AttachedDocument));

            // The coefficients give raw = (10·x + 400) / 1, so 410 becomes 1 and 500 becomes 10.
            EnvDataInfoManager meta = EnvDataInfoManager.FromFile(Write("envdata.xml", "<EnvDataInfoManager><InfoList><EnvDataInfo Code=\"7\" SampleTime=\"100\">" +
                "<Name>Coolant</Name><Unit>C</Unit><Coefficients><double>0</double><double>10</double><double>400</double><double>0</double><double>0</double><double>1</double></Coefficients>" +
                "</EnvDataInfo></InfoList></EnvDataInfoManager>"));
            // Meta entries are attached to the env data by matching Code.
            meta.SetInfoTo(item.EnvDataList);
            EnvData[] envData = item.EnvDataList.ToArray();
            Assert.Equal(new[] { 7, 9 }, envData.Select(e => e.Code));
            Assert.Equal(("Coolant", 100.0), (envData[0].DataInfo.Name, envData[0].DataInfo.SampleTime));
            Assert.Equal(new[] { 1.0, 10.0 }, envData[0].Values);
            // Code 9 has no entry, so its DataInfo stays null and its sample stays raw.
            Assert.Null(envData[1].DataInfo);
            Assert.Equal(new[] { 5.0 }, envData[1].Values);
        }

        // A meta file that is missing or not one loads as null, so the display tries again on next use.
        [Fact]
        public void MissingOrBrokenMetaFileLoadsAsNull()
        {
            Assert.Null(EnvDataInfoManager.FromFile(Path.Combine(folder, "missing.xml")));
            // The unclosed element makes the XML malformed; FromFile returns null instead of
            // throwing.
            Assert.Null(EnvDataInfoManager.FromFile(Write("broken.xml", "<EnvDataInfoManager><InfoList>")));
        }
    }
}
