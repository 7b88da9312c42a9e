using System;
using System.Globalization;
using System.Linq;

namespace Vallario.ServiceTool.Plugin.CBCU.Diagnostics
{
    /// <summary>
    /// One DTC as the facade reads it: its bytes in hex, separated by spaces. The first three
    /// bytes are the SAE J1939 SPN (19 bits, low byte first, the top 3 bits in byte 2) and FMI
    /// (the low 5 bits of byte 2), byte 3 is the DTC status. Longer records go on with priority,
    /// occurrence count, timestamp and mileage (4 bytes each, high byte first) and the five freeze
    /// frames (2 bytes each); what a record does not hold stays empty.
    /// </summary>
    public class DiagnosticItem
    {
        private readonly DiagnosticsTranslator translator;

        public DiagnosticItem(string raw, DiagnosticsTranslator translator)
        {
            this.translator = translator;
            byte[] bytes = raw.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(b => byte.Parse(b, NumberStyles.HexNumber)).ToArray();
            Spn = (bytes[0] | bytes[1] << 8 | (bytes[2] & 0xE0) << 11).ToString(CultureInfo.InvariantCulture);
            Fmi = (bytes[2] & 0x1F).ToString(CultureInfo.InvariantCulture);
            Status = Field(bytes, 3, 1, "X2");
            Priority = Field(bytes, 4, 1, "D");
            Occ = Field(bytes, 5, 1, "D");
            Timestamp = Field(bytes, 6, 4, "D");
            AdditionalInformation = new AdditionalInfoItem(Field(bytes, 10, 4, "D"), Field(bytes, 14, 2, "D"), Field(bytes, 16, 2, "D"), Field(bytes, 18, 2, "D"), Field(bytes, 20, 2, "D"), Field(bytes, 22, 2, "D"), translator);
        }

        public string Status { get; private set; }

        public string Priority { get; private set; }

        public string Spn { get; private set; }

        public string Fmi { get; private set; }

        public string Occ { get; private set; }

        public string Timestamp { get; private set; }

        public AdditionalInfoItem AdditionalInformation { get; private set; }

        public string SpnTranslation
        {
            get { return translator.TranslateSpn(Spn); }
        }

        public string FmiTranslation
        {
            get { return translator.TranslateFmi(Fmi); }
        }

        public string AttachedDocument
        {
            get { return translator.GetAttachedDocument(Spn); }
        }

        private static string Field(byte[] bytes, int offset, int length, string format)
        {
            if (bytes.Length < offset + length)
            {
                return string.Empty;
            }

            uint value = 0;
            for (int i = offset; i < offset + length; i++)
            {
                value = value << 8 | bytes[i];
            }

            return value.ToString(format, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>The mileage and the five freeze frames of a DTC.</summary>
    public class AdditionalInfoItem
    {
        private readonly DiagnosticsTranslator translator;

        public AdditionalInfoItem(string mileage, string freezeFrame1, string freezeFrame2, string freezeFrame3, string freezeFrame4, string freezeFrame5, DiagnosticsTranslator translator)
        {
            Mileage = mileage;
            FreezeFrame1 = freezeFrame1;
            FreezeFrame2 = freezeFrame2;
            FreezeFrame3 = freezeFrame3;
            FreezeFrame4 = freezeFrame4;
            FreezeFrame5 = freezeFrame5;
            this.translator = translator;
        }

        public string Mileage { get; private set; }

        public string FreezeFrame1 { get; private set; }

        public string FreezeFrame2 { get; private set; }

        public string FreezeFrame3 { get; private set; }

        public string FreezeFrame4 { get; private set; }

        public string FreezeFrame5 { get; private set; }

        /// <summary>The freeze frames with their meaning, scaled, one line each.</summary>
        public string FreezeFrameText
        {
            get
            {
                string[] frames = { FreezeFrame1, FreezeFrame2, FreezeFrame3, FreezeFrame4, FreezeFrame5 };
                return string.Join(Environment.NewLine, frames.Select((frame, i) => translator.TranslateFreezeFrame(i + 1, frame)).Where(text => text != string.Empty));
            }
        }
    }
}
