internal class StringDecoder {
    internal static string InvertCharacters(string text) {
        string result = "";
        for (int index = 0; index < GetLength(text); index++) {
            result = (string)ConcatObjects(result, (object)(char)(255 - (byte)CharAt(text, index)));
        }

        return result;
    }

    internal static string DecodeBase64Unicode(string text) {
        byte[] bytes = FromBase64(text);
        string decoded = (string)GetEncodedString(GetUnicodeEncoding(), bytes, 0, bytes.Length);
        return decoded;
    }

    internal static char CharAt(object text, int index) {
        return ((string) text)[index];
    }

    internal static object ConcatObjects(object first, object second) {
        return string.Concat(first, second);
    }

    internal static int GetLength(object text) {
        return ((string) text).Length;
    }

    internal static byte[] FromBase64(object text) {
        return System.Convert.FromBase64String((string) text);
    }

    internal static object GetUnicodeEncoding() {
        return System.Text.Encoding.Unicode;
    }

    internal static object GetEncodedString(object encoding, byte[] bytes, int index, int count) {
        return ((System.Text.Encoding) encoding).GetString(bytes, index, count);
    }
}
