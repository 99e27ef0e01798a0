public partial class VcRedistDetector2 : CacheBase
{
    /// <summary>
    /// Answers whether a runtime that satisfies the requested redistributable is present. It does
    /// this by checking, through IsInstalled, the exact entry plus any entries this method treats
    /// as its successors. For 2015 and later requests, and for any value the switch does not list,
    /// it can also fall back to the records in DiagnosticLog.Tags.
    /// </summary>
    public static bool IsRedistInstalled (UtilityCommon.eVCRedistVersion rv)
    {
        // Every case from 2005 through 2013 returns directly, so only 2015 and later requests, or
        // unlisted values, can reach the record fallback below the switch.
        switch (rv)
        {
            // The 2005 entries are matched exactly, with no successor accepted.
            case UtilityCommon.eVCRedistVersion.eVCR2005x86sp1: return IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2005x86sp1);

            case UtilityCommon.eVCRedistVersion.eVCR2005x64sp1: return IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2005x64sp1);

            // A base 2008 or 2010 request is also met by that year's sp1 of the same architecture.
            // An sp1 request accepts only sp1, so the relation runs one way.
            case UtilityCommon.eVCRedistVersion.eVCR2008x86: return IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2008x86) ||
                                                                    IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2008x86sp1);

            case UtilityCommon.eVCRedistVersion.eVCR2008x86sp1: return IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2008x86sp1);

            case UtilityCommon.eVCRedistVersion.eVCR2008x64: return IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2008x64) ||
                                                                    IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2008x64sp1);

            case UtilityCommon.eVCRedistVersion.eVCR2008x64sp1: return IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2008x64sp1);

            case UtilityCommon.eVCRedistVersion.eVCR2010x86: return IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2010x86) ||
                                                                    IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2010x86sp1);

            case UtilityCommon.eVCRedistVersion.eVCR2010x86sp1: return IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2010x86sp1);

            case UtilityCommon.eVCRedistVersion.eVCR2010x64: return IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2010x64) ||
                                                                    IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2010x64sp1);

            case UtilityCommon.eVCRedistVersion.eVCR2010x64sp1: return IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2010x64sp1);

            // A 2012 request accepts itself or any later update level of the same architecture
            // from the set up1, up3 and up4. For example, requesting the base x86 build succeeds
            // when only up4 is installed.
            case UtilityCommon.eVCRedistVersion.eVCR2012x86:
                if (IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2012x86)  ||
                    IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2012x86up1) ||
                    IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2012x86up3) ||
                    IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2012x86up4))
                    return true;
                return false;

            // Each higher 2012 level drops the earlier levels from its list. So requesting up1
            // fails if only the base 2012 build is present.
            case UtilityCommon.eVCRedistVersion.eVCR2012x86up1:
                if (IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2012x86up1) ||
                    IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2012x86up3) ||
                    IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2012x86up4))
                    return true;
                return false;

            // Requesting up3 accepts only up3 or up4.
            case UtilityCommon.eVCRedistVersion.eVCR2012x86up3:
                if (IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2012x86up3) ||
                    IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2012x86up4))
                    return true;
                return false;

            // The newest 2012 level checked here can only be met by itself.
            case UtilityCommon.eVCRedistVersion.eVCR2012x86up4: return IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2012x86up4);

            case UtilityCommon.eVCRedistVersion.eVCR2012x64:
                if (IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2012x64) ||
                    IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2012x64up1) ||
                    IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2012x64up3) ||
                    IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2012x64up4))
                    return true;
                return false;

            case UtilityCommon.eVCRedistVersion.eVCR2012x64up1:
                if (IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2012x64up1) ||
                    IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2012x64up3) ||
                    IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2012x64up4))
                    return true;
                return false;

            // This mirrors the x86 up3 rule for x64.
            case UtilityCommon.eVCRedistVersion.eVCR2012x64up3:
                if (IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2012x64up3) ||
                    IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2012x64up4))
                    return true;
                return false;

            case UtilityCommon.eVCRedistVersion.eVCR2012x64up4: return IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2012x64up4);

            // The 2013 entries have no successors here and must match exactly.
            case UtilityCommon.eVCRedistVersion.eVCR2013x86: return IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2013x86);

            case UtilityCommon.eVCRedistVersion.eVCR2013x64: return IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2013x64);

            // A 2015 request is met by 2015, 2017, 2019 or 2022 of the same architecture, checked
            // from oldest to newest. Each IsInstalled result short-circuits the rest.
            case UtilityCommon.eVCRedistVersion.eVCR2015x86:
                if (IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2015x86) ||
                    IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2017x86) ||
                    IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2019x86) ||
                    IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2022x86))
                    return true;
                // This uses break rather than return false, so a failed 2015+ check still gets the
                // DiagnosticLog fallback below.
                break;

            case UtilityCommon.eVCRedistVersion.eVCR2015x64:
                if (IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2015x64) ||
                    IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2017x64) ||
                    IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2019x64) ||
                    IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2022x64))
                    return true;
                break;

            // A 2017 request accepts 2017, 2019 or 2022 but not 2015.
            case UtilityCommon.eVCRedistVersion.eVCR2017x86:
                if (IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2017x86) ||
                    IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2019x86) ||
                    IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2022x86))
                    return true;
                break;

            case UtilityCommon.eVCRedistVersion.eVCR2017x64:
                if (IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2017x64) ||
                    IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2019x64) ||
                    IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2022x64))
                    return true;
                break;

            // A 2019 request accepts only 2019 or 2022.
            case UtilityCommon.eVCRedistVersion.eVCR2019x86:
                if (IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2019x86) ||
                    IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2022x86))
                    return true;
                break;

            case UtilityCommon.eVCRedistVersion.eVCR2019x64:
                if (IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2019x64) ||
                    IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2022x64))
                    return true;
                break;

            // The 2022 entries have no successor in this list, so only an exact hit returns here.
            // Otherwise the request still falls through to the fallback.
            case UtilityCommon.eVCRedistVersion.eVCR2022x86:
                if (IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2022x86))
                    return true;
                break;

            case UtilityCommon.eVCRedistVersion.eVCR2022x64:
                if (IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2022x64))
                    return true;
                break;
        }
        // The fallback runs only when Tags exists and holds at least one record. Otherwise the
        // method ends at the final return false.
        if (DiagnosticLog.Tags != null && DiagnosticLog.Tags.Count > 0)
        {
            // The fallback compares against the release year and architecture that
            // ConfigValueMapper derives from the requested value, not against the specific enum
            // entry.
            int year = ConfigValueMapper.GetReleaseYear(rv);
            Architecture arch = ConfigValueMapper.GetArchitecture(rv);
            foreach (InstallRecord record in DiagnosticLog.Tags)
            {
                // Null records are skipped. A record matches when its year is the same or newer
                // and its architecture is equal. For example, if the requested value maps to year
                // 2015 and x64, a record with ReleaseYear 2019 and x64 returns true, while one
                // with 2019 and x86 does not.
                if (record != null && record.ReleaseYear >= year && record.Architecture == arch)
                {
                    return true;
                }
            }
            // This is reached when records exist but none match. The result is the same false as
            // when no records exist at all.
            return false;
        }
        return false;
    }
}
