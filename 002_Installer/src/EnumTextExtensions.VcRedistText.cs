/*
 * Turns free-form text into a RegistryView or a Channel2 value, and turns a VcRedistVersion value
 * into text. Both parsers take a fallback value, compare the input against fixed literals with
 * case ignored, return on the first match, and return the fallback when the input is null, empty
 * or matches nothing. Some literals are produced at run time by Logger.Decode, with a key of 7 or
 * 6. ToVersionText gets every result from Logger.Decode, so its output depends entirely on that
 * call.
 */
using System.Management;
using Microsoft.Win32;


public static partial class EnumTextExtensions
{
    /// <summary>
    /// The order of checks is fixed: the first decoded literal, then "x64", then the second decoded
    /// literal. For example, "X64" matches the second check because the comparison ignores case,
    /// and returns Registry64.
    /// </summary>
    public static RegistryView ParseRegistryView(string value, RegistryView defaultView)
    {
        // Starting from defaultView means any path that finds no match falls through and returns
        // the caller's fallback unchanged.
        RegistryView View = defaultView;
        // Null or empty input skips every comparison, so the default is returned without calling
        // Logger.Decode.
        if (!string.IsNullOrEmpty(value))
        {
            // The literal is decoded with key 7 on each call, and a match selects the 32-bit view.
            if (string.Compare(value, Logger.Decode("c86b2e888c873b3c20643e20", 7), true) == 0)
            {
                View = RegistryView.Registry32;
                return View;
            }
            if (string.Compare(value, "x64", true) == 0)
            {
                View = RegistryView.Registry64;
                return View;
            }
            // A match on this decoded literal selects RegistryView.Default explicitly, even when
            // the caller passed a different fallback.
            if (string.Compare(value, Logger.Decode("beee578c5761c8b3", 7), true) == 0)
            {
                View = RegistryView.Default;
                return View;
            }
        }
        return View;
    }
    /// <summary>
    /// Input is a year followed by an architecture. Both architectures of a year give the same
    /// channel: 2005 gives Second, 2008 gives First, and 2012 gives Third. For example, "2012X64"
    /// returns Third, while "2010x86" matches nothing and returns defaultValue.
    /// </summary>
    public static Channel2 ParseChannel(string value, Channel2 defaultValue)
    {
        Channel2 result = defaultValue;
        if (!string.IsNullOrEmpty(value))
        {
            if (string.Compare(value, "2005x86", true) == 0)
            {
                result = Channel2.Second;
                return result;
            }
            if (string.Compare(value, "2005x64", true) == 0)
            {
                result = Channel2.Second;
                return result;
            }
            // This literal is decoded with key 6, unlike the key 7 used elsewhere in the file. A
            // match gives First, the same channel as the "2008x64" check that follows.
            if (string.Compare(value, Logger.Decode("1d35227b2b2f", 6), true) == 0)
            {
                result = Channel2.First;
                return result;
            }
            if (string.Compare(value, "2008x64", true) == 0)
            {
                result = Channel2.First;
                return result;
            }
            // Both 2012 variants are tested last and map to Third.
            if (string.Compare(value, "2012x86", true) == 0)
            {
                result = Channel2.Third;
                return result;
            }
            if (string.Compare(value, "2012x64", true) == 0)
            {
                result = Channel2.Third;
                return result;
            }
        }
        return result;
    }
    /// <summary>
    /// Because this is an extension method, it can be called as version.ToVersionText(). Every
    /// branch calls Logger.Decode with key 7, so the returned text comes only from that call.
    /// </summary>
    public static string ToVersionText(this VcRedistVersion version)
    {
        // Every branch assigns text before the break, so text is definitely assigned at the
        // return.
        string text;
        switch (version)
        {
            case VcRedistVersion.None:
                text = Logger.Decode("", 7);
                break;
            case VcRedistVersion.eVCR2005x86sp1:
                text = Logger.Decode("", 7);
                break;
            case VcRedistVersion.eVCR2005x64sp1:
                text = Logger.Decode("", 7);
                break;
            case VcRedistVersion.eVCR2008x86:
                text = Logger.Decode("", 7);
                break;
            case VcRedistVersion.eVCR2008x64:
                text = Logger.Decode("", 7);
                break;
            case VcRedistVersion.eVCR2008x86sp1:
                text = Logger.Decode("", 7);
                break;
            case VcRedistVersion.eVCR2008x64sp1:
                text = Logger.Decode("", 7);
                break;
            case VcRedistVersion.eVCR2010x86:
                text = Logger.Decode("", 7);
                break;
            case VcRedistVersion.eVCR2010x64:
                text = Logger.Decode("", 7);
                break;
            case VcRedistVersion.eVCR2010x86SP1Beta:
                text = Logger.Decode("", 7);
                break;
            case VcRedistVersion.eVCR2010x86sp1:
                text = Logger.Decode("", 7);
                break;
            case VcRedistVersion.eVCR2010x64sp1:
                text = Logger.Decode("", 7);
                break;
            case VcRedistVersion.eVCR2012x86:
                text = Logger.Decode("", 7);
                break;
            case VcRedistVersion.eVCR2012x64:
                text = Logger.Decode("", 7);
                break;
            case VcRedistVersion.eVCR2012x86up1:
                text = Logger.Decode("", 7);
                break;
            case VcRedistVersion.eVCR2012x64up1:
                text = Logger.Decode("", 7);
                break;
            case VcRedistVersion.eVCR2012x86up3:
                text = Logger.Decode("", 7);
                break;
            case VcRedistVersion.eVCR2012x64up3:
                text = Logger.Decode("", 7);
                break;
            case VcRedistVersion.eVCR2012x86up4:
                text = Logger.Decode("", 7);
                break;
            case VcRedistVersion.eVCR2012x64up4:
                text = Logger.Decode("", 7);
                break;
            case VcRedistVersion.eVCR2013x86:
                text = Logger.Decode("", 7);
                break;
            case VcRedistVersion.eVCR2013x64:
                text = Logger.Decode("", 7);
                break;
            case VcRedistVersion.eVCR2015x86:
                text = Logger.Decode("", 7);
                break;
            case VcRedistVersion.eVCR2015x64:
                text = Logger.Decode("", 7);
                break;
            case VcRedistVersion.eVCR2017x86:
                text = Logger.Decode("", 7);
                break;
            case VcRedistVersion.eVCR2017x64:
                text = Logger.Decode("", 7);
                break;
            case VcRedistVersion.VcRedist2019x86:
                text = Logger.Decode("", 7);
                break;
            case VcRedistVersion.VcRedist2019x64:
                text = Logger.Decode("", 7);
                break;
            case VcRedistVersion.VcRedist2022x86:
                text = Logger.Decode("", 7);
                break;
            case VcRedistVersion.VcRedist2022x64:
                text = Logger.Decode("", 7);
                break;
            // The default branch catches integers cast to VcRedistVersion that match no listed
            // member, so such values return decoded text instead of throwing.
            default:
                text = Logger.Decode("", 7);
                break;
        }
        return text;
    }
}
