using System;
using System.Collections.Generic;
using System.Globalization;
using Config.Lookup;

namespace Vallario.ServiceTool.Plugin.CBCU.Diagnostics
{
    /// <summary>
    /// The texts of the SPN and FMI numbers and the meaning of the freeze frames, from the three
    /// translation files of the instance configuration. Each file holds one entry per number
    /// (freeze frames: 1 to 5) with the elements of TranslationFileDataElementNames, optionally
    /// per UI culture; an unknown number gives the number itself.
    /// </summary>
    public class DiagnosticsTranslator
    {
        private readonly LocalizedStringLookup spnLookup;
        private readonly LocalizedStringLookup fmiLookup;
        private readonly LocalizedStringLookup freezeFrameLookup;

        public DiagnosticsTranslator(string spnTranslationFile, string fmiTranslationFile, string freezeFrameTranslationFile)
        {
            List<string> names = new List<string>(Enum.GetNames(typeof(TranslationFileDataElementNames)));
            spnLookup = new LocalizedStringLookup(spnTranslationFile, names);
            fmiLookup = new LocalizedStringLookup(fmiTranslationFile, names);
            freezeFrameLookup = new LocalizedStringLookup(freezeFrameTranslationFile, names);
        }

        public string TranslateSpn(string spn)
        {
            return Find(spnLookup, spn, TranslationFileDataElementNames.Text);
        }

        public string TranslateFmi(string fmi)
        {
            return Find(fmiLookup, fmi, TranslationFileDataElementNames.Text);
        }

        public string GetAttachedDocument(string spn)
        {
            string document;
            spnLookup.TryGetSetting(spn, TranslationFileDataElementNames.AttachedDocument.ToString(), out document);
            return document == spn ? string.Empty : document;
        }

        /// <summary>The freeze frame's text and its raw value scaled by Resolution and Offset, with Unit.</summary>
        public string TranslateFreezeFrame(int number, string rawValue)
        {
            string name = number.ToString(CultureInfo.InvariantCulture);
            string resolution, offset, unit;
            if (rawValue == string.Empty || !freezeFrameLookup.TryGetSetting(name, TranslationFileDataElementNames.Resolution.ToString(), out resolution)
                || !freezeFrameLookup.TryGetSetting(name, TranslationFileDataElementNames.Offset.ToString(), out offset))
            {
                return rawValue;
            }

            freezeFrameLookup.TryGetSetting(name, TranslationFileDataElementNames.Unit.ToString(), out unit);
            double value = double.Parse(rawValue, CultureInfo.InvariantCulture) * double.Parse(resolution, CultureInfo.InvariantCulture) + double.Parse(offset, CultureInfo.InvariantCulture);
            return (Find(freezeFrameLookup, name, TranslationFileDataElementNames.Text) + ": " + value.ToString(CultureInfo.CurrentUICulture) + " " + (unit == name ? string.Empty : unit)).Trim();
        }

        private static string Find(LocalizedStringLookup lookup, string name, TranslationFileDataElementNames element)
        {
            string text;
            lookup.TryGetSetting(name, element.ToString(), out text);
            return text;
        }
    }
}
