using System;
using System.Security.Cryptography;

public static partial class HashHelper
{
  // the hash of bytes in memory, as ComputeFileHash gives it for a file
  public static string ComputeHash(byte[] A_0)
  {
    return Convert.ToBase64String(new SHA256Managed().ComputeHash(A_0));
  }
}
