/*
 * Maps VC++ runtime redistributable enum values to text, year and architecture, and picks a
 * timestamp for a file. ParseVersion turns text into a VcRedistVersion by comparing it, ignoring
 * case, against strings from Logger.Decode, while the other version helpers branch on the enum
 * itself. GetDisplayName and GetArchitecture both rely on IsX64, so the x64 list there controls
 * their results. GetFileTime works only on the file's own timestamps and its directory name.
 */
using System;
using System.IO;

public static partial class EnumTextExtensions
{
    /// <summary>
    /// Runs once, before the first use of any member of the class, and fills the three static
    /// fields from Logger.Decode with key 2.
    /// </summary>
    static EnumTextExtensions()
    {
        FirstLabel = Logger.Decode("", 2);
        SecondLabel = Logger.Decode("", 2);
        StoredValueThree = Logger.Decode("", 2);
    }

    /// <summary>
    /// Compares with ignoreCase set to true, so text that differs from the decoded string only in
    /// letter case still counts as a match.
    /// </summary>
    private static bool MatchesText(string text, int key)
    {
        return string.Compare(text, Logger.Decode("", key), true) == 0;
    }

    /// <summary>
    /// Tests the candidates in the fixed order below and returns the first that matches. Each test
    /// calls Logger.Decode again, so nothing is cached between calls. If no test matches, the
    /// caller's defaultValue is returned unchanged.
    /// </summary>
    public static VcRedistVersion ParseVersion(string text, VcRedistVersion defaultValue)
    {
        const int key = 10;
        if (MatchesText(text, key)) return VcRedistVersion.eVCR2005x64sp1;
        if (MatchesText(text, key)) return VcRedistVersion.eVCR2005x86sp1;
        if (MatchesText(text, key)) return VcRedistVersion.eVCR2008x64;
        if (MatchesText(text, key)) return VcRedistVersion.eVCR2008x86;
        if (MatchesText(text, key)) return VcRedistVersion.eVCR2008x64sp1;
        if (MatchesText(text, key)) return VcRedistVersion.eVCR2008x86sp1;
        if (MatchesText(text, key)) return VcRedistVersion.eVCR2010x64;
        if (MatchesText(text, key)) return VcRedistVersion.eVCR2010x86;
        if (MatchesText(text, key)) return VcRedistVersion.eVCR2010x64sp1;
        if (MatchesText(text, key)) return VcRedistVersion.eVCR2010x86sp1;
        if (MatchesText(text, key)) return VcRedistVersion.eVCR2010x86SP1Beta;
        if (MatchesText(text, key)) return VcRedistVersion.eVCR2012x64;
        if (MatchesText(text, key)) return VcRedistVersion.eVCR2012x86;
        if (MatchesText(text, key)) return VcRedistVersion.eVCR2012x64up1;
        if (MatchesText(text, key)) return VcRedistVersion.eVCR2012x86up1;
        if (MatchesText(text, key)) return VcRedistVersion.eVCR2012x64up3;
        if (MatchesText(text, key)) return VcRedistVersion.eVCR2012x86up3;
        if (MatchesText(text, key)) return VcRedistVersion.eVCR2012x64up4;
        if (MatchesText(text, key)) return VcRedistVersion.eVCR2012x86up4;
        if (MatchesText(text, key)) return VcRedistVersion.eVCR2013x64;
        if (MatchesText(text, key)) return VcRedistVersion.eVCR2013x86;
        if (MatchesText(text, key)) return VcRedistVersion.eVCR2015x64;
        if (MatchesText(text, key)) return VcRedistVersion.eVCR2015x86;
        if (MatchesText(text, key)) return VcRedistVersion.eVCR2017x64;
        if (MatchesText(text, key)) return VcRedistVersion.eVCR2017x86;
        if (MatchesText(text, key)) return VcRedistVersion.VcRedist2019x64;
        if (MatchesText(text, key)) return VcRedistVersion.VcRedist2019x86;
        if (MatchesText(text, key)) return VcRedistVersion.VcRedist2022x64;
        if (MatchesText(text, key)) return VcRedistVersion.VcRedist2022x86;
        return defaultValue;
    }

    /// <summary>
    /// Returns true only for the fourteen members listed. Any other value, including one not named
    /// in the enum, falls to default and reads as x86.
    /// </summary>
    public static bool IsX64(this VcRedistVersion version)
    {
        switch (version)
        {
            case VcRedistVersion.eVCR2005x64sp1:
            case VcRedistVersion.eVCR2008x64:
            case VcRedistVersion.eVCR2008x64sp1:
            case VcRedistVersion.eVCR2010x64:
            case VcRedistVersion.eVCR2010x64sp1:
            case VcRedistVersion.eVCR2012x64:
            case VcRedistVersion.eVCR2012x64up1:
            case VcRedistVersion.eVCR2012x64up3:
            case VcRedistVersion.eVCR2012x64up4:
            case VcRedistVersion.eVCR2013x64:
            case VcRedistVersion.eVCR2015x64:
            case VcRedistVersion.eVCR2017x64:
            case VcRedistVersion.VcRedist2019x64:
            case VcRedistVersion.VcRedist2022x64:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Chooses between two Logger.Decode results, one for x64 values and one for all others. Any
    /// value that IsX64 does not list gets the non-x64 text.
    /// </summary>
    public static string GetDisplayName(this VcRedistVersion version)
    {
        int key = 15;
        if (IsX64(version))
        {
            return Logger.Decode("", key);
        }
        return Logger.Decode("", key);
    }

    /// <summary>
    /// Follows IsX64, so x64 values give Channel2.Second and every other value gives
    /// Channel2.First. A new x64 member must also be added to IsX64 to map to Second.
    /// </summary>
    public static Channel2 GetArchitecture(this VcRedistVersion version)
    {
        if (IsX64(version))
        {
            return Channel2.Second;
        }
        return Channel2.First;
    }

    /// <summary>
    /// Groups the members by release year, so both architectures and every service pack or update
    /// of a year give the same number. For example, eVCR2012x64up3 gives 2012. Any value not listed
    /// gives 0.
    /// </summary>
    public static int GetYear(this VcRedistVersion version)
    {
        switch (version)
        {
            case VcRedistVersion.eVCR2005x86sp1:
            case VcRedistVersion.eVCR2005x64sp1:
                return 2005;
            case VcRedistVersion.eVCR2008x86:
            case VcRedistVersion.eVCR2008x64:
            case VcRedistVersion.eVCR2008x86sp1:
            case VcRedistVersion.eVCR2008x64sp1:
                return 2008;
            case VcRedistVersion.eVCR2010x86:
            case VcRedistVersion.eVCR2010x64:
            case VcRedistVersion.eVCR2010x86SP1Beta:
            case VcRedistVersion.eVCR2010x86sp1:
            case VcRedistVersion.eVCR2010x64sp1:
                return 2010;
            case VcRedistVersion.eVCR2012x86:
            case VcRedistVersion.eVCR2012x64:
            case VcRedistVersion.eVCR2012x86up1:
            case VcRedistVersion.eVCR2012x64up1:
            case VcRedistVersion.eVCR2012x86up3:
            case VcRedistVersion.eVCR2012x64up3:
            case VcRedistVersion.eVCR2012x86up4:
            case VcRedistVersion.eVCR2012x64up4:
                return 2012;
            case VcRedistVersion.eVCR2013x86:
            case VcRedistVersion.eVCR2013x64:
                return 2013;
            case VcRedistVersion.eVCR2015x86:
            case VcRedistVersion.eVCR2015x64:
                return 2015;
            case VcRedistVersion.eVCR2017x86:
            case VcRedistVersion.eVCR2017x64:
                return 2017;
            case VcRedistVersion.VcRedist2019x86:
            case VcRedistVersion.VcRedist2019x64:
                return 2019;
            case VcRedistVersion.VcRedist2022x86:
            case VcRedistVersion.VcRedist2022x64:
                return 2022;
            default:
                return 0;
        }
    }

    public static DateTime GetFileTime(this FileInfo file)
    {
        // Both times are read before the directory check, so the comparison below can use them
        // even when that check throws.
        DateTime lastAccess = file.LastAccessTime;
        DateTime lastWrite = file.LastWriteTime;
        // DirectoryName can be null, and calling EndsWith on it would throw. The empty catch then
        // skips the suffix rule and falls through to the comparison.
        try
        {
            // For a directory whose name ends with the decoded suffix, the last write time is
            // returned, whatever the access time is.
            if (file.DirectoryName.EndsWith(Logger.Decode("", 18), StringComparison.InvariantCultureIgnoreCase))
            {
                return lastWrite;
            }
        }
        catch
        {
        }
        // Returns the earlier of the two times. For example, access 10:00 and write 09:00 gives
        // 09:00. When the times are equal, the access time is returned, which is the same value.
        if (lastAccess.CompareTo(lastWrite) > 0)
        {
            return lastWrite;
        }
        return lastAccess;
    }
}
