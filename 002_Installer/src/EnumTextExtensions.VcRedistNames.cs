public static partial class EnumTextExtensions
{
    /// <summary>
    /// Extension method that maps a VcRedistVersion value to text by making one Logger.Decode call
    /// chosen by the value. Callers write version.ToVersionName(), and the method keeps no state
    /// between calls.
    /// </summary>
    public static string ToVersionName(this VcRedistVersion version)
    {
        // This first assignment is the fallback result. A value that matches none of the cases
        // below, such as an integer cast to the enum outside its listed members, skips the whole
        // switch and returns this text.
        string text = Logger.Decode("", 12);
        // Each case overwrites text and then breaks, so a listed value causes exactly one more
        // Logger.Decode call after the initial one and never falls through to a later case.
        switch (version)
        {
            // None has its own case, so it does not rely on the fallback assignment above.
            case VcRedistVersion.None:
                text = Logger.Decode("", 12);
                break;
            case VcRedistVersion.eVCR2005x86sp1:
                text = Logger.Decode("", 12);
                break;
            case VcRedistVersion.eVCR2005x64sp1:
                text = Logger.Decode("", 12);
                break;
            case VcRedistVersion.eVCR2008x86:
                text = Logger.Decode("", 12);
                break;
            case VcRedistVersion.eVCR2008x64:
                text = Logger.Decode("", 12);
                break;
            case VcRedistVersion.eVCR2008x86sp1:
                text = Logger.Decode("", 12);
                break;
            case VcRedistVersion.eVCR2008x64sp1:
                text = Logger.Decode("", 12);
                break;
            case VcRedistVersion.eVCR2010x86:
                text = Logger.Decode("", 12);
                break;
            case VcRedistVersion.eVCR2010x64:
                text = Logger.Decode("", 12);
                break;
            // The SP1 beta build is a separate enum member from eVCR2010x86sp1 below, so each of
            // the two gets its own case.
            case VcRedistVersion.eVCR2010x86SP1Beta:
                text = Logger.Decode("", 12);
                break;
            case VcRedistVersion.eVCR2010x86sp1:
                text = Logger.Decode("", 12);
                break;
            case VcRedistVersion.eVCR2010x64sp1:
                text = Logger.Decode("", 12);
                break;
            case VcRedistVersion.eVCR2012x86:
                text = Logger.Decode("", 12);
                break;
            case VcRedistVersion.eVCR2012x64:
                text = Logger.Decode("", 12);
                break;
            case VcRedistVersion.eVCR2012x86up1:
                text = Logger.Decode("", 12);
                break;
            case VcRedistVersion.eVCR2012x64up1:
                text = Logger.Decode("", 12);
                break;
            case VcRedistVersion.eVCR2012x86up3:
                text = Logger.Decode("", 12);
                break;
            case VcRedistVersion.eVCR2012x64up3:
                text = Logger.Decode("", 12);
                break;
            case VcRedistVersion.eVCR2012x86up4:
                text = Logger.Decode("", 12);
                break;
            case VcRedistVersion.eVCR2012x64up4:
                text = Logger.Decode("", 12);
                break;
            case VcRedistVersion.eVCR2013x86:
                text = Logger.Decode("", 12);
                break;
            case VcRedistVersion.eVCR2013x64:
                text = Logger.Decode("", 12);
                break;
            case VcRedistVersion.eVCR2015x86:
                text = Logger.Decode("", 12);
                break;
            case VcRedistVersion.eVCR2015x64:
                text = Logger.Decode("", 12);
                break;
            case VcRedistVersion.eVCR2017x86:
                text = Logger.Decode("", 12);
                break;
            case VcRedistVersion.eVCR2017x64:
                text = Logger.Decode("", 12);
                break;
            // From 2019 on, the member names use the VcRedist prefix instead of eVCR, and each
            // case here matches its member by exact name.
            case VcRedistVersion.VcRedist2019x86:
                text = Logger.Decode("", 12);
                break;
            case VcRedistVersion.VcRedist2019x64:
                text = Logger.Decode("", 12);
                break;
            case VcRedistVersion.VcRedist2022x86:
                text = Logger.Decode("", 12);
                break;
            case VcRedistVersion.VcRedist2022x64:
                text = Logger.Decode("", 12);
                break;
        }
        // Returns the text set by the matching case, or the initial text when no case matched.
        return text;
    }
}
