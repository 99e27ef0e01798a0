/*
 * Extension methods turn package and connection setting enums into strings, and static Parse
 * methods turn text back into those enums. Each formatter tests the value against known members in
 * turn and falls through to a final return for anything else. Each parser starts from the caller's
 * default and returns it unchanged for null or empty text. It overwrites the default only when the
 * text matches a label, ignoring letter case. GetProtocolSequenceText and ParseProtocolSequence
 * use the same label constants, so text written by one is read back by the other.
 */
using UpdateClient;

public static partial class ConfigValueMapper
{
    /// <summary>
    /// Handles ArchitectureKind.a and ArchitectureKind.b, and sends any other value to the default
    /// branch, so an unlisted value still yields a string instead of throwing.
    /// </summary>
    public static string FormatValueKind(this ArchitectureKind value)
    {
        switch (value)
        {
        case ArchitectureKind.a:
            return Localizer.b("", 15);
        case ArchitectureKind.b:
            return Localizer.b("", 15);
        default:
            return Localizer.b("", 15);
        }
    }

    /// <summary>
    /// None, LocalLogin and ServerLogin map to label constants of this partial class. Any other
    /// value, such as an out-of-range cast, goes to the default branch's Localizer.b result.
    /// </summary>
    public static string GetLoginStateLabel(this UtilityCommon.eLoginState value)
    {
        switch (value)
        {
        case UtilityCommon.eLoginState.None:
            return FirstLabel;
        case UtilityCommon.eLoginState.LocalLogin:
            return ResourceKeyB;
        case UtilityCommon.eLoginState.ServerLogin:
            return ResourceKeyC;
        default:
            return Localizer.b("", 5);
        }
    }

    public static string GetLTypeName(this UtilityCommon.eLType value)
    {
        if (value == UtilityCommon.eLType.Compressed)
        {
            return Localizer.b("", 9);
        }
        if (value == UtilityCommon.eLType.Regular)
        {
            return Localizer.b("", 9);
        }
        return Localizer.b("", 9);
    }

    /// <summary>
    /// Returns defaultValue when text is null, empty or matches neither label, so callers always
    /// get a value and never an exception.
    /// </summary>
    public static UtilityCommon.eMethod ParseInstallMethod(string text, UtilityCommon.eMethod defaultValue)
    {
        UtilityCommon.eMethod result = defaultValue;
        if (string.IsNullOrEmpty(text))
        {
            return result;
        }
        // string.Compare with ignoreCase set to true compares under the current culture, so text
        // that differs from the label only in letter case still matches.
        if (string.Compare(text, Localizer.b("", 5), true) == 0)
        {
            result = UtilityCommon.eMethod.Install;
        }
        else if (string.Compare(text, Localizer.b("", 5), true) == 0)
        {
            result = UtilityCommon.eMethod.Copy;
        }
        return result;
    }

    /// <summary>
    /// Tests the four module types one by one, and a value that matches none reaches the final
    /// return.
    /// </summary>
    public static string GetModuleTypeLabel(this UtilityCommon.eModuleType value)
    {
        if (value == UtilityCommon.eModuleType.Unknown)
        {
            return Localizer.b("", 14);
        }
        if (value == UtilityCommon.eModuleType.OnlyFiles)
        {
            return Localizer.b("", 14);
        }
        if (value == UtilityCommon.eModuleType.RootFiles)
        {
            return Localizer.b("", 14);
        }
        if (value == UtilityCommon.eModuleType.AllFiles)
        {
            return Localizer.b("", 14);
        }
        return Localizer.b("", 14);
    }

    public static string GetStoreKindLabel(this StoreKind value)
    {
        switch (value)
        {
        case StoreKind.a:
            return Localizer.b("", 11);
        case StoreKind.b:
            return Localizer.b("", 11);
        case StoreKind.c:
            return Localizer.b("", 11);
        default:
            return Localizer.b("", 11);
        }
    }

    /// <summary>
    /// Follows the same pattern as ParseInstallMethod: only a case-insensitive match sets Add or
    /// NoAction, and otherwise defaultValue is kept.
    /// </summary>
    public static UtilityCommon.ePostInstall ParsePostInstall(string text, UtilityCommon.ePostInstall defaultValue)
    {
        UtilityCommon.ePostInstall result = defaultValue;
        if (string.IsNullOrEmpty(text))
        {
            return result;
        }
        if (string.Compare(text, Localizer.b("", 10), true) == 0)
        {
            result = UtilityCommon.ePostInstall.Add;
        }
        else if (string.Compare(text, Localizer.b("", 10), true) == 0)
        {
            result = UtilityCommon.ePostInstall.NoAction;
        }
        return result;
    }

    /// <summary>
    /// Gives display text for a protocol sequence, apart from the stored text produced by
    /// GetProtocolSequenceText. The last return covers values outside the four listed.
    /// </summary>
    public static string GetProtocolSequenceDisplay(this UtilityCommon.eProtocolSequence value)
    {
        if (value == UtilityCommon.eProtocolSequence.FtpsThenHttps)
        {
            return Localizer.b("", 2);
        }
        if (value == UtilityCommon.eProtocolSequence.FtpsOnly)
        {
            return Localizer.b("", 2);
        }
        if (value == UtilityCommon.eProtocolSequence.HttpsThenFtps)
        {
            return Localizer.b("", 2);
        }
        if (value == UtilityCommon.eProtocolSequence.HttpsOnly)
        {
            return Localizer.b("", 2);
        }
        return Localizer.b("", 2);
    }

    /// <summary>
    /// Produces the text form that ParseProtocolSequence reads back: FtpsOnly gives FtpsOnlyLabel,
    /// HttpsThenFtps gives FifthLabel and HttpsOnly gives DefaultKey.
    /// </summary>
    public static string GetProtocolSequenceText(this UtilityCommon.eProtocolSequence value)
    {
        if (value == UtilityCommon.eProtocolSequence.FtpsOnly)
        {
            return FtpsOnlyLabel;
        }
        if (value == UtilityCommon.eProtocolSequence.HttpsThenFtps)
        {
            return FifthLabel;
        }
        if (value == UtilityCommon.eProtocolSequence.HttpsOnly)
        {
            return DefaultKey;
        }
        // FtpsThenHttps and any unlisted value both land here. An unlisted value is therefore
        // written as FourthLabel and parses back as FtpsThenHttps, not as its own value.
        return FourthLabel;
    }

    /// <summary>
    /// Works as the inverse of GetProtocolSequenceText. For example, HttpsOnly is written as
    /// DefaultKey, and parsing that text in any letter case returns HttpsOnly. Text that matches no
    /// constant keeps defaultValue.
    /// </summary>
    public static UtilityCommon.eProtocolSequence ParseProtocolSequence(string text, UtilityCommon.eProtocolSequence defaultValue)
    {
        UtilityCommon.eProtocolSequence result = defaultValue;
        if (string.IsNullOrEmpty(text))
        {
            return result;
        }
        // The checks run in this order and the first match wins, so if two constants held the same
        // text ignoring case, the earlier branch would decide.
        if (string.Compare(text, FtpsOnlyLabel, true) == 0)
        {
            result = UtilityCommon.eProtocolSequence.FtpsOnly;
        }
        else if (string.Compare(text, FourthLabel, true) == 0)
        {
            result = UtilityCommon.eProtocolSequence.FtpsThenHttps;
        }
        else if (string.Compare(text, DefaultKey, true) == 0)
        {
            result = UtilityCommon.eProtocolSequence.HttpsOnly;
        }
        else if (string.Compare(text, FifthLabel, true) == 0)
        {
            result = UtilityCommon.eProtocolSequence.HttpsThenFtps;
        }
        return result;
    }

    /// <summary>
    /// Covers five RegistryHive2 members and has a default branch for the rest, so any hive value,
    /// listed or not, yields a string.
    /// </summary>
    public static string GetRegistryHiveLabel(this RegistryHive2 value)
    {
        switch (value)
        {
        case RegistryHive2.ClassesRoot:
            return Localizer.b("", 19);
        case RegistryHive2.CurrentUser:
            return Localizer.b("", 19);
        case RegistryHive2.LocalMachine:
            return Localizer.b("", 19);
        case RegistryHive2.Users:
            return Localizer.b("", 19);
        case RegistryHive2.CurrentConfig:
            return Localizer.b("", 19);
        default:
            return Localizer.b("", 19);
        }
    }
}
