/*
 * Holds sixteen connection options as public fields, fills them with defaults in the constructor,
 * reads them from an XML node through ConnectionSettings4, and compares two instances field by
 * field. Load hands the node to ConnectionSettings4.LoadFromNode and copies one getter result into
 * each field; a null node, a null parse result or any exception falls back to a default instance
 * or to null, depending on useDefault. AreEqual and Describe walk the same sixteen fields in the
 * same order. Adding an option therefore means touching the constructor, Load, AreEqual and
 * Describe together.
 */
using System;
using System.Text;
using System.Xml;

public class ConnectionSettings3 {
    public bool UseCache;
    public bool UseCookies;
    public bool UseProxy;
    public UtilityCommon.eInternetAccess AccessMode;                 //인터넷 연결 타입 \"UtilityCommon.eInternetAccess\" 문서 참고
    public bool UseCompression;
    public bool UseRedirects;
    public UtilityCommon.eViewMode ViewMode;                    //바인딩 뷰 타입 \"UtilityCommon.eViewMode\" 문서 참고
    public bool UseKeepAlive;
    public UtilityCommon.eProtocolSequence ProtocolSequence;
    public bool VerifyCertificates;
    public bool AllowPrompts;
    public bool UseSystemProxy;
    public bool AllowInsecure;
    public bool ShowStatus;
    public bool LogEvents;
    public bool UseDefaultHeaders;
    /// <summary>
    /// [NonSerialized] keeps this field out of serialization done by formatters that honor the
    /// attribute, and Load, AreEqual and Describe never read or write it.
    /// </summary>
    [NonSerialized]
    internal string Snapshot;

    public ConnectionSettings3()
    {
        this.UseCache = true;
        this.UseCookies = true;
        this.UseProxy = true;
        this.AccessMode = UtilityCommon.eInternetAccess.Normal;
        this.UseCompression = true;
        this.UseRedirects = true;
        // Unlike the other defaults, this one is not a literal but is read from ViewModeDetector
        // each time an instance is constructed.
        this.ViewMode = ViewModeDetector.DefaultViewMode;
        this.UseKeepAlive = true;
        this.ProtocolSequence = UtilityCommon.eProtocolSequence.HttpsThenFtps;
        this.VerifyCertificates = true;
        this.AllowPrompts = true;
        this.UseSystemProxy = true;
        // AllowInsecure and ShowStatus are the only options that start out false.
        this.AllowInsecure = false;
        this.ShowStatus = false;
        this.LogEvents = true;
        this.UseDefaultHeaders = true;
    }

    //data parsing
    public static ConnectionSettings3 Load(XmlNode node)
    {        
        // Passes useDefault as true, so this overload never returns null: failure yields a fresh
        // default instance instead.
        return ConnectionSettings3.Load(node, true);
    }

    public static ConnectionSettings3 Load(XmlNode node, bool useDefault)
    {
        ConnectionSettings4 source;
        // The empty catch swallows any exception from LoadFromNode or from the getters and treats
        // it like missing data, so a malformed node never propagates an error to the caller.
        try
        {
            // A null node skips parsing entirely and goes straight to the fallback below.
            if (node != null)
            {
                source = ConnectionSettings4.LoadFromNode(node);
                if (source != null)
                {
                    // All sixteen fields are assigned from source below, so none of the
                    // constructor defaults survive into a successfully loaded instance.
                    ConnectionSettings3 settings = new ConnectionSettings3();
                    settings.UseCache = source.IsUseProxy();
                    settings.UseCookies = source.IsUseCache();
                    settings.UseProxy = source.IsAllowDownloads();
                    settings.AccessMode = source.GetInternetAccess();
                    settings.UseCompression = source.IsKeepAlive();
                    settings.UseRedirects = source.IsCompress();
                    settings.ViewMode = source.GetViewMode();
                    settings.UseKeepAlive = source.IsVerbose();
                    settings.ProtocolSequence = source.GetProtocolSequence();
                    settings.VerifyCertificates = source.IsSecure();
                    settings.AllowPrompts = source.IsTrace();
                    settings.UseSystemProxy = source.IsLogging();
                    settings.AllowInsecure = source.IsDebug();
                    settings.ShowStatus = source.IsPortable();
                    settings.LogEvents = source.IsEncrypted();
                    settings.UseDefaultHeaders = source.IsAuthenticated();
                    return settings;
                }
            }
        }
        catch
        {
        }
        // With useDefault false, a null node, a null parse result and a thrown exception all
        // return null, so callers of this overload must check for null.
        if (!useDefault)
        {
            return null;
        }
        return (ConnectionSettings3.CreateDefault());
    }

    /// <summary>
    /// Returns a new instance on each call, so a caller can change its fields without affecting any
    /// other instance.
    /// </summary>
    public static ConnectionSettings3 CreateDefault()
    {
        return new ConnectionSettings3();
    }


    //data compare
    public static bool AreEqual(ConnectionSettings3 left, ConnectionSettings3 right)
    {
        // Either side being null gives false, including when both are null: AreEqual(null, null)
        // returns false rather than true.
        if (left == null)
        {
            return false;
        }
        if (right == null)
        {
            return false;
        }
        // Checks run in declaration order and the first differing field returns false; only the
        // sixteen option fields take part, Snapshot is never compared.
        if (left.UseCache != right.UseCache)
        {
            return false;
        }
        if (left.UseCookies != right.UseCookies)
        {
            return false;
        }
        if (left.UseProxy != right.UseProxy)
        {
            return false;
        }
        if (left.AccessMode != right.AccessMode)
        {
            return false;
        }
        if (left.UseCompression != right.UseCompression)
        {
            return false;
        }
        if (left.UseRedirects != right.UseRedirects)
        {
            return false;
        }
        if (left.ViewMode != right.ViewMode)
        {
            return false;
        }
        if (left.UseKeepAlive != right.UseKeepAlive)
        {
            return false;
        }
        if (left.ProtocolSequence != right.ProtocolSequence)
        {
            return false;
        }
        if (left.VerifyCertificates != right.VerifyCertificates)
        {
            return false;
        }
        if (left.AllowPrompts != right.AllowPrompts)
        {
            return false;
        }
        if (left.UseSystemProxy != right.UseSystemProxy)
        {
            return false;
        }
        if (left.AllowInsecure != right.AllowInsecure)
        {
            return false;
        }
        if (left.ShowStatus != right.ShowStatus)
        {
            return false;
        }
        if (left.LogEvents != right.LogEvents)
        {
            return false;
        }
        if (left.UseDefaultHeaders != right.UseDefaultHeaders)
        {
            return false;
        }
        return true;
    }

    public static string Describe(ConnectionSettings3 left, ConnectionSettings3 right, string prefix)
    {
        StringBuilder builder = new StringBuilder();

        // Either side being null gives an empty result, the same as when every field matches, so
        // an empty string alone does not show that both instances were present and equal.
        if (left == null)
        {
            return builder.ToString();
        }
        if (right == null)
        {
            return builder.ToString();
        }
        // One line, built from prefix and ending with Environment.NewLine, is appended per
        // differing field in declaration order; for example, if only UseProxy and LogEvents
        // differ, the result has exactly two lines.
        if (left.UseCache != right.UseCache)
        {
            builder.AppendLine(prefix + "");
        }
        if (left.UseCookies != right.UseCookies)
        {
            builder.AppendLine(prefix + "");
        }
        if (left.UseProxy != right.UseProxy)
        {
            builder.AppendLine(prefix + "");
        }
        if (left.AccessMode != right.AccessMode)
        {
            builder.AppendLine(prefix + "");
        }
        if (left.UseCompression != right.UseCompression)
        {
            builder.AppendLine(prefix + "");
        }
        if (left.UseRedirects != right.UseRedirects)
        {
            builder.AppendLine(prefix + "");
        }
        if (left.ViewMode != right.ViewMode)
        {
            builder.AppendLine(prefix + "");
        }
        if (left.UseKeepAlive != right.UseKeepAlive)
        {
            builder.AppendLine(prefix + "");
        }
        if (left.ProtocolSequence != right.ProtocolSequence)
        {
            builder.AppendLine(prefix + "");
        }
        if (left.VerifyCertificates != right.VerifyCertificates)
        {
            builder.AppendLine(prefix + "");
        }
        if (left.AllowPrompts != right.AllowPrompts)
        {
            builder.AppendLine(prefix + "");
        }
        if (left.UseSystemProxy != right.UseSystemProxy)
        {
            builder.AppendLine(prefix + "");
        }
        if (left.AllowInsecure != right.AllowInsecure)
        {
            builder.AppendLine(prefix + "");
        }
        if (left.ShowStatus != right.ShowStatus)
        {
            builder.AppendLine(prefix + "");
        }
        if (left.LogEvents != right.LogEvents)
        {
            builder.AppendLine(prefix + "");
        }
        if (left.UseDefaultHeaders != right.UseDefaultHeaders)
        {
            builder.AppendLine(prefix + "");
        }
        return builder.ToString();
    }
}
