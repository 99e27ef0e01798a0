/*
 * Parses version text into a System.Version plus a single-digit minor value, and orders instances
 * by version first and minor second. The minor is only read when the parsed version is below
 * LegacyThreshold; otherwise it keeps DefaultMinor. ParseList splits a delimited string into one
 * instance per token. All defaults and character sets come from the static constructor, so every
 * instance sees the same values.
 */
using System;

[Serializable()]
public class VersionInfo
{
    /// <summary>
    /// Versions lower than this take a minor value from their text; versions equal to or above it
    /// keep DefaultMinor.
    /// </summary>
    private static readonly Version LegacyThreshold;

    private static readonly Version DefaultVersion;

    private static readonly int DefaultMinor;

    private static char[] Digits;

    private static char[] Separators;

    private Version version;

    private int minor;

    [NonSerialized]
    internal string rawText;

    public Version GetVersion()
    {
        return this.version;
    }

    private void SetVersion(Version value)
    {
        this.version = value;
    }

    public int GetMinor()
    {
        return this.minor;
    }

    private void SetMinor(int value)
    {
        this.minor = value;
    }

    public VersionInfo()
    {
        this.SetVersion(VersionInfo.DefaultVersion);
        this.SetMinor(VersionInfo.DefaultMinor);
    }

    public VersionInfo(string text)
    {
        this.SetVersion(VersionInfo.DefaultVersion);
        this.SetMinor(VersionInfo.DefaultMinor);
        if (string.IsNullOrEmpty(text))
        {
            return;
        }
        // The marker must start after index 0 to count, so text that begins with it is parsed
        // whole as the version.
        int num = text.IndexOf(" (b:");
        try
        {
            string str1 = text;
            if (num > 0)
            {
                str1 = text.Substring(0, num);
            }
            // Malformed text makes the Version constructor throw; the empty catch keeps the 1.0.0
            // default.
            this.SetVersion(new Version(str1));
        }
        catch
        {
        }
        try
        {
            if (this.GetVersion().CompareTo(VersionInfo.LegacyThreshold) < 0)
            {
                if (num > 0)
                {
                    // Takes everything after the four-character marker. For "1.2.3 (b:4" this is
                    // "4", giving minor 4. For "1.2.3 (b:4)" it is "4)", int.Parse throws, and
                    // minor stays 0.
                    string str =
                        text.Substring(num + 4);
                    if (!string.IsNullOrEmpty(str))
                    {
                        int num1 = int.Parse(str);
                        // Only single-digit values are kept; anything else leaves DefaultMinor.
                        if (num1 >= 0 && num1 < 10)
                        {
                            this.SetMinor(num1);
                        }
                    }
                }
            }
        }
        catch
        {
        }
    }

    public VersionInfo(Version version, string text)
    {
        this.SetVersion(version);
        this.SetMinor(VersionInfo.DefaultMinor);
        if (this.GetVersion().CompareTo(VersionInfo.LegacyThreshold) < 0)
        {
            this.SetMinor(VersionInfo.ParseMinor(text));
        }
    }

    /// <summary>
    /// A null argument ranks below this instance. Otherwise the version comparison decides, and the
    /// minor only breaks ties, giving 1, -1 or 0.
    /// </summary>
    public int CompareVersions(VersionInfo other)
    {
        int num;
        if (other == null)
        {
            return 1;
        }
        num = this.GetVersion().CompareTo(other.GetVersion());
        if (num != 0)
        {
            return num;
        }
        if (this.GetMinor() > other.GetMinor())
        {
            return 1;
        }
        if (this.GetMinor() != other.GetMinor())
        {
            return -1;
        }
        return 0;
    }

    /// <summary>
    /// Scans space-separated tokens and returns the first one that is exactly one digit. For "build
    /// 7 rc 9" it returns 7. Because such a token is always 0 to 9, the range check never rejects
    /// it.
    /// </summary>
    private static int ParseMinor(string text)
    {
        string[] strArrays;
        if (string.IsNullOrEmpty(text))
        {
            return VersionInfo.DefaultMinor;
        }
        strArrays = text.Split(new char[] { ' ' },
            StringSplitOptions.None);
        if (strArrays == null || strArrays.Length == 0)
        {
            return VersionInfo.DefaultMinor;
        }
        for (int i = 0; i < strArrays.Length; i++)
        {
            string str = strArrays[i];
            if (str == null || str.Length != 1)
            {
                continue;
            }
            if (str.IndexOfAny(VersionInfo.Digits) != 0)
            {
                continue;
            }
            try
            {
                int num1 = int.Parse(str);
                if (num1 < 0 || num1 >= 10)
                {
                    return VersionInfo.DefaultMinor;
                }
                return num1;
            }
            catch
            {
                return VersionInfo.DefaultMinor;
            }
        }
        return VersionInfo.DefaultMinor;
    }

    public static VersionInfo[] ParseList(string text, VersionInfo[] defaults)
    {
        string[] strArrays = null;
        try
        {
            if (string.IsNullOrEmpty(text))
            {
                return defaults;
            }
            // Space is also a separator, so "1.2.3 (b:4" becomes the two tokens "1.2.3" and
            // "(b:4". The second token gets the default version, and the build marker is never
            // applied to the first.
            strArrays = text.Split(VersionInfo.Separators,
                StringSplitOptions.RemoveEmptyEntries);
            if (EntryList.IsEmptyArray(strArrays))
            {
                return defaults;
            }
            // The array has one slot per token. The index advances before the constructor runs, so
            // a slot whose constructor throws stays null.
            VersionInfo[] versionArr = new VersionInfo[strArrays.Length];
            int num = 0;
            int num1 = 0;
            while (num < strArrays.Length)
            {
                try
                {
                    versionArr[num1++] = new VersionInfo(strArrays[num]);
                }
                catch
                {
                }
                num++;
            }
            return versionArr;
        }
        catch
        {
        }
        return defaults;
    }

    static VersionInfo()
    {
        VersionInfo.LegacyThreshold = new Version(6, 0, 6000);
        VersionInfo.DefaultVersion = new Version(1, 0, 0);
        VersionInfo.DefaultMinor = 0;
        VersionInfo.Digits = new char[]
            {
                '0',
                '1',
                '2',
                '3',
                '4',
                '5',
                '6',
                '7',
                '8',
                '9'
            };
        VersionInfo.Separators = new char[] { ' ', ',', ';', '|' };
    }
}
