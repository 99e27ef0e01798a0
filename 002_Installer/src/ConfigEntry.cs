/*
 * ConfigEntry wraps one XML node and reads its name, kind, mode and title attributes, each with a
 * fallback when the attribute is absent or unparsable. TryWriteItems checks those values and
 * appends one message line per problem to a StringBuilder. FindMatch pairs an entry with the
 * same-named entry in another set, and CompareWith then sets the State of both entries. ApplyAll
 * and ApplyOne report each entry by that State, so CompareWith must run first or the State is
 * whatever was set before.
 */
using System;
using System.Collections;
using System.Text;
using System.Xml;

public class ConfigEntry : PatchNode {
    /// <summary>
    /// All attribute names are assigned once, in the static constructor, before any instance reads
    /// them.
    /// </summary>
    public static readonly string KeyAlias;
    public static readonly string NameAttribute;
    public static readonly string KindAttribute;
    public static readonly string ModeAttribute;
    public static readonly string TitleAttribute;
    public static readonly string ValueAttribute;
    public static readonly string TextAttribute;
    [NonSerialized]
    internal string CachedText;

    public ConfigEntry(XmlNode node) {
        base.SetNode(node);
    }

    public string Name() { return XmlHelper.ReadAttributeOr(base.Node(), NameAttribute, null); }
    /// <summary>
    /// Hides the base Node(), so base.Node() is needed to reach the XML node. An absent or empty
    /// kind attribute gives Kind.First. A value that cannot be parsed, or whose parse throws, gives
    /// Kind.Zero.
    /// </summary>
    protected new Kind Node() {
        string value = XmlHelper.ReadAttributeOr(base.Node(), KindAttribute, null);
        if (string.IsNullOrEmpty(value) == false) {
            try {
                return EnumTextExtensions.ToName(value, Kind.Zero);
            } catch (Exception)  {}
            return Kind.Zero;
        }
        return Kind.First;
    }
            
    /// <summary>
    /// This follows the same pattern as Node(). An absent or empty mode attribute gives
    /// Stage.Third, while an unparsable mode gives Stage.Fifth.
    /// </summary>
    protected new Stage HasUpdate() {
        string value = XmlHelper.ReadAttributeOr(base.Node(), ModeAttribute, null);
        if (string.IsNullOrEmpty(value) == false) {
            try {
                return EnumTextExtensions.ParseColorScheme(value, Stage.Fifth);
            } catch (Exception) {}
            return Stage.Fifth;
        }
        return Stage.Third;
    }

    /// <summary>
    /// Returns the title attribute, or null when it is absent.
    /// </summary>
    public new string IsNodeMissing() { return XmlHelper.ReadAttributeOrDefault(base.Node(), TitleAttribute, null, null); }

    public override bool TryWrite(StringBuilder xml, string indent) { return TryWriteItems(xml, indent, null); }
    /// <summary>
    /// Runs every check rather than stopping at the first failure, and returns false if any check
    /// failed. When xml is null, the messages go to a fresh builder that the caller never sees. Any
    /// exception becomes one message line and a false result.
    /// </summary>
    public override bool TryWriteItems(StringBuilder xml, string indent, ArrayList idList) {
        bool isOk = true;
        if (xml == null) {
            xml = new StringBuilder();
        }
        if (indent == null) {
            indent = "";
        }
        try {
            if (base.IsNodeMissing()) {
                xml.AppendLine(indent + Logger.Decode("", 8));
                isOk = false;
            }
            if (string.IsNullOrEmpty(Name())) {
                xml.AppendLine(indent + Logger.Decode("", 8));
                isOk = false;
            }
            IsNodeMissing();
            // Stage.Second only needs a non-null title, so an empty title passes. Stage.Third and
            // Stage.Fourth need a non-empty title. Stage.Fifth, which is also what an unparsable
            // mode yields, always fails. Other stages are not checked.
            switch (HasUpdate()) {
            case Stage.Second:
                if (IsNodeMissing() == null) {
                    xml.AppendLine(indent + Logger.Decode("", 8) + Name() + Logger.Decode("", 8));
                    isOk = false;
                }
                break;
            case Stage.Third:
            case Stage.Fourth:
                if (string.IsNullOrEmpty(IsNodeMissing())) {
                    xml.AppendLine(indent + Logger.Decode("", 8) + Name() + Logger.Decode("", 8));
                    isOk = false;
                }
                break;
            case Stage.Fifth:
                xml.AppendLine(indent + Logger.Decode("", 8) + Name() + Logger.Decode("", 8));
                isOk = false;
                break;
            }
            // A shared idList catches names repeated across entries. For the names "a", "b", "a",
            // the first two are added and the third is reported as a duplicate.
            if (idList != null) {
                string name = Name();
                if (idList.Contains(name)) {
                    xml.AppendLine(indent + Logger.Decode("", 8) + Name() + Logger.Decode("", 8));
                    isOk = false;
                } else {
                    idList.Add(name);
                }
            }
            // Kind.Zero only arises from a kind attribute that is present but could not be parsed.
            if (Node() == Kind.Zero) {
                xml.AppendLine(indent + Logger.Decode("", 8) + Name() + Logger.Decode("", 8));
                isOk = false;
            }
        } catch (Exception ex) {
            xml.AppendLine(indent + Logger.Decode("", 8) + ex.Message);
            isOk = false;
        }
        return isOk;
    }
    
    #region Compare

    /// <summary>
    /// Returns the first entry whose name matches under a culture-sensitive, case-sensitive
    /// comparison. A null array or entry gives null. An element whose comparison throws, such as a
    /// null element, is skipped.
    /// </summary>
    public static ConfigEntry FindMatch(ConfigEntry[] entries, ConfigEntry entry) {
        if (entries != null && entry != null) {
            for (int i = 0; i < entries.Length; i++) {
                ConfigEntry currEntry = entries[i];
                try {
                    switch (string.Compare(currEntry.Name(), entry.Name(), false)) {
                    case 0:
                        return currEntry;
                    default:
                        continue;
                    }
                } catch {
                    continue;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The State starts as Added and stays Added, with the other entry untouched, when that entry
    /// is null or its node is missing. Kind, mode and title are compared in that order. Any
    /// difference makes this entry Newer and the other Outdated; otherwise both become Same.
    /// </summary>
    public UpdateStatus CompareWith(ConfigEntry entry) {
        this.State = UpdateStatus.Added;
        if (entry == null || ((PatchNode)entry).IsNodeMissing()) {
            return this.State;
        }

        bool isChanged = false;
        if (this.Node() != entry.Node()) {
            isChanged = true;
        } else if (this.HasUpdate() != entry.HasUpdate()) {
            isChanged = true;
        } else if (string.Compare(this.IsNodeMissing(), entry.IsNodeMissing(), false) != 0) {
            isChanged = true;
        }
        if (isChanged) {
            this.State = UpdateStatus.Newer;
            entry.State = UpdateStatus.Outdated;
        } else {
            this.State = UpdateStatus.Same;
            entry.State = UpdateStatus.Same;
        }
        return this.State;
    }

    /// <summary>
    /// Entries whose node is missing are skipped. Every item must be a ConfigEntry, or the foreach
    /// cast throws.
    /// </summary>
    public static void ApplyAll(ArrayList entryList, bool isUpgrade) {
        foreach (ConfigEntry entry in entryList) {
            if (((PatchNode)entry).IsNodeMissing() == false) {
                ApplyOne(entry, isUpgrade);
            }
        }
    }

    /// <summary>
    /// On upgrade, Added, Newer, Patch and Same go to the trace log, and any other State goes to
    /// the info log with its name. Without upgrade, only Patch and Deleted are reported.
    /// </summary>
    public static void ApplyOne(ConfigEntry entry, bool isUpgrade) {
        string indent = Logger.Decode("", 4);
        if (isUpgrade) {
            switch (entry.State) {
            case UpdateStatus.Added:
                ReportTrace(InfoPrefix + indent + entry.Name() + indent);
                break;
            case UpdateStatus.Newer:
                ReportTrace(InfoPrefix + indent + entry.Name() + indent);
                break;
            case UpdateStatus.Patch:
                ReportTrace(InfoPrefix + indent + entry.Name() + indent);
                break;
            case UpdateStatus.Same:
                ReportTrace(InfoPrefix + indent + entry.Name() + indent);
                break;
            default:
                ReportInfo(InfoPrefix + indent + entry.Name() + indent + entry.State.ToString());
                break;
            }
        } else {
            switch (entry.State) {
            case UpdateStatus.Patch:
                ReportTrace(InfoPrefix + indent + entry.Name() + indent);
                break;
            case UpdateStatus.Deleted:
                ReportTrace(InfoPrefix + indent + entry.Name() + indent);
                break;
            }
        }
    }

    #endregion

    /// <summary>
    /// Runs once before the first use of the type, so the attribute names are set before any read.
    /// </summary>
    static ConfigEntry() {
        KeyAlias = Logger.Decode("", 4); 
        NameAttribute = Logger.Decode("", 4); 
        KindAttribute = Logger.Decode("", 4); 
        ModeAttribute = Logger.Decode("", 4); 
        TitleAttribute = Logger.Decode("", 4); 
        ValueAttribute = Logger.Decode("", 4); 
        TextAttribute = Logger.Decode("", 4); 
    }
}
