/*
 * Writes three small translation files to a temporary folder, decodes a long and a short DTC
 * record through DiagnosticItem with a DiagnosticsTranslator over those files, and checks the
 * split fields, the culture-dependent texts and the scaled freeze-frame text.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Vallario.ServiceTool.Plugin.CBCU.Diagnostics;
using Xunit;

namespace Tests.CBCU
{
    public class CBCUDiagnosticsTests
    {
        // A DTC as the facade reads it (hex bytes) is split into SPN, FMI, status and the longer
        // record's fields, and translated from the three translation files, per UI culture with
        // the entry's own values as fallback; freeze frames are scaled by resolution and offset.
        [Fact]
        public void DtcIsDecodedAndTranslated()
        {
            // A GUID-named folder keeps runs apart, and the finally block deletes it with its
            // files.
            string folder = Path.Combine(Path.GetTempPath(), "CbcuTranslations" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The UI culture is saved because the test switches it to choose the translation. It
            // is restored in finally so later tests run under the original culture.
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                File.WriteAllText(Path.Combine(folder, "spn.xml"), "<SPN><Entry Name=\"65636\"><Text>Coolant temperature</Text><AttachedDocument>coolant.pdf</AttachedDocument><de-DE><Text>Kuehlmitteltemperatur</Text></de-DE></Entry></SPN>");
                File.WriteAllText(Path.Combine(folder, "fmi.xml"), "<FMI><Entry Name=\"3\"><Text>Voltage above normal</Text></Entry></FMI>");
                File.WriteAllText(Path.Combine(folder, "ff.xml"), "<FreezeFrames><Entry Name=\"1\"><Text>Coolant</Text><Unit>C</Unit><Offset>-40</Offset><Resolution>0.5</Resolution></Entry></FreezeFrames>");
                DiagnosticsTranslator translator = new DiagnosticsTranslator(Path.Combine(folder, "spn.xml"), Path.Combine(folder, "fmi.xml"), Path.Combine(folder, "ff.xml"));

                // Worked example: bytes 64 00 give SPN 100, and the top three bits of 23 (0x23 >>
                // 5 = 1) add 1 << 16, so SPN 65636. The low five bits of 23 give FMI 3, 00 00 01
                // 00 is timestamp 256, and 00 01 86 A0 is mileage 100000.
                DiagnosticItem item = new DiagnosticItem("64 00 23 05 01 02 00 00 01 00 00 01 86 A0 00 C8 00 00 00 00 00 00 00 00", translator);
                // The four-byte record has no timestamp or freeze frames, so those fields come
                // back empty.
                DiagnosticItem shortItem = new DiagnosticItem("2A 00 01 04", translator);

                Assert.Equal(new[] { "65636", "3", "05", "1", "2", "256", "100000" }, new[] { item.Spn, item.Fmi, item.Status, item.Priority, item.Occ, item.Timestamp, item.AdditionalInformation.Mileage });
                Assert.Equal(new[] { "42", "1", "04", "", "" }, new[] { shortItem.Spn, shortItem.Fmi, shortItem.Status, shortItem.Timestamp, shortItem.AdditionalInformation.FreezeFrame1 });
                Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
                Assert.Equal(("Coolant temperature", "Voltage above normal", "coolant.pdf", "42"), (item.SpnTranslation, item.FmiTranslation, item.AttachedDocument, shortItem.SpnTranslation));
                // Freeze frame 1 is 00 C8 = 200, and 200 × 0.5 + (-40) = 60. The other four frames
                // have no entry in ff.xml and show only their value, 0.
                Assert.Equal("Coolant: 60 C" + Environment.NewLine + "0" + Environment.NewLine + "0" + Environment.NewLine + "0" + Environment.NewLine + "0", item.AdditionalInformation.FreezeFrameText);
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
                Assert.Equal("Kuehlmitteltemperatur", item.SpnTranslation);
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = culture;
                Directory.Delete(folder, true);
            }
        }
    }
}
