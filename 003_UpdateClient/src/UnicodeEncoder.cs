/*
 * Turns a string into UTF-16 little-endian bytes, returning null for null input and an empty array
 * for empty text.
 */
using System.Text;

public static class UnicodeEncoder {

    public static byte[] GetUnicodeBytes(string text) {
        if (text == null) {
            return null;
        }
        if (text.Length == 0) {
            return new byte[0];
        }
        return System.Text.Encoding.Unicode.GetBytes(text);
    }
}
