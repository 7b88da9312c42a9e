/*
 * Fills one Parameter from every regex match over the A2L text, choosing each field by the name of
 * the capture group it came from. The parameter is stored only if its lookups succeeded and it is
 * not an array.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Vallario.ServiceTool.Plugin.DMUX3.Download;

namespace ParameterParsing
{
	internal class ParameterParser
	{
		private const string FileName = "DMUX.a2l";

		private List<Parameter> parameters;

		private Dictionary<string, AccessLevelEnum> accessLevels;
		private Dictionary<string, ParameterTypeEnum> parameterTypes;

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Parse(string text)
		{
			// One object serves all matches, so a later match overwrites the Address and ArraySize
			// set by an earlier one.
			Parameter parameter = new Parameter();
			string pattern = StringDecoder.DecodeBase64Unicode("");
			Regex regex = new Regex(pattern);
			MatchCollection matchCollection = regex.Matches(text);
			int nameCount = 0;
			bool found = false;
			foreach (Match match in matchCollection)
			{
				for (int index = 0; index < match.Groups.Count; index++)
				{
					Group group = match.Groups[index];
					string value = group.Value;
					if (!group.Success)
					{
						continue;
					}
					string name = regex.GroupNameFromNumber(index);
					if (name == StringDecoder.DecodeBase64Unicode(""))
					{
						// Only the first value of this group becomes the name; later ones are
						// counted and dropped.
						if (nameCount == 0)
						{
							parameter.Name = value;
						}
						nameCount++;
					}
					if (name == StringDecoder.DecodeBase64Unicode(""))
					{
						try
						{
							// A key missing from either dictionary throws KeyNotFoundException,
							// which the catch turns into skipping this group, so found is set only
							// when every lookup succeeds.
							parameter.Identifier = match.Groups[StringDecoder.DecodeBase64Unicode("")].Value;
							parameter.ParameterType = parameterTypes[match.Groups[StringDecoder.DecodeBase64Unicode("dAB5AHAAZQA=")].Value];
							parameter.AccessLevel = accessLevels[match.Groups[StringDecoder.DecodeBase64Unicode("")].Value];
							parameter.IsArray = match.Groups[StringDecoder.DecodeBase64Unicode("YQByAHIAYQB5AA==")].Success;
							found = true;
						}
						catch
						{
							continue;
						}
						continue;
					}
					if (name == StringDecoder.DecodeBase64Unicode(""))
					{
						// The value is read as hexadecimal, and a non-hex value throws
						// FormatException here, outside the try.
						parameter.Address = Convert.ToUInt32(value, 16);
					}
					else if (name == StringDecoder.DecodeBase64Unicode("YQByAHIAYQB5AHMAaQB6AGUA") || name == StringDecoder.DecodeBase64Unicode("YgBsAG8AYwBrAHMAaQB6AGUA"))
					{
						parameter.ArraySize = Convert.ToInt32(value);
					}
				}
			}
			if (found && !parameter.IsArray)
			{
				parameters.Add(parameter);
			}
		}

		internal List<Parameter> GetParameters()
		{
			return parameters;
		}
	}
}
