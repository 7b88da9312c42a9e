/*
 * An exception whose Message returns its own private message field instead of the base class text.
 */
using System;
using System.Runtime.CompilerServices;

namespace Exceptions
{
	internal class LocalizedException : Exception
	{
		private string message;

		public override string Message
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return message;
			}
		}
	}
}
