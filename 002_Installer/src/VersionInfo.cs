/*
 * Parses and compares versions that may carry a single-digit revision, which is kept only for
 * versions below 6.0.6000. The string constructor cuts the text at a marker, parses the part
 * before it as a Version and the part after it as the revision. The Version-plus-text constructor
 * instead looks for a lone digit among space-separated tokens. CompareWith orders by Version
 * first, then by Revision.
 */
using System;

public class VersionInfo
{
  /// <summary>
  /// At or above this version, both constructors leave Revision at its default of 0.
  /// </summary>
  private static readonly Version RevisionCutoffVersion;
  private static readonly Version DefaultVersion;
  private static readonly int DefaultRevision;
  private static char[] Digits;
  private static char[] Separators;
  private Version version;
  private int revision;
  [NonSerialized]
  internal string originalText;

  static VersionInfo()
  {
    VersionInfo.RevisionCutoffVersion = new Version(6, 0, 6000);
    VersionInfo.DefaultVersion = new Version(1, 0, 0);
    VersionInfo.DefaultRevision = 0;
    VersionInfo.Digits = new char[10]
    {
      '0', '1', '2', '3', '4', '5', '6', '7', '8', '9'
    };
    VersionInfo.Separators = new char[4]{ ' ', ',', ';', '|' };
  }

  public Version Version
  {
    get
    {
      return this.version;
    }
    private set
    {
      this.version = value;
    }
  }

  public int Revision
  {
    get
    {
      return this.revision;
    }
    private set
    {
      this.revision = value;
    }
  }

  public VersionInfo(string A_0)
  {
    // Defaults are set first, so any parse failure below leaves version 1.0.0 with revision 0.
    this.Version = VersionInfo.DefaultVersion;
    this.Revision = VersionInfo.DefaultRevision;
    if (string.IsNullOrEmpty(A_0))
      return;
    int markerIndex = A_0.IndexOf(Logger.Decode("", 12));
    try
    {
      string versionText = A_0;
      // When the marker is absent or at index 0, the whole text is parsed as the version.
      if (markerIndex > 0)
        versionText = A_0.Substring(0, markerIndex);
      this.Version = new Version(versionText);
    }
    catch
    {
    }
    try
    {
      if (this.Version.CompareTo(VersionInfo.RevisionCutoffVersion) >= 0 || markerIndex <= 0)
        return;
      // The revision text starts three characters past the start of the marker. If that lies
      // beyond the end, Substring throws and the catch keeps the default.
      string revisionText = A_0.Substring(markerIndex + 3);
      if (string.IsNullOrEmpty(revisionText))
        return;
      int value = int.Parse(revisionText);
      // Only 0 to 9 are accepted; "12" is ignored and the revision stays 0.
      if (value < 0 || value >= 10)
        return;
      this.Revision = value;
    }
    catch
    {
    }
  }

  public VersionInfo(Version A_0, string A_1)
  {
    this.Version = A_0;
    this.Revision = VersionInfo.DefaultRevision;
    // A null A_0 throws here, because CompareTo is called on it.
    if (this.Version.CompareTo(VersionInfo.RevisionCutoffVersion) >= 0)
      return;
    this.Revision = VersionInfo.ParseRevision(A_1);
  }

  public int CompareWith(VersionInfo A_0)
  {
    // A null other always sorts below this instance.
    if (A_0 == null)
      return 1;
    int result = this.Version.CompareTo(A_0.Version);
    if (result != 0)
      return result;
    if (this.Revision > A_0.Revision)
      return 1;
    if (this.Revision != A_0.Revision)
      return -1;
    return 0;
  }

  private static int ParseRevision(string A_0)
  {
    if (string.IsNullOrEmpty(A_0))
      return VersionInfo.DefaultRevision;
    string[] parts = A_0.Split(new char[1]{ ' ' }, StringSplitOptions.None);
    if (parts == null || parts.Length == 0)
      return VersionInfo.DefaultRevision;
    for (int index = 0; index < parts.Length; ++index)
    {
      string part = parts[index];
      // Only a one-character digit token counts, and the first one wins. For example, "build 7 x"
      // gives 7, while "12" is skipped.
      if (part != null && part.Length == 1 && part.IndexOfAny(VersionInfo.Digits) == 0)
      {
        try
        {
          int value = int.Parse(part);
          if (value < 0 || value >= 10)
            return VersionInfo.DefaultRevision;
          return value;
        }
        catch
        {
          return VersionInfo.DefaultRevision;
        }
      }
    }
    return VersionInfo.DefaultRevision;
  }
}
