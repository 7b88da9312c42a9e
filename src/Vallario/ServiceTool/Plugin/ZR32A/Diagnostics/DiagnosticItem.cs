namespace Vallario.ServiceTool.Plugin.ZR32A.Diagnostics
{
    using System.Collections.Generic;
    using Vallario.ServiceTool.Plugin.CBCU.Diagnostics;

    /// <summary>One DTC as shown and recorded: SPN and FMI with their texts, and what else is known of it.</summary>
    public class DiagnosticItem
    {
        public static readonly DiagnosticItem Empty = new DiagnosticItem(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, new AdditionalInfoItem(string.Empty, string.Empty, null), null);

        private readonly AdditionalInfoItem additionalInformation;

        public DiagnosticItem(string spn, string fmi, string status, string priority, string occurrence, string timestamp, string description, AdditionalInfoItem additionalInformation, DiagnosticsTranslator translator, IEnumerable<EnvData> envDataList = null)
        {
            Spn = spn;
            Fmi = fmi;
            Status = status;
            Priority = priority;
            Occurrence = occurrence;
            Timestamp = timestamp;
            Description = description.Length > 0 || translator == null ? description : translator.TranslateSpn(spn) + " " + translator.TranslateFmi(fmi);
            this.additionalInformation = additionalInformation;
            EnvDataList = envDataList;
        }

        public string Spn { get; private set; }

        public string Fmi { get; private set; }

        public string Status { get; private set; }

        public string Priority { get; private set; }

        public string Occurrence { get; private set; }

        public string Timestamp { get; private set; }

        public string Description { get; private set; }

        /// <summary>The DTC as SPN and FMI.</summary>
        public string DTC
        {
            get { return Spn.Length == 0 ? string.Empty : Spn + "-" + Fmi; }
        }

        /// <summary>The environment data uploaded with the DTC; null when there is none (e.g. read from the history).</summary>
        public IEnumerable<EnvData> EnvDataList { get; private set; }

        public bool ShowAdditionalInformation { get; set; }

        public object AdditionalInformation
        {
            get { return additionalInformation; }
        }

        /// <summary>The 13 values of the DTC's row in the history's diagnostics table.</summary>
        public string[] ToHistoryRow()
        {
            return new[] { Status, Priority, Spn, Fmi, Occurrence, Timestamp, Description, additionalInformation.AttachedDocument, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
        }
    }
}
