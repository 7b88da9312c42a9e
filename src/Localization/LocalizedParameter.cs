/*
 * Holds the display settings of one parameter: caption, description, numeric minimum and maximum,
 * and a ParameterTypeEnum, each read and written through a get/set method pair. Only the caption
 * gets a value on construction. It comes from Localizer.Find, called with a key decoded from
 * Base64. The other fields keep their defaults (null strings, zero bounds, the enum's zero value)
 * until their setters are called.
 */
using System;
using System.Runtime.CompilerServices;
using Vallario.ServiceTool.Plugin;
using Vallario.ServiceTool.Plugin.DMUX3;
using Vallario.ServiceTool.Plugin.DMUX3.Download;

namespace Localization
{
	internal class LocalizedParameter
	{
		private String caption;

		private String description;
		private Double minimum;
		private Double maximum;
		private ParameterTypeEnum parameterType;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal LocalizedParameter()
		{
			// The key is decoded again on every construction, and SetCaption can later replace the
			// result.
			SetCaption(Localizer.Find(StringDecoder.DecodeBase64Unicode("fgAJAH0AWgA=")));
		}

		public string GetCaption()
		{
			return caption;
		}

		public void SetCaption(string value)
		{
			caption = value;
		}

		public string GetDescription()
		{
			return description;
		}

		public void SetDescription(string value)
		{
			description = value;
		}

		public double GetMinimum()
		{
			return minimum;
		}

		public void SetMinimum(double value)
		{
			minimum = value;
		}

		public double GetMaximum()
		{
			return maximum;
		}

		public void SetMaximum(double value)
		{
			maximum = value;
		}

		public ParameterTypeEnum GetParameterType()
		{
			return parameterType;
		}

		public void SetParameterType(ParameterTypeEnum value)
		{
			parameterType = value;
		}
	}
}
