/*
 * Parses one line of A2L text into a Parameter by walking every capture group of every regex match
 * and routing each value by its group name. The parameter is kept only if the identifier, type and
 * access-level lookups all succeeded and it is not an array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Vallario.ServiceTool.Plugin.DMUX3.Download;
namespace Parsing
{
    internal class ParameterParser
    {
        private void ParseLine(string line)
        {
            Parameter parameter = new Parameter();
            Regex regex = new Regex(StringDecoder.DecodeBase64Unicode(""));
            int nameCount = 0;
            bool parsed = false;

            foreach (object obj in regex.Matches(line))
            {
                Match match = (Match)obj;
                int groupIndex = 0;

                IEnumerator groupEnumerator = match.Groups.GetEnumerator();
                // The index is raised in the loop header, so a continue inside the body still
                // keeps it in step with the enumerator, and GroupNameFromNumber gets the right
                // number.
                for (; groupEnumerator.MoveNext(); groupIndex++)
                {
                    Group group = (Group)groupEnumerator.Current;
                    string value = group.Value;

                    if (group.Success)
                    {
                        string groupName = regex.GroupNameFromNumber(groupIndex);

                        string addressGroup = "address";
                        // The group named address supplies the Name, and only its first value
                        // counts.
                        if (groupName == addressGroup)
                        {
                            if (nameCount == 0)
                            {
                                parameter.Name = value;
                            }
                            nameCount++;
                        }
                        string identifierGroup = "";
                        if (groupName == identifierGroup)
                        {
                            try
                            {
                                // The identifier comes from the group named name, while the type
                                // and access level are looked up in the dictionaries, where a
                                // missing key throws KeyNotFoundException.
                                parameter.Identifier = match.Groups["name"].Value;
                                parameter.ParameterType = this.parameterTypes[match.Groups[StringDecoder.DecodeBase64Unicode("dAB5AHAAZQA=")].Value];
                                parameter.AccessLevel = this.accessLevels[match.Groups[""].Value];
                                parameter.IsArray = match.Groups[StringDecoder.DecodeBase64Unicode("YQByAHIAYQB5AA==")].Success;
                                parsed = true;
                                // Both this continue and the one in the catch skip the address and
                                // size checks for this group.
                                continue;
                            }
                            catch
                            {
                                continue;
                            }
                        }
                        if (groupName == "")
                        {
                            // Parsed as hexadecimal, so "1A0" gives 416; this sits outside the
                            // try, so a bad value throws out of ParseLine.
                            parameter.Address = Convert.ToUInt32(value, 16);
                        }
                        else if (groupName == StringDecoder.DecodeBase64Unicode("YQByAHIAYQB5AHMAaQB6AGUA") || groupName == StringDecoder.DecodeBase64Unicode("YgBsAG8AYwBrAHMAaQB6AGUA"))
                        {
                            parameter.ArraySize = Convert.ToInt32(value);
                        }
                    }
                }
            }

            if (!parsed)
                return;

            // Arrays are dropped even when all their lookups succeeded.
            if (parameter.IsArray)
                return;

            this.parameters.Add(parameter);
        }

        internal List<Parameter> GetParameters()
        {
            return this.parameters;
        }

        private List<Parameter> parameters;

        private Dictionary<string, AccessLevelEnum> accessLevels;

        private Dictionary<string, ParameterTypeEnum> parameterTypes;

        private const string A2lFileName = "DMUX.a2l";
    }
}
