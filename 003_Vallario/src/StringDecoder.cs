using System;
using System.Text;

internal class StringDecoder
{
	internal static string InvertString(string text)
	{
		string result = "";
		for (int i = 0; i < text.Length; i++)
		{
			result += (char)(255 - (byte)text[i]);
		}
		return result;
	}

	internal static string DecodeBase64Unicode(string text)
	{
		byte[] bytes = Convert.FromBase64String(text);
		return Encoding.Unicode.GetString(bytes, 0, bytes.Length);
	}
}
