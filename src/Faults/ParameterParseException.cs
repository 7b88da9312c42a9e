/*
 * An exception type that adds nothing beyond a parameterless constructor.
 */
using System;

namespace Faults
{
	internal class ParameterParseException : Exception
	{
		public ParameterParseException()
		{
		}
	}
}
