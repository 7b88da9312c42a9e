/*
 * Static helpers that turn strings into other strings, either by flipping each character's low
 * byte or by decoding Base64 into UTF-16 text. Each step is its own NoInlining method, so it stays
 * a separate call: InvertCharacters chains GetStringLength, GetCharAt and ConcatObjects, and
 * FromBase64Unicode chains ParseBase64Bytes, GetUnicodeEncoding and GetEncodedString.
 */
using System.Runtime.CompilerServices;

class TextHelpers
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void ApplyFlag(bool flag)
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static string InvertCharacters(string value)
	{
		string result = "";
		for (int index = 0; index < GetStringLength(value); index++)
		{
			// Each character is cast to byte, which keeps only its low 8 bits, then replaced by
			// 255 minus that value; for example 'A' (65) becomes char 190, and a char above 255
			// loses its high byte first. Empty input yields an empty string.
			result = (string)ConcatObjects(result, (char)(255 - (byte)GetCharAt(value, index)));
		}
		return result;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static string FromBase64Unicode(string value)
	{
		// The bytes are read as UTF-16 little-endian, two per character; malformed Base64 makes
		// Convert.FromBase64String throw FormatException.
		byte[] bytes = ParseBase64Bytes(value);
		return (string)GetEncodedString(GetUnicodeEncoding(), bytes, 0, bytes.Length);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static int GetZero()
	{
		return 0;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetNothing()
	{
		return null;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void DoNothing()
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static char GetCharAt(object value, int index)
	{
		return ((string)value)[index];
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object ConcatObjects(object first, object second)
	{
		return string.Concat(first, second);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static int GetStringLength(object value)
	{
		return ((string)value).Length;
	}

	internal static bool AlwaysTrue()
	{
		return true;
	}

	internal static bool AlwaysFalse()
	{
		return false;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static byte[] ParseBase64Bytes(object value)
	{
		return System.Convert.FromBase64String((string)value);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetUnicodeEncoding()
	{
		return System.Text.Encoding.Unicode;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetEncodedString(object encoding, byte[] bytes, int index, int count)
	{
		return ((System.Text.Encoding)encoding).GetString(bytes, index, count);
	}
}
