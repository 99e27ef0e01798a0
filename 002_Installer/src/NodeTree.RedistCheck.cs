public partial class NodeTree : IStateMachine
{
    /// <summary>
    /// Reports whether the requested redistributable, or one the switch below accepts in its place,
    /// is present. It works in two stages. First, a switch tries a fixed list of versions through
    /// IsInstalled. Second, if that stage neither returns nor rules the version out, it scans
    /// EnvironmentPaths.senaryList by year and architecture. Values not named in the switch go
    /// straight to that scan.
    /// </summary>
    public static bool IsRedistInstalled(VcRedistVersion version)
    {
        switch (version)
        {
            // The 2005 cases, the sp1 cases and the 2012 up4 cases each accept only their own
            // exact entry. They return the IsInstalled result directly, so a false answer here
            // never reaches the list scan.
            case VcRedistVersion.eVCR2005x86sp1:
                return IsInstalled(VcRedistVersion.eVCR2005x86sp1);

            case VcRedistVersion.eVCR2005x64sp1:
                return IsInstalled(VcRedistVersion.eVCR2005x64sp1);

            // A base 2008 or 2010 request is also met by the matching sp1 of the same year and
            // architecture. The reverse is not true: an sp1 request rejects the base release.
            case VcRedistVersion.eVCR2008x86:
                return IsInstalled(VcRedistVersion.eVCR2008x86)
                    || IsInstalled(VcRedistVersion.eVCR2008x86sp1);

            case VcRedistVersion.eVCR2008x86sp1:
                return IsInstalled(VcRedistVersion.eVCR2008x86sp1);

            case VcRedistVersion.eVCR2008x64:
                return IsInstalled(VcRedistVersion.eVCR2008x64)
                    || IsInstalled(VcRedistVersion.eVCR2008x64sp1);

            case VcRedistVersion.eVCR2008x64sp1:
                return IsInstalled(VcRedistVersion.eVCR2008x64sp1);

            case VcRedistVersion.eVCR2010x86:
                return IsInstalled(VcRedistVersion.eVCR2010x86)
                    || IsInstalled(VcRedistVersion.eVCR2010x86sp1);

            case VcRedistVersion.eVCR2010x86sp1:
                return IsInstalled(VcRedistVersion.eVCR2010x86sp1);

            case VcRedistVersion.eVCR2010x64:
                return IsInstalled(VcRedistVersion.eVCR2010x64)
                    || IsInstalled(VcRedistVersion.eVCR2010x64sp1);

            case VcRedistVersion.eVCR2010x64sp1:
                return IsInstalled(VcRedistVersion.eVCR2010x64sp1);

            // The 2012 checks form a ladder. Each level accepts itself or any higher update of the
            // same architecture. For example, up1 accepts up1, up3 or up4, and up3 accepts up3 or
            // up4.
            case VcRedistVersion.eVCR2012x86:
                return IsInstalled(VcRedistVersion.eVCR2012x86)
                    || IsInstalled(VcRedistVersion.eVCR2012x86up1)
                    || IsInstalled(VcRedistVersion.eVCR2012x86up3)
                    || IsInstalled(VcRedistVersion.eVCR2012x86up4);

            case VcRedistVersion.eVCR2012x86up1:
                return IsInstalled(VcRedistVersion.eVCR2012x86up1)
                    || IsInstalled(VcRedistVersion.eVCR2012x86up3)
                    || IsInstalled(VcRedistVersion.eVCR2012x86up4);

            case VcRedistVersion.eVCR2012x86up3:
                return IsInstalled(VcRedistVersion.eVCR2012x86up3)
                    || IsInstalled(VcRedistVersion.eVCR2012x86up4);

            case VcRedistVersion.eVCR2012x86up4:
                return IsInstalled(VcRedistVersion.eVCR2012x86up4);

            case VcRedistVersion.eVCR2012x64:
                return IsInstalled(VcRedistVersion.eVCR2012x64)
                    || IsInstalled(VcRedistVersion.eVCR2012x64up1)
                    || IsInstalled(VcRedistVersion.eVCR2012x64up3)
                    || IsInstalled(VcRedistVersion.eVCR2012x64up4);

            case VcRedistVersion.eVCR2012x64up1:
                return IsInstalled(VcRedistVersion.eVCR2012x64up1)
                    || IsInstalled(VcRedistVersion.eVCR2012x64up3)
                    || IsInstalled(VcRedistVersion.eVCR2012x64up4);

            case VcRedistVersion.eVCR2012x64up3:
                return IsInstalled(VcRedistVersion.eVCR2012x64up3)
                    || IsInstalled(VcRedistVersion.eVCR2012x64up4);

            case VcRedistVersion.eVCR2012x64up4:
                return IsInstalled(VcRedistVersion.eVCR2012x64up4);

            // The 2013 requests accept only their exact entry and return at once, like the 2005
            // cases.
            case VcRedistVersion.eVCR2013x86:
                return IsInstalled(VcRedistVersion.eVCR2013x86);

            case VcRedistVersion.eVCR2013x64:
                return IsInstalled(VcRedistVersion.eVCR2013x64);

            // From 2015 onward, any later year up to 2022 with the same architecture is accepted.
            // For example, a 2015 x86 request is met by the 2017, 2019 or 2022 x86 entry.
            case VcRedistVersion.eVCR2015x86:
                if (IsInstalled(VcRedistVersion.eVCR2015x86)
                    || IsInstalled(VcRedistVersion.eVCR2017x86)
                    || IsInstalled(VcRedistVersion.VcRedist2019x86)
                    || IsInstalled(VcRedistVersion.VcRedist2022x86))
                    return true;
                // A miss in the 2015 to 2022 cases ends in break instead of return false. That
                // lets these versions, unlike the earlier ones, go on to the list scan.
                break;

            case VcRedistVersion.eVCR2015x64:
                if (IsInstalled(VcRedistVersion.eVCR2015x64)
                    || IsInstalled(VcRedistVersion.eVCR2017x64)
                    || IsInstalled(VcRedistVersion.VcRedist2019x64)
                    || IsInstalled(VcRedistVersion.VcRedist2022x64))
                    return true;
                break;

            case VcRedistVersion.eVCR2017x86:
                if (IsInstalled(VcRedistVersion.eVCR2017x86)
                    || IsInstalled(VcRedistVersion.VcRedist2019x86)
                    || IsInstalled(VcRedistVersion.VcRedist2022x86))
                    return true;
                break;

            case VcRedistVersion.eVCR2017x64:
                if (IsInstalled(VcRedistVersion.eVCR2017x64)
                    || IsInstalled(VcRedistVersion.VcRedist2019x64)
                    || IsInstalled(VcRedistVersion.VcRedist2022x64))
                    return true;
                break;

            case VcRedistVersion.VcRedist2019x86:
                if (IsInstalled(VcRedistVersion.VcRedist2019x86)
                    || IsInstalled(VcRedistVersion.VcRedist2022x86))
                    return true;
                break;

            case VcRedistVersion.VcRedist2019x64:
                if (IsInstalled(VcRedistVersion.VcRedist2019x64)
                    || IsInstalled(VcRedistVersion.VcRedist2022x64))
                    return true;
                break;

            case VcRedistVersion.VcRedist2022x86:
                if (IsInstalled(VcRedistVersion.VcRedist2022x86))
                    return true;
                break;

            case VcRedistVersion.VcRedist2022x64:
                if (IsInstalled(VcRedistVersion.VcRedist2022x64))
                    return true;
                break;
        }

        // A null list means there is nothing to scan, so the method returns false instead of
        // throwing on the foreach.
        if (EnvironmentPaths.senaryList == null)
            return false;
        if (EnvironmentPaths.senaryList.Count <= 0)
            return false;

        // The year and architecture come from the requested version. Each list entry is compared
        // against them.
        int year = EnumTextExtensions.GetYear(version);
        Channel2 architecture = EnumTextExtensions.GetArchitecture(version);

        // The first entry that passes both filters ends the search with true. List order changes
        // nothing about the result, only how soon it is found.
        foreach (BuildInfo info in EnvironmentPaths.senaryList)
        {
            // Null entries are skipped so that calling GetNumber on them cannot throw.
            if (info == null)
                continue;
            // An entry numbered below the requested year is rejected, and equal or higher numbers
            // pass. For example, if GetYear yields 2017, an entry numbered 2019 passes and one
            // numbered 2015 is skipped.
            if (info.GetNumber() < year)
                continue;
            // The source must equal the requested architecture exactly, so an entry with a higher
            // number but a different architecture still fails.
            if (info.GetSource() != architecture)
                continue;
            return true;
        }

        // Reached when every entry was null or failed a filter.
        return false;
    }
}
