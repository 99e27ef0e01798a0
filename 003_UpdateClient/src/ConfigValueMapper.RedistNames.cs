/*
 * Maps an eVCRedistVersion value to its display text by switching on the value and returning,
 * unchanged, whatever Localizer.b yields for the arguments that branch passes.
 */
using UtilityCommon;

/// <summary>
/// Extension methods that turn configuration values into display text
/// </summary>
public static partial class ConfigValueMapper
{
    /// <summary>
    /// Returns the display name for a Visual C++ redistributable version
    /// </summary>
    /// <param name="enumValue"></param>
    /// <returns></returns>
    public static string ToDisplayName(this eVCRedistVersion enumValue)
    {
        // Each case returns directly, with no fall-through, so changing the arguments in one
        // branch leaves every other member's text untouched.
        switch (enumValue)
        {
            // None has an explicit case and never reaches default, so it keeps its own branch even
            // though default also handles values with no case.
            case eVCRedistVersion.None:
                return Localizer.b("", 11);
            case eVCRedistVersion.eVCR2005x86sp1:
                return Localizer.b("", 11);
            case eVCRedistVersion.eVCR2005x64sp1:
                return Localizer.b("", 11);
            case eVCRedistVersion.eVCR2008x86:
                return Localizer.b("", 11);
            case eVCRedistVersion.eVCR2008x64:
                return Localizer.b("", 11);
            case eVCRedistVersion.eVCR2008x86sp1:
                return Localizer.b("", 11);
            case eVCRedistVersion.eVCR2008x64sp1:
                return Localizer.b("", 11);
            case eVCRedistVersion.eVCR2010x86:
                return Localizer.b("", 11);
            case eVCRedistVersion.eVCR2010x64:
                return Localizer.b("", 11);
            // The 2010 SP1 beta member has its own case between the 2010 release and SP1 entries,
            // so it is never reported through the default branch.
            case eVCRedistVersion.eVCR2010x86SP1Beta:
                return Localizer.b("", 11);
            case eVCRedistVersion.eVCR2010x86sp1:
                return Localizer.b("", 11);
            case eVCRedistVersion.eVCR2010x64sp1:
                return Localizer.b("", 11);
            case eVCRedistVersion.eVCR2012x86:
                return Localizer.b("", 11);
            case eVCRedistVersion.eVCR2012x64:
                return Localizer.b("", 11);
            // The 2012 updates are handled by separate x86 and x64 cases for update 1, update 3
            // and update 4; no case exists for update 2.
            case eVCRedistVersion.eVCR2012x86up1:
                return Localizer.b("", 11);
            case eVCRedistVersion.eVCR2012x64up1:
                return Localizer.b("", 11);
            case eVCRedistVersion.eVCR2012x86up3:
                return Localizer.b("", 11);
            case eVCRedistVersion.eVCR2012x64up3:
                return Localizer.b("", 11);
            case eVCRedistVersion.eVCR2012x86up4:
                return Localizer.b("", 11);
            case eVCRedistVersion.eVCR2012x64up4:
                return Localizer.b("", 11);
            case eVCRedistVersion.eVCR2013x86:
                return Localizer.b("", 11);
            case eVCRedistVersion.eVCR2013x64:
                return Localizer.b("", 11);
            case eVCRedistVersion.eVCR2015x86:
                return Localizer.b("", 11);
            case eVCRedistVersion.eVCR2015x64:
                return Localizer.b("", 11);
            case eVCRedistVersion.eVCR2017x86:
                return Localizer.b("", 11);
            case eVCRedistVersion.eVCR2017x64:
                return Localizer.b("", 11);
            case eVCRedistVersion.eVCR2019x86:
                return Localizer.b("", 11);
            case eVCRedistVersion.eVCR2019x64:
                return Localizer.b("", 11);
            case eVCRedistVersion.eVCR2022x86:
                return Localizer.b("", 11);
            case eVCRedistVersion.eVCR2022x64:
                return Localizer.b("", 11);
            // C# enums accept any underlying integer, so a cast value such as
            // (eVCRedistVersion)999 lands here; returning instead of throwing means the method
            // always yields a string.
            default:
                return Localizer.b("", 11);
        }
    }
}
