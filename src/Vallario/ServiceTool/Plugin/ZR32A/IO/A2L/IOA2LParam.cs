/*
 * Parses one block of A2L text into an IOA2LParam and turns it into an IOSignalMeta. The
 * constructor that takes record layouts sets IsCharacteristic when that list is non-null. Parse
 * then picks one of two regular expressions, fills the string properties from named groups, sets
 * the conversion and array flags, and picks the first compu method whose name equals the
 * conversion. SignalMeta builds a new IOSignalMeta on every read. It parses the stored strings
 * with a fixed culture and takes unit, digits and coefficients from the compu method or from
 * default arrays.
 */
using Vallario.ServiceTool.Interface;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Vallario.ServiceTool.Plugin.ZR32A.IO.A2L
{
    public class IOA2LParam
    {
        /// <summary>
        /// Matches from the start of the input, because ^ is used without Multiline. The lines in
        /// order are: name, quoted remarks, data type label, conversion, two skipped lines, min,
        /// max, an optional ARRAY_SIZE line, and then the IF_DATA ASAP1B_ADDRESS and KP_BLOB lines
        /// followed by the hex address after 0x. Min and max accept only digits and dots, so a
        /// value with a sign makes the whole match fail.
        /// </summary>
        private const string REGEX_CHARACTERISTIC = "^\\s*(?<name>[a-zA-Z0-9_$]+)[^\\r\\n]*[\\r\\n]+\\s*\"(?<remarks>.*?)\"[^\\r\\n]*[\\r\\n]+\\s*(?<dataType>[a-zA-Z0-9_]+)[^\\r\\n]*[\\r\\n]+\\s*(?<conversion>[a-zA-Z0-9_$]+)[^\\r\\n]*[\\r\\n]+[^\\r\\n]*[\\r\\n]+[^\\r\\n]*[\\r\\n]+\\s*(?<minValue>[\\d\\.]+)[^\\r\\n]*[\\r\\n]+\\s*(?<maxValue>[\\d\\.]+)[^\\r\\n]*[\\r\\n]+(\\s*ARRAY_SIZE\\s+(?<arraySize>\\d+)[^\\r\\n]*[\\r\\n]+)?\\s*/begin\\s+IF_DATA\\s+ASAP1B_ADDRESS[^\\r\\n]*[\\r\\n]+\\s*/begin\\s+KP_BLOB[^\\r\\n]*[\\r\\n]+\\s*0x(?<address>[0-9a-fA-F]+)";
        /// <summary>
        /// Has the same layout idea as the characteristic pattern, but with different fields: long
        /// identifier, value type, one skipped line, deposit, another skipped line, then
        /// conversion, min and max. The optional array line starts with NUMBER instead of
        /// ARRAY_SIZE. The deposit group is captured but never read by Parse.
        /// </summary>
        private const string REGEX_MEASUREMENT = "^\\s*(?<name>[a-zA-Z0-9_$]+)[^\\r\\n]*[\\r\\n]+\\s*\"(?<longId>.*?)\"[^\\r\\n]*[\\r\\n]+\\s*(?<valueType>[a-zA-Z_]+)[^\\r\\n]*[\\r\\n]+[^\\r\\n]*[\\r\\n]+\\s*(?<deposit>[a-zA-Z_]+)[^\\r\\n]*[\\r\\n]+[^\\r\\n]*[\\r\\n]+\\s*(?<conversion>[a-zA-Z0-9_$]+)[^\\r\\n]*[\\r\\n]+\\s*(?<minValue>[\\d\\.]+)[^\\r\\n]*[\\r\\n]+\\s*(?<maxValue>[\\d\\.]+)[^\\r\\n]*[\\r\\n]+(\\s*NUMBER\\s+(?<arraySize>\\d+)[^\\r\\n]*[\\r\\n]+)?\\s*/begin\\s+IF_DATA\\s+ASAP1B_ADDRESS[^\\r\\n]*[\\r\\n]+\\s*/begin\\s+KP_BLOB[^\\r\\n]*[\\r\\n]+\\s*0x(?<address>[0-9a-fA-F]+)";
        /// <summary>
        /// Holds the culture passed to every double and int parse, so parsing does not depend on
        /// the thread's current culture.
        /// </summary>
        private static readonly object NumberCulture;
        private string name;
        private string remarks;
        private string valueType;
        private string address;
        private string conversion;
        private string arraySize;
        private string minValue;
        private string maxValue;
        private bool isCharacteristic;
        private bool isQWordConversion;
        private bool isBooleanConversion;
        private bool isArray;
        private IOA2LCompuMethod compuMethod;
        /// <summary>
        /// Leaves every string null and every flag false; nothing is parsed.
        /// </summary>
        public IOA2LParam()
        {
        }
        public IOA2LParam(string a2lText, List<IOA2LCompuMethod> compuMethods, List<IOA2LRecordLayout> recordLayouts)
            : this()
        {
            // Must be set before Parse runs, because Parse uses it to choose the regex and group
            // names. A null recordLayouts list means a measurement.
            IsCharacteristic = !(recordLayouts == null);
            Parse(a2lText, compuMethods, recordLayouts);
        }
        public IOA2LParam(string a2lText, List<IOA2LCompuMethod> compuMethods)
            : this(a2lText, compuMethods, null)
        {
        }
        static IOA2LParam()
        {
            // Built once per type from a decoded culture name and shared by all instances.
            NumberCulture = new CultureInfo(StringDecoder.DecodeBase64Unicode("ZQBuAC0AVQBTAA=="));
        }
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }
        public string Remarks
        {
            get
            {
                return remarks;
            }
            set
            {
                remarks = value;
            }
        }
        public string ValueType
        {
            get
            {
                return valueType;
            }
            set
            {
                valueType = value;
            }
        }
        public string Address
        {
            get
            {
                return address;
            }
            set
            {
                address = value;
            }
        }
        public string Conversion
        {
            get
            {
                return conversion;
            }
            set
            {
                conversion = value;
            }
        }
        public string ArraySize
        {
            get
            {
                return arraySize;
            }
            set
            {
                arraySize = value;
            }
        }
        public string MinValue
        {
            get
            {
                return minValue;
            }
            set
            {
                minValue = value;
            }
        }
        public string MaxValue
        {
            get
            {
                return maxValue;
            }
            set
            {
                maxValue = value;
            }
        }
        public bool IsCharacteristic
        {
            get
            {
                return isCharacteristic;
            }
            private set
            {
                isCharacteristic = value;
            }
        }
        public bool IsQWordConversion
        {
            get
            {
                return isQWordConversion;
            }
            private set
            {
                isQWordConversion = value;
            }
        }
        public bool IsBooleanConversion
        {
            get
            {
                return isBooleanConversion;
            }
            private set
            {
                isBooleanConversion = value;
            }
        }
        public bool IsArray
        {
            get
            {
                return isArray;
            }
            private set
            {
                isArray = value;
            }
        }
        public IOA2LCompuMethod CompuMethod
        {
            get
            {
                return compuMethod;
            }
            private set
            {
                compuMethod = value;
            }
        }
        /// <summary>
        /// Computes a new object on each access rather than caching one, and yields null for arrays
        /// and for entries with IsQWordConversion set.
        /// </summary>
        public IOSignalMeta SignalMeta
        {
            get
            {
                return CreateSignalMeta();
            }
        }
        public static IOA2LParam FromText(string text, List<IOA2LCompuMethod> compuMethods, List<IOA2LRecordLayout> recordLayouts)
        {
            return new IOA2LParam(text, compuMethods, recordLayouts);
        }
        public static IOA2LParam FromText(string text, List<IOA2LCompuMethod> compuMethods)
        {
            return new IOA2LParam(text, compuMethods);
        }
        /// <summary>
        /// Parses Address as hex, ValueType as an IOSignalMetaDataType name, and Min/MaxValue as
        /// doubles, then picks a coefficient set. Any of these parses throws if its string is
        /// missing or malformed, for example when Parse found no match and ValueType is still null.
        /// </summary>
        private IOSignalMeta CreateSignalMeta()
        {
            if (IsArray || IsQWordConversion)
            {
                return null;
            }
            IOSignalMeta signalMeta = new IOSignalMeta();
            SetSignalName(signalMeta, Name);
            SetSignalRemarks(signalMeta, Remarks);
            // Reads the hex digits captured after 0x, so "1A2B" becomes 6699.
            SetSignalAddress(signalMeta, ParseHexAddress(Address, 16));
            SetSignalDataType(signalMeta, (IOSignalMetaDataType)ParseEnumValue(typeof(IOSignalMetaDataType), ValueType));
            signalMeta.RawMinValue = ParseDouble(MinValue, NumberCulture);
            signalMeta.RawMaxValue = ParseDouble(MaxValue, NumberCulture);
            // With no matching compu method the unit is empty, digit counts are left untouched,
            // and the default six-value coefficient array is used.
            if (CompuMethod == null)
            {
                SetSignalUnit(signalMeta, string.Empty);
                SetSignalCoefficients(signalMeta, new double[6]
                {
                    0.0, 
                    1.0, 
                    0.0, 
                    0.0, 
                    0.0, 
                    1.0
                });
            }
            else
            {
                // Clears the unit when it is null or empty, a single space, or equal (ignoring
                // case) to a decoded constant; otherwise the compu method's unit is copied. The
                // empty check comes first, so a null unit never reaches StringEquals.
                SetSignalUnit(signalMeta, IsEmptyString(GetCompuUnit(CompuMethod)) || StringEquals(GetCompuUnit(CompuMethod), StringDecoder.DecodeBase64Unicode("SQBuAGMAcgBlAG0AZQBuAHQAcwA="), StringComparison.InvariantCultureIgnoreCase) || StringEquals(GetCompuUnit(CompuMethod), " ", StringComparison.InvariantCultureIgnoreCase) ? string.Empty : GetCompuUnit(CompuMethod));
                // Throws if the compu method's digit strings are not integers in the fixed
                // culture.
                SetSignalAllDigits(signalMeta, ParseInt(GetAllDigits(CompuMethod), NumberCulture));
                SetSignalFractionalDigits(signalMeta, ParseInt(GetFractionalDigits(CompuMethod), NumberCulture));
                // The ratio branch takes priority: a boolean conversion with a ratio compu method
                // still gets the method's own coefficients.
                if (IsRatioFunction(CompuMethod) && GetCoefficients(CompuMethod) != null)
                {
                    // Trims each coefficient string before parsing, so " 12 " gives 12. The array
                    // length follows the compu method's list, not a fixed six.
                    SetSignalCoefficients(signalMeta, ((IEnumerable<string>)GetCoefficients(CompuMethod)).Select(ParseCoefficient).ToArray());
                }
                else if (IsBooleanConversion)
                {
                    // Differs from the default array only in its second value.
                    SetSignalCoefficients(signalMeta, new double[6]
                    {
                        0.0, 
                        255.0, 
                        0.0, 
                        0.0, 
                        0.0, 
                        1.0
                    });
                }
                else
                {
                    SetSignalCoefficients(signalMeta, new double[6]
                    {
                        0.0, 
                        1.0, 
                        0.0, 
                        0.0, 
                        0.0, 
                        1.0
                    });
                }
            }
            // Runs after every field, including the coefficients, has been set, so the corrections
            // see the final values.
            CorrectSignalMinMaxValues(signalMeta);
            CorrectSignalDigitCount(signalMeta);
            return signalMeta;
        }
        private void Parse(string a2lText, List<IOA2LCompuMethod> compuMethods, List<IOA2LRecordLayout> recordLayouts)
        {
            // Only the first match is used. On failure every property stays null, IsArray and the
            // conversion flags stay false, and CompuMethod stays null.
            Match @match = Regex.Match(a2lText, IsCharacteristic ? REGEX_CHARACTERISTIC : REGEX_MEASUREMENT, RegexOptions.Singleline);
            if (@match.Success)
            {
                Name = @match.Groups[StringDecoder.DecodeBase64Unicode("bgBhAG0AZQA=")].Value;
                Remarks = @match.Groups[IsCharacteristic ? "remarks" : "longId"].Value;
                // For characteristics the captured label is looked up in the record layouts, and
                // the layout's value becomes ValueType. An unknown label leaves ValueType null.
                ValueType = (IsCharacteristic ? GetRecordLayoutValue(@match.Groups["dataType"].Value, recordLayouts) : @match.Groups["valueType"].Value);
                Address = @match.Groups[StringDecoder.DecodeBase64Unicode("YQBkAGQAcgBlAHMAcwA=")].Value;
                // The group is optional in both patterns, so an entry without an array line gets
                // an empty string here.
                ArraySize = @match.Groups[StringDecoder.DecodeBase64Unicode("YQByAHIAYQB5AFMAaQB6AGUA")].Value;
                MinValue = @match.Groups["minValue"].Value;
                MaxValue = @match.Groups["maxValue"].Value;
                Conversion = @match.Groups[StringDecoder.DecodeBase64Unicode("YwBvAG4AdgBlAHIAcwBpAG8AbgA=")].Value;
                // The two conversion flags use exact, case-sensitive comparison against decoded
                // constants.
                IsQWordConversion = (Conversion == StringDecoder.DecodeBase64Unicode("UQBXAE8AUgBEAA=="));
                IsBooleanConversion = (Conversion == StringDecoder.DecodeBase64Unicode("SQBTAF8AQgBPAE8ATABFAEEATgBfAFQAUgBVAEUA"));
                // Counts as an array only when the size is present and at least 2: "" or "1" gives
                // false, "4" gives true. A digit string too large for int makes int.Parse throw.
                IsArray = ((string.IsNullOrEmpty(ArraySize) || int.Parse(ArraySize) < 2) ? false : true);
                // Takes the first compu method whose name equals Conversion exactly. A null
                // compuMethods list throws here.
                CompuMethod = (from method in compuMethods
                               where MatchesConversion(method)
                               select method).FirstOrDefault();
            }
        }
        /// <summary>
        /// Compares labels ordinally and case-sensitively, and returns the first matching layout's
        /// value, or null if none matches.
        /// </summary>
        private string GetRecordLayoutValue(string label, List<IOA2LRecordLayout> recordLayouts)
        {
            return (from recordLayout in recordLayouts
                    where string.Equals((string)recordLayout.Label, label)
                    select GetLayoutValue(recordLayout)).FirstOrDefault();
        }
        private static double ParseCoefficient(string coefficient)
        {
            return ParseDouble(TrimString(coefficient), NumberCulture);
        }
        /// <summary>
        /// Uses the two-argument StringEquals, whose == comparison also handles null names.
        /// </summary>
        private bool MatchesConversion(IOA2LCompuMethod method)
        {
            return StringEquals(GetCompuName(method), Conversion);
        }
        private static string GetLayoutValue(IOA2LRecordLayout recordLayout)
        {
            return (string)GetRecordValue(recordLayout);
        }
        /// <summary>
        /// Like the other internal helpers, it casts its object arguments to the expected type, so
        /// passing the wrong type throws InvalidCastException.
        /// </summary>
        internal static void SetSignalName(object signalMeta, object value)
        {
            ((IOSignalMeta)signalMeta).Name = (string)value;
        }
        internal static void SetSignalRemarks(object signalMeta, object value)
        {
            ((IOSignalMeta)signalMeta).Remarks = (string)value;
        }
        /// <summary>
        /// Accepts only digits valid in fromBase, and throws on overflow past uint range.
        /// </summary>
        internal static uint ParseHexAddress(object value, int fromBase)
        {
            return Convert.ToUInt32((string)value, fromBase);
        }
        internal static void SetSignalAddress(object signalMeta, uint value)
        {
            ((IOSignalMeta)signalMeta).Address = value;
        }
        /// <summary>
        /// Matches the enum member name case-sensitively and throws on an unknown or null name.
        /// </summary>
        internal static object ParseEnumValue(Type enumType, object value)
        {
            return Enum.Parse(enumType, (string)value);
        }
        internal static void SetSignalDataType(object signalMeta, IOSignalMetaDataType value)
        {
            ((IOSignalMeta)signalMeta).DataType = value;
        }
        internal static double ParseDouble(object value, object provider)
        {
            return double.Parse((string)value, (IFormatProvider)provider);
        }
        internal static object GetCompuUnit(object method)
        {
            return ((IOA2LCompuMethod)method).Unit;
        }
        internal static bool IsEmptyString(object value)
        {
            return string.IsNullOrEmpty((string)value);
        }
        /// <summary>
        /// Calls Equals on the first argument, so a null first string throws. Callers check it
        /// before this point.
        /// </summary>
        internal static bool StringEquals(object a, object b, StringComparison comparisonType)
        {
            return ((string)a).Equals((string)b, comparisonType);
        }
        internal static void SetSignalUnit(object signalMeta, object value)
        {
            ((IOSignalMeta)signalMeta).Unit = (string)value;
        }
        internal static object GetAllDigits(object method)
        {
            return ((IOA2LCompuMethod)method).AllDigits;
        }
        internal static int ParseInt(object value, object provider)
        {
            return int.Parse((string)value, (IFormatProvider)provider);
        }
        internal static void SetSignalAllDigits(object signalMeta, int value)
        {
            ((IOSignalMeta)signalMeta).AllDigits = value;
        }
        internal static object GetFractionalDigits(object method)
        {
            return ((IOA2LCompuMethod)method).FractionalDigits;
        }
        internal static void SetSignalFractionalDigits(object signalMeta, int value)
        {
            ((IOSignalMeta)signalMeta).FractionalDigits = value;
        }
        internal static bool IsRatioFunction(object method)
        {
            return ((IOA2LCompuMethod)method).IsRatioFunction;
        }
        internal static object GetCoefficients(object method)
        {
            return ((IOA2LCompuMethod)method).Coefficients;
        }
        internal static void SetSignalCoefficients(object signalMeta, double[] coefficients)
        {
            ((IOSignalMeta)signalMeta).Coefficients = coefficients;
        }
        internal static void CorrectSignalMinMaxValues(object signalMeta)
        {
            ((IOSignalMeta)signalMeta).CorrectMinMaxValues();
        }
        internal static void CorrectSignalDigitCount(object signalMeta)
        {
            ((IOSignalMeta)signalMeta).CorrectDigitCount();
        }
        internal static object TrimString(object value)
        {
            return ((string)value).Trim();
        }
        internal static object GetCompuName(object method)
        {
            return ((IOA2LCompuMethod)method).Name;
        }
        /// <summary>
        /// Unlike the three-argument overload, this is an ordinal == comparison that accepts nulls
        /// on either side.
        /// </summary>
        internal static bool StringEquals(object a, object b)
        {
            return (string)a == (string)b;
        }
        internal static object GetRecordValue(object recordLayout)
        {
            return ((IOA2LRecordLayout)recordLayout).Value;
        }
    }
}
