using System;
using System.IO;
using System.Net;
using ComponentPro.Diagnostics;
using static SocketTools.HttpClient;

/// <summary>
/// Maps enumeration values to display text and reads them back from configuration strings.
/// </summary>
public static partial class ConfigValueMapper
{
    /// <summary>
    /// Converts a .NET network exception status into display text.
    /// </summary>
    /// <param name="status">The exception status.</param>
    /// <returns>Text describing the failure.</returns>
    public static string WebStatusText(WebExceptionStatus status)
    {
        switch (status)
        {
            case WebExceptionStatus.Success:
                return Localizer.b("", 10);
            case WebExceptionStatus.NameResolutionFailure:
                return Localizer.b("", 10);
            case WebExceptionStatus.ConnectFailure:
                return Localizer.b("", 10);
            case WebExceptionStatus.ReceiveFailure:
                return Localizer.b("", 10);
            case WebExceptionStatus.SendFailure:
                return Localizer.b("", 10);
            case WebExceptionStatus.PipelineFailure:
                return Localizer.b("", 10);
            case WebExceptionStatus.RequestCanceled:
                return Localizer.b("", 10);
            case WebExceptionStatus.ProtocolError:
                return Localizer.b("", 10);
            case WebExceptionStatus.ConnectionClosed:
                return Localizer.b("", 10);
            case WebExceptionStatus.TrustFailure:
                return Localizer.b("", 10);
            case WebExceptionStatus.SecureChannelFailure:
                return Localizer.b("", 10);
            case WebExceptionStatus.ServerProtocolViolation:
                return Localizer.b("", 10);
            case WebExceptionStatus.KeepAliveFailure:
                return Localizer.b("", 10);
            case WebExceptionStatus.Pending:
                return Localizer.b("", 10);
            case WebExceptionStatus.Timeout:
                return Localizer.b("", 10);
            case WebExceptionStatus.ProxyNameResolutionFailure:
                return Localizer.b("", 10);
            case WebExceptionStatus.UnknownError:
                return Localizer.b("", 10);
            case WebExceptionStatus.MessageLengthLimitExceeded:
                return Localizer.b("", 10);
            case WebExceptionStatus.CacheEntryNotFound:
                return Localizer.b("", 10);
            case WebExceptionStatus.RequestProhibitedByCachePolicy:
                return Localizer.b("", 10);
            case WebExceptionStatus.RequestProhibitedByProxy:
                return Localizer.b("", 10);
            default:
                return Localizer.b("", 10);
        }
    }

    /// <summary>
    /// Retrieves the timestamp of a file that is used as its latest activity.
    /// </summary>
    /// <param name="file">The file information.</param>
    /// <returns>The last write time for files in certain folders, otherwise the earlier of the last access and last write times.</returns>
    public static DateTime GetLatestActivity(this FileInfo file)
    {
        DateTime lastAccess = file.LastAccessTime;
        DateTime lastWrite = file.LastWriteTime;

        try
        {
            if (file.DirectoryName.EndsWith(Localizer.b("釸\ue7b9荻䦹絻销䆾塿䄐刲\ue7cc", 3), StringComparison.InvariantCultureIgnoreCase)
                || file.DirectoryName.EndsWith(Localizer.b("\ue134飔凞\ue136舌窊刲\ue119", 3), StringComparison.InvariantCultureIgnoreCase))
            {
                return lastWrite;
            }
        }
        catch
        {
        }

        if (lastAccess.CompareTo(lastWrite) > 0)
        {
            return lastWrite;
        }
        return lastAccess;
    }

    /// <summary>
    /// Provides a human readable representation of the proxy type.
    /// </summary>
    /// <param name="proxyType">The proxy type.</param>
    /// <returns>Descriptive string for UI and logging.</returns>
    public static string ProxyTypeName(this HttpProxyType proxyType)
    {
        switch (proxyType)
        {
            case HttpProxyType.None:
                return EncodedStrings.Fragment02;
            case HttpProxyType.Http:
                return EncodedStrings.Fragment03;
            case HttpProxyType.Socks4:
                return EncodedStrings.Fragment04;
            case HttpProxyType.Socks5:
                return EncodedStrings.Fragment05;
        }
        return string.Concat(Localizer.b("", 17), proxyType.ToString(), Localizer.b("", 17));
    }

    /// <summary>
    /// Returns a description of the trace event type.
    /// </summary>
    /// <param name="eventType">The trace event type.</param>
    /// <returns>Display text for the event type.</returns>
    public static string TraceEventName(this TraceEventType eventType)
    {
        switch ((int)eventType)
        {
            case 0:
                return Localizer.b("", 19);
            case 1:
                return Localizer.b("", 19);
            case 2:
                return Localizer.b("", 19);
            case 4:
                return Localizer.b("", 19);
            case 8:
                return Localizer.b("", 19);
            case 16:
                return Localizer.b("", 19);
            case 4096:
                return Localizer.b("", 19);
            default:
                return Localizer.b("", 19);
        }
    }

    /// <summary>
    /// Converts a requested view mode string into the strongly typed enumeration.
    /// </summary>
    /// <param name="value">Requested view mode from configuration.</param>
    /// <param name="fallback">Fallback value when the string is not recognized.</param>
    /// <returns>Resolved <see cref="T:UtilityCommon.eViewMode" />.</returns>
    public static UtilityCommon.eViewMode ParseViewMode(string value, UtilityCommon.eViewMode fallback)
    {
        UtilityCommon.eViewMode result = fallback;
        if (string.IsNullOrEmpty(value))
        {
            return result;
        }
        if (string.Compare(value, Localizer.b("", 1), true) == 0)
        {
            result = UtilityCommon.eViewMode.All;
        }
        else if (string.Compare(value, Localizer.b("", 1), true) == 0)
        {
            result = UtilityCommon.eViewMode.x86;
        }
        else if (string.Compare(value, Localizer.b("", 1), true) == 0)
        {
            result = UtilityCommon.eViewMode.x64;
        }
        return result;
    }

    /// <summary>
    /// Provides a readable label for the view mode.
    /// </summary>
    /// <param name="viewMode">View mode.</param>
    /// <returns>Display text for the view mode.</returns>
    public static string ViewModeName(this UtilityCommon.eViewMode viewMode)
    {
        if (viewMode == UtilityCommon.eViewMode.All)
        {
            return Localizer.b("", 19);
        }
        if (viewMode == UtilityCommon.eViewMode.x86)
        {
            return Localizer.b("", 19);
        }
        if (viewMode == UtilityCommon.eViewMode.x64)
        {
            return Localizer.b("", 19);
        }
        return Localizer.b("", 19);
    }

    /// <summary>
    /// Converts the action kind into a descriptive label.
    /// </summary>
    /// <param name="kind">Action kind.</param>
    /// <returns>Display text for the action kind.</returns>
    public static string CacheScopeName(this ActionKind kind)
    {
        if (kind == ActionKind.Unknown)
        {
            return Localizer.b("", 14);
        }
        if (kind == ActionKind.b)
        {
            return Localizer.b("", 14);
        }
        return Localizer.b("", 14);
    }

    /// <summary>
    /// Initializes the text fields of the mapper.
    /// </summary>
    static ConfigValueMapper()
    {
        FirstLabel = Localizer.b("", 17);
        ResourceKeyB = Localizer.b("", 17);
        ResourceKeyC = Localizer.b("", 17);
        FourthLabel = Localizer.b("", 17);
        FifthLabel = Localizer.b("", 17);
        FtpsOnlyLabel = Localizer.b("", 17);
        DefaultKey = Localizer.b("", 17);
        EighthLabel = Localizer.b("", 17);
        FallbackKey = Localizer.b("", 17);
    }
}
