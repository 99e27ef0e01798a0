/*
 * Holds shared label strings, two default mode strings and a minimum Version, all assigned once by
 * the static constructor before any static member is first used; every static field except
 * CurrentLabel is readonly and fixed from then on.
 */
using System;

public class AppStrings {
    public static readonly string HostLabel;
    public static readonly string PortLabel;
    public static readonly string ProxyLabel;
    public static readonly string DefaultAccessMode;
    public static readonly string DefaultProtocolMode;
    public static readonly string TimeoutLabel;
    public static readonly string RetryLabel;
    public static readonly string AgentLabel;
    public static readonly string CacheLabel;
    public static readonly string CookieLabel;
    public static readonly string HeaderLabel;
    public static readonly string PathLabel;
    public static readonly string QueryLabel;
    /// <summary>
    /// The only static field without readonly, so any code may reassign it after the static
    /// constructor has run.
    /// </summary>
    public static string CurrentLabel;
    public static readonly string LocaleLabel;
    public static readonly string TokenLabel;
    public static readonly string SchemeLabel;
    public static readonly string VersionLabel;
    public static readonly Version MinimumVersion;
    [NonSerialized]
    internal string Note;

    static AppStrings()
    {
        HostLabel = "";
        PortLabel = "";
        ProxyLabel = "";
        // Copied from AppInfo once, when this class is first used; since these fields are
        // readonly, later changes on AppInfo's side are not reflected here.
        DefaultAccessMode = AppInfo.aj;
        DefaultProtocolMode = AppInfo.ai;
        TimeoutLabel = "";
        RetryLabel = "";
        AgentLabel = "";
        CacheLabel = "";
        CookieLabel = "";
        HeaderLabel = "";
        PathLabel = "";
        QueryLabel = "";
        CurrentLabel = "";
        LocaleLabel = "";
        TokenLabel = "";
        SchemeLabel = "";
        VersionLabel = "";
        MinimumVersion = new Version(14, 36, 32532, 0);
    }
}
