/*
 * Turns installer file names of Visual C++ redistributable packages into enum values, then derives
 * bitness, a platform label, a CPU architecture and a release year from those values.
 * MapKeyToVersion is the entry point from a file name. IsX64 holds the one list of 64-bit values,
 * and both GetDisplayName and GetArchitecture build on it, while GetReleaseYear keeps its own
 * separate case list. The methods keep no state and share none, so they can be called in any
 * order, and all but MapKeyToVersion are extension methods on the enum.
 */
using System;
using System.Runtime.InteropServices;

public static partial class ConfigValueMapper
{
    /// <summary>Maps an installer file name to its redistributable version.</summary>
    /// <returns>The matching version, or the given default when no name matches.</returns>

    public static UtilityCommon.eVCRedistVersion MapKeyToVersion(string filename, UtilityCommon.eVCRedistVersion defaultVersion)
    {
        // Lower-casing makes the match case-insensitive, so "VCREDIST_X64_2010.EXE" becomes
        // "vcredist_x64_2010.exe" and returns eVCR2010x64. A null filename yields null through the
        // null-conditional operator, matches no case and falls to the default instead of throwing.
        // The name must match a label exactly once lowered, so any path, extra whitespace or other
        // suffix also reaches the default.
        switch (filename?.ToLowerInvariant())
        {
            // Each label maps one file name to one enum value, and C# rejects duplicate case
            // labels, so one name can never map to two versions. A new package needs its
            // lower-case file name added here, and its value added to IsX64 and GetReleaseYear
            // too.
            case "vcredist_x86sp1_2005.exe":
                return UtilityCommon.eVCRedistVersion.eVCR2005x86sp1;

            case "vcredist_x64sp1_2005.exe":
                return UtilityCommon.eVCRedistVersion.eVCR2005x64sp1;

            case "vcredist_x86_2008.exe":
                return UtilityCommon.eVCRedistVersion.eVCR2008x86;

            case "vcredist_ia64_2008.exe":
                return UtilityCommon.eVCRedistVersion.eVCR2008x64;

            case "vcredist_x86sp1_2008.exe":
                return UtilityCommon.eVCRedistVersion.eVCR2008x86sp1;

            case "vcredist_ia64sp1_2008.exe":
                return UtilityCommon.eVCRedistVersion.eVCR2008x64sp1;

            case "vcredist_x86_2010.exe":
                return UtilityCommon.eVCRedistVersion.eVCR2010x86;

            case "vcredist_x64_2010.exe":
                return UtilityCommon.eVCRedistVersion.eVCR2010x64;

            case "vcredist_x86_2010_beta.exe":
                return UtilityCommon.eVCRedistVersion.eVCR2010x86SP1Beta;

            case "vcredist_x86sp1_2010.exe":
                return UtilityCommon.eVCRedistVersion.eVCR2010x86sp1;

            case "vcredist_x64sp1_2010.exe":
                return UtilityCommon.eVCRedistVersion.eVCR2010x64sp1;

            case "vcredist_x86_2012.exe":
                return UtilityCommon.eVCRedistVersion.eVCR2012x86;

            case "vcredist_x64_2012.exe":
                return UtilityCommon.eVCRedistVersion.eVCR2012x64;

            case "vcredist_x86sp1_2012.exe":
                return UtilityCommon.eVCRedistVersion.eVCR2012x86up1;

            case "vcredist_x64sp1_2012.exe":
                return UtilityCommon.eVCRedistVersion.eVCR2012x64up1;

            case "vcredist_x86sp2_2012.exe":
                return UtilityCommon.eVCRedistVersion.eVCR2012x86up3;

            case "vcredist_x64sp2_2012.exe":
                return UtilityCommon.eVCRedistVersion.eVCR2012x64up3;

            case "vcredist_x86sp3_2012.exe":
                return UtilityCommon.eVCRedistVersion.eVCR2012x86up4;

            case "vcredist_x64sp3_2012.exe":
                return UtilityCommon.eVCRedistVersion.eVCR2012x64up4;

            case "vcredist_x86_2013.exe":
                return UtilityCommon.eVCRedistVersion.eVCR2013x86;

            case "vcredist_x64_2013.exe":
                return UtilityCommon.eVCRedistVersion.eVCR2013x64;

            // From 2015 on, the names use the "vc_redist_" prefix, not "vcredist_". So
            // "vcredist_x86_2015.exe" matches nothing and returns the default.
            case "vc_redist_x86_2015.exe":
                return UtilityCommon.eVCRedistVersion.eVCR2015x86;

            case "vc_redist_x64_2015.exe":
                return UtilityCommon.eVCRedistVersion.eVCR2015x64;

            case "vc_redist_x86_2017.exe":
                return UtilityCommon.eVCRedistVersion.eVCR2017x86;

            case "vc_redist_x64_2017.exe":
                return UtilityCommon.eVCRedistVersion.eVCR2017x64;

            case "vc_redist_x86_2019.exe":
                return UtilityCommon.eVCRedistVersion.eVCR2019x86;

            case "vc_redist_x64_2019.exe":
                return UtilityCommon.eVCRedistVersion.eVCR2019x64;

            case "vc_redist_x86_2022.exe":
                return UtilityCommon.eVCRedistVersion.eVCR2022x86;

            case "vc_redist_x64_2022.exe":
                return UtilityCommon.eVCRedistVersion.eVCR2022x64;

            // The caller picks the result for unknown names, so the same method can serve a lookup
            // that wants a sentinel and one that wants a real fallback version.
            default:
                return defaultVersion;
        }
    }

    /// <summary>
    ///     Tells whether the redistributable version is a 64-bit package.
    /// </summary>
    /// <param name="version">The redistributable version.</param>
    /// <returns>True for 64-bit packages, otherwise false.</returns>

    public static bool IsX64(this UtilityCommon.eVCRedistVersion version)
    {
        // Only the values listed here count as 64-bit. Every other value returns false, including
        // any enum member left off this list and any integer cast to the enum that names no
        // member. So a new 64-bit member must be added here, or it is reported as 32-bit
        // everywhere.
        switch (version)
        {
            case UtilityCommon.eVCRedistVersion.eVCR2005x64sp1:
            case UtilityCommon.eVCRedistVersion.eVCR2008x64:
            case UtilityCommon.eVCRedistVersion.eVCR2008x64sp1:
            case UtilityCommon.eVCRedistVersion.eVCR2010x64:
            case UtilityCommon.eVCRedistVersion.eVCR2010x64sp1:
            case UtilityCommon.eVCRedistVersion.eVCR2012x64:
            case UtilityCommon.eVCRedistVersion.eVCR2012x64up1:
            case UtilityCommon.eVCRedistVersion.eVCR2012x64up3:
            case UtilityCommon.eVCRedistVersion.eVCR2012x64up4:
            case UtilityCommon.eVCRedistVersion.eVCR2013x64:
            case UtilityCommon.eVCRedistVersion.eVCR2015x64:
            case UtilityCommon.eVCRedistVersion.eVCR2017x64:
            case UtilityCommon.eVCRedistVersion.eVCR2019x64:
            case UtilityCommon.eVCRedistVersion.eVCR2022x64:
                return true;

            default:
                return false;
        }
    }

    ///<summary>
    /// Gives the platform label of the redistributable version.
    ///</summary>
    /// <returns>The label for 64-bit or for 32-bit packages.</returns>

    public static string GetDisplayName(this UtilityCommon.eVCRedistVersion version)
    {
        // The label is decided wholly by IsX64: eVCR2013x64 gives "x64", while eVCR2013x86 or any
        // unlisted value gives "x86".
        if (version.IsX64())
        {
            return "x64";
        }

        return "x86";
    }

    /// <summary>
    ///     Gives the architecture of the redistributable version.
    /// </summary>
    /// <returns>The 64-bit architecture for 64-bit packages, otherwise the 32-bit one.</returns>

    public static Architecture GetArchitecture(this UtilityCommon.eVCRedistVersion version)
    {
        // Switching on the bool with a default branch maps true to X64 and false to X86, the same
        // split as GetDisplayName. The result is the Architecture enum from
        // System.Runtime.InteropServices, so callers can compare it with RuntimeInformation
        // values.
        switch (version.IsX64())
        {
            case true:
                return Architecture.X64;
            default:
                return Architecture.X86;
        }
    }

    /// <summary>
    ///     Gives the release year of the redistributable version.
    /// </summary>
    /// <returns>The release year, or 0 for an unknown version.</returns>

    public static int GetReleaseYear(this UtilityCommon.eVCRedistVersion version)
    {
        // Every "when true" guard always holds, so each label matches just by enum value, and the
        // order of the groups does not change the result. Labels in one group fall through to a
        // shared return. For example, eVCR2012x86up3 reaches the 2012 group and returns 2012.
        switch (version)
        {
            case UtilityCommon.eVCRedistVersion.eVCR2017x64 when true:
            case UtilityCommon.eVCRedistVersion.eVCR2017x86 when true:
                return 2017;
            case UtilityCommon.eVCRedistVersion.eVCR2013x64 when true:
            case UtilityCommon.eVCRedistVersion.eVCR2013x86 when true:
                return 2013;
            case UtilityCommon.eVCRedistVersion.eVCR2005x64sp1 when true:
            case UtilityCommon.eVCRedistVersion.eVCR2005x86sp1 when true:
                return 2005;
            case UtilityCommon.eVCRedistVersion.eVCR2019x64 when true:
            case UtilityCommon.eVCRedistVersion.eVCR2019x86 when true:
                return 2019;
            case UtilityCommon.eVCRedistVersion.eVCR2015x64 when true:
            case UtilityCommon.eVCRedistVersion.eVCR2015x86 when true:
                return 2015;
            case UtilityCommon.eVCRedistVersion.eVCR2022x64 when true:
            case UtilityCommon.eVCRedistVersion.eVCR2022x86 when true:
                return 2022;
            case UtilityCommon.eVCRedistVersion.eVCR2010x64 when true:
            case UtilityCommon.eVCRedistVersion.eVCR2010x64sp1 when true:
            case UtilityCommon.eVCRedistVersion.eVCR2010x86 when true:
            case UtilityCommon.eVCRedistVersion.eVCR2010x86SP1Beta when true:
            case UtilityCommon.eVCRedistVersion.eVCR2010x86sp1 when true:
                return 2010;
            case UtilityCommon.eVCRedistVersion.eVCR2008x64 when true:
            case UtilityCommon.eVCRedistVersion.eVCR2008x64sp1 when true:
            case UtilityCommon.eVCRedistVersion.eVCR2008x86 when true:
            case UtilityCommon.eVCRedistVersion.eVCR2008x86sp1 when true:
                return 2008;
            case UtilityCommon.eVCRedistVersion.eVCR2012x64 when true:
            case UtilityCommon.eVCRedistVersion.eVCR2012x64up1 when true:
            case UtilityCommon.eVCRedistVersion.eVCR2012x64up3 when true:
            case UtilityCommon.eVCRedistVersion.eVCR2012x64up4 when true:
            case UtilityCommon.eVCRedistVersion.eVCR2012x86 when true:
            case UtilityCommon.eVCRedistVersion.eVCR2012x86up1 when true:
            case UtilityCommon.eVCRedistVersion.eVCR2012x86up3 when true:
            case UtilityCommon.eVCRedistVersion.eVCR2012x86up4 when true:
                return 2012;
        }

        // Reached for any value that no case lists, such as an integer cast to the enum that names
        // no member. The year is then 0, so callers that sort or compare by year should treat 0 as
        // unknown, not as an old version.
        return 0;
    }
}
