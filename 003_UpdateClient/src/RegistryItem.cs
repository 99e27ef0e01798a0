/*
 * Wraps one XML configuration element that describes a registry value, and reads its hive, view,
 * subkey, path, value kind, default, target profile, enabled flag, fixed mode and value from
 * attributes or a child node. Getters fall back to set defaults when a read or parse throws.
 * TryAppendList checks those properties and appends one line per problem to a StringBuilder; with
 * a shared list it also flags items whose IsReady descriptions repeat. CompareWith sets the
 * loadState of this item and of a second item from whether their settings match, and ApplyItem
 * switches on that loadState to log or discard each item's description.
 */
using Microsoft.Win32;

using System;
using System.Collections;
using System.Text;
using System.Xml;

public class RegistryItem : ConfigNode
{
    /// <summary>
    /// Attribute names filled once by the static constructor and read by the property getters
    /// below.
    /// </summary>
    private static readonly string csPathAttribute;
    private static readonly string csHiveAttribute;
    private static readonly string csViewAttribute;
    private static readonly string csSubKeyAttribute;
    private static readonly string csKindAttribute;
    private static readonly string csDefaultValueAttribute;
    private static readonly string csTargetAttribute;
    private static readonly string csEnabledAttribute;
    private static readonly string csFixedAttribute;
    private static readonly string csValueAttribute;
    private static readonly string csDefaultValueFallback;
    private static char[] caSpecialChars;

    public static readonly string NamespaceUri;

    /// <summary>
    /// NonSerialized keeps this field out of binary serialization of the object.
    /// </summary>
    [NonSerialized]
    internal string CachedValue;

    public enum eFixed
    {
        Unknown,
        Fixed,
        NonFixed,
    }

    public enum eKind
    {
        String,
        ExpandString,
        DWord,
        QWord,
        Unknown
    }

    /// <summary>
    /// Runs once before the first use of the type, so every attribute name is set before any getter
    /// reads it; all of them come from Localizer.b with the same key 7.
    /// </summary>
    static RegistryItem()
    {
        int liKey = 7;

        csPathAttribute = Localizer.b("", liKey);
        csHiveAttribute = Localizer.b("", liKey);
        csViewAttribute = Localizer.b("", liKey);
        csSubKeyAttribute = Localizer.b("", liKey);
        csKindAttribute = Localizer.b("", liKey);
        csDefaultValueAttribute = Localizer.b("", liKey);
        csTargetAttribute = Localizer.b("", liKey);
        csEnabledAttribute = Localizer.b("", liKey);
        csFixedAttribute = Localizer.b("", liKey);
        csValueAttribute = Localizer.b("", liKey);
        csDefaultValueFallback = Localizer.b("", liKey);
        caSpecialChars = new char[] { '"', '\'', '&', '<', '>' };
        NamespaceUri = Localizer.b("", liKey);
    }

    /// <summary>
    /// Hands the element to the base Node method; every property below reads its attributes from
    /// that node.
    /// </summary>
    public RegistryItem(XmlNode In_Node)
    {
        base.Node(In_Node);
    }

    #region Public Properties

    public string Path
    {
        get
        {
            return XmlHelper.ReadAttributeOrDefault(base.Node(), csPathAttribute, null, null);
        }
    }

    protected RegistryHive2 State
    {
        get
        {
            try
            {
                // A missing hive, an unparseable one or any exception all end as
                // RegistryHive2.Unknown.
                return ConfigValueMapper.ParseHive(XmlHelper.ReadAttributeOr(base.Node(), csHiveAttribute, null), RegistryHive2.Unknown);
            }
            catch { }
            return RegistryHive2.Unknown;
        }
    }

    public string StateText
    {
        get
        {
            return ConfigValueMapper.GetRegistryHiveLabel(State);
        }
    }

    /// <summary>
    /// A missing or empty attribute, a parse failure and an exception all give Registry32, so
    /// Default is returned only when the attribute parses to it.
    /// </summary>
    public RegistryView View
    {
        get
        {
            try
            {
                string lsView = XmlHelper.ReadAttributeOr(base.Node(), csViewAttribute, null);

                if (string.IsNullOrEmpty(lsView))
                {
                    return RegistryView.Registry32;
                }

                return ConfigValueMapper.ParseRegistryView(lsView, RegistryView.Registry32);
            }
            catch { }
            return RegistryView.Registry32;
        }
    }

    public string SubKey
    {
        get
        {
            return XmlHelper.ReadAttributeOr(base.Node(), csSubKeyAttribute, null);
        }
    }

    /// <summary>
    /// Only an absent attribute (null) defaults to String; a present but unparseable value, even an
    /// empty one, goes to the parser and ends as Unknown.
    /// </summary>
    public RegistryValueKind ValueKind
    {
        get
        {
            try
            {
                string lsKind = XmlHelper.ReadAttributeOr(base.Node(), csKindAttribute, null);

                if (lsKind == null)
                {
                    return RegistryValueKind.String;
                }

                return ConfigValueMapper.ParseRegistryValueKind(lsKind, RegistryValueKind.Unknown);
            }
            catch { }
            return RegistryValueKind.Unknown;
        }
    }

    /// <summary>
    /// The same fallback text is used when the attribute is absent and when the read throws.
    /// </summary>
    public string DefaultValue
    {
        get
        {
            try
            {
                return XmlHelper.ReadAttributeOr(base.Node(), csDefaultValueAttribute, csDefaultValueFallback);
            }
            catch { }
            return csDefaultValueFallback;
        }
    }

    /// <summary>
    /// A missing attribute passes "" and a failed read leaves null; both go to ParseClientProfile,
    /// which falls back to Default2.
    /// </summary>
    public ClientProfile Target
    {
        get
        {
            string lsTarget = null;

            try
            {
                lsTarget = XmlHelper.ReadAttributeOr(base.Node(), csTargetAttribute, "");
            }
            catch { }

            return ConfigValueMapper.ParseClientProfile(lsTarget, ClientProfile.Default2);
        }
    }

    /// <summary>
    /// Three states: null when the attribute is missing or empty, or when bool.Parse rejects it
    /// (for example "yes"); otherwise the parsed true or false.
    /// </summary>
    protected bool? Enabled
    {
        get
        {
            try
            {
                if (!string.IsNullOrEmpty(XmlHelper.ReadAttributeOr(base.Node(), csEnabledAttribute, null)))
                {
                    return bool.Parse(base.Node().Attributes[csEnabledAttribute].Value);
                }
            }
            catch { }

            return null;
        }
    }

    public CompareOptions Fixed2
    {
        get
        {
            string lsFixed = null;

            try
            {
                lsFixed = XmlHelper.ReadAttributeOr(base.Node(), csFixedAttribute, "");
            }
            catch { }

            return ConfigValueMapper.ParseViewMode(lsFixed, CompareOptions.Default);
        }
    }

    /// <summary>
    /// The child node wins over the attribute whenever its InnerText is non-empty.
    /// </summary>
    protected string NodeValue
    {
        get
        {
            try
            {
                XmlNode lcValueNode = base.Node().SelectSingleNode(Localizer.b("", 11));

                if (lcValueNode != null)
                {
                    string lsText = lcValueNode.InnerText;

                    // The emptiness test runs before Trim, so a child whose text is "  " returns
                    // "" instead of falling back to the attribute.
                    if (!string.IsNullOrEmpty(lsText))
                    {
                        return lsText.Trim();
                    }
                }
            }
            catch { }

            try
            {
                // When the attribute is missing the indexer gives null and .Value throws; the
                // catch turns that into a null result.
                string lsValue = base.Node().Attributes[csValueAttribute].Value;

                if (lsValue == null)
                {
                    return null;
                }

                string lsTrimmed = lsValue.Trim();

                // Whitespace-only values are kept as they are: "  " returns "  ", while " x "
                // returns "x".
                return string.IsNullOrEmpty(lsTrimmed) ? lsValue : lsTrimmed;
            }
            catch { }

            return null;
        }
    }

    /// <summary>
    /// Starts from a default label and replaces it according to View; the result is the first
    /// argument of IsReady.
    /// </summary>
    public string KeyName
    {
        get
        {
            int liKey = 0;
            string lsName = Localizer.b("", liKey);

            switch (View)
            {
                case RegistryView.Default:
                    lsName = Localizer.b("", liKey);
                    break;
                case RegistryView.Registry64:
                    lsName = Localizer.b("", liKey);
                    break;
                case RegistryView.Registry32:
                    lsName = Localizer.b("", liKey);
                    break;
            }

            return lsName;
        }
    }

    /// <summary>
    /// Hides the base member: null Path gives null, an empty Path gives a localized text, and any
    /// other Path is returned unchanged.
    /// </summary>
    public new string Node
    {
        get
        {
            string lsPath = Path;

            if (lsPath == null)
            {
                return null;
            }

            if (string.IsNullOrEmpty(lsPath))
            {
                return Localizer.b("", 7);
            }

            return lsPath;
        }
    }

    /// <summary>
    /// Builds the item's one-line description; only for the default client profile is Node added as
    /// a fourth format argument. TryAppendList uses it as the identity for duplicate checks and
    /// ApplyItem uses it in messages. If formatting throws, the initial text remains.
    /// </summary>
    public new string IsReady
    {
        get
        {
            int liKey = 0;
            string lsText = Localizer.b("", liKey);

            try
            {
                if (ConfigValueMapper.IsClientProfileDefault(Target))
                {
                    lsText = string.Format(Localizer.b("", liKey), KeyName, StateText, SubKey, Node);
                }
                else
                {
                    lsText = string.Format(Localizer.b("", liKey), KeyName, StateText, SubKey);
                }
            }
            catch { }

            return lsText;
        }
    }

    #endregion

    #region Protected Properties

    /// <summary>
    /// True when Enabled is absent or true, false only for an explicit false. TryAppendList,
    /// CompareWith and ApplyAll call the base IsEmpty() method, not this property.
    /// </summary>
    protected new bool IsEmpty
    {
        get
        {
            bool? lbEnabled = Enabled;

            return !lbEnabled.HasValue || lbEnabled.Value;
        }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Passes no seen list, so the duplicate check in TryAppendList is skipped.
    /// </summary>
    public override bool TryAppend(StringBuilder In_Output, string In_Indent)
    {
        return TryAppendList(In_Output, In_Indent, null);
    }

    /// <summary>
    /// Checks do not stop at the first failure: each problem appends its own indented line and
    /// clears the result, so one item can report several. With a null builder the lines go to a
    /// local one and only the bool reaches the caller.
    /// </summary>
    public override bool TryAppendList(StringBuilder In_Output, string In_Indent, ArrayList In_Seen)
    {
        int liKey = 10;
        bool lbResult = true;

        if (In_Output == null)
        {
            In_Output = new StringBuilder();
        }

        if (In_Indent == null)
        {
            In_Indent = "";
        }

        try
        {
            if (base.IsEmpty())
            {
                In_Output.AppendLine(In_Indent + Localizer.b("", liKey));
                lbResult = false;
            }

            if (Path == null)
            {
                In_Output.AppendLine(In_Indent + Localizer.b("", liKey));
                lbResult = false;
            }

            // Compares against the enum's zero value; since State maps every failure to Unknown,
            // this catches whatever hive value that zero stands for.
            if (State == default(RegistryHive2))
            {
                In_Output.AppendLine(In_Indent + Localizer.b("", liKey) + Node + Localizer.b("", liKey));
                lbResult = false;
            }

            if (View == RegistryView.Default)
            {
                In_Output.AppendLine(In_Indent + Localizer.b("", liKey) + Node + Localizer.b("", liKey));
                lbResult = false;
            }
            else if (View == RegistryView.Registry64 && !Environment.Is64BitOperatingSystem)
            {
                // A 64-bit view is refused when Environment.Is64BitOperatingSystem is false.
                In_Output.AppendLine(In_Indent + Localizer.b("", liKey) + Node + Localizer.b("", liKey));
                lbResult = false;
            }

            // An absent kind attribute reads as String, so only a present, unparseable kind fails
            // here.
            if (ValueKind == RegistryValueKind.Unknown)
            {
                In_Output.AppendLine(In_Indent + Localizer.b("", liKey) + Node + Localizer.b("", liKey));
                lbResult = false;
            }

            // A MultiString value needs a non-empty default value.
            if (ValueKind == RegistryValueKind.MultiString && string.IsNullOrEmpty(DefaultValue))
            {
                In_Output.AppendLine(In_Indent + Localizer.b("", liKey) + Node + Localizer.b("", liKey));
                lbResult = false;
            }

            if (string.IsNullOrEmpty(SubKey))
            {
                In_Output.AppendLine(In_Indent + Localizer.b("", liKey) + Node + Localizer.b("", liKey));
                lbResult = false;
            }

            // When Target is the enum's zero value, the item must carry a value, and Fixed2 must
            // be either its zero value or Fixed.
            if (Target == default(ClientProfile))
            {
                if (NodeValue == null)
                {
                    In_Output.AppendLine(In_Indent + Localizer.b("", liKey) + Node + Localizer.b("", liKey));
                    lbResult = false;
                }

                if (Fixed2 != default(CompareOptions) && Fixed2 != CompareOptions.Fixed)
                {
                    In_Output.AppendLine(In_Indent + Localizer.b("", liKey) + Node + Localizer.b("", liKey));
                    lbResult = false;
                }
            }

            // The first item with a given description is added to In_Seen; any later item with the
            // same text is reported. Example: if A and B both describe the same key, A is recorded
            // and B fails.
            if (In_Seen != null)
            {
                string lsDescription = IsReady;

                if (In_Seen.Contains(lsDescription))
                {
                    In_Output.AppendLine(In_Indent + Localizer.b("", liKey) + Node + Localizer.b("", liKey));
                    lbResult = false;
                }
                else
                {
                    In_Seen.Add(lsDescription);
                }
            }
        }
        catch (Exception lcException)
        {
            // Any exception thrown during the checks is reported as a line holding its message and
            // makes the result false.
            In_Output.AppendLine(In_Indent + Localizer.b("", liKey) + lcException.Message);
            lbResult = false;
        }

        return lbResult;
    }

    /// <summary>
    /// loadState starts as Folder and stays so when the other item is null or empty. Otherwise the
    /// first property that differs ends the chain. Values are compared only for the default client
    /// profile, and strings are compared case-sensitively. Enabled compares as nullable, so null
    /// and false differ. A difference marks this item File2 and the other Document2; a match marks
    /// both Archive.
    /// </summary>
    public ItemKind CompareWith(RegistryItem In_Right)
    {
        loadState = ItemKind.Folder;

        if (In_Right == null || ((ConfigNode)In_Right).IsEmpty())
        {
            return loadState;
        }

        bool lbDifferent = false;

        if (ConfigValueMapper.IsClientProfileDefault(Target) && string.Compare(NodeValue, In_Right.NodeValue, false) != 0)
        {
            lbDifferent = true;
        }
        else if (ValueKind != In_Right.ValueKind)
        {
            lbDifferent = true;
        }
        else if (Enabled != In_Right.Enabled)
        {
            lbDifferent = true;
        }
        else if (string.Compare(DefaultValue, In_Right.DefaultValue, false) != 0)
        {
            lbDifferent = true;
        }
        else if (Target != In_Right.Target)
        {
            lbDifferent = true;
        }
        else if (Fixed2 != In_Right.Fixed2)
        {
            lbDifferent = true;
        }

        if (lbDifferent)
        {
            loadState = ItemKind.File2;
            In_Right.loadState = ItemKind.Document2;
        }
        else
        {
            loadState = ItemKind.Archive;
            In_Right.loadState = ItemKind.Archive;
        }

        return loadState;
    }

    #endregion

    #region Helper Methods

    /// <summary>
    /// Returns the first entry with the same hive, view and subkey (ordinal, case-sensitive) and a
    /// path equal ignoring case. A null entry throws inside the try and is skipped; no match gives
    /// null.
    /// </summary>
    public static RegistryItem FindItem(RegistryItem[] In_Items, RegistryItem In_Item)
    {
        if (In_Items == null || In_Item == null)
        {
            return null;
        }

        for (int liIndex = 0; liIndex < In_Items.Length; liIndex++)
        {
            RegistryItem lcItem = In_Items[liIndex];

            try
            {
                if (lcItem.State == In_Item.State
                    && lcItem.View == In_Item.View
                    && lcItem.SubKey == In_Item.SubKey
                    && string.Compare(lcItem.Path, In_Item.Path, true) == 0)
                {
                    return lcItem;
                }
            }
            catch { }
        }

        return null;
    }

    /// <summary>
    /// Items whose base IsEmpty() is true are skipped. The foreach cast throws InvalidCastException
    /// on any entry that is not a RegistryItem, and a null list throws.
    /// </summary>
    public static void ApplyAll(ArrayList In_Items, bool In_Apply)
    {
        foreach (RegistryItem lcItem in In_Items)
        {
            if (((ConfigNode)lcItem).IsEmpty())
            {
                continue;
            }

            ApplyItem(lcItem, In_Apply);
        }
    }

    /// <summary>
    /// With In_Apply set, the Folder, File2, Link and Archive states pass a message to
    /// ConfigNode.Discard; without it, Folder, File2, Link and Image go to LogAtLevelA and any
    /// other state does nothing.
    /// </summary>
    public static void ApplyItem(RegistryItem In_Item, bool In_Apply)
    {
        int liKey = 11;

        if (In_Item == null)
        {
            return;
        }

        string lsDescription = In_Item.IsReady;

        if (In_Apply)
        {
            switch (In_Item.loadState)
            {
                case ItemKind.Folder:
                    ConfigNode.Discard(ConfigNode.FirstKey + Localizer.b("", liKey) + lsDescription + Localizer.b("", liKey));
                    return;
                case ItemKind.File2:
                    ConfigNode.Discard(ConfigNode.FirstKey + Localizer.b("", liKey) + lsDescription + Localizer.b("", liKey));
                    return;
                case ItemKind.Link:
                    ConfigNode.Discard(ConfigNode.FirstKey + Localizer.b("", liKey) + lsDescription + Localizer.b("", liKey));
                    return;
                case ItemKind.Archive:
                    ConfigNode.Discard(ConfigNode.FirstKey + Localizer.b("", liKey) + lsDescription + Localizer.b("", liKey));
                    return;
            }

            // Reached for any state not listed above; the message ends with that state's kind
            // name.
            ConfigNode.LogAtLevelG(ConfigNode.FirstKey + Localizer.b("", liKey) + lsDescription + Localizer.b("", liKey) + ConfigValueMapper.GetKindName(In_Item.loadState));
            return;
        }

        switch (In_Item.loadState)
        {
            case ItemKind.Folder:
                ConfigNode.LogAtLevelA(ConfigNode.FirstKey + Localizer.b("", liKey) + lsDescription + Localizer.b("", liKey));
                return;
            case ItemKind.File2:
                ConfigNode.LogAtLevelA(ConfigNode.FirstKey + Localizer.b("", liKey) + lsDescription + Localizer.b("", liKey));
                return;
            case ItemKind.Link:
                ConfigNode.LogAtLevelA(ConfigNode.FirstKey + Localizer.b("", liKey) + lsDescription + Localizer.b("", liKey));
                return;
            case ItemKind.Image:
                ConfigNode.LogAtLevelA(ConfigNode.FirstKey + Localizer.b("", liKey) + lsDescription + Localizer.b("", liKey));
                return;
        }
    }

    #endregion
}
