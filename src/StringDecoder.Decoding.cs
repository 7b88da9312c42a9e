/*
 * Decodes text that is stored in an encoded form: DecodeBase64Unicode turns Base64 into UTF-16
 * text, and InvertCharacters flips each character's low byte.
 */
using System;
using System.Text;

internal static partial class StringDecoder
{
    internal static string InvertCharacters(string text)
    {
        string result = "";
        for (int index = 0; index < GetLength(text); index++)
        {
            // The cast to byte keeps only the low 8 bits, so every result falls in 0 to 255. For
            // example, 'A' (65) becomes 190.
            result = (string)ConcatObjects(result, (char)(255 - (byte)CharAt(text, index)));
        }
        return result;
    }

    internal static string DecodeBase64Unicode(string text)
    {
        // Invalid Base64 input throws FormatException.
        byte[] bytes = FromBase64(text);
        string result = (string)GetEncodedString(GetUnicodeEncoding(), bytes, 0, bytes.Length);
        return result;
    }

    internal static char CharAt(object text, int index)
    {
        return ((string)text)[index];
    }

    internal static object ConcatObjects(object first, object second)
    {
        return string.Concat(first, second);
    }

    internal static int GetLength(object text)
    {
        return ((string)text).Length;
    }

    internal static byte[] FromBase64(object text)
    {
        return Convert.FromBase64String((string)text);
    }

    internal static object GetUnicodeEncoding()
    {
        // Encoding.Unicode is UTF-16 little-endian, so each character takes two bytes.
        return Encoding.Unicode;
    }

    internal static object GetEncodedString(object encoding, byte[] bytes, int index, int count)
    {
        return ((Encoding)encoding).GetString(bytes, index, count);
    }
}
