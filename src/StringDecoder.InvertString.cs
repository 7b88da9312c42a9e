/*
 * Maps each character to 255 minus its low byte, so 'A' (65) becomes char 190.
 */
using System;
using System.Text;

internal static partial class StringDecoder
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

}
