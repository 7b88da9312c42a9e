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
			Parameter parameter = new Parameter();
			string pattern = StringDecoder.DecodeBase64Unicode("");
			Regex regex = new Regex(pattern);
			MatchCollection matchCollection = regex.Matches(text);
			int num = 0;
			bool found = false;
			foreach (Match item in matchCollection)
			{
				for (int index = 0; index < item.Groups.Count; index++)
				{
					Group item2 = item.Groups[index];
					string text2 = item2.Value;
					if (!item2.Success)
					{
						continue;
					}
					string name = regex.GroupNameFromNumber(index);
					if (name == StringDecoder.DecodeBase64Unicode(""))
					{
						if (num == 0)
						{
							parameter.Name = text2;
						}
						num++;
					}
					if (name == StringDecoder.DecodeBase64Unicode(""))
					{
						try
						{
							parameter.Identifier = item.Groups[StringDecoder.DecodeBase64Unicode("")].Value;
							parameter.ParameterType = parameterTypes[item.Groups[StringDecoder.DecodeBase64Unicode("dAB5AHAAZQA=")].Value];
							parameter.AccessLevel = accessLevels[item.Groups[StringDecoder.DecodeBase64Unicode("")].Value];
							parameter.IsArray = item.Groups[StringDecoder.DecodeBase64Unicode("YQByAHIAYQB5AA==")].Success;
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
						parameter.Address = Convert.ToUInt32(text2, 16);
					}
					else if (name == StringDecoder.DecodeBase64Unicode("YQByAHIAYQB5AHMAaQB6AGUA") || name == StringDecoder.DecodeBase64Unicode("YgBsAG8AYwBrAHMAaQB6AGUA"))
					{
						parameter.ArraySize = Convert.ToInt32(text2);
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
