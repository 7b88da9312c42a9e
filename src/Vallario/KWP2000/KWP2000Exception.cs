/*
 * Exception that carries the details of a failed KWP2000 exchange: an error code, the service ID
 * of the request, the response code, and whether the failure was a general error or a negative
 * response. The three numeric values can be read and written, while ResponseType can only be read.
 */
using System;
using System.Runtime.CompilerServices;

namespace Vallario.KWP2000
{
	public class KWP2000Exception : Exception
	{
		public enum RespType
		{
			Error,
			NegativeResponse
		}

		private RespType responseType;

		private int errorCode;

		private byte requestServiceId;

		private byte responseCode;

		internal static bool IsValidResponse()
		{
			return true;
		}

		internal static bool IsInvalidResponse()
		{
			return false;
		}

		static KWP2000Exception()
		{
		}

		public int ErrorCode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return errorCode;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				errorCode = value;
			}
		}

		public byte RequestServiceID
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return requestServiceId;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				requestServiceId = value;
			}
		}

		public byte ResponseCode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return responseCode;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				responseCode = value;
			}
		}

		/// <summary>
		/// No setter exists and this class never assigns responseType, so it keeps its default
		/// value, Error, the enum's zero value.
		/// </summary>
		public RespType ResponseType
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return responseType;
			}
		}
	}
}
