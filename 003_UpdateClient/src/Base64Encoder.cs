/// <summary>
/// Converts bytes to Base64 text, returning null for null input and an empty string for an empty
/// array.
/// </summary>
public static class Base64Encoder {

    public static string EncodeBase64(byte[] bytes) {
        if (bytes == null) {
            return null;
        }
        if (bytes.Length == 0) {
            return "";
        }
        return System.Convert.ToBase64String(bytes);
    }
}
