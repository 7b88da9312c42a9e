/*
 * Base exception type whose LocalizedMessage defaults to the plain Message, and derived types
 * override it to supply translated text. The four constructors forward to the matching Exception
 * constructors.
 */
using System;
using System.Runtime.CompilerServices;

namespace Support.Exceptions
{

	/// <summary>
	/// Basisklasse von Ausnahmen mit einer lokalisierten Beschreibung.
	/// </summary>
	internal class LocalizableException : Exception
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal LocalizableException()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal LocalizableException(string message) : base(message)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal LocalizableException(string message, Exception innerException) : base(message, innerException)
		{
		}

		/// <summary>
		/// The serialization constructor lets the base class restore Message and the inner
		/// exception from the stream.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal LocalizableException(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}

		/// <summary>
		/// Die lokalisierte textliche Beschreibung der Ausnahme.
		/// </summary>
		public virtual string LocalizedMessage
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Without an override, this returns the same text as Message, which is either the
				// text given to a constructor or the default message of Exception.
				return (string)GetMessage(this);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetMessage(object exception)
		{
			return ((Exception)exception).Message;
		}
	}

}
