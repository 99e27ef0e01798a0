/*
 * Wraps one element of a loaded XmlDocument and turns its attributes and child elements into typed
 * settings, each reader falling back to a default when the value is missing, empty, unparsable or
 * throws. The constructors store the document and the element. Every reader then goes through one
 * of two helpers: ReadAttribute, for attributes on the element itself, or ReadNodeValue, for a
 * fixed attribute on a child found by XPath. HasDownloadUrl hashes the element's sorted attributes
 * into a signature. Save may strip selected children, then writes the whole document to disk.
 * Progress and errors go out as LogEntry objects through one static ChangeHandler delegate that
 * every instance shares.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml;

/// <summary>
/// Subclasses must supply Diff and WriteXmlNodes. The readers here reach the XML only through
/// Node(), so an instance built with the parameterless constructor has no element to read.
/// </summary>
public abstract class ConfigItem
{
    /// <summary>
    /// Attribute names and XPath texts are built once, at type initialization, by Localizer.b from
    /// a text and an integer. The readers look up whatever these values hold, so changing one field
    /// changes which XML attribute or child is read.
    /// </summary>
    public static readonly string ValueAttribute = Localizer.b("ODk1MPBmQzZeMzYmI1IzJC4wA0BqJw==", 3);

    public static readonly string DefaultAttribute = Localizer.b("ODk1MPBmQzZeMzYmI1IzJC4wA0BqJw==", 3);

    protected static readonly string PrimaryAttribute = Localizer.b("X1ZqLBls1XsaJH0=", 3);

    private static readonly string SecondaryAttribute = Localizer.b("X1ZqLBls1XsaJH0=", 3);

    /// <summary>
    /// Holds PrimaryAttribute and SecondaryAttribute, in that order.
    /// </summary>
    public static readonly string[] PrimaryAttributes = new string[] { PrimaryAttribute, SecondaryAttribute };

    protected static readonly string TypeAttribute = Localizer.b("E1yKY2ODG4hl", 3);

    protected static readonly string PrefixAttribute = Localizer.b("L5b+oY0=", 3);

    protected static readonly string MinimumVersionAttribute = Localizer.b("e9qEcIc=", 3);

    protected static readonly string SourcePrefixAttribute = Localizer.b("E/Dz+KA=", 3);

    protected static readonly string ScopeAttribute = Localizer.b("AJC2LyI=", 3);

    protected static readonly string EmptyAttribute = string.Empty;

    private static readonly string KeyField = Localizer.b("ovjz5ujT1ODkxoSmot7p1I7Y9NrUyZa1u7HyheD+8bo=", 3);

    private static readonly string NameField = Localizer.b("ovjT+4bT1ODJlIKsotXr1pzk8NrPz5Spr7j9340=", 3);

    private static readonly string ValueField = Localizer.b("ofvS5ujT1ODkxoSmot7p1I7Y9NrUyZa1u7HyheD+8bo=", 3);

    private static readonly string DescriptionField = Localizer.b("DzTBJsQywt9GzRTmI27bLpW21o4x6Fmc", 3);

    protected static readonly string GroupAttribute = Localizer.b("buHvUPSu1l0fsw4Q+mijIA==", 3);

    protected static readonly string CaptionAttribute = Localizer.b("k8T3iW4gHPshev4w1JT5nA==", 3);

    protected static readonly string VersionAttribute = Localizer.b("Wo/7As6vvqF+c7Miu5BkPEIFWHJbaJZZIwlZ6w==", 3);

    protected static readonly string NetVersionAttribute = Localizer.b("8wg/6TVwV8p+ztI6eO9yrg==", 3);

    protected static readonly string ProductVersionAttribute = Localizer.b("9rKELdydEnNvHc08vkpRIQ==", 3);

    protected static readonly string VCRedistVersionAttribute = Localizer.b("r5ruUVYv299DuMbhl0uoeg==", 3);

    protected static readonly string CultureAttribute = Localizer.b("Y4X/89EYn2g=", 3);

    protected static readonly string GuidAttribute = Localizer.b("8wg/6TVwV8r1QvDY+8vaaQ==", 3);

    protected static readonly string EnabledAttribute = Localizer.b("Wo/7As6vvqF+c7Miu5BkPEIFWHJbaJZZIwlZ6w==", 3);

    protected static readonly string SizeAttribute = Localizer.b("9rKELdydEnNvHc08vkpRIQ==", 3);

    protected static readonly string PlatformAttribute = Localizer.b("r5ruUVYv299DuMbhl0uoeg==", 3);

    protected static readonly string ArchitectureAttribute = Localizer.b("Y4X/89EYn2g=", 3);

    protected static readonly string PostInstallAttribute = Localizer.b("HNQDC4uV1/Q=", 3);

    protected static readonly string RequiredAttribute = Localizer.b("Wo/7As6vvqF+c7Miu5BkPEIFWHJbaJZZIwlZ6w==", 3);

    protected static readonly string PriorityAttribute = Localizer.b("XDvEdOLiOz7hctpo9KVt9w==", 3);

    protected static readonly string KeyAttribute = Localizer.b("8/egiPpPZcVyi6gN45bP/Q==", 3);

    protected static readonly string RequiredFlagAttribute = Localizer.b("Wo/7As6vvqF+c7Miu5BkPEIFWHJbaJZZIwlZ6w==", 3);

    protected static readonly string IsEnabledAttribute = Localizer.b("6k3BSzL/u9d4iYKz4PmKHg==", 3);

    protected static readonly string IsRequiredAttribute = Localizer.b("beDp8PupwdM=", 3);

    protected static readonly string ArgumentsAttribute = Localizer.b("KiSFpM2+JPi0GpKaJ5iVNg==", 3);

    protected static readonly string CommandAttribute = Localizer.b("uJbDEKbRjJhiVHDlDR1vCdg2Hv/Gb7I6+vE9Yh9ZLVVUXqYpunf6yw==", 3);

    protected static readonly string FilterAttribute = Localizer.b("cOi2QZMbtk0=", 3);

    protected static readonly string SeparatorAttribute = Localizer.b("e9Djaee+4Bo=", 3);

    /// <summary>
    /// Starts as true. It is protected, so only subclasses can change it.
    /// </summary>
    protected bool hasDefault = true;

    /// <summary>
    /// Set to ConfigKind.d by both constructors and read back through Source().
    /// </summary>
    private ConfigKind source;

    /// <summary>
    /// The document and element have private setters, so only the constructors assign them.
    /// Instances never replace them later.
    /// </summary>
    private XmlDocument document;

    private XmlNode node;

    /// <summary>
    /// Used as the lead text of Save's log messages. It is static and not readonly, so a change
    /// affects every instance.
    /// </summary>
    protected static string FallbackPath = Localizer.b("rJPn7F5Lkn6wfPQBWevkIfCPRjh7uofaQM0f9LzCa376EVxEzfC7eZJxZvvY240C", 3);

    /// <summary>
    /// One multicast delegate shared by all instances. Add/RemoveChangeHandler update it by
    /// compare-and-swap, and RaiseChanged reads it once per event.
    /// </summary>
    private static ChangeHandler changed;

    /// <summary>
    /// A separate field from the value Name() returns, because Name() always reads from the
    /// element.
    /// </summary>
    [NonSerialized]
    internal string name;

    public abstract ItemCollector Diff(ConfigItem other, BuildContext context);

    public abstract bool WriteXmlNodes(StringBuilder builder, string indent);

    public ConfigKind Source()
    {
        return this.source;
    }

    protected void SetSource(ConfigKind value)
    {
        this.source = value;
    }

    protected XmlDocument Document()
    {
        return this.document;
    }

    private void SetDocument(XmlDocument value)
    {
        this.document = value;
    }

    protected XmlNode Node()
    {
        return this.node;
    }

    private void SetNode(XmlNode value)
    {
        this.node = value;
    }

    /// <summary>
    /// Reads the attribute on each call and passes null as the fallback. The result can change if
    /// the element is edited.
    /// </summary>
    public string Name()
    {
        return ReadAttribute(this.Node(), NameField, (string)null);
    }

    public string Value()
    {
        return ReadAttribute(this.Node(), ValueField, (string)null);
    }

    /// <summary>
    /// Turns null and empty into string.Empty, so callers get a string either way.
    /// </summary>
    public string Description()
    {
        string description = ReadAttribute(this.Node(), DescriptionField, (string)null);
        if (!string.IsNullOrEmpty(description))
        {
            return description;
        }

        return string.Empty;
    }

    /// <summary>
    /// The fallback comes from Localizer.b with 16, not null. It is used when the element does not
    /// supply the attribute.
    /// </summary>
    public string Key()
    {
        return ReadAttribute(this.Node(), KeyField, Localizer.b("BIUdSBIABg==", 16));
    }

    public string EnumParser()
    {
        return ReadAttribute(this.Node(), CaptionAttribute, (string)null);
    }

    public string Version()
    {
        // The raw attribute text is passed through ResourceNames.ResolveResourceKey with
        // CultureInfoHolder.a before it is returned.
        return ResourceNames.ResolveResourceKey(ReadAttribute(this.Node(), VersionAttribute, (string)null), CultureInfoHolder.a);
    }

    /// <summary>
    /// Looks first at the element's attribute, then at a child's attribute through ReadNodeValue.
    /// If both are empty, or anything throws, it returns DefaultNetVersion. Text that is present
    /// goes to ParseNetVersion with the same default.
    /// </summary>
    public UtilityCommon.eNetVersion ReadNetVersion()
    {
        string value;
        try
        {
            value = ReadAttribute(this.Node(), NetVersionAttribute, (string)null);
            if (string.IsNullOrEmpty(value))
            {
                value = this.ReadNodeValue(Localizer.b("OeZ6zWwL4E3cZGQ=", 19), (string)null);
            }

            if (string.IsNullOrEmpty(value))
            {
                return DefaultValues.DefaultNetVersion;
            }
            else
            {
                return ConfigValueMapper.ParseNetVersion(value, DefaultValues.DefaultNetVersion);
            }
        }
        catch
        {
        }

        return DefaultValues.DefaultNetVersion;
    }

    /// <summary>
    /// Same two-step lookup as ReadNetVersion. The text is mapped by MapKeyToVersion, and every
    /// failure path gives DefaultVCRedistVersion.
    /// </summary>
    public UtilityCommon.eVCRedistVersion ReadVCRedistVersion()
    {
        string value;
        try
        {
            value = ReadAttribute(this.Node(), VCRedistVersionAttribute, (string)null);
            if (string.IsNullOrEmpty(value))
            {
                value = this.ReadNodeValue(Localizer.b("FPiUEpfsyTijCqQ=", 6), (string)null);
            }

            if (string.IsNullOrEmpty(value))
            {
                return DefaultValues.DefaultVCRedistVersion;
            }
            else
            {
                return ConfigValueMapper.MapKeyToVersion(value, DefaultValues.DefaultVCRedistVersion);
            }
        }
        catch
        {
        }

        return DefaultValues.DefaultVCRedistVersion;
    }

    /// <summary>
    /// Keeps DefaultProductVersion unless Version.TryParse succeeds. For example, "4.8" becomes
    /// 4.8, while "4.x" or a single "4" fails to parse and leaves the default, because Version
    /// needs at least two parts.
    /// </summary>
    public System.Version ReadProductVersion()
    {
        System.Version version = DefaultValues.DefaultProductVersion;
        try
        {
            string value = ReadAttribute(this.Node(), ProductVersionAttribute, (string)null);
            if (string.IsNullOrEmpty(value))
            {
                value = this.ReadNodeValue(Localizer.b("lt7VTZtE//qs3JQ=", 16), (string)null);
            }

            if (!string.IsNullOrEmpty(value))
            {
                System.Version parsed;
                if (System.Version.TryParse(value, out parsed))
                {
                    version = parsed;
                }
            }
        }
        catch
        {
        }

        return version;
    }

    /// <summary>
    /// Same pattern as ReadProductVersion, but it reads CultureAttribute (with "" as fallback) and
    /// starts from DefaultValues.w.
    /// </summary>
    public System.Version ReadVersionOrDefault()
    {
        System.Version version = DefaultValues.w;
        try
        {
            string value = ReadAttribute(this.Node(), CultureAttribute, "");
            if (string.IsNullOrEmpty(value))
            {
                value = this.ReadNodeValue(Localizer.b("mTe+jCXaq9j8oj0=", 9), (string)null);
            }

            if (!string.IsNullOrEmpty(value))
            {
                System.Version parsed;
                if (System.Version.TryParse(value, out parsed))
                {
                    version = parsed;
                }
            }
        }
        catch
        {
        }

        return version;
    }

    /// <summary>
    /// The text, or DefaultValues.x when the attribute is absent, is passed through
    /// TextNormalizer.NormalizeText before the comparisons below.
    /// </summary>
    public string Culture()
    {
        return TextNormalizer.NormalizeText(ReadAttribute(this.Node(), GuidAttribute, DefaultValues.x));
    }

    /// <summary>
    /// Both this check and IsCurrent compare the normalized text with a fixed value, ignoring case.
    /// </summary>
    public bool IsActive()
    {
        return string.Compare(this.Culture(), Localizer.b("pLThf3P7f96EE6CCB2x7b3Lqviv1K1GCUAZQXecSDsU=", 18), true) == 0;
    }

    public bool IsCurrent()
    {
        return string.Compare(this.Culture(), Localizer.b("ts1JZr8VGZPUOOkCGWj1dw==", 9), true) == 0;
    }

    /// <summary>
    /// TryParse accepts "true"/"false" in any case, with surrounding white space. Null, empty or
    /// other text fails and gives DefaultValues.z.
    /// </summary>
    public bool ReadBool()
    {
        try
        {
            string value = ReadAttribute(this.Node(), EnabledAttribute, (string)null);
            bool result = DefaultValues.z;
            if (bool.TryParse(value, out result))
            {
                return result;
            }
        }
        catch
        {
        }

        return DefaultValues.z;
    }

    /// <summary>
    /// Accepts only 1 or 2. For example, "2" returns 2, "3" falls through to DefaultCount, and "x"
    /// makes int.Parse throw, which is caught and also gives DefaultCount.
    /// </summary>
    public int ReadInt()
    {
        try
        {
            string value = ReadAttribute(this.Node(), SizeAttribute, (string)null);
            int result = DefaultValues.DefaultCount;

            if (string.IsNullOrEmpty(value))
            {
                return DefaultValues.DefaultCount;
            }
            else
            {
                result = int.Parse(value);
                if (result == 1 || result == 2)
                {
                    return result;
                }
            }
        }
        catch
        {
        }

        return DefaultValues.DefaultCount;
    }

    /// <summary>
    /// Matches the text against two tier names, ignoring case, and returns the mapper's own
    /// spelling. A differently cased input therefore comes back normalized. Any other text gives
    /// DefaultValues.aa.
    /// </summary>
    public string ReadArchitecture()
    {
        string value = ReadAttribute(this.Node(), PlatformAttribute, (string)null);
        if (string.IsNullOrEmpty(value))
        {
            return DefaultValues.aa;
        }

        if (string.Compare(value, ConfigValueMapper.GetTierName(AccessTier.Admin2), true) == 0)
        {
            return ConfigValueMapper.GetTierName(AccessTier.Admin2);
        }
        else if (string.Compare(value, ConfigValueMapper.GetTierName(AccessTier.Member), true) == 0)
        {
            return ConfigValueMapper.GetTierName(AccessTier.Member);
        }

        return DefaultValues.aa;
    }

    /// <summary>
    /// When parsing fails, ParseToggleOption's own fallback is ConnectionState.Enabled.
    /// DefaultValues.ab is returned only when an exception escapes, so the two failure paths can
    /// yield different values.
    /// </summary>
    public ConnectionState ReadPlatform()
    {
        ConnectionState state;
        try
        {
            state = ConfigValueMapper.ParseToggleOption(ReadAttribute(this.Node(), ArchitectureAttribute, (string)null), ConnectionState.Enabled);
        }
        catch
        {
            return DefaultValues.ab;
        }

        return state;
    }

    /// <summary>
    /// ePostInstall.Add serves both as the parser's fallback and as the value returned on an
    /// exception.
    /// </summary>
    public UtilityCommon.ePostInstall PostInstall()
    {
        UtilityCommon.ePostInstall postInstall;
        try
        {
            postInstall = ConfigValueMapper.ParsePostInstall(ReadAttribute(this.Node(), PostInstallAttribute, (string)null), UtilityCommon.ePostInstall.Add);
        }
        catch
        {
            return UtilityCommon.ePostInstall.Add;
        }

        return postInstall;
    }

    /// <summary>
    /// bool.Parse throws on text it cannot read, and the catch turns that into DefaultFlag. So
    /// "True" gives true, "yes" gives DefaultFlag, and empty gives DefaultFlag.
    /// </summary>
    public bool ReadFlag()
    {
        try
        {
            string value = ReadAttribute(this.Node(), RequiredAttribute, (string)null);
            bool result = DefaultValues.DefaultFlag;

            if (string.IsNullOrEmpty(value))
            {
                return DefaultValues.DefaultFlag;
            }
            else
            {
                result = bool.Parse(value);
                return result;
            }
        }
        catch
        {
        }

        return DefaultValues.DefaultFlag;
    }

    /// <summary>
    /// The attribute fallback is a Localizer.b text, not a number. Negative results are rejected:
    /// "-1" gives DefaultValues.af and "5" gives 5. Text too large for an int throws
    /// OverflowException, which is caught and also gives af.
    /// </summary>
    public int ReadSize()
    {
        try
        {
            string value = ReadAttribute(this.Node(), PriorityAttribute, Localizer.b("BIUdSBIABg==", 13));
            int result = DefaultValues.af;

            if (!string.IsNullOrEmpty(value))
            {
                result = int.Parse(value);
                if (result >= 0)
                {
                    return result;
                }
            }
        }
        catch
        {
        }

        return DefaultValues.af;
    }

    /// <summary>
    /// True only when KeyAttribute holds non-empty text. A lookup that throws counts as false.
    /// </summary>
    public bool HasValue()
    {
        try
        {
            if (!string.IsNullOrEmpty(ReadAttribute(this.Node(), KeyAttribute, (string)null)))
            {
                return true;
            }
        }
        catch
        {
        }

        return false;
    }

    /// <summary>
    /// Tries KeyAttribute first and falls back to PlatformAttribute when it is empty. The text is
    /// kept only if it matches FormatValueKind(ArchitectureKind.a), ignoring case, and the
    /// canonical spelling is returned. Everything else gives DefaultValues.ag.
    /// </summary>
    public string Label()
    {
        string value;

        value = ReadAttribute(this.Node(), KeyAttribute, (string)null);
        if (string.IsNullOrEmpty(value))
        {
            value = ReadAttribute(this.Node(), PlatformAttribute, (string)null);
        }
        if (string.IsNullOrEmpty(value))
        {
            return DefaultValues.ag;
        }
        if (string.Compare(value, ConfigValueMapper.FormatValueKind(ArchitectureKind.a), true) == 0)
        {
            return ConfigValueMapper.FormatValueKind(ArchitectureKind.a);
        }

        return DefaultValues.ag;
    }

    /// <summary>
    /// Same parse-or-default pattern as ReadFlag, but it reads RequiredFlagAttribute and falls back
    /// to DefaultValues.ah.
    /// </summary>
    public bool ReadEnabled()
    {
        try
        {
            string value = ReadAttribute(this.Node(), RequiredFlagAttribute, (string)null);
            bool result = DefaultValues.ah;

            if (string.IsNullOrEmpty(value))
            {
                return DefaultValues.ah;
            }
            else
            {
                result = bool.Parse(value);
                return result;
            }
        }
        catch
        {
        }

        return DefaultValues.ah;
    }

    /// <summary>
    /// IsEnabled and IsRequired pass false as the fallback to the bool overload of ReadAttribute,
    /// which defers to XmlHelper.ReadBool.
    /// </summary>
    public bool IsEnabled()
    {
        return ReadAttribute(this.Node(), IsEnabledAttribute, false);
    }

    public bool IsRequired()
    {
        return ReadAttribute(this.Node(), IsRequiredAttribute, false);
    }

    public string Command()
    {
        return ReadAttribute(this.Node(), CommandAttribute, (string)null);
    }

    /// <summary>
    /// Reads FilterAttribute through the int overload, with DefaultValues.au as the fallback.
    /// </summary>
    public int Priority()
    {
        return ReadAttribute(this.Node(), FilterAttribute, DefaultValues.au);
    }

    public string Arguments()
    {
        return ReadAttribute(this.Node(), ArgumentsAttribute, (string)null);
    }

    /// <summary>
    /// Every failure returns false: a missing child, an empty value, text TryParse rejects, or an
    /// exception (which leaves result at its default of false).
    /// </summary>
    public bool ReadSwitch()
    {
        string value;
        bool result = default(bool), parsed;

        try
        {
            value = this.ReadNodeValue(Localizer.b("ZDnQTNase7ZbhXQ=", 18), (string)null);

            if (string.IsNullOrEmpty(value))
            {
                return false;
            }
            if (!bool.TryParse(value, out parsed))
            {
                return false;
            }

            result = parsed;
        }
        catch
        {
        }

        return result;
    }

    /// <summary>
    /// Title, Caption, Prefix, Suffix, Separator, Filter, Tag and Category all follow this pattern.
    /// Each builds an XPath with Localizer.b and returns the trimmed attribute of the first
    /// matching child, or null.
    /// </summary>
    public string Title()
    {
        string path = Localizer.b("NQwYzoWli/L4", 16);
        return this.ReadNodeValue(path, (string)null);
    }

    public string Caption()
    {
        string path = Localizer.b("rAGG4ZeWQD4=", 8);
        return this.ReadNodeValue(path, (string)null);
    }

    /// <summary>
    /// Registry32 is returned for an empty value, as ParseRegistryView's fallback, and on any
    /// exception.
    /// </summary>
    public Microsoft.Win32.RegistryView ReadRegistryView()
    {
        string value;
        try
        {
            value = this.ReadNodeValue(Localizer.b("MX2yFym1qa8=", 5), (string)null);
            if (string.IsNullOrEmpty(value))
            {
                return Microsoft.Win32.RegistryView.Registry32;
            }
            return ConfigValueMapper.ParseRegistryView(value, Microsoft.Win32.RegistryView.Registry32);
        }
        catch
        {
        }

        return Microsoft.Win32.RegistryView.Registry32;
    }

    public string Prefix()
    {
        string path = Localizer.b("3JlqFVpZzCiLDI8= ", 9);
        return this.ReadNodeValue(path, (string)null);
    }

    public string Suffix()
    {
        string path = Localizer.b("1mqXxTQd0nUGe+U=", 3);
        return this.ReadNodeValue(path, (string)null);
    }

    public string Separator()
    {
        string path = Localizer.b("vSU5MO7pUwVIiO4HEiDfEA==", 11);
        return this.ReadNodeValue(path, (string)null);
    }

    public string Filter()
    {
        string path = Localizer.b("O/BHvbi0r9K2DU8=", 10);
        return this.ReadNodeValue(path, (string)null);
    }

    public string Tag()
    {
        string path = Localizer.b("8lsSIsDJyH0xY0c= ", 6);
        return this.ReadNodeValue(path, (string)null);
    }

    public string Category()
    {
        string path = Localizer.b("ieSB2gw+/ktsauQJ7E3cAA==", 0);
        return this.ReadNodeValue(path, (string)null);
    }

    /// <summary>
    /// Each Select method runs an XPath query relative to the element. A null element
    /// (NullReferenceException) or an invalid path makes the call throw, and the catch turns that
    /// into a null result.
    /// </summary>
    public XmlNodeList SelectAttributes()
    {
        XmlNodeList nodes;

        try
        {
            string path = Localizer.b("t81LdO76myXya3Q8L3/t3w==", 17);
            nodes = this.Node().SelectNodes(path);
        }
        catch
        {
            return null;
        }

        return nodes;
    }

    /// <summary>
    /// Each count method treats a null list from its Select method as zero. Otherwise it returns
    /// the list's Count.
    /// </summary>
    public int AttributeCount()
    {
        XmlNodeList nodes;
        nodes = this.SelectAttributes();

        if (nodes == null)
        {
            return 0;
        }

        return nodes.Count;
    }

    public XmlNodeList SelectChildren()
    {
        XmlNodeList nodes;

        try
        {
            string path = Localizer.b("CHpb8xgdNRI=", 15);
            nodes = this.Node().SelectNodes(path);
        }
        catch
        {
            return null;
        }

        return nodes;
    }

    public int ChildCount()
    {
        XmlNodeList nodes;
        nodes = this.SelectChildren();

        if (nodes == null)
        {
            return 0;
        }

        return nodes.Count;
    }

    public XmlNodeList SelectItems()
    {
        XmlNodeList nodes;

        try
        {
            string path = Localizer.b("0WGvEZWLGHQ=", 9);
            nodes = this.Node().SelectNodes(path);
        }
        catch
        {
            return null;
        }

        return nodes;
    }

    public int ItemCount()
    {
        XmlNodeList nodes;
        nodes = this.SelectItems();

        if (nodes == null)
        {
            return 0;
        }

        return nodes.Count;
    }

    public XmlNodeList SelectNodes2()
    {
        XmlNodeList nodes;

        try
        {
            string path = Localizer.b("RoHLqrfpH30=", 16);
            nodes = this.Node().SelectNodes(path);
        }
        catch
        {
            return null;
        }

        return nodes;
    }

    public XmlNodeList SelectEntries()
    {
        XmlNodeList nodes;

        try
        {
            string path = Localizer.b("CN9DsGJvOLaWN1o=", 6);
            nodes = this.Node().SelectNodes(path);
        }
        catch
        {
            return null;
        }

        return nodes;
    }

    public int EntryCount()
    {
        XmlNodeList nodes;
        nodes = this.SelectEntries();

        if (nodes == null)
        {
            return 0;
        }

        return nodes.Count;
    }

    public XmlNodeList SelectLinks()
    {
        XmlNodeList nodes;

        try
        {
            string path = Localizer.b("DCXYi25KNBI=", 9);
            nodes = this.Node().SelectNodes(path);
        }
        catch
        {
            return null;
        }

        return nodes;
    }

    public int LinkCount()
    {
        XmlNodeList nodes;
        nodes = this.SelectLinks();

        if (nodes == null)
        {
            return 0;
        }

        return nodes.Count;
    }

    /// <summary>
    /// Returns the selected node list, not a bool. OptionCount counts it.
    /// </summary>
    public XmlNodeList HasItems()
    {
        XmlNodeList nodes = null;

        try
        {
            string path = Localizer.b("WGy5rgWHB9RbhXQ=", 13);
            nodes = this.Node().SelectNodes(path);
        }
        catch
        {
            return null;
        }

        return nodes;
    }

    public int OptionCount()
    {
        XmlNodeList nodes;
        nodes = this.HasItems();

        if (nodes == null)
        {
            return 0;
        }

        return nodes.Count;
    }

    /// <summary>
    /// With no document and no element, Save returns false after logging, ReadNodeValue returns its
    /// fallback, and the Select methods return null.
    /// </summary>
    public ConfigItem()
    {
        this.SetSource(ConfigKind.d);
        this.SetDocument((XmlDocument)null);
        this.SetNode((XmlNode)null);
    }

    /// <summary>
    /// Stores both references as given. Save writes the whole document, so every edit to it, not
    /// just this element, ends up on disk.
    /// </summary>
    public ConfigItem(XmlDocument document, XmlNode node)
    {
        this.SetSource(ConfigKind.d);
        this.SetDocument(document);
        this.SetNode(node);
    }

    /// <summary>
    /// Checks run in order: an empty path, a missing directory and a missing file each throw before
    /// any reading starts. DTD processing is prohibited, so a file with a DOCTYPE fails with an
    /// XmlException. The loaded document is returned as its InnerXml text, and the reader is closed
    /// in finally whether or not loading fails.
    /// </summary>
    protected static string FromText(string path)
    {
        FileInfo file = default(FileInfo);
        XmlReader reader = default(XmlReader);
        XmlDocument xmlDocument;

        if (string.IsNullOrEmpty(path))
        {
            throw new Exception(Localizer.b("XyfD1eY95/0b9kAQx90CqkXRN86Mj+M0hPDHO3V8jJM=", 7));
        }

        file = new FileInfo(path);
        if (!Directory.Exists(file.DirectoryName))
        {
            throw new Exception(Localizer.b("XyfD1eY95/0b9kAQx90CqkXRN86Mj+M0CrgzeO7mZKUUyDTsIejGTAr2mibBJ/B+unV0Rsbr7oI=", 7) + file.DirectoryName);
        }
        else if (!File.Exists(path))
        {
            throw new Exception(Localizer.b("XyfD1eY95/0b9kAQx90CqkXRN86Mj+M0CrgzeO7mZKUUyDTsIejGTAr2mibBJ/B+unV0Rsbr7oI=", 7) + path);
        }

        try
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.CloseInput = true;
            reader = XmlReader.Create(path, settings);

            xmlDocument = new XmlDocument();
            xmlDocument.Load(reader);
        }
        catch (XmlException xmlException)
        {
            // XmlException is caught before the general handler, so parse errors get their own
            // message prefix. I/O and access errors get the other one.
            throw new Exception(Localizer.b("XyfD1eY95/0b9kAQx90CqkXRN86Mj+M0AggT1pAIQ+4CwWE3qWyGmkQ8g57vWhy45UkYxfIuvaw=", 7) + xmlException.Message);
        }
        catch (Exception exception)
        {
            throw new Exception(Localizer.b("XyfD1eY95/0b9kAQx90CqkXRN86Mj+M0DW/2myrsqm4CxDKKa3wZJrT6Hrv7jXyD444qQjvuv04=", 7) + exception.Message);
        }
        finally
        {
            if (reader != null)
            {
                reader.Close();
            }
        }

        return xmlDocument.InnerXml;
    }

    /// <summary>
    /// A null version sorts before any real version. For example, (null, 1.0) gives -1, (1.0, null)
    /// gives 1, and (null, null) gives 0. Otherwise Version.CompareTo compares part by part as
    /// numbers, so 1.2 is less than 1.10.
    /// </summary>
    protected static int CompareVersions(System.Version left, System.Version right)
    {
        if (left == null)
        {
            if (right == null)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }
        else if (right == null)
        {
            return 1;
        }

        return left.CompareTo(right);
    }

    /// <summary>
    /// Compares Key() with MinimumVersionAttribute as text, ignoring case. It is not a numeric
    /// comparison: "10" sorts before "9". Key() at or after the threshold gives true.
    /// </summary>
    public bool IsMinimumVersion()
    {
        if (this.Key() == null || string.Compare(this.Key(), MinimumVersionAttribute, true) < 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Chooses the signature builder by the prefix of Key(). PrefixAttribute is tested first, so a
    /// key that starts with both prefixes uses BuildSignature. A key matching neither gives null.
    /// </summary>
    public string HasDownloadUrl()
    {
        if (this.Key() == null)
        {
            return null;
        }

        if (this.Key().StartsWith(PrefixAttribute))
        {
            return this.BuildSignature();
        }
        else if (this.Key().StartsWith(SourcePrefixAttribute))
        {
            return this.BuildSourceSignature();
        }

        return null;
    }

    /// <summary>
    /// Builds a signature that does not depend on attribute order. Every attribute except
    /// ArgumentsAttribute (compared ignoring case) goes into a SortedList keyed by name, and the 30
    /// is only an initial capacity. SeparatorAttribute is then taken out. Note that its removal
    /// uses the list's case-sensitive key match, not the case-insensitive test used for
    /// ArgumentsAttribute. Each trimmed name/value pair is appended with a fixed format, the last
    /// character is dropped, and the text is hashed. An element with no remaining attributes hashes
    /// the empty string. Any exception gives null.
    /// </summary>
    private string BuildSignature()
    {
        StringBuilder builder = null;
        SortedList attributes = null;
        IEnumerator enumerator = null;
        XmlAttribute attribute = null;
        IDictionaryEnumerator entries = null;
        string key = null, value = null, result = null;
        IDisposable disposable;

        try
        {
            if (this.Node() == null)
            {
                return null;
            }

            if (this.Node().Attributes == null)
            {
                return null;
            }

            attributes = new SortedList(30);

            enumerator = this.Node().Attributes.GetEnumerator();
            try
            {
                while (enumerator.MoveNext() == true)
                {
                    attribute = (XmlAttribute)enumerator.Current;

                    if (string.Compare(attribute.Name, ArgumentsAttribute, true) == 0)
                    {
                        continue;
                    }
                    else if (attributes.Contains(attribute.Name) == true)
                    {
                        continue;
                    }

                    attributes.Add(attribute.Name, attribute.Value);
                }
            }
            finally
            {
                disposable = enumerator as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }

            try
            {
                if (attributes.Contains(SeparatorAttribute) == true)
                {
                    attributes.Remove(SeparatorAttribute);
                }
            }
            catch { }

            builder = new StringBuilder();

            entries = attributes.GetEnumerator();
            try
            {
                while (true == entries.MoveNext())
                {
                    key = (string)entries.Key;
                    value = (string)entries.Value;

                    if (key != null)
                    {
                        key = key.Trim();
                    }
                    if (value != null)
                    {
                        value = value.Trim();
                    }

                    builder.AppendFormat(Localizer.b("MnAw", 15), key, value);
                }
            }
            finally
            {
                disposable = entries as IDisposable;

                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }

            // Removes exactly one character from the end of the built text, and only when
            // something was appended.
            if (builder.Length > 0)
            {
                builder.Remove(builder.Length - 1, 1);
            }

            result = HashHelper.ComputeTextHash(builder.ToString());
            return result;
        }
        catch
        {
        }

        return null;
    }

    private string BuildSourceSignature()
    {
        return null;
    }

    /// <summary>
    /// True when the XPath query returns at least one node. A null element, a null list or an
    /// exception gives false. Save uses this to decide whether to call RemoveChildren.
    /// </summary>
    protected bool HasContent()
    {
        bool hasContent = default(bool);
        string path;
        XmlNodeList nodes;

        if (this.Node() == null)
        {
            return false;
        }

        try
        {
            path = Localizer.b("YoBZ159pXzpj3aU=", 18);
            nodes = this.Node().SelectNodes(path);

            if (nodes == null)
            {
                return false;
            }
            if (nodes.Count > 0)
            {
                hasContent = true;
            }
        }
        catch
        {
            return false;
        }

        return hasContent;
    }

    /// <summary>
    /// Removes the nodes matched by a fixed XPath query, then every comment node directly under the
    /// element. Errors are logged through FromPath rather than thrown.
    /// </summary>
    public virtual void RemoveChildren()
    {
        XmlNodeList nodes = default(XmlNodeList);
        XmlNode child = default(XmlNode), next;
        IEnumerator enumerator = default(IEnumerator);
        XmlNode item = default(XmlNode);
        string path;
        IDisposable disposable;

        try
        {
            if (this.Node() == null)
            {
                return;
            }

            path = Localizer.b("kOEgHolD", 3);
            nodes = this.Node().SelectNodes(path);

            if (nodes != null)
            {
                // the selection is read as it is enumerated: it is copied before its nodes are removed
                ArrayList selected = new ArrayList();
                foreach (XmlNode node in nodes)
                {
                    selected.Add(node);
                }
                enumerator = selected.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext() == true)
                    {
                        item = (XmlNode)enumerator.Current;
                        // Each removal has its own try, so a failed removal is logged and the loop
                        // moves on. For example, a matched node that is not a direct child makes
                        // RemoveChild throw.
                        try
                        {
                            this.Node().RemoveChild(item);
                        }
                        catch (Exception exception)
                        {
                            FromPath(Localizer.b("pnhZJwGREI8oujZBK8jFPQ==", 3) + exception.Message);
                        }
                    }
                }
                finally
                {
                    disposable = enumerator as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }

            child = this.Node().FirstChild;
            while (child != null)
            {
                // NextSibling is read before removal, because a detached node no longer links to
                // its old siblings and the walk would stop.
                next = child.NextSibling;
                if (child.NodeType == XmlNodeType.Comment)
                {
                    this.Node().RemoveChild(child);
                }
                child = next;
            }
        }
        catch (XmlException xmlException)
        {
            FromPath(Localizer.b("pnhZJwGREI8oujZBK8jFPQ==", 3) + xmlException.Message);
        }
        catch (Exception exception)
        {
            FromPath(Localizer.b("pnhZJwGREI8oujZBK8jFPQ==", 3) + exception.Message);
        }

        return;
    }

    /// <summary>
    /// Detaches the first node matched by a fixed XPath query, if there is one and it is a direct
    /// child. A null element, no match or any error leaves the element unchanged and reports
    /// nothing.
    /// </summary>
    protected internal void Persist()
    {
        XmlNode found;
        string path;
        try
        {
            if (this.Node() == null)
            {
                return;
            }

            path = Localizer.b("P1max5FrAZvgmxI=", 10);
            found = this.Node().SelectSingleNode(path);

            if (found == null)
            {
                return;
            }

            this.Node().RemoveChild(found);
        }
        catch
        {
        }

        return;
    }

    /// <summary>
    /// Forwards with an empty prefix for the log messages.
    /// </summary>
    public virtual bool Save(string path)
    {
        return this.Save(path, "");
    }

    /// <summary>
    /// Logs the start with Name() and the path. An empty path or a missing document is logged as a
    /// failure and returns false without touching the disk. Otherwise it may strip children from
    /// the in-memory document, so the loaded document changes too. It then creates the target
    /// directory if needed, writes the whole document, and returns true only after the write
    /// succeeds.
    /// </summary>
    public virtual bool Save(string path, string prefix)
    {
        string directory;
        bool saved = false;
        // Used as the second argument of every Localizer.b call in this method.
        int key = 7;

        FromXml(prefix + Localizer.b("h6KpMIiKRl8=", key) + this.Name() + Localizer.b("q5nn41SEEKs=", key) + path);

        if (string.IsNullOrEmpty(path))
        {
            FromPath(prefix + FallbackPath + Localizer.b("Q072bTj3IsM=", key));
            return saved;
        }

        if (this.Document() == null)
        {
            FromPath(prefix + FallbackPath + Localizer.b("Q072bTj3IsM=", key));
            return saved;
        }

        try
        {
            if (this.HasContent())
            {
                this.RemoveChildren();
            }

            // GetDirectoryName gives an empty string for a bare file name. The directory step is
            // then skipped and the file is written relative to the current directory.
            directory = System.IO.Path.GetDirectoryName(path);

            if (!string.IsNullOrEmpty(directory) && !System.IO.Directory.Exists(directory))
            {
                System.IO.Directory.CreateDirectory(directory);
            }

            this.Document().Save(path);
            saved = true;
            FromXml(prefix + FallbackPath + Localizer.b("Q072bTj3IsM=", key));
        }
        catch (XmlException xmlException)
        {
            FromPath(prefix + FallbackPath + Localizer.b("Q072bTj3IsM=", key) + xmlException.Message);
            return saved;
        }
        catch (Exception exception)
        {
            FromPath(prefix + FallbackPath + Localizer.b("Q072bTj3IsM=", key) + exception.Message);
            return saved;
        }

        return saved;
    }

    /// <summary>
    /// The three overloads are chosen by the type of the fallback: string, int or bool. The int and
    /// bool forms defer to XmlHelper to parse the attribute.
    /// </summary>
    protected static string ReadAttribute(XmlNode node, string attributeName, string defaultValue)
    {
        return XmlHelper.ReadAttributeOr(node, attributeName, defaultValue);
    }

    protected static int ReadAttribute(XmlNode node, string attributeName, int defaultValue)
    {
        return XmlHelper.ReadInt(node, attributeName, defaultValue);
    }

    protected static bool ReadAttribute(XmlNode node, string attributeName, bool defaultValue)
    {
        return XmlHelper.ReadBool(node, attributeName, defaultValue);
    }

    /// <summary>
    /// Writes through XmlHelper.TrySetAttribute on this item's element.
    /// </summary>
    protected void WriteAttribute(string attributeName, string value)
    {
        XmlHelper.TrySetAttribute(this.Node(), attributeName, value);
    }

    /// <summary>
    /// Returns the trimmed text of one fixed attribute on the first node the XPath query matches.
    /// For example, text "  5 " comes back as "5". An attribute that is present but empty comes
    /// back empty, not as defaultValue. An empty path, a null element, no match, a missing
    /// attribute, or an exception such as an invalid XPath gives defaultValue.
    /// </summary>
    protected string ReadNodeValue(string path, string defaultValue)
    {
        XmlNode found = default(XmlNode);
        XmlAttributeCollection attributes = default(XmlAttributeCollection);
        XmlAttribute attribute = default(XmlAttribute);
        string value = default(string);

        try
        {
            if (string.IsNullOrEmpty(path) || this.Node() == null)
            {
                return defaultValue;
            }

            found = this.Node().SelectSingleNode(path);
            if (found == null)
            {
                return defaultValue;
            }

            attributes = found.Attributes;
            if (attributes == null)
            {
                return defaultValue;
            }

            attribute = attributes[Localizer.b("5ccgy8Utkso=", 9)];
            if (attribute == null)
            {
                return defaultValue;
            }

            value = attribute.Value;
            if (!string.IsNullOrEmpty(value))
            {
                value = value.Trim();
            }

            return value;
        }
        catch
        {
        }

        return defaultValue;
    }

    /// <summary>
    /// Compare-and-swap loop. If another thread changed the field between the read and the
    /// exchange, CompareExchange returns the newer value and the loop retries from it, so neither
    /// registration is lost. Combining with a null handler leaves the list as it was.
    /// </summary>
    public static void AddChangeHandler(ChangeHandler handler)
    {
        ChangeHandler current = changed;
        while (true)
        {
            ChangeHandler previous = current;
            ChangeHandler combined = (ChangeHandler)Delegate.Combine(previous, handler);
            current = Interlocked.CompareExchange(ref changed, combined, previous);
            if ((object)current == (object)previous)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Same retry loop as AddChangeHandler. Delegate.Remove drops the last matching registration
    /// and leaves the list unchanged if the handler was never added.
    /// </summary>
    public static void RemoveChangeHandler(ChangeHandler handler)
    {
        ChangeHandler current = changed;
        while (true)
        {
            ChangeHandler previous = current;
            ChangeHandler reduced = (ChangeHandler)Delegate.Remove(previous, handler);
            current = Interlocked.CompareExchange(ref changed, reduced, previous);
            if ((object)current == (object)previous)
            {
                break;
            }
        }
    }

    protected static void RaiseChanged(LogEntry entry)
    {
        ChangeHandler handler;
        try
        {
            // The field is copied to a local, so a concurrent removal cannot null it between the
            // check and the call.
            handler = changed;
            if (handler == null)
            {
                return;
            }

            if (entry == null)
            {
                return;
            }

            // The sender is always null because raising is static. As with any multicast call, a
            // throwing handler stops the ones after it, and the catch swallows the exception.
            handler(null, entry);
        }
        catch
        {
        }

        return;
    }

    protected static void OnChanged(LogEntry entry)
    {
        RaiseChanged(entry);
    }

    /// <summary>
    /// FromXml, FromPath and TrySetPath differ only in the level they attach: LogLevel2.a, .h and
    /// .d. Save uses FromXml for its start and success messages and FromPath for failures.
    /// </summary>
    protected static void FromXml(string text)
    {
        OnChanged(new LogEntry(LogLevel2.a, text));
    }

    protected static void FromPath(string text)
    {
        OnChanged(new LogEntry(LogLevel2.h, text));
    }

    protected static void TrySetPath(string text)
    {
        OnChanged(new LogEntry(LogLevel2.d, text));
    }

    protected static void LogDebug(string text)
    {
    }

    /// <summary>
    /// Handlers receive a null sender and a non-null entry, because RaiseChanged skips null
    /// entries.
    /// </summary>
    public delegate void ChangeHandler(object sender, LogEntry entry);
}
