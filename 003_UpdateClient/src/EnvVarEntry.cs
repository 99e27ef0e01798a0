/*
 * Wraps an XML node describing one environment variable and reads its name, value, target, type
 * and detail from the node's attributes on each access. TryAppendList validates those attributes,
 * appending one report line per problem, and rejects duplicates by an id built from name, target
 * and type when a seen list is given. FindMatch and Diff compare entries from two sets. Diff
 * stamps loadState on both entries, and WriteAll and WriteEntry read that state to decide whether
 * to discard or log each entry.
 */
using System;
using System.Collections;
using System.Text;
using System.Xml;

public class EnvVarEntry : ConfigNode
{
    public enum eEnvTarget
    {
        Unknown,
        User,
        System
    }

    public enum eEnvType
    {
        Unknown,
        Custom,
        Windows
    }

    public static readonly string TagAttribute = Localizer.b("ঌ꜅蛎涐ᵒ귔휖", 0);

    private static readonly string NameAttribute = Localizer.b("ঌ꜅蛎涐ᵒ귔휖", 0);

    private static readonly string ValueAttribute = Localizer.b("ঌ꜅蛎涐ᵒ귔휖", 0);

    private static readonly string TypeAttribute = Localizer.b("ঌ꜅蛎涐ᵒ귔휖", 0);

    private static readonly string TargetAttribute = Localizer.b("ঌ꜅蛎涐ᵒ귔휖", 0);

    private static readonly string DetailAttribute = Localizer.b("ঌ꜅蛎涐ᵒ귔휖", 0);

    [NonSerialized]
    internal string Comment;

    /// <summary>
    /// Nothing is cached, so edits to the node show up at once. Null is passed as the fallback, so
    /// a missing attribute reads as null.
    /// </summary>
    public string ReadName
    {
        get
        {
            return XmlHelper.ReadAttributeOr(Node(), NameAttribute, null);
        }
    }

    protected string ReadValue
    {
        get
        {
            return XmlHelper.ReadAttributeOr(Node(), ValueAttribute, null);
        }
    }

    /// <summary>
    /// A missing or empty attribute, unrecognised text, or any exception while reading all collapse
    /// to Unknown. Validation then reports the problem instead of throwing.
    /// </summary>
    protected eEnvType EnvType
    {
        get
        {
            try
            {
                string value = XmlHelper.ReadAttributeOr(Node(), TypeAttribute, null);
                if (!string.IsNullOrEmpty(value))
                    return ParseType(value, eEnvType.Unknown);
            }
            catch
            {
            }
            return eEnvType.Unknown;
        }
    }

    /// <summary>
    /// Follows the same rules as EnvType: any failure or unmatched text yields Unknown.
    /// </summary>
    protected eEnvTarget EnvTarget
    {
        get
        {
            try
            {
                string value = XmlHelper.ReadAttributeOr(Node(), TargetAttribute, null);
                if (!string.IsNullOrEmpty(value))
                    return ParseTarget(value, eEnvTarget.Unknown);
            }
            catch
            {
            }
            return eEnvTarget.Unknown;
        }
    }

    protected string Detail
    {
        get
        {
            return XmlHelper.ReadAttributeOr(Node(), DetailAttribute, null);
        }
    }

    public EnvVarEntry(XmlNode node)
    {
        Node(node);
    }

    /// <summary>
    /// Passing a null seen list skips the duplicate check, so only the entry's own attributes are
    /// validated.
    /// </summary>
    public override bool TryAppend(StringBuilder report, string indent)
    {
        return TryAppendList(report, indent, null);
    }

    /// <summary>
    /// Each check runs on its own and does not stop at the first failure, so one call lists every
    /// problem and returns false if any check failed.
    /// </summary>
    public override bool TryAppendList(StringBuilder report, string indent, ArrayList seen)
    {
        bool valid = true;
        if (report == null)
            report = new StringBuilder();
        if (indent == null)
            indent = "";
        try
        {
            if (base.IsEmpty())
            {
                report.AppendLine(indent + Localizer.b("", 2));
                valid = false;
            }
            if (string.IsNullOrEmpty(ReadName))
            {
                report.AppendLine(indent + Localizer.b("", 2));
                valid = false;
            }
            if (string.IsNullOrEmpty(ReadValue))
            {
                report.AppendLine(indent + Localizer.b("", 2) + ReadName + Localizer.b("", 2));
                valid = false;
            }
            if (EnvTarget == eEnvTarget.Unknown)
            {
                report.AppendLine(indent + Localizer.b("", 2) + ReadName + Localizer.b("", 2));
                valid = false;
            }
            if (EnvType == eEnvType.Unknown)
            {
                report.AppendLine(indent + Localizer.b("", 2) + ReadName + Localizer.b("", 2));
                valid = false;
            }
            if (string.IsNullOrEmpty(Detail))
            {
                report.AppendLine(indent + Localizer.b("", 2) + ReadName + Localizer.b("", 2));
                valid = false;
            }
            // Two entries with the same name, target and type produce the same id even if their
            // values differ. The first is recorded and every later one is reported.
            if (seen != null)
            {
                string id = string.Format(Localizer.b("", 2), ReadName,
                    ConfigValueMapper.EnvironmentTargetToString(EnvTarget),
                    ConfigValueMapper.EnvironmentTypeToString(EnvType));
                if (seen.Contains(id))
                {
                    report.AppendLine(indent + Localizer.b("", 2) + ReadName + Localizer.b("", 2));
                    valid = false;
                }
                else
                {
                    seen.Add(id);
                }
            }
        }
        catch (Exception e)
        {
            // An exception from any check ends validation, but its message still reaches the
            // report and the entry counts as invalid.
            report.AppendLine(indent + Localizer.b("", 2) + e.Message);
            valid = false;
        }
        return valid;
    }

    /// <summary>
    /// Returns the first entry whose name and value match case-sensitively and whose target is
    /// equal. Type and detail are ignored. A null slot throws inside the try and is simply skipped.
    /// </summary>
    public static EnvVarEntry FindMatch(EnvVarEntry[] array, EnvVarEntry element)
    {
        if (array == null || element == null)
            return null;
        for (int num = 0; num < array.Length; num++)
        {
            try
            {
                EnvVarEntry candidate = array[num];
                if (string.Compare(candidate.ReadName, element.ReadName, false) == 0 &&
                    string.Compare(candidate.ReadValue, element.ReadValue, false) == 0 &&
                    candidate.EnvTarget == element.EnvTarget)
                    return candidate;
            }
            catch
            {
            }
        }
        return null;
    }

    public ItemKind Diff(EnvVarEntry other)
    {
        // Folder is set first, so a null or empty other returns Folder and leaves other's state
        // unchanged.
        loadState = ItemKind.Folder;
        if (other == null || ((ConfigNode)other).IsEmpty())
            return loadState;

        bool changed = false;
        // Fields are compared in order and the first difference decides. For example, equal names
        // with different values mark the pair changed without looking at target, type or detail.
        if (string.Compare(ReadName, other.ReadName, false) != 0)
            changed = true;
        else if (string.Compare(ReadValue, other.ReadValue, false) != 0)
            changed = true;
        else if (EnvTarget != other.EnvTarget)
            changed = true;
        else if (EnvType != other.EnvType)
            changed = true;
        else if (string.Compare(Detail, other.Detail, false) != 0)
            changed = true;

        if (changed)
        {
            // The two sides get different states: this entry File2 and the other Document2. An
            // unchanged pair both get Archive.
            loadState = ItemKind.File2;
            other.loadState = ItemKind.Document2;
        }
        else
        {
            loadState = ItemKind.Archive;
            other.loadState = ItemKind.Archive;
        }
        return loadState;
    }

    public static void WriteAll(ArrayList entries, bool apply)
    {
        // The foreach casts each element, so any item that is not an EnvVarEntry throws
        // InvalidCastException.
        foreach (EnvVarEntry entry in entries)
        {
            if (!((ConfigNode)entry).IsEmpty())
                WriteEntry(entry, apply);
        }
    }

    public static void WriteEntry(EnvVarEntry entry, bool apply)
    {
        ItemKind kind = entry.loadState;
        // With apply set, Folder, File2, Link and Archive entries are discarded under a key built
        // from FirstKey and the name. Every other kind is logged together with its kind name.
        if (apply)
        {
            switch (kind)
            {
                case ItemKind.Folder:
                case ItemKind.File2:
                case ItemKind.Link:
                case ItemKind.Archive:
                    ConfigNode.Discard(ConfigNode.FirstKey + Localizer.b("", 8) + entry.ReadName + Localizer.b("", 8));
                    return;
                default:
                    ConfigNode.LogAtLevelG(ConfigNode.FirstKey + Localizer.b("", 8) + entry.ReadName + Localizer.b("", 8) + ConfigValueMapper.GetKindName(entry.loadState));
                    return;
            }
        }

        // Without apply, only Folder, File2, Link and Image are logged. Archive and every other
        // kind produce nothing here.
        switch (kind)
        {
            case ItemKind.Folder:
            case ItemKind.File2:
            case ItemKind.Link:
            case ItemKind.Image:
                ConfigNode.LogAtLevelA(ConfigNode.FirstKey + Localizer.b("", 8) + entry.ReadName + Localizer.b("", 8));
                return;
        }
    }

    /// <summary>
    /// Matching is case-insensitive against the mapper's strings, and System is tested before User.
    /// Callers pass Unknown as the fallback, so unmatched text and the Unknown string give the same
    /// result.
    /// </summary>
    private static eEnvTarget ParseTarget(string text, eEnvTarget fallback)
    {
        if (string.IsNullOrEmpty(text))
            return fallback;
        if (string.Compare(text, ConfigValueMapper.EnvironmentTargetToString(eEnvTarget.System), true) == 0)
            return eEnvTarget.System;
        if (string.Compare(text, ConfigValueMapper.EnvironmentTargetToString(eEnvTarget.User), true) == 0)
            return eEnvTarget.User;
        if (string.Compare(text, ConfigValueMapper.EnvironmentTargetToString(eEnvTarget.Unknown), true) == 0)
            return eEnvTarget.Unknown;
        return fallback;
    }

    /// <summary>
    /// Uses the same case-insensitive matching as ParseTarget, with Custom tested before Windows.
    /// </summary>
    private static eEnvType ParseType(string text, eEnvType fallback)
    {
        if (string.IsNullOrEmpty(text))
            return fallback;
        if (string.Compare(text, ConfigValueMapper.EnvironmentTypeToString(eEnvType.Custom), true) == 0)
            return eEnvType.Custom;
        if (string.Compare(text, ConfigValueMapper.EnvironmentTypeToString(eEnvType.Windows), true) == 0)
            return eEnvType.Windows;
        if (string.Compare(text, ConfigValueMapper.EnvironmentTypeToString(eEnvType.Unknown), true) == 0)
            return eEnvType.Unknown;
        return fallback;
    }
}
