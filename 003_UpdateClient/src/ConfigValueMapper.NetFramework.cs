public static partial class ConfigValueMapper {
    /// <summary>
    /// Maps a configuration string to a framework version by testing it against a fixed chain of
    /// keys, one per enum member, and returning the member of the first key that matches. Each test
    /// uses the three-argument string.Compare with ignoreCase true, so matching ignores letter case
    /// under the current culture. For example, a value that equals the NET_3_5 key except for
    /// letter case returns NET_3_5. A value that matches no key returns the caller's defaultValue
    /// unchanged.
    /// </summary>
    public static UtilityCommon.eNetVersion ParseNetVersion(string value, UtilityCommon.eNetVersion defaultValue) {
        // A zero result from string.Compare means equal. A null value compared with a non-null key
        // gives a non-zero result, so the null simply falls through this test.
        if (string.Compare(value, Localizer.b("\u0014\u001b\n@\u0012\u00020\u000b@\u0005\u0000\u0012\u000e", 0), true) == 0) {
          return UtilityCommon.eNetVersion.NET_2_0;
        } else if (string.Compare(value, Localizer.b("\u0014\u001b\n@\u0012\u00020\u000b@\u0005\u0000\u0012\u000e\u0011", 0), true) == 0) {
            return UtilityCommon.eNetVersion.NET_3_0;
        } else if (string.Compare(value, Localizer.b("\u0014\u001b\n@\u0012\u00020\u000b@\u0005\u0000\u0012\u000e\u0012", 0), true) == 0) {
            return UtilityCommon.eNetVersion.NET_3_5;
        } else if (string.Compare(value, Localizer.b("\u0014\u001b\n@\u0012\u00020\u000b@\u0005\u0000\u0012\u000e\u0012\a(", 0), true) == 0) {
            return UtilityCommon.eNetVersion.NET_3_5_SP1;
        } else if (string.Compare(value, Localizer.b("\u0014\u001b\n@\u0012\u00020\u000b@\u0005\u0000\u0012\u000e$", 0), true) == 0) {
            return UtilityCommon.eNetVersion.NET_4_0;
        } else if (string.Compare(value, Localizer.b("\u0014\u001b\n@\u0012\u00020\u000b@\u0005\u0000\u0012\u000e%", 0), true) == 0) {
            return UtilityCommon.eNetVersion.NET_4_0_Client;
        } else if (string.Compare(value, Localizer.b("\u0014\u001b\n@(1\n\u001d\u001b\f\u000b1,\u0012\u00106", 0), true) == 0) {
            return UtilityCommon.eNetVersion.NET_4_0_Full;
        } else if (string.Compare(value, Localizer.b("\u0014\u001b\n@(1\n\u001d\u001b\f\u000b1,\u0012\u00106\f", 0), true) == 0) {
            return UtilityCommon.eNetVersion.NET_4_5_Client_Beta;
        } else if (string.Compare(value, Localizer.b("\u0014\u001b\n@(1\n\u001d\u001b\f\u000b1,\u0012\u00106 ,", 0), true) == 0) {
            return UtilityCommon.eNetVersion.NET_4_5_Full_Beta;
        } else if (string.Compare(value, Localizer.b("\u0014\u001b\n@(1\n\u001d\u001b\f\u000b1,\u0012\u00106 ,-", 0), true) == 0) {
            return UtilityCommon.eNetVersion.NET_4_5_Client;
        } else if (string.Compare(value, Localizer.b("\u0014\u001b\n@(1\n\u001d\u001b\f\u000b1,\u0012\u00106 ,-\t+1", 0), true) == 0) {
            return UtilityCommon.eNetVersion.NET_4_5_Full;
        } else if (string.Compare(value, Localizer.b("\u0014\u001b\n@(1\n\u001d\u001b\f\u000b1,\u0012\u00106 ,-\u00006", 0), true) == 0) {
            return UtilityCommon.eNetVersion.NET_4_5_1_Client;
        } else if (string.Compare(value, Localizer.b("\u0014\u001b\n@(1\n\u001d\u001b\f\u000b1,\u0012\u00106 ,-66\f", 0), true) == 0) {
            return UtilityCommon.eNetVersion.NET_4_5_1_Full;
        } else if (string.Compare(value, Localizer.b("\u0014\u001b\n@(1\n\u001d\u001b\f\u000b1,\u0012\u00106 ,-66 ,", 0), true) == 0) {
            return UtilityCommon.eNetVersion.NET_4_5_2_Client;
        } else if (string.Compare(value, Localizer.b("\u0014\u001b\n@(1\n\u001d\u001b\f\u000b1,\u0012\u00106 ,-4\u00148*(", 0), true) == 0) {
            return UtilityCommon.eNetVersion.NET_4_5_2_Full;
        } else if (string.Compare(value, Localizer.b("\u0014\u001b\n@(1\n\u001d\u001b\f\u000b1,\u0012\u00106 ,-- ,", 0), true) == 0) {
            return UtilityCommon.eNetVersion.NET_4_6_Client_Beta;
        } else if (string.Compare(value, Localizer.b("\u0014\u001b\n@(1\n\u001d\u001b\f\u000b1,\u0012\u00106 ,-- ,-", 0), true) == 0) {
            return UtilityCommon.eNetVersion.NET_4_6_Full_Beta;
        } else if (string.Compare(value, Localizer.b("\u0014\u001b\n@(1\n\u001d\u001b\f\u000b1,\u0012\u00106 ,-- \f", 0), true) == 0) {
            return UtilityCommon.eNetVersion.NET_4_6_Client;
        } else if (string.Compare(value, Localizer.b("\u0014\u001b\n@(1\n\u001d\u001b\f\u000b1,\u0012\u00106 ,-- 6,", 0), true) == 0) {
            return UtilityCommon.eNetVersion.NET_4_6_Full;
        } else if (string.Compare(value, Localizer.b("\u0014\u001b\n@(1\n\u001d\u001b\f\u000b1,\u0012\u00106 ,-- -*\u001a", 0), true) == 0) {
            return UtilityCommon.eNetVersion.NET_4_6_1_Client;
        } else if (string.Compare(value, Localizer.b("\u0014\u001b\n@(1\n\u001d\u001b\f\u000b1,\u0012\u00106 ,-- -*;", 0), true) == 0) {
            return UtilityCommon.eNetVersion.NET_4_6_1_Full;
        } else if (string.Compare(value, Localizer.b("\u0014\u001b\n@(1\n\u001d\u001b\f\u000b1,\u0012\u00106 ,-- -*; \r,", 0), true) == 0) {
            return UtilityCommon.eNetVersion.NET_4_6_2_Client;
        } else if (string.Compare(value, Localizer.b("\u0014\u001b\n@(1\n\u001d\u001b\f\u000b1,\u0012\u00106 ,-- -&*\u001b6,", 0), true) == 0) {
            return UtilityCommon.eNetVersion.NET_4_6_2_Full;
        } else if (string.Compare(value, Localizer.b("\u0014\u001b\n@(1\n\u001d\u001b\f\u000b1,\u0012\u00106 ,-- -&*\u001c6,", 0), true) == 0) {
            return UtilityCommon.eNetVersion.NET_4_7_Client;
        } else if (string.Compare(value, Localizer.b("\u0014\u001b\n@(1\n\u001d\u001b\f\u000b1,\u0012\u00106 ,-- -&* ,\u0001 6", 0), true) == 0) {
            return UtilityCommon.eNetVersion.NET_4_7_Full;
        } else if (string.Compare(value, Localizer.b("\u0014\u001b\n@(1\n\u001d\u001b\f\u000b1,\u0012\u00106 ,-- -&* ,\u0001\n\u0018", 0), true) == 0) {
            return UtilityCommon.eNetVersion.NET_4_7_1_Client;
        } else if (string.Compare(value, Localizer.b("\u0014\u001b\n@(1\n\u001d\u001b\f\u000b1,\u0012\u00106 ,-- -&* ,\u0001\n/;", 0), true) == 0) {
            return UtilityCommon.eNetVersion.NET_4_7_1_Full;
        } else if (string.Compare(value, Localizer.b("\u0014\u001b\n@(1\n\u001d\u001b\f\u000b1,\u0012\u00106 ,-- -&* ,\u0001\u001a\u001d2", 0), true) == 0) {
            return UtilityCommon.eNetVersion.NET_4_7_2_Client;
        } else if (string.Compare(value, Localizer.b("\u0014\u001b\n@(1\n\u001d\u001b\f\u000b1,\u0012\u00106 ,-- -&* ,\u0001\u001a\u0006,", 0), true) == 0) {
            return UtilityCommon.eNetVersion.NET_4_7_2_Full;
        } else if (string.Compare(value, Localizer.b("\u0014\u001b\n@(1\n\u001d\u001b\f\u000b1,\u0012\u00106 ,-- -&* ,\u0001\u001b\b,", 0), true) == 0) {
            return UtilityCommon.eNetVersion.NET_4_8_Client;
        } else if (string.Compare(value, Localizer.b("\u0014\u001b\n@(1\n\u001d\u001b\f\u000b1,\u0012\u00106 ,-- -&* ,\u0001\u001d\u0005\f", 0), true) == 0) {
            return UtilityCommon.eNetVersion.NET_4_8_Full;
        } else if (string.Compare(value, Localizer.b("\u0014\u001b\n@(1\n\u001d\u001b\f\u000b1,\u0012\u00106 ,-- -&* ,\u0001\u001d\u0005,", 0), true) == 0) {
            // This is the last test in the chain. A new enum member needs its own branch here, or
            // its text will parse to defaultValue.
            return UtilityCommon.eNetVersion.NET_4_8_1;
        }
        // Reached only when every comparison above returned non-zero. Whatever the caller passed
        // as defaultValue comes back unchanged, for example NET_4_0.
        return defaultValue;
    }

    private static readonly string DefaultKey;

    /// <summary>
    /// Extension that turns a CultureInfoHolder into display text with a chain of equality checks.
    /// Secondary is the only value that gets a different argument. The default value, Primary and
    /// any unnamed value all make the identical call, so they get the same text.
    /// </summary>
    public static string DescribeRuntimeFlavor(this CultureInfoHolder value) {
        if (value == default(CultureInfoHolder)) {
            return Localizer.b("p\u0001\u001b\u0019\u000b", 0);
        } else if (value == CultureInfoHolder.Primary) {
            return Localizer.b("p\u0001\u001b\u0019\u000b", 0);
        } else if (value == CultureInfoHolder.Secondary) {
            // This is the only branch with its own argument. Changing the shared text elsewhere
            // does not affect Secondary.
            return Localizer.b("", 0);
        } else {
            // Catches any value not named above, such as a cast integer, and gives it the same
            // text as the first branch.
            return Localizer.b("p\u0001\u001b\u0019\u000b", 0);
        }
    }
    /// <summary>
    /// Extension that turns a ClientProfile into text. For each named member it passes the same
    /// literal and offset 15 as the matching branch of ParseClientProfile. Keep the two methods in
    /// step when either changes.
    /// </summary>
    public static string DescribeClientProfile(this ClientProfile value) {
        if (value == ClientProfile.Default2) {
            return Localizer.b("'  !0&(;", 15);
        } else if (value == ClientProfile.Client) {
            return Localizer.b("3*;;05", 15);
        } else if (value == ClientProfile.Full) {
            return Localizer.b("\n;0&!", 15);
        } else if (value == ClientProfile.Extended) {
            return Localizer.b("2.;;05", 15);
        } else {
            // Any value that is not one of the four named members is described with Default2's
            // text.
            return Localizer.b("'  !0&(;", 15);
        }
    }

    /// <summary>
    /// Parses text into a ClientProfile, ignoring letter case. Null or empty input returns
    /// defaultValue before any comparison runs. Text that matches none of the four keys also
    /// returns defaultValue. For example, ParseClientProfile(null, ClientProfile.Full) returns
    /// Full.
    /// </summary>
    public static ClientProfile ParseClientProfile(string value, ClientProfile defaultValue) {
        // Seeded with defaultValue. Each matched branch overwrites it, and the early returns hand
        // back the same default.
        ClientProfile @return = defaultValue;
        if (string.IsNullOrEmpty(value)) {
            return @return;
        } else if (string.Compare(value, Localizer.b("'  !0&(;", 15), true) == 0) {
          @return = ClientProfile.Default2;
        } else if (string.Compare(value, Localizer.b("3*;;05", 15), true) == 0) {
            @return = ClientProfile.Client;
        } else if (string.Compare(value, Localizer.b("\n;0&!", 15), true) == 0) {
            @return = ClientProfile.Full;
        } else if (string.Compare(value, Localizer.b("2.;;05", 15), true) == 0) {
            @return = ClientProfile.Extended;
        } else {
            // Returning defaultValue directly here gives the same result as returning @return,
            // which still holds defaultValue at this point.
            return defaultValue;
        }
        return @return;
    }

    /// <summary>
    /// Returns true for Extended, Full and Client. It returns false for Default2 and for any
    /// unnamed value, so of the four named members only Default2 is not enabled.
    /// </summary>
    public static bool IsClientProfileEnabled(this ClientProfile value) {
        if (value == ClientProfile.Extended) {
            return true;
        } else if (value == ClientProfile.Full) {
            return true;
        } else if (value == ClientProfile.Client) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true for Default2 and Extended only. Extended therefore counts as both enabled and
    /// default, while Client and Full are enabled but not default. Code that branches on both
    /// checks must allow for this overlap.
    /// </summary>
    public static bool IsClientProfileDefault(this ClientProfile value) {
        if (value == ClientProfile.Default2) {
            return true;
        } else if (value == ClientProfile.Extended) {
            return true;
        }
        return false;
    }
}
