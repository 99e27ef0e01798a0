/*
 * Stores connection and client options as values in an XML settings document and fills in defaults
 * for any that are missing. Every option has a key taken from Localizer.b, a getter that falls
 * back to a fixed default when the key is absent, and a setter that writes only when the key is
 * absent or the value changes. The static factories bind a new instance to a document and path
 * through the base class, then run ApplyDefaults. Any setter that writes raises one static
 * modified flag, which every instance shares, and each constructor call clears it.
 */
using System;
using System.Text;
using System.Xml;

using UtilityCommon;

public class ConnectionSettings4 : XmlSettingsBase
{
    /// <summary>
    /// Each key is computed once, when the type is initialized, by Localizer.b with the argument
    /// 18. The getter, the setter, ApplyDefaults and GetText all refer to these fields, so a key
    /// only has to change here.
    /// </summary>
    private static readonly string RootKey = global::Localizer.b("嚳䐵䍷唹婻晽房", 18);
    private static readonly string UseProxyKey = global::Localizer.b("嚳䐵䍷唹婻晽房呁嘃带憇崉崋崍崏崑崓崕崗崙崛崝崟崡崣崥崧崩崫崭崯崱崳崵崷崹愻㭽尿寁對嵅嵇嵉嵋", 18);
    private static readonly string UseCacheKey = global::Localizer.b("嚳䐵䍷唹婻晽房呁嘃带憇崉崋崍崏崑崓崕崗崙崛崝崟崡崣崥崧崩崫崭崯崱崳崵崷崹帻怽弿彁嵣嵥嵧嵩嵫嵭嵯嵱嵳嵵嵷", 18);
    private static readonly string AllowDownloadsKey = global::Localizer.b("嚳䐵䍷唹婻晽房呁嘃带憇崉崋崍崏崑崓崕崗崙崛崝崟崡崣崥崧崩崫崭崯崱崳崵崷崹帻怽弿憁姃崃嵹嵻嵽嵿嵻嵽嵿", 18);
    private static readonly string InternetAccessKey = global::Localizer.b("嚳䐵䍷唹婻晽房呁嘃带憇崉崋崍崏崑崓崕崗崙崛崝崟崡崣崥崧崩崫崭崯崱崳崷崽崹帻怽弿憁奃弹彃彇彉彋彍彏彑当彙彗彉彉彋彍崿嵻崿嵻彍彏彑当彉彋彍彏彑当彥彧", 18);
    private static readonly string KeepAliveKey = global::Localizer.b("嚳䐵䍷唹婻晽房呁嘃带憇崉崋崍崏崑崓崕崗崙崛崝崟崡崣崥崧崩崫崭崯崱崳崷崽崹帻怽弿憁奃弹彃巅巇巉巇巉巋巍巏巑巓巕巗巙", 18);
    private static readonly string CompressKey = global::Localizer.b("嚳䐵䍷唹婻晽房呁嘃带憇崉崋崍崏崑崓崕崗崙崛崝崟崡崣崥崧崩崫崭崯崱崳崷崽崹帻怽弿憁奃弹彃巛川巟巡巣工巧巩巫巭巯己巓巕巗巙", 18);
    private static readonly string ViewModeKey = global::Localizer.b("嚳䐵䍷唹婻晽房呁嘃带憇崉崋崍崏崑崓崕崗崙崛崝崟崡崣崥崧崩崫崭崯崱崳崷崽崹帻怽弿憁奃弹彃巳崟弥刽鼿鼻崝鼿鼽崟己弻弽", 18);
    private static readonly string VerboseKey = global::Localizer.b("嚳䐵䍷唹婻晽房呁嘃带憇崉崋崍崏崑崓崕崗崙崛崝崟崡崣崥崧崩崫崭崯崱崳崷崽崹帻怽弿憁奃弹彃帱崟帳崝帽鼿鼻崝帼鼿弾崀刿彁彃", 18);
    private static readonly string ProtocolSequenceKey = global::Localizer.b("嚳䐵䍷唹婻晽房呁嘃带憇崉崋崍崏崑崓崕崗崙崛崝崟崡崣崥崧崩崫崭崯崱崳崷崽崹帻怽弿憁奃弹彃巅巇巉巇巉巋巍巏巑巓巕巗巙", 18);
    private static readonly string SecureKey = global::Localizer.b("嚳䐵䍷唹婻晽房呁嘃带憇崉崋崍崏崑崓崕崗崙崛崝崟崡崣崥崧崩崫崭崯崱崳崷崽崹帻怽弿憁奃弹彃巅巇巉巇巉巋巍巏巑巓巕巗巙", 18);
    private static readonly string TraceKey = global::Localizer.b("嚳䐵䍷唹婻晽房呁嘃带憇崉崋崍崏崑崓崕崗崙崛崝崟崡崣崥崧崩崫崭崯崱崳崷崽崹帻怽弿憁奃弹彃弅弇弉弉弋弍式弑弓引帷", 18);
    private static readonly string LoggingKey = global::Localizer.b("嚳䐵䍷唹婻晽房呁嘃带憇崉崋崍崏崑崓崕崗崙崛崝崟崡崣崥崧崩崫崭崯崱崳崷崽崹帻怽弿憁奃弹彃弜崿弞崽弽彑鼿鼻崝鼿鼽彑弓帙帗", 18);
    private static readonly string DebugKey = global::Localizer.b("嚳䐵䍷唹婻晽房呁嘃带憇崉崋崍崏崑崓崕崗崙崛崝崟崡崣崥崧崩崫崭崯崱崳崷崽", 18);
    /// <summary>
    /// Unlike the other keys this one is public, so code outside the class can refer to it
    /// directly.
    /// </summary>
    public static readonly string Portable = global::Localizer.b("嚳䐵䍷唹婻晽房呁嘃带憇崉崋崍崏崑崓崕崗崙崛崝崟崡崣崥崧崩崫崭崯崱崳崷崽崹帻怽弿憁奃弹彃", 18);
    private static readonly string EncryptedKey = global::Localizer.b("嚳䐵䍷唹婻晽房呁嘃带憇崉崋崍崏崑崓崕崗崙崛崝崟崡崣崥崧崩崫崭崯崱崳崵崷崹帻怽弿", 18);
    private static readonly string AuthenticatedKey = global::Localizer.b("嚳䐵䍷唹婻晽房呁嘃带憇崉崋崍崏崑崓崕崗崙崛崝崟崡崣崥崧崩崫崭崯崱崳崵崷崹帻怽弿憁奃弹彃巅巇巉巇巉巋巍巏巑巓巕巗巙", 18);
    /// <summary>
    /// Static rather than per instance: a write through any ConnectionSettings4 marks it true, and
    /// constructing any new instance resets it to false.
    /// </summary>
    private static bool modified;
    /// <summary>
    /// Prefix put in front of every value line that GetText builds.
    /// </summary>
    private static string Indent = global::Localizer.b("宷", 18);
#pragma warning disable CS1591, CS1572, CS1573
    [System.NonSerialized()]
    internal string state;
#pragma warning restore CS1591, CS1572, CS1573

    private static void SetModified(bool value)
    {
        modified = value;
    }

    /// <summary>
    /// Clears the base class's document and currentNode so that nothing is bound until a factory
    /// calls the base SetDocument. It also resets the shared modified flag, which affects every
    /// instance, not just this one.
    /// </summary>
    public ConnectionSettings4()
    {
        this.document = null;
        this.currentNode = null;
        SetModified(false);
    }

    /// <summary>
    /// Factory that shares its name with the base class's instance SetDocument; the cast makes the
    /// inner call bind to the base method rather than recurse into this static one. Because
    /// defaults are applied straight after binding, any missing key is written into the document
    /// before the caller sees the object.
    /// </summary>
    public static ConnectionSettings4 SetDocument(XmlDocument document, string path)
    {
        ConnectionSettings4 settings = new ConnectionSettings4() { Options = AccessSource.UseFile };
        ((XmlSettingsBase)settings).SetDocument(document, path);
        settings.ApplyDefaults();
        return settings;
    }

    /// <summary>
    /// Same binding as SetDocument, but the caller decides whether missing keys are written.
    /// TryLoadSetting passes false so it can run ApplyDefaults itself and use its result.
    /// </summary>
    private static ConnectionSettings4 Create(XmlDocument document, string path, bool applyDefaults)
    {
        ConnectionSettings4 settings = new ConnectionSettings4();
        settings.Options = AccessSource.UseFile;
        ((XmlSettingsBase)settings).SetDocument(document, path);
        if (applyDefaults)
        {
            settings.ApplyDefaults();
        }

        return settings;
    }

    /// <summary>
    /// The path comes from an attribute of the given node, or an empty string when the attribute is
    /// absent. The settings are then bound to the node's owner document, not to the node itself.
    /// </summary>
    public static ConnectionSettings4 LoadFromNode(XmlNode node)
    {
        ConnectionSettings4 settings = new ConnectionSettings4() { Options = AccessSource.UseFile };
        string path = XmlHelper.ReadAttributeOr(node, global::Localizer.b("", 6), "");
        ((XmlSettingsBase)settings).SetDocument(node.OwnerDocument, path);
        settings.ApplyDefaults();
        return settings;
    }

    /// <summary>
    /// Returns true when it added anything. For example, a path with no element gets a new element,
    /// so the result is true even if nothing else is written. A null node or an empty path returns
    /// false without touching the document.
    /// </summary>
    public static bool TryLoadSetting(XmlNode node, string path)
    {
        bool result = false;
        if (node == null || string.IsNullOrEmpty(path))
        {
            return result;
        }

        // If no element is found, one is created, and that creation alone is enough to report a
        // change.
        XmlNode element = XmlHelper.FindElement(node, path);
        if (element == null)
        {
            element = XmlHelper.FindOrCreateElement(node, path);
            result = true;
        }

        // An element that already has 16 or more child elements is left as it is; defaults are not
        // applied, and the result shows only whether the element was just created.
        if (XmlHelper.CountChildElements(element) >= 16)
        {
            return result;
        }

        // Defaults are deliberately not applied inside Create, so that ApplyDefaults runs just
        // once, here, where its return value can be captured.
        ConnectionSettings4 settings = Create(element.OwnerDocument, path, false);
        if (settings == null)
        {
            return result;
        }

        if (settings.ApplyDefaults())
        {
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Checks every key in declaration order and writes the default for each one that has no node.
    /// It returns true if at least one key was missing. Each default passed here equals the
    /// fallback its getter uses when the key is absent, so filling in defaults does not change what
    /// the getters report.
    /// </summary>
    private bool ApplyDefaults()
    {
        bool result = false;
        if (!this.HasNode(UseProxyKey))
        {
            this.SetUseProxy(true);
            result = true;
        }

        if (!this.HasNode(UseCacheKey))
        {
            this.SetUseCache(true);
            result = true;
        }

        if (!this.HasNode(AllowDownloadsKey))
        {
            this.SetAllowDownloads(true);
            result = true;
        }

        if (!this.HasNode(InternetAccessKey))
        {
            this.SetInternetAccess(UtilityCommon.eInternetAccess.Normal);
            result = true;
        }

        if (!this.HasNode(KeepAliveKey))
        {
            this.SetKeepAlive(true);
            result = true;
        }

        if (!this.HasNode(CompressKey))
        {
            this.SetCompress(true);
            result = true;
        }

        if (!this.HasNode(ViewModeKey))
        {
            // The view-mode default comes from ViewModeDetector rather than a constant, and
            // GetViewMode uses the same value as its fallback.
            this.SetViewMode(ViewModeDetector.DefaultViewMode);
            result = true;
        }

        if (!this.HasNode(VerboseKey))
        {
            this.SetVerbose(true);
            result = true;
        }

        if (!this.HasNode(ProtocolSequenceKey))
        {
            this.SetProtocolSequence(UtilityCommon.eProtocolSequence.HttpsThenFtps);
            result = true;
        }

        if (!this.HasNode(SecureKey))
        {
            this.SetSecure(true);
            result = true;
        }

        if (!this.HasNode(TraceKey))
        {
            this.SetTrace(true);
            result = true;
        }

        if (!this.HasNode(LoggingKey))
        {
            this.SetLogging(true);
            result = true;
        }

        if (!this.HasNode(DebugKey))
        {
            this.SetDebug(false);
            result = true;
        }

        if (!this.HasNode(Portable))
        {
            this.SetPortable(false);
            result = true;
        }

        if (!this.HasNode(EncryptedKey))
        {
            this.SetEncrypted(true);
            result = true;
        }

        if (!this.HasNode(AuthenticatedKey))
        {
            this.SetAuthenticated(true);
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Every bool getter follows this pattern: the base ReadBool returns the stored value, or the
    /// given fallback when nothing usable is stored. Here the fallback is true.
    /// </summary>
    public bool IsUseProxy()
    {
        return base.ReadBool(UseProxyKey, true);
    }

    /// <summary>
    /// Every setter follows this pattern. Because of the HasNode test, the first write happens even
    /// when the value matches the default. For example, with no UseProxy node IsUseProxy reports
    /// true, yet SetUseProxy(true) still writes the node and sets modified. That is what lets
    /// ApplyDefaults make missing keys appear in the document.
    /// </summary>
    public void SetUseProxy(bool value)
    {
        if (!this.HasNode(UseProxyKey) || value != this.IsUseProxy())
        {
            this.SetFlag(UseProxyKey, value);
            SetModified(true);
        }
    }

    public bool IsUseCache()
    {
        return base.ReadBool(UseCacheKey, true);
    }

    public void SetUseCache(bool value)
    {
        if (!this.HasNode(UseCacheKey) || value != this.IsUseCache())
        {
            this.SetFlag(UseCacheKey, value);
            SetModified(true);
        }
    }

    public bool IsAllowDownloads()
    {
        return base.ReadBool(AllowDownloadsKey, true);
    }

    public void SetAllowDownloads(bool value)
    {
        if (!this.HasNode(AllowDownloadsKey) || value != this.IsAllowDownloads())
        {
            this.SetFlag(AllowDownloadsKey, value);
            SetModified(true);
        }
    }

    public UtilityCommon.eInternetAccess GetInternetAccess()
    {
        return this.ReadInternetAccess(InternetAccessKey, UtilityCommon.eInternetAccess.Normal);
    }

    /// <summary>
    /// The value is stored as text from ConfigValueMapper.InternetAccessToString and read back by
    /// ReadInternetAccess through ParseInternetAccess, so those two mappings must stay in step.
    /// </summary>
    public void SetInternetAccess(UtilityCommon.eInternetAccess value)
    {
        if (!this.HasNode(InternetAccessKey) || value != this.GetInternetAccess())
        {
            this.SetAttribute(InternetAccessKey, ConfigValueMapper.InternetAccessToString(value));
            SetModified(true);
        }
    }

    public bool IsKeepAlive()
    {
        return base.ReadBool(KeepAliveKey, true);
    }

    public void SetKeepAlive(bool value)
    {
        if (!this.HasNode(KeepAliveKey) || value != this.IsKeepAlive())
        {
            this.SetFlag(KeepAliveKey, value);
            SetModified(true);
        }
    }

    public bool IsCompress()
    {
        return base.ReadBool(CompressKey, true);
    }

    public void SetCompress(bool value)
    {
        if (!this.HasNode(CompressKey) || value != this.IsCompress())
        {
            this.SetFlag(CompressKey, value);
            SetModified(true);
        }
    }

    public UtilityCommon.eViewMode GetViewMode()
    {
        return this.ReadViewMode(ViewModeKey, ViewModeDetector.DefaultViewMode);
    }

    /// <summary>
    /// Stored as the name from ConfigValueMapper.ViewModeName; ReadViewMode turns that text back
    /// into the enum with ParseViewMode.
    /// </summary>
    public void SetViewMode(UtilityCommon.eViewMode value)
    {
        if (!this.HasNode(ViewModeKey) || value != this.GetViewMode())
        {
            this.SetAttribute(ViewModeKey, ConfigValueMapper.ViewModeName(value));
            SetModified(true);
        }
    }

    public bool IsVerbose()
    {
        return base.ReadBool(VerboseKey, true);
    }

    public void SetVerbose(bool value)
    {
        if (!this.HasNode(VerboseKey) || value != this.IsVerbose())
        {
            this.SetFlag(VerboseKey, value);
            SetModified(true);
        }
    }

    public UtilityCommon.eProtocolSequence GetProtocolSequence()
    {
        return this.ReadProtocolSequence(ProtocolSequenceKey, UtilityCommon.eProtocolSequence.HttpsThenFtps);
    }

    /// <summary>
    /// Stored with GetProtocolSequenceText, while GetText shows this value with
    /// GetProtocolSequenceDisplay instead, so the stored form and the displayed form can differ.
    /// </summary>
    public void SetProtocolSequence(UtilityCommon.eProtocolSequence value)
    {
        if (!this.HasNode(ProtocolSequenceKey) || value != this.GetProtocolSequence())
        {
            this.SetAttribute(ProtocolSequenceKey, ConfigValueMapper.GetProtocolSequenceText(value));
            SetModified(true);
        }
    }

    public bool IsSecure()
    {
        return base.ReadBool(SecureKey, true);
    }

    public void SetSecure(bool value)
    {
        if (!this.HasNode(SecureKey) || value != this.IsSecure())
        {
            this.SetFlag(SecureKey, value);
            SetModified(true);
        }
    }

    public bool IsTrace()
    {
        return base.ReadBool(TraceKey, true);
    }

    public void SetTrace(bool value)
    {
        if (!this.HasNode(TraceKey) || value != this.IsTrace())
        {
            this.SetFlag(TraceKey, value);
            SetModified(true);
        }
    }

    public bool IsLogging()
    {
        return base.ReadBool(LoggingKey, true);
    }

    public void SetLogging(bool value)
    {
        if (!this.HasNode(LoggingKey) || value != this.IsLogging())
        {
            this.SetFlag(LoggingKey, value);
            SetModified(true);
        }
    }

    /// <summary>
    /// Unlike most flags, Debug falls back to false, and ApplyDefaults writes false to match.
    /// </summary>
    public bool IsDebug()
    {
        return base.ReadBool(DebugKey, false);
    }

    public void SetDebug(bool value)
    {
        if (!this.HasNode(DebugKey) || value != this.IsDebug())
        {
            this.SetFlag(DebugKey, value);
            SetModified(true);
        }
    }

    /// <summary>
    /// Falls back to false when the Portable key is absent or unreadable.
    /// </summary>
    public bool IsPortable()
    {
        return base.ReadBool(Portable, false);
    }

    public void SetPortable(bool value)
    {
    }

    public bool IsEncrypted()
    {
        return base.ReadBool(EncryptedKey, true);
    }

    public void SetEncrypted(bool value)
    {
        if (!this.HasNode(EncryptedKey) || value != this.IsEncrypted())
        {
            this.SetFlag(EncryptedKey, value);
            SetModified(true);
        }
    }

    // The result grid and the login dialog call the options by letter: the bool options lettered in the order they are
    // declared, after ApplyDefaults (a); l is the view mode.
    public bool GetKeepAlive()
    {
        return IsKeepAlive();
    }

    public bool GetCompress()
    {
        return IsCompress();
    }

    public bool GetVerbose()
    {
        return IsVerbose();
    }

    /// <summary>
    /// The only setter among these forwarding members; it passes its value straight to SetVerbose,
    /// so the same write-on-change rule applies.
    /// </summary>
    public void g(bool value)
    {
        SetVerbose(value);
    }

    /// <summary>
    /// Gives the same result as IsSecure.
    /// </summary>
    public bool h()
    {
        return IsSecure();
    }

    public bool GetTrace()
    {
        return IsTrace();
    }

    public bool GetDebug()
    {
        return IsDebug();
    }

    public UtilityCommon.eViewMode CurrentViewMode()
    {
        return GetViewMode();
    }

    // the login dialog checks the server connection when the client authenticates against the server
    public bool n()
    {
        return IsAuthenticated();
    }

    /// <summary>
    /// Falls back to true, so a document without this key counts as authenticated.
    /// </summary>
    public bool IsAuthenticated()
    {
        return base.ReadBool(AuthenticatedKey, true);
    }

    public void SetAuthenticated(bool value)
    {
        if (!this.HasNode(AuthenticatedKey) || value != this.IsAuthenticated())
        {
            this.SetFlag(AuthenticatedKey, value);
            SetModified(true);
        }
    }

    /// <summary>
    /// Builds a multi-line report: an empty line, a heading line, then one Indent-prefixed line per
    /// option, each made of a label from Localizer.b followed by the current value. Options appear
    /// in the same order ApplyDefaults uses. Bools are shown with bool.ToString and enums through
    /// ConfigValueMapper, so each line shows what the getter returns, including its fallback when a
    /// key is absent.
    /// </summary>
    public string GetText()
    {
        StringBuilder builder = new StringBuilder();
        builder.AppendLine();
        builder.AppendLine(global::Localizer.b("", 4));
        builder.AppendLine(Indent + global::Localizer.b("", 4) + this.IsUseProxy().ToString());
        builder.AppendLine(Indent + global::Localizer.b("", 4) + this.IsUseCache().ToString());
        builder.AppendLine(Indent + global::Localizer.b("", 4) + this.IsAllowDownloads().ToString());
        builder.AppendLine(Indent + global::Localizer.b("", 4) + ConfigValueMapper.InternetAccessToString(this.GetInternetAccess()));
        builder.AppendLine(Indent + global::Localizer.b("", 4) + this.IsKeepAlive().ToString());
        builder.AppendLine(Indent + global::Localizer.b("", 4) + this.IsCompress().ToString());
        builder.AppendLine(Indent + global::Localizer.b("", 4) + ConfigValueMapper.ViewModeName(this.GetViewMode()));
        builder.AppendLine(Indent + global::Localizer.b("", 4) + this.IsVerbose().ToString());
        builder.AppendLine(Indent + global::Localizer.b("", 4) + ConfigValueMapper.GetProtocolSequenceDisplay(this.GetProtocolSequence()));
        builder.AppendLine(Indent + global::Localizer.b("", 4) + this.IsSecure().ToString());
        builder.AppendLine(Indent + global::Localizer.b("", 4) + this.IsTrace().ToString());
        builder.AppendLine(Indent + global::Localizer.b("", 4) + this.IsLogging().ToString());
        builder.AppendLine(Indent + global::Localizer.b("", 4) + this.IsDebug().ToString());
        builder.AppendLine(Indent + global::Localizer.b("", 4) + this.IsPortable().ToString());
        builder.AppendLine(Indent + global::Localizer.b("", 4) + this.IsEncrypted().ToString());
        builder.AppendLine(Indent + global::Localizer.b("", 4) + this.IsAuthenticated().ToString());
        return builder.ToString();
    }

    /// <summary>
    /// Consults the document only when Options is UseFile and the key exists. Empty text, or any
    /// exception while reading or parsing, falls through to defaultValue. Text that cannot be
    /// parsed is mapped to Normal by ParseInternetAccess; GetInternetAccess also passes Normal as
    /// defaultValue, so both paths give the same value.
    /// </summary>
    private UtilityCommon.eInternetAccess ReadInternetAccess(string key, UtilityCommon.eInternetAccess defaultValue)
    {
        try
        {
            if (this.Options == AccessSource.UseFile && this.HasNode(key))
            {
                string text = this.ReadValue(key);
                if (!string.IsNullOrEmpty(text))
                {
                    return ConfigValueMapper.ParseInternetAccess(text, UtilityCommon.eInternetAccess.Normal);
                }
            }
        }
        catch
        {
        }

        return defaultValue;
    }

    /// <summary>
    /// Same guard as ReadInternetAccess; text that cannot be parsed is handed defaultValue as the
    /// parser's own fallback. Being protected, it can also be used by derived classes with other
    /// keys.
    /// </summary>
    protected UtilityCommon.eViewMode ReadViewMode(string key, UtilityCommon.eViewMode defaultValue)
    {
        try
        {
            if (this.Options == AccessSource.UseFile && this.HasNode(key))
            {
                string text = this.ReadValue(key);
                if (!string.IsNullOrEmpty(text))
                {
                    return ConfigValueMapper.ParseViewMode(text, defaultValue);
                }
            }
        }
        catch
        {
        }

        return defaultValue;
    }

    /// <summary>
    /// Same guard and catch-all as the other readers, so missing or empty text, or any exception,
    /// returns defaultValue. Text that is present is handed to ParseProtocolSequence together with
    /// its own fixed fallback.
    /// </summary>
    protected UtilityCommon.eProtocolSequence ReadProtocolSequence(string key, UtilityCommon.eProtocolSequence defaultValue)
    {
        try
        {
            if (this.Options == AccessSource.UseFile && this.HasNode(key))
            {
                string text = this.ReadValue(key);
                if (!string.IsNullOrEmpty(text))
                {
                    return ConfigValueMapper.ParseProtocolSequence(text, UtilityCommon.eProtocolSequence.FtpsThenHttps);
                }
            }
        }
        catch
        {
        }

        return defaultValue;
    }
}
