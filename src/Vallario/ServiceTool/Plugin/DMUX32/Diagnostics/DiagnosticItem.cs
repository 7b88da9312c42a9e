/*
 * Keeps the raw values of a DTC and of its mileage and freeze frames as strings, and turns them
 * into readable texts only when a translation property is read. DiagnosticItem looks up its status
 * text in the host's localizer and its SPN and FMI texts in the translator it was given.
 * AdditionalInfoItem passes each freeze frame's position and value to the same kind of translator.
 */
using DiagnosticsTranslator = Vallario.ServiceTool.Plugin.CBCU.Diagnostics.DiagnosticsTranslator;

namespace Vallario.ServiceTool.Plugin.DMUX32.Diagnostics
{
    /// <summary>A DTC as a diagnostics history action holds it, with the texts of its SPN and FMI.</summary>
    public class DiagnosticItem
    {
        private readonly DiagnosticsTranslator translator;

        public DiagnosticItem(string spn, string fmi, string status, string priority, string occ, string timestamp, AdditionalInfoItem additionalInformation, DiagnosticsTranslator translator)
        {
            Spn = spn;
            Fmi = fmi;
            Status = status;
            Priority = priority;
            Occ = occ;
            Timestamp = timestamp;
            AdditionalInformation = additionalInformation;
            this.translator = translator;
        }

        public string Spn { get; private set; }

        public string Fmi { get; private set; }

        public string Status { get; private set; }

        /// <summary>
        /// Looked up again on each read, with the raw status as the key, so a status the host has
        /// no text for is shown unchanged.
        /// </summary>
        public string StatusTranslation
        {
            get { return Localizer.Find(Status); }
        }

        public string Priority { get; private set; }

        public string Occ { get; private set; }

        public string Timestamp { get; private set; }

        public AdditionalInfoItem AdditionalInformation { get; private set; }

        /// <summary>
        /// Not stored: each read asks the translator passed to the constructor, so the text follows
        /// that translator's current data.
        /// </summary>
        public string SpnTranslation
        {
            get { return translator.TranslateSpn(Spn); }
        }

        public string FmiTranslation
        {
            get { return translator.TranslateFmi(Fmi); }
        }
    }

    /// <summary>The mileage and the five freeze frames of a DTC: each raw value and its meaning.</summary>
    public class AdditionalInfoItem
    {
        private readonly string[] freezeFrames;
        private readonly DiagnosticsTranslator translator;

        public AdditionalInfoItem(string mileage, string freezeFrame1, string freezeFrame2, string freezeFrame3, string freezeFrame4, string freezeFrame5, string spn, DiagnosticsTranslator translator)
        {
            Mileage = mileage;
            // The frames are kept in order, so freeze frame n sits at index n - 1; Translate and
            // the Description properties rely on this.
            freezeFrames = new[] { freezeFrame1, freezeFrame2, freezeFrame3, freezeFrame4, freezeFrame5 };
            Spn = spn;
            this.translator = translator;
        }

        public string Mileage { get; private set; }

        public string Spn { get; private set; }

        public string FreezeFrame1Translation { get { return Translate(1); } }

        public string FreezeFrame2Translation { get { return Translate(2); } }

        public string FreezeFrame3Translation { get { return Translate(3); } }

        public string FreezeFrame4Translation { get { return Translate(4); } }

        public string FreezeFrame5Translation { get { return Translate(5); } }

        public string FreezeFrame1Description { get { return freezeFrames[0]; } }

        public string FreezeFrame2Description { get { return freezeFrames[1]; } }

        public string FreezeFrame3Description { get { return freezeFrames[2]; } }

        public string FreezeFrame4Description { get { return freezeFrames[3]; } }

        public string FreezeFrame5Description { get { return freezeFrames[4]; } }

        /// <summary>
        /// The number runs from 1 to 5. For example, Translate(3) hands 3 and freezeFrames[2] to
        /// the translator, so the meaning can depend on which frame the value came from. Any other
        /// number falls outside the array and throws.
        /// </summary>
        private string Translate(int number)
        {
            return translator.TranslateFreezeFrame(number, freezeFrames[number - 1]);
        }
    }
}
