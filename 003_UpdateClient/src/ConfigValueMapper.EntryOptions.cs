public static partial class ConfigValueMapper
{
    /// <summary>
    /// Maps text to a RegistryHive2 by case-insensitive comparison against localized labels. It
    /// tries ClassesRoot, CurrentConfig, CurrentUser, LocalMachine and Users in that order, so the
    /// first group with a match wins. Null, empty or unmatched input yields defaultValue.
    /// </summary>
    public static RegistryHive2 ParseHive(string value, RegistryHive2 defaultValue)
    {
        if (string.IsNullOrEmpty(value))
        {
            return defaultValue;
        }
        // Each hive accepts several alternative labels, all compared with ignoreCase set to true.
        if (string.Compare(value, Localizer.b("", 1), true) == 0
            || string.Compare(value, Localizer.b("", 1), true) == 0
            || string.Compare(value, Localizer.b("", 1), true) == 0)
        {
            return RegistryHive2.ClassesRoot;
        }
        if (string.Compare(value, Localizer.b("", 1), true) == 0
            || string.Compare(value, Localizer.b("", 1), true) == 0
            || string.Compare(value, Localizer.b("", 1), true) == 0)
        {
            return RegistryHive2.CurrentConfig;
        }
        if (string.Compare(value, Localizer.b("", 1), true) == 0
            || string.Compare(value, Localizer.b("", 1), true) == 0
            || string.Compare(value, Localizer.b("", 1), true) == 0)
        {
            return RegistryHive2.CurrentUser;
        }
        if (string.Compare(value, Localizer.b("", 1), true) == 0
            || string.Compare(value, Localizer.b("", 1), true) == 0
            || string.Compare(value, Localizer.b("", 1), true) == 0)
        {
            return RegistryHive2.LocalMachine;
        }
        // Users accepts two labels rather than three.
        if (string.Compare(value, Localizer.b("", 1), true) == 0
            || string.Compare(value, Localizer.b("", 1), true) == 0)
        {
            return RegistryHive2.Users;
        }
        return defaultValue;
    }

    /// <summary>
    /// Null, empty or unrecognized text returns defaultValue; otherwise the first matching label
    /// decides between CompareOptions.b and CompareOptions.a.
    /// </summary>
    public static CompareOptions ParseViewMode(string value, CompareOptions defaultValue)
    {
        if (string.IsNullOrEmpty(value))
        {
            return defaultValue;
        }
        if (string.Compare(value, Localizer.b("", 15), true) == 0)
        {
            return CompareOptions.b;
        }
        if (string.Compare(value, Localizer.b("", 15), true) == 0)
        {
            return CompareOptions.a;
        }
        return defaultValue;
    }

    /// <summary>
    /// Turns a ScopeKind into its localized label. The check against 0 covers the enum's zero
    /// value, and any value other than 0, b or c falls through to the last label.
    /// </summary>
    public static string ScopeToString(this ScopeKind scope)
    {
        if (scope == 0)
        {
            return Localizer.b("", 7);
        }
        if (scope == ScopeKind.b)
        {
            return Localizer.b("", 7);
        }
        if (scope == ScopeKind.c)
        {
            return Localizer.b("", 7);
        }
        return Localizer.b("", 7);
    }

    /// <summary>
    /// Unlisted targets fall to the default label, so an out-of-range value still gets a label
    /// instead of an exception.
    /// </summary>
    public static string EnvironmentTargetToString(this EnvVarEntry.eEnvTarget target)
    {
        switch (target)
        {
            case EnvVarEntry.eEnvTarget.User:
                return Localizer.b("", 19);
            case EnvVarEntry.eEnvTarget.System:
                return Localizer.b("", 19);
            default:
                return Localizer.b("", 19);
        }
    }

    /// <summary>
    /// Custom and Windows get their own branches; every other type gets the default label.
    /// </summary>
    public static string EnvironmentTypeToString(this EnvVarEntry.eEnvType type)
    {
        switch (type)
        {
            case EnvVarEntry.eEnvType.Custom:
                return Localizer.b("", 18);
            case EnvVarEntry.eEnvType.Windows:
                return Localizer.b("", 18);
            default:
                return Localizer.b("", 18);
        }
    }

    /// <summary>
    /// Unlike ParseHive, every comparison runs and each match overwrites result. If more than one
    /// label matched, the last one checked, DataKind.b, would win. With no match, result stays
    /// defaultValue.
    /// </summary>
    public static DataKind ParseProxyMode(string value, DataKind defaultValue)
    {
        DataKind result = defaultValue;
        if (string.IsNullOrEmpty(value))
        {
            return result;
        }
        if (string.Compare(value, Localizer.b("", 4), true) == 0)
        {
            result = DataKind.c;
        }
        if (string.Compare(value, Localizer.b("", 4), true) == 0)
        {
            result = DataKind.a;
        }
        if (string.Compare(value, Localizer.b("", 4), true) == 0)
        {
            result = DataKind.b;
        }
        return result;
    }

    /// <summary>
    /// Personal gets its own label; every other access type shares the second one.
    /// </summary>
    public static string AccessTypeToString(this ShortcutItem.eAccessType access)
    {
        if (access == ShortcutItem.eAccessType.Personal)
        {
            return Localizer.b("", 10);
        }
        return Localizer.b("", 10);
    }

    /// <summary>
    /// Desktop and StartMenu are handled explicitly; other shortcut types use the default label.
    /// </summary>
    public static string ShortcutTypeToString(this ShortcutItem.eShortcutType type)
    {
        switch (type)
        {
            case ShortcutItem.eShortcutType.Desktop:
                return Localizer.b("", 14);
            case ShortcutItem.eShortcutType.StartMenu:
                return Localizer.b("", 14);
            default:
                return Localizer.b("", 14);
        }
    }

    /// <summary>
    /// Minimized and Maximized have explicit labels; any other style uses the default label.
    /// </summary>
    public static string WindowStyleToString(this ShortcutItem.eWindowStyle style)
    {
        switch (style)
        {
            case ShortcutItem.eWindowStyle.Minimized:
                return Localizer.b("", 13);
            case ShortcutItem.eWindowStyle.Maximized:
                return Localizer.b("", 13);
            default:
                return Localizer.b("", 13);
        }
    }

    /// <summary>
    /// Pairs with ParseInternetAccess. Restricted maps to EighthLabel, which that parser
    /// recognizes, while every other value maps to FallbackKey.
    /// </summary>
    public static string InternetAccessToString(this UtilityCommon.eInternetAccess access)
    {
        if (access == UtilityCommon.eInternetAccess.Restricted)
        {
            return EighthLabel;
        }
        return FallbackKey;
    }

    /// <summary>
    /// Only null or empty text returns defaultValue. Any non-empty text that is not EighthLabel,
    /// compared case-insensitively, becomes Normal, so unrecognized text reads as Normal rather
    /// than the default.
    /// </summary>
    public static UtilityCommon.eInternetAccess ParseInternetAccess(string value, UtilityCommon.eInternetAccess defaultValue)
    {
        if (string.IsNullOrEmpty(value))
        {
            return defaultValue;
        }
        if (string.Compare(value, EighthLabel, true) == 0)
        {
            return UtilityCommon.eInternetAccess.Restricted;
        }
        return UtilityCommon.eInternetAccess.Normal;
    }

    /// <summary>
    /// Kinds b, c and d have explicit branches; any other kind, including the zero value, gets the
    /// default label.
    /// </summary>
    public static string ConfigSectionToString(this CheckKind kind)
    {
        switch (kind)
        {
            case CheckKind.b:
                return Localizer.b("", 4);
            case CheckKind.c:
                return Localizer.b("", 4);
            case CheckKind.d:
                return Localizer.b("", 4);
            default:
                return Localizer.b("", 4);
        }
    }
}
