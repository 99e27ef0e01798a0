/*
 * Static helpers for proxy configuration: two tables pair index numbers with resource-key strings,
 * and matching methods turn library enum values into those same keys. The other methods bring raw
 * input into fixed ranges or steps: ports, timeouts, retry counts and timing levels. A masked form
 * of a password is also produced. The only instance state is a host string marked not to be
 * serialized.
 */
using System;
using ComponentPro.Net;

#region Tools

public class ProxySettings
{
    /// <summary>
    /// Each entry repeats its index twice with a key. The keys are the same ones FtpProxyTypeToText
    /// returns.
    /// </summary>
    public static SourceLocation[] FtpProxyTypes = new SourceLocation[]
    {
        new SourceLocation(0, 0, "STR_COMMON_PROXY_TYPE_SOCKS4"),
        new SourceLocation(1, 1, "STR_COMMON_PROXY_TYPE_SOCKS5"),
        new SourceLocation(2, 2, "STR_COMMON_PROXY_TYPE_SOCKS4A"),
        new SourceLocation(3, 3, "STR_COMMON_NOPROXY"),
        new SourceLocation(4, 4, "STR_COMMON_PROXY_TYPE_USER"),
        new SourceLocation(5, 5, "STR_COMMON_USER_DEFINE"),
        new SourceLocation(6, 6, "STR_COMMON_PROXY_TYPE_Http11"),
        new SourceLocation(7, 7, "STR_COMMON_PROXY_TYPE_Http10")
    };

    public static SourceLocation[] HttpConnectAuthMethods = new SourceLocation[]
    {
        new SourceLocation(0, 0, "STR_COMMON_BASIC"),
        new SourceLocation(1, 1, "STR_COMMON_DIGEST"),
        new SourceLocation(2, 2, "STR_COMMON_NTLM")
    };

    /// <summary>
    /// Computed once from LevelResolver for 10, 30 and 60 seconds and 2 and 5 minutes. ClampValue
    /// compares against these in this order.
    /// </summary>
    private static readonly int FirstLevel = LevelResolver.SecondsToMilliseconds(10);
    private static readonly int SecondLevel = LevelResolver.SecondsToMilliseconds(30);
    private static readonly int ThirdLevel = LevelResolver.SecondsToMilliseconds(60);
    private static readonly int FourthLevel = LevelResolver.MinutesToMilliseconds(2);
    private static readonly int FifthLevel = LevelResolver.MinutesToMilliseconds(5);

    /// <summary>
    /// Skipped by serializers that honor NonSerializedAttribute.
    /// </summary>
    [NonSerialized]
    internal string ProxyHost;

    public static int ParsePort(string szValue)
    {
        int port;
        // A null or empty string, text that isn't a number, and a number too large for int all
        // give 80. For example, " 21 " gives 21 and "abc" gives 80. The range is not checked here;
        // ValidatePort maps values outside 1..65535 to 80.
        try
        {
            if (!string.IsNullOrEmpty(szValue))
                port = int.Parse(szValue.Trim());
            else
                return 80;
        }
        catch
        {
            return 80;
        }
        return port;
    }

    public static string BoolToText(bool v)
    {
        return v ? bool.TrueString : bool.FalseString;
    }

    protected static string FtpProxyTypeToText(ComponentPro.Net.FtpProxyType value)
    {
        switch (value)
        {
            case ComponentPro.Net.FtpProxyType.Socks4: return "STR_COMMON_PROXY_TYPE_SOCKS4";
            case ComponentPro.Net.FtpProxyType.Socks5: return "STR_COMMON_PROXY_TYPE_SOCKS5";
            case ComponentPro.Net.FtpProxyType.Socks4A: return "STR_COMMON_PROXY_TYPE_SOCKS4A";
            case ComponentPro.Net.FtpProxyType.NoProxy: return "STR_COMMON_NOPROXY";
            case ComponentPro.Net.FtpProxyType.User: return "STR_COMMON_PROXY_TYPE_USER";
            case ComponentPro.Net.FtpProxyType.Custom: return "STR_COMMON_USER_DEFINE";
            case ComponentPro.Net.FtpProxyType.Http11: return "STR_COMMON_PROXY_TYPE_Http11";
            case ComponentPro.Net.FtpProxyType.Http10: return "STR_COMMON_PROXY_TYPE_Http10";
            // An unlisted enum value falls back to the no-proxy key.
            default: return "STR_COMMON_NOPROXY";
        }
    }

    protected static string AuthMethodToText(ComponentPro.Net.ProxyHttpConnectAuthMethod value)
    {
        if (value == ComponentPro.Net.ProxyHttpConnectAuthMethod.Basic)
            return "STR_COMMON_BASIC";
        if (value == ComponentPro.Net.ProxyHttpConnectAuthMethod.Digest)
            return "STR_COMMON_DIGEST";
        if (value == ComponentPro.Net.ProxyHttpConnectAuthMethod.Ntlm)
            return "STR_COMMON_NTLM";
        // This key is not one of the HttpConnectAuthMethods entries.
        return "STR_COMMON_NOPROXY";
    }

    public static int NormalizeTimeout(int value)
    {
        // Rounds down to the steps 0, 15, 30 or 60. For example, 45 gives 30, 14 or a negative
        // value gives 0, and 100 gives 60.
        if (value < 15)
            return 0;
        else if (value < 30)
            return 15;
        else if (value < 60)
            return 30;
        else
            return 60;
    }

    public static int ClampValue(int value)
    {
        // Rounds down to the nearest level below the value, and gives 0 under FirstLevel. This
        // relies on the levels ascending.
        if (value <= 0)
            return 0;
        else if (value < FirstLevel)
            return 0;
        else if (value < SecondLevel)
            return FirstLevel;
        else if (value < ThirdLevel)
            return SecondLevel;
        else if (value < FourthLevel)
            return ThirdLevel;
        else if (value < FifthLevel)
            return FourthLevel;
        else
            return FifthLevel;
    }

    public static string MaskPassword(string str)
    {
        if (str == null)
            return "";
        if (str.Length <= 0)
            return "";
        // One asterisk per character, so only the length shows. For example, "abc" gives "***".
        return new string('*', str.Length);
    }

    public static int ClampRetries(int idx)
    {
        // Keeps the value within 0..3, so -1 gives 0 and 5 gives 3.
        if (idx < 0) return 0;
        if (idx > 3) return 3;
        return idx;
    }

    public static int ValidatePort(int port)
    {
        if (port <= 0) return 80;
        if (port > 65535) return 80;
        return port;
    }

}
#endregion Tools
