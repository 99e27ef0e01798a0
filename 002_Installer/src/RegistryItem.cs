/*
 * Wraps one XML node of the setup as a registry value and reads each of its settings (path, hive,
 * view, name, kind, data, format, enabled flag, write mode and value) from attributes or a child
 * node, falling back to defaults when a read fails. TryWriteItems checks these settings and writes
 * one line to a StringBuilder for each problem found. Find locates a matching item in an array.
 * Compare sets the State of this item and its counterpart, and Report or ProcessAll then log each
 * item by that State, using the HasUpdate text as its description.
 */
using System;
using System.Collections;
using System.Text;
using System.Xml;
using Microsoft.Win32;

/// <summary>
/// A registry value described by an XML node of the setup.
/// </summary>
public class RegistryItem : PatchNode
{
    private static readonly string PathAttribute = Logger.Decode2("", 0);
    private static readonly string HiveAttribute = Logger.Decode2("", 0);
    private static readonly string ViewAttribute = Logger.Decode2("", 0);
    private static readonly string NameAttribute = Logger.Decode2("", 0);
    private static readonly string KindAttribute = Logger.Decode2("", 0);
    private static readonly string DataAttribute = Logger.Decode2("", 0);
    private static readonly string FormatAttribute = Logger.Decode2("", 0);
    private static readonly string EnabledAttribute = Logger.Decode2("", 0);
    private static readonly string ModeAttribute = Logger.Decode2("", 0);
    private static readonly string ValueAttribute = Logger.Decode2("", 0);
    private static readonly string DefaultData = Logger.Decode2("", 0);

    public static readonly string Marker = Logger.Decode2("", 0);

    [NonSerialized]
    internal string Comment;

    /// <summary>
    /// The node is stored through the base class, so every reader below returns that node's current
    /// attribute values, not a snapshot taken here.
    /// </summary>
    public RegistryItem(XmlNode node)
    {
        SetNode(node);
    }

    /// <summary>
    /// Returns a path to a registry value.
    /// </summary>
    public string Path()
    {
        // Returns null when the attribute is absent. TryWriteItems treats that case as an error,
        // and Node() passes it through.
        return XmlHelper.ReadAttributeOrDefault(base.Node(), PathAttribute, null, null);
    }

    protected RegistryHive2 Status()
    {
        try
        {
            // If the hive attribute is missing or cannot be parsed, the result is
            // RegistryHive2.Unknown, and the catch gives the same result if the read throws.
            // TryWriteItems rejects an Unknown hive.
            return EnumTextExtensions.ParseRegistryHive(XmlHelper.ReadAttributeOr(base.Node(), HiveAttribute, null), RegistryHive2.Unknown);
        }
        catch { }

        return RegistryHive2.Unknown;
    }

    public string StatusText()
    {
        return EnumTextExtensions.ToRegistryHiveName(Status());
    }

    /// <summary>
    /// Windows registry view type, to be queried.
    /// </summary>
    public RegistryView Hive()
    {
        try
        {
            // A missing or empty view attribute falls back to Registry32, so Default or Registry64
            // comes only from explicit text. TryWriteItems rejects Default, and it rejects
            // Registry64 on a 32-bit operating system.
            string registryViewStr = XmlHelper.ReadAttributeOr(base.Node(), ViewAttribute, null);
            if (!string.IsNullOrEmpty(registryViewStr))
                return EnumTextExtensions.ParseRegistryView(registryViewStr, RegistryView.Registry32);
        }
        catch { }

        return RegistryView.Registry32;
    }

    public string Name()
    {
        return XmlHelper.ReadAttributeOr(base.Node(), NameAttribute, null);
    }

    /// <summary>
    /// Returns the selected registry value type.
    /// </summary>
    public RegistryValueKind ValueKind()
    {
        try
        {
            // An absent kind attribute means String. Text that is present but cannot be parsed, or
            // a read that throws, gives Unknown, which TryWriteItems reports as an error.
            string kindStr = XmlHelper.ReadAttributeOr(base.Node(), KindAttribute, null);
            if (kindStr == null)
                return RegistryValueKind.String;

            return EnumTextExtensions.ParseRegistryValueKind(kindStr, RegistryValueKind.Unknown);
        }
        catch { }

        return RegistryValueKind.Unknown;
    }

    public string Data()
    {
        try
        {
            return XmlHelper.ReadAttributeOr(base.Node(), DataAttribute, DefaultData);
        }
        catch { }

        return DefaultData;
    }

    public Orientation ValueFormat()
    {
        string formatStr = null;
        try
        {
            // Passing an empty default means a missing attribute still reaches the parser, which
            // maps it to Orientation.First. Only in that format does TryWriteItems require a value
            // and a valid write mode.
            formatStr = XmlHelper.ReadAttributeOr(base.Node(), FormatAttribute, "");
        }
        catch { }

        return EnumTextExtensions.ParseLinkState(formatStr, Orientation.First);
    }

    /// <summary>
    /// Use null to indicate that the flag has not been explicitly set.
    /// </summary>
    protected bool? Enabled()
    {
        try
        {
            // The flag is null when the attribute is absent, empty or not a boolean. For example,
            // "yes" makes bool.Parse throw, the catch swallows it, and the method returns null,
            // while "True" gives true.
            if (!string.IsNullOrEmpty(XmlHelper.ReadAttributeOr(base.Node(), EnabledAttribute, null)))
                return bool.Parse(base.Node().Attributes[EnabledAttribute].Value);
        }
        catch { }

        return null;
    }

    public WriteMode Mode()
    {
        string modeStr = null;
        try
        {
            // A missing or unreadable mode falls back to WriteMode.Update, which TryWriteItems
            // accepts.
            modeStr = XmlHelper.ReadAttributeOr(base.Node(), ModeAttribute, "");
        }
        catch { }

        return EnumTextExtensions.ParseWriteMode(modeStr, WriteMode.Update);
    }

    protected string Value()
    {
        try
        {
            // Trimmed, non-empty text in the selected child node takes priority over the value
            // attribute.
            XmlNode valueNode = base.Node().SelectSingleNode(Logger.Decode2("", 13));
            if (valueNode != null)
            {
                string text = valueNode.InnerText;
                if (!string.IsNullOrEmpty(text))
                    return text.Trim();
            }
        }
        catch { }

        try
        {
            // If the attribute is absent, the indexer yields null and reading .Value throws, so
            // the catch makes the method return null.
            string value = base.Node().Attributes[ValueAttribute].Value;
            if (value == null)
                return null;

            string trimmed = value.Trim();
            // A value made only of whitespace is returned untrimmed rather than as an empty
            // string.
            if (string.IsNullOrEmpty(trimmed))
                return value;

            return trimmed;
        }
        catch { }

        return null;
    }

    public string FullPath()
    {
        // The result depends only on Hive(). A view other than the three tested ones keeps the
        // initial text.
        string result = Logger.Decode2("", 10);
        RegistryView view = Hive();

        if (view == RegistryView.Default)
            result = Logger.Decode2("", 10);
        else if (view == RegistryView.Registry64)
            result = Logger.Decode2("", 10);
        else if (view == RegistryView.Registry32)
            result = Logger.Decode2("", 10);

        return result;
    }

    public new string Node()
    {
        // Hides the base Node(). A null path stays null, an empty path is replaced by a fixed
        // text, and any other path is returned as is.
        string path = Path();
        if (path == null)
            return null;

        if (string.IsNullOrEmpty(path))
            return Logger.Decode2("", 3);

        return path;
    }

    public new string HasUpdate()
    {
        // The text built here serves as the identity key for duplicate checks in TryWriteItems and
        // as the description in Report. The node's path is included only when the format is
        // link-active. If formatting throws, the initial text is kept.
        string result = Logger.Decode2("", 14);
        try
        {
            if (EnumTextExtensions.IsLinkStateActive(ValueFormat()))
                result = string.Format(Logger.Decode2("", 14), FullPath(), StatusText(), Name(), Node());
            else
                result = string.Format(Logger.Decode2("", 14), FullPath(), StatusText(), Name());
        }
        catch { }

        return result;
    }

    protected new bool IsNodeMissing()
    {
        // An unset flag counts as enabled, so only an explicit false makes this return false.
        // Callers that cast to PatchNode or use base. get the base version instead of this one.
        bool? enabled = Enabled();
        return !enabled.HasValue || enabled.Value;
    }

    public override bool TryWrite(StringBuilder sb, string log)
    {
        return TryWriteItems(sb, log, null);
    }

    /// <summary>
    /// The checks do not stop at the first failure. Every failed rule appends its own line and
    /// clears the result, so one call lists all problems found. A null sb or log is replaced so
    /// that appending never fails on them.
    /// </summary>
    public override bool TryWriteItems(StringBuilder sb, string log, ArrayList processedRules)
    {
        bool result = true;

        if (sb == null)
            sb = new StringBuilder();

        if (log == null)
            log = "";

        try
        {
            if (base.IsNodeMissing())
            {
                sb.AppendLine(log + Logger.Decode2("", 18));
                result = false;
            }

            if (Path() == null)
            {
                sb.AppendLine(log + Logger.Decode2("", 18));
                result = false;
            }

            if (Status() == RegistryHive2.Unknown)
            {
                sb.AppendLine(log + Logger.Decode2("", 18) + Node() + Logger.Decode2("", 18));
                result = false;
            }

            if (Hive() == RegistryView.Default)
            {
                sb.AppendLine(log + Logger.Decode2("", 18) + Node() + Logger.Decode2("", 18));
                result = false;
            }
            else if (Hive() == RegistryView.Registry64 && !Environment.Is64BitOperatingSystem)
            {
                sb.AppendLine(log + Logger.Decode2("", 18) + Node() + Logger.Decode2("", 18));
                result = false;
            }

            if (ValueKind() == RegistryValueKind.Unknown)
            {
                sb.AppendLine(log + Logger.Decode2("", 18) + Node() + Logger.Decode2("", 18));
                result = false;
            }

            // A MultiString value must have non-empty data. For other kinds, empty data is
            // allowed.
            if (ValueKind() == RegistryValueKind.MultiString && string.IsNullOrEmpty(Data()))
            {
                sb.AppendLine(log + Logger.Decode2("", 18) + Node() + Logger.Decode2("", 18));
                result = false;
            }

            if (string.IsNullOrEmpty(Name()))
            {
                sb.AppendLine(log + Logger.Decode2("", 18) + Node() + Logger.Decode2("", 18));
                result = false;
            }

            // The value and write-mode checks apply only in the First format, which is also the
            // default when no format is given.
            if (ValueFormat() == Orientation.First)
            {
                if (Value() == null)
                {
                    sb.AppendLine(log + Logger.Decode2("", 18) + Node() + Logger.Decode2("", 18));
                    result = false;
                }

                if (Mode() != WriteMode.Update && Mode() != WriteMode.Append)
                {
                    sb.AppendLine(log + Logger.Decode2("", 18) + Node() + Logger.Decode2("", 18));
                    result = false;
                }
            }

            // processedRules collects the HasUpdate keys of items already checked. A second item
            // with the same key is reported as a duplicate and is not added again, so only the
            // first occurrence is recorded.
            if (processedRules != null)
            {
                string key = HasUpdate();
                if (processedRules.Contains(key))
                {
                    sb.AppendLine(log + Logger.Decode2("", 18) + Node() + Logger.Decode2("", 18));
                    result = false;
                }
                else
                    processedRules.Add(key);
            }
        }
        catch (Exception e)
        {
            sb.AppendLine(log + Logger.Decode2("", 18) + e.Message);
            result = false;
        }

        return result;
    }

    public static RegistryItem Find(RegistryItem[] items, RegistryItem item)
    {
        if (items == null || item == null)
            return null;

        foreach (RegistryItem candidate in items)
        {
            try
            {
                // A candidate matches when its hive, view and name are equal to the item's (name
                // compared with case), and its path is equal ignoring case. A candidate whose
                // readers throw is skipped, and the first match in array order is returned.
                if (candidate.Status() == item.Status() &&
                    candidate.Hive() == item.Hive() &&
                    candidate.Name() == item.Name() &&
                    string.Compare(candidate.Path(), item.Path(), true) == 0)
                    return candidate;
            }
            catch { }
        }

        return null;
    }

    public UpdateStatus Compare(RegistryItem other)
    {
        // Added is the result when there is no counterpart or the counterpart's base IsNodeMissing
        // is true, and in that case the counterpart's State is left unchanged.
        State = UpdateStatus.Added;

        if (other == null || ((PatchNode)other).IsNodeMissing())
            return State;

        // The value text is compared only when this item's format is link-active. The nullable
        // enabled flags differ when one is null and the other is not, so an unset flag and false
        // count as a change.
        bool changed =
            (EnumTextExtensions.IsLinkStateActive(ValueFormat()) && string.Compare(Value(), other.Value(), false) != 0) ||
            ValueKind() != other.ValueKind() ||
            Enabled() != other.Enabled() ||
            string.Compare(Data(), other.Data(), false) != 0 ||
            ValueFormat() != other.ValueFormat() ||
            Mode() != other.Mode();

        if (!changed)
        {
            State = UpdateStatus.Same;
            other.State = UpdateStatus.Same;
        }
        else
        {
            // When anything differs, this item is marked Newer and the counterpart Outdated.
            // Otherwise both are marked Same.
            State = UpdateStatus.Newer;
            other.State = UpdateStatus.Outdated;
        }

        return State;
    }

    public static void ProcessAll(ArrayList items, bool detailed)
    {
        foreach (RegistryItem item in items)
        {
            // The cast selects PatchNode's IsNodeMissing rather than the hiding version in this
            // class. Each element must be a RegistryItem, or the foreach cast throws.
            if (!((PatchNode)item).IsNodeMissing())
                Report(item, detailed);
        }
    }

    public static void Report(RegistryItem item, bool detailed)
    {
        if (item == null)
            return;

        string description = item.HasUpdate();

        // In the short mode, only Added, Newer, Patch and Deleted are reported, all through
        // ReportFailure. Any other State produces no output.
        if (!detailed)
        {
            switch (item.State)
            {
                case UpdateStatus.Added:
                    ReportFailure(InfoPrefix + Logger.Decode2("", 7) + description + Logger.Decode2("", 7));
                    break;
                case UpdateStatus.Newer:
                    ReportFailure(InfoPrefix + Logger.Decode2("", 7) + description + Logger.Decode2("", 7));
                    break;
                case UpdateStatus.Patch:
                    ReportFailure(InfoPrefix + Logger.Decode2("", 7) + description + Logger.Decode2("", 7));
                    break;
                case UpdateStatus.Deleted:
                    ReportFailure(InfoPrefix + Logger.Decode2("", 7) + description + Logger.Decode2("", 7));
                    break;
            }
            return;
        }

        switch (item.State)
        {
            case UpdateStatus.Added:
                ReportTrace(InfoPrefix + Logger.Decode2("", 7) + description + Logger.Decode2("", 7));
                break;
            case UpdateStatus.Newer:
                ReportTrace(InfoPrefix + Logger.Decode2("", 7) + description + Logger.Decode2("", 7));
                break;
            case UpdateStatus.Patch:
                ReportTrace(InfoPrefix + Logger.Decode2("", 7) + description + Logger.Decode2("", 7));
                break;
            case UpdateStatus.Same:
                ReportTrace(InfoPrefix + Logger.Decode2("", 7) + description + Logger.Decode2("", 7));
                break;
            // In detailed mode, every State not listed above, such as Outdated or Deleted, is
            // logged at info level with the State's description appended.
            default:
                ReportInfo(InfoPrefix + Logger.Decode2("", 7) + description + Logger.Decode2("", 7) + EnumTextExtensions.DescribeChangeState(item.State));
                break;
        }
    }
}
