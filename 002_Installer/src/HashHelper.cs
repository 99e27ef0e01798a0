/*
 * Produces Base64 SHA-256 digests of a file's contents or of a string's UTF-8 bytes. Both methods
 * return an empty string rather than throwing.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public static partial class HashHelper
{
  [NonSerialized]
  internal static string hashLabel;

  public static string ComputeFileHash(string A_0)
  {
    try
    {
      if (!string.IsNullOrEmpty(A_0) && File.Exists(A_0))
      {
        using (FileStream stream = File.OpenRead(A_0))
        {
          SHA256Managed shA256Managed = new SHA256Managed();
          return Convert.ToBase64String(shA256Managed.ComputeHash((Stream) stream));
        }
      }
    }
    catch
    {
    }
    // This point is reached for a null or empty path, a missing file, or any exception such as an
    // unreadable file, so callers must read "" as "no hash".
    return "";
  }

  public static string ComputeTextHash(string A_0)
  {
    try
    {
      if (!string.IsNullOrEmpty(A_0))
      {
        byte[] bytes = Encoding.UTF8.GetBytes(A_0);
        if (!ByteArrayHelpers.IsNullOrEmpty(bytes))
        {
          SHA256Managed shA256Managed = new SHA256Managed();
          return Convert.ToBase64String(shA256Managed.ComputeHash(bytes));
        }
      }
    }
    catch
    {
    }
    return "";
  }
}
