/*
 * Reads an A2L text with regular expressions. It first collects the COMPU_METHODs and
 * RECORD_LAYOUTs, then hands the body of each CHARACTERISTIC and MEASUREMENT to IOA2LParam
 * together with those lists. Characteristics also get the record layouts, while measurements get
 * only the methods. Objects that yield no name or no signal meta are dropped, and the rest become
 * SignalMetas in the order they appear.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Vallario.ServiceTool.Plugin.ZR32A.IO.A2L
{
    /// <summary>
    /// An A2L file as the IO monitor reads it: its COMPU_METHODs and RECORD_LAYOUTs, and each
    /// CHARACTERISTIC and MEASUREMENT that IOA2LParam reads as a signal (arrays and QWORD
    /// conversions give none).
    /// </summary>
    public class IOA2LFile
    {
        /// <summary>
        /// Captures the method's name, its conversion type, the digits of its "%all.fraction"
        /// format, its unit and its text up to the /end; a method whose format isn't in that form
        /// is not collected. For "%8.3" the digits are 8 and 3, and for "%6" the fraction is later
        /// set to "0".
        /// </summary>
        private static readonly Regex CompuMethodPattern = new Regex("/begin\\s+COMPU_METHOD\\s+(?<name>\\S+)\\s+\"[^\"]*\"\\s+(?<type>\\S+)\\s+\"%(?<all>\\d+)(\\.(?<fraction>\\d+))?\"\\s+\"(?<unit>[^\"]*)\"(?<body>.*?)/end\\s+COMPU_METHOD", RegexOptions.Singleline);
        private static readonly Regex CoefficientsPattern = new Regex("COEFFS\\s+(?<coefficients>[^\\r\\n]*)");
        private static readonly Regex RecordLayoutPattern = new Regex("/begin\\s+RECORD_LAYOUT\\s+(?<label>\\S+)\\s+FNC_VALUES\\s+\\S+\\s+(?<value>\\S+)");
        /// <summary>
        /// The back-reference makes each object end at an /end of its own kind, and Singleline lets
        /// the lazy body span lines.
        /// </summary>
        private static readonly Regex ObjectPattern = new Regex("/begin\\s+(?<kind>CHARACTERISTIC|MEASUREMENT)(?<text>.*?)/end\\s+\\k<kind>", RegexOptions.Singleline);

        public IOA2LFile(string text)
        {
            List<IOA2LCompuMethod> compuMethods = CompuMethodPattern.Matches(text).Cast<Match>().Select(match => new IOA2LCompuMethod
            {
                Name = match.Groups["name"].Value,
                Unit = match.Groups["unit"].Value,
                AllDigits = match.Groups["all"].Value,
                FractionalDigits = match.Groups["fraction"].Success ? match.Groups["fraction"].Value : "0",
                IsRatioFunction = match.Groups["type"].Value == "RAT_FUNC",
                Coefficients = ReadCoefficients(match.Groups["body"].Value)
            }).ToList();
            List<IOA2LRecordLayout> recordLayouts = RecordLayoutPattern.Matches(text).Cast<Match>().Select(match => new IOA2LRecordLayout
            {
                Label = match.Groups["label"].Value,
                Value = match.Groups["value"].Value
            }).ToList();

            SignalMetas = ObjectPattern.Matches(text).Cast<Match>()
                .Select(match => match.Groups["kind"].Value == "CHARACTERISTIC"
                    ? IOA2LParam.FromText(match.Groups["text"].Value, compuMethods, recordLayouts)
                    : IOA2LParam.FromText(match.Groups["text"].Value, compuMethods))
                .Where(param => param.Name != null)
                .Select(param => param.SignalMeta)
                .Where(signalMeta => signalMeta != null)
                .ToList();
        }

        /// <summary>The signals of the file, in the file's order.</summary>
        public List<IOSignalMeta> SignalMetas { get; private set; }

        public static IOA2LFile Load(string fileName)
        {
            return new IOA2LFile(File.ReadAllText(fileName));
        }

        private static string[] ReadCoefficients(string body)
        {
            Match match = CoefficientsPattern.Match(body);
            // A null separator splits on whitespace, so "COEFFS 0 1 0 0 0 1" gives six strings; a
            // body without a COEFFS line gives null.
            return match.Success ? match.Groups["coefficients"].Value.Split((char[])null, StringSplitOptions.RemoveEmptyEntries) : null;
        }
    }
}
