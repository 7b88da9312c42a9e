using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Vallario.ServiceTool.Plugin.CBCU.Download;

namespace A2lParsing
{
    /// <summary>
    /// Reads the EEPROM parameters from the A2L files of the unpacked ASAM archive. A
    /// CHARACTERISTIC is a parameter, a MEASUREMENT an EEPROM variable. The access level is the
    /// GROUP named after an AccessLevelEnum value (Level1 to Level5) that lists the parameter
    /// (REF_CHARACTERISTIC or REF_MEASUREMENT); a parameter in no such group is left out, and so is
    /// one of a type that CBCU cannot show. The type is the record layout of a characteristic or
    /// the data type of a measurement, either named as a ParameterTypeEnum value or as an ASAM
    /// data type. NUMBER, ARRAY_SIZE or MATRIX_DIM above 1 make an array.
    /// </summary>
    internal class A2lParser
    {
        private static readonly Regex ObjectPattern = new Regex("/begin\\s+(?<kind>CHARACTERISTIC|MEASUREMENT)\\s+(?<name>\\S+)\\s+\"(?<text>[^\"]*)\"(?<body>.*?)/end\\s+\\k<kind>", RegexOptions.Singleline);
        private static readonly Regex CharacteristicPattern = new Regex("^\\s*\\w+\\s+0x(?<address>[0-9A-Fa-f]+)\\s+(?<type>\\w+)");
        private static readonly Regex MeasurementPattern = new Regex("^\\s*(?<type>\\w+).*?ECU_ADDRESS\\s+0x(?<address>[0-9A-Fa-f]+)", RegexOptions.Singleline);
        private static readonly Regex SizePattern = new Regex("\\b(NUMBER|ARRAY_SIZE|MATRIX_DIM)\\s+(?<size>\\d+)");
        private static readonly Regex GroupPattern = new Regex("/begin\\s+GROUP\\s+(?<group>\\S+)\\s+\"[^\"]*\"(?<body>.*?)/end\\s+GROUP", RegexOptions.Singleline);
        private static readonly Regex ReferencePattern = new Regex("/begin\\s+REF_(CHARACTERISTIC|MEASUREMENT)(?<names>.*?)/end\\s+REF_(CHARACTERISTIC|MEASUREMENT)", RegexOptions.Singleline);

        private static readonly Dictionary<string, ParameterTypeEnum> AsamDataTypes = new Dictionary<string, ParameterTypeEnum>
        {
            { "UBYTE", ParameterTypeEnum.USINT }, { "SBYTE", ParameterTypeEnum.SINT },
            { "UWORD", ParameterTypeEnum.UINT }, { "SWORD", ParameterTypeEnum.INT },
            { "ULONG", ParameterTypeEnum.UDINT }, { "SLONG", ParameterTypeEnum.DINT },
            { "FLOAT32_IEEE", ParameterTypeEnum.REAL }
        };

        private readonly List<Parameter> parameters = new List<Parameter>();

        /// <param name="folder">The folder the ASAM archive was unpacked to.</param>
        /// <param name="isCBCU3">Whether the archive is of a CBCU3; both generations' files are read alike.</param>
        internal A2lParser(string folder, bool isCBCU3)
        {
            foreach (string file in Directory.GetFiles(folder, "*.a2l"))
            {
                Parse(File.ReadAllText(file));
            }
        }

        internal List<Parameter> GetParameters()
        {
            return parameters;
        }

        private void Parse(string text)
        {
            Dictionary<string, AccessLevelEnum> accessLevels = new Dictionary<string, AccessLevelEnum>();
            foreach (Match group in GroupPattern.Matches(text))
            {
                AccessLevelEnum level;
                if (Enum.TryParse(group.Groups["group"].Value, out level))
                {
                    foreach (Match references in ReferencePattern.Matches(group.Groups["body"].Value))
                    {
                        foreach (string name in references.Groups["names"].Value.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
                        {
                            accessLevels[name] = level;
                        }
                    }
                }
            }

            foreach (Match item in ObjectPattern.Matches(text))
            {
                bool isVariable = item.Groups["kind"].Value == "MEASUREMENT";
                string body = item.Groups["body"].Value;
                Match definition = (isVariable ? MeasurementPattern : CharacteristicPattern).Match(body);
                ParameterTypeEnum type;
                AccessLevelEnum level;
                if (!definition.Success || !accessLevels.TryGetValue(item.Groups["name"].Value, out level)
                    || !(AsamDataTypes.TryGetValue(definition.Groups["type"].Value, out type) || Enum.TryParse(definition.Groups["type"].Value, out type)))
                {
                    continue;
                }

                Match size = SizePattern.Match(body);
                int arraySize = size.Success ? int.Parse(size.Groups["size"].Value, CultureInfo.InvariantCulture) : 1;
                parameters.Add(new Parameter
                {
                    Name = item.Groups["text"].Value,
                    Identifier = item.Groups["name"].Value,
                    AccessLevel = level,
                    ParameterType = type,
                    Address = Convert.ToUInt32(definition.Groups["address"].Value, 16),
                    IsVariable = isVariable,
                    IsArray = arraySize > 1,
                    ArraySize = arraySize
                });
            }
        }
    }
}
