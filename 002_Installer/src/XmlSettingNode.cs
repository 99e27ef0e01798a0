/*
 * Wraps one XML element and reads its attributes through XmlHelper each time they are asked for,
 * so nothing is cached and later changes to the node show up at once. TryWriteItems checks those
 * attributes and, when given a shared key list, flags repeated name/owner/module combinations
 * across nodes. Compare sets the State of this node and of a counterpart. Emit and EmitAll report
 * each node according to that State, so Compare has to run before reporting for the output to
 * reflect the comparison.
 */
using System;

public class XmlSettingNode : PatchNode
{
    /// <summary>
    /// The attribute keys are decoded once, when the type is initialised, and every accessor below
    /// reuses them.
    /// </summary>
    public static readonly string Prefix = Logger.Decode("017C654C817D7DC8E3B09B2A08D3C0876072D9EF", 16);


    /// <summary>
    /// This passes the same arguments to Logger.Decode as Prefix does.
    /// </summary>
    private static readonly string NameAttribute = Logger.Decode("017C654C817D7DC8E3B09B2A08D3C0876072D9EF", 16);


    private static readonly string DescriptionAttribute = Logger.Decode("907200B6DC6CC03D6233CB46A743E344F2EFBA5D", 16);


    private static readonly string ModuleAttribute = Logger.Decode("8F9F2BB7A99E27FCBB1429F1E7D0D7A8D7D005A2", 16);


    private static readonly string OwnerAttribute = Logger.Decode("416F5B14A4936161C9F3957AD9885B05DB73CC52", 16);


    private static readonly string ContentAttribute = Logger.Decode(" ", 16);


    public enum OwnerKind
    {
        Unknown,
        User,
        System
    }

    public enum ModuleKind
    {
        Unknown,
        Custom,
        Windows
    }

    [NonSerialized]
    internal string Value;

    /// <summary>
    /// The node is handed to SetNode, and every accessor reads it back through Node().
    /// </summary>
    public XmlSettingNode(System.Xml.XmlNode node)
    {
        this.SetNode(node);
    }

    /// <summary>
    /// Null is passed as the fallback, so callers must expect null when the attribute is absent.
    /// </summary>
    public string Name()
    {
        return XmlHelper.ReadAttributeOr(this.Node(), NameAttribute, null);
    }

    protected string Description()
    {
        return XmlHelper.ReadAttributeOr(this.Node(), DescriptionAttribute, null);
    }

    /// <summary>
    /// Any exception thrown while reading or parsing is swallowed. A missing, empty or unrecognised
    /// value gives Unknown, which TryWriteItems then reports as an error.
    /// </summary>
    protected XmlSettingNode.ModuleKind Module
    {
        get
        {
            try
            {
                string value = XmlHelper.ReadAttributeOr(this.Node(), ModuleAttribute, null);
                if (!string.IsNullOrEmpty(value))
                {
                    return XmlSettingNode.ParseModuleKind(value, XmlSettingNode.ModuleKind.Unknown);
                }
            }
            catch
            {
            }
            return XmlSettingNode.ModuleKind.Unknown;
        }
    }

    /// <summary>
    /// This follows the same rules as Module: a read failure, an empty value or an unmatched value
    /// all yield Unknown.
    /// </summary>
    protected XmlSettingNode.OwnerKind Owner
    {
        get
        {
            try
            {
                string value = XmlHelper.ReadAttributeOr(this.Node(), OwnerAttribute, null);
                if (!string.IsNullOrEmpty(value))
                {
                    return XmlSettingNode.ParseOwnerKind(value, XmlSettingNode.OwnerKind.Unknown);
                }
            }
            catch
            {
            }
            return XmlSettingNode.OwnerKind.Unknown;
        }
    }

    protected string Content
    {
        get
        {
            return XmlHelper.ReadAttributeOr(this.Node(), ContentAttribute, null);
        }
    }

    /// <summary>
    /// Passing null keys skips the duplicate check, so a single node is validated on its own.
    /// </summary>
    public override bool TryWrite(System.Text.StringBuilder builder, string indent)
    {
        return this.TryWriteItems(builder, indent, null);
    }

    /// <summary>
    /// Every check runs even after an earlier one fails, so one call lists all problems and returns
    /// false if any check failed. If the builder is null, messages go to a local builder the caller
    /// never sees, and only the return value remains.
    /// </summary>
    public override bool TryWriteItems(System.Text.StringBuilder builder, string indent, System.Collections.ArrayList keys)
    {
        string text = null;
        bool result = true;
        if (builder == null)
        {
            builder = new System.Text.StringBuilder();
        }
        if (indent == null)
        {
            indent = "";
        }
        try
        {
            // The remaining checks still run when the node is missing, and they report whatever
            // the accessors return for it.
            if (base.IsNodeMissing())
            {
                builder.AppendLine(indent + Logger.Decode("2E3F6D7A776F940DC41C0814CC442FA39A606215", 2));
                result = false;
            }
            if (string.IsNullOrEmpty(this.Name()))
            {
                builder.AppendLine(indent + Logger.Decode("E50F8F01887B2AC340339CE59A3EC5E252F4C534", 2));
                result = false;
            }
            if (string.IsNullOrEmpty(this.Description()))
            {
                builder.AppendLine(indent + Logger.Decode("F250EA4AA2C9EE498A792EBA7A6647EA5EA501A6", 2) + this.Name() + Logger.Decode("B0C1ED01914C337CCF9182ACADDAFEB46380F8F6", 2));
                result = false;
            }
            if (this.Owner == XmlSettingNode.OwnerKind.Unknown)
            {
                builder.AppendLine(indent + Logger.Decode("98C704929803084D775BCC34E3724758E75E2EEF", 2) + this.Name() + Logger.Decode("B0C1ED01914C337CCF9182ACADDAFEB46380F8F6", 2));
                result = false;
            }
            if (this.Module == XmlSettingNode.ModuleKind.Unknown)
            {
                builder.AppendLine(indent + Logger.Decode("DDECBF6E5082D29AE3FB0187C830A7EC04C522C4", 2) + this.Name() + Logger.Decode("B0C1ED01914C337CCF9182ACADDAFEB46380F8F6", 2));
                result = false;
            }
            if (string.IsNullOrEmpty(this.Content))
            {
                builder.AppendLine(indent + Logger.Decode("", 2) + this.Name() + Logger.Decode("", 2));
                result = false;
            }
            // The key list is shared across calls for sibling nodes. The first node with a given
            // name, owner scope and module kind adds its key, and each later node with the same
            // key is reported. For example, two nodes named "A", both System and Windows, give the
            // same key, so the second one fails.
            if (keys != null)
            {
                text = string.Format(Logger.Decode("", 2), this.Name(), EnumTextExtensions.ToScopeName(this.Owner), EnumTextExtensions.ToSourceKindName(this.Module));
                if (keys.Contains(text))
                {
                    builder.AppendLine(indent + Logger.Decode("DDECBF6E5082D29AE3FB0187C830A7EC04C522C4", 2) + this.Name() + Logger.Decode("30E9B7F144F3E7F05BA0FA52CA938CE5F776A990", 2));
                    result = false;
                }
                else
                {
                    keys.Add(text);
                }
            }
        }
        catch (Exception ex)
        {
            builder.AppendLine(indent + Logger.Decode("DDECBF6E5082D29AE3FB0187C830A7EC04C522C4", 2) + ex.Message);
            result = false;
        }
        return result;
    }

    /// <summary>
    /// A match needs name and description to agree case-sensitively and owner and module to be
    /// equal; content is not compared. The first match is returned, and null is returned when there
    /// is none or when either argument is null.
    /// </summary>
    public static XmlSettingNode Find(XmlSettingNode[] items, XmlSettingNode target)
    {
        if (items == null || target == null)
        {
            return null;
        }
        XmlSettingNode[] array = items;
        for (int i = 0; i < array.Length; i++)
        {
            XmlSettingNode item = array[i];
            // A null element throws when Name() is called on it, and the exception is swallowed
            // here, so the search moves on to the next element.
            try
            {
                if (string.Compare(item.Name(), target.Name(), false) == 0 && string.Compare(item.Description(), target.Description(), false) == 0 && item.Owner == target.Owner && item.Module == target.Module)
                {
                    return item;
                }
            }
            catch
            {
            }
        }
        return null;
    }

    /// <summary>
    /// Unlike Find, this also compares Content. A null or missing counterpart leaves this node
    /// Added and the counterpart untouched. Otherwise both States are set: Same when all five
    /// attributes agree, or Newer for this node and Outdated for the other when any of them
    /// differs. For example, equal names with different descriptions give Newer and Outdated.
    /// </summary>
    public UpdateStatus Compare(XmlSettingNode other)
    {
        this.State = UpdateStatus.Added;
        if (other == null || other.IsNodeMissing())
        {
            return this.State;
        }
        bool changed = false;
        // The else-if chain stops at the first difference, because any single difference is enough
        // to mark the pair as changed.
        if (string.Compare(this.Name(), other.Name(), false) != 0)
        {
            changed = true;
        }
        else if (string.Compare(this.Description(), other.Description(), false) != 0)
        {
            changed = true;
        }
        else if (this.Owner != other.Owner)
        {
            changed = true;
        }
        else if (this.Module != other.Module)
        {
            changed = true;
        }
        else if (string.Compare(this.Content, other.Content, false) != 0)
        {
            changed = true;
        }
        if (!changed)
        {
            this.State = UpdateStatus.Same;
            other.State = UpdateStatus.Same;
        }
        else
        {
            this.State = UpdateStatus.Newer;
            other.State = UpdateStatus.Outdated;
        }
        return this.State;
    }

    /// <summary>
    /// Missing nodes are skipped. The foreach casts each element to XmlSettingNode, so an element
    /// of any other type throws InvalidCastException.
    /// </summary>
    public static void EmitAll(System.Collections.ArrayList items, bool showAll)
    {
        foreach (XmlSettingNode item in items)
        {
            if (!item.IsNodeMissing())
            {
                XmlSettingNode.Emit(item, showAll);
            }
        }
    }

    /// <summary>
    /// When showAll is true, Added, Newer, Patch and Same go to the trace output, and any other
    /// state goes to the info output with its described change state. When showAll is false, only
    /// Added, Newer, Patch and Deleted are reported, as failures, and every other state prints
    /// nothing.
    /// </summary>
    public static void Emit(XmlSettingNode item, bool showAll)
    {
        string separator = "  ";
        if (showAll)
        {
            switch (item.State)
            {
                case UpdateStatus.Added:
                    PatchNode.ReportTrace(PatchNode.InfoPrefix + separator + item.Name() + separator);
                    return;
                case UpdateStatus.Newer:
                    PatchNode.ReportTrace(PatchNode.InfoPrefix + separator + item.Name() + separator);
                    return;
                case UpdateStatus.Patch:
                    PatchNode.ReportTrace(PatchNode.InfoPrefix + separator + item.Name() + separator);
                    return;
                case UpdateStatus.Same:
                    PatchNode.ReportTrace(PatchNode.InfoPrefix + separator + item.Name() + separator);
                    return;
            }
            PatchNode.ReportInfo(PatchNode.InfoPrefix + separator + item.Name() + separator + EnumTextExtensions.DescribeChangeState(item.State));
            return;
        }
        switch (item.State)
        {
            case UpdateStatus.Added:
                PatchNode.ReportFailure(PatchNode.InfoPrefix + separator + item.Name() + separator);
                return;
            case UpdateStatus.Newer:
                PatchNode.ReportFailure(PatchNode.InfoPrefix + separator + item.Name() + separator);
                return;
            case UpdateStatus.Patch:
                PatchNode.ReportFailure(PatchNode.InfoPrefix + separator + item.Name() + separator);
                return;
            case UpdateStatus.Deleted:
                PatchNode.ReportFailure(PatchNode.InfoPrefix + separator + item.Name() + separator);
                return;
            default:
                return;
        }
    }

    /// <summary>
    /// The value is compared case-insensitively against each kind's scope name, in the order
    /// System, User, Unknown. Text that matches none of them, or an empty value, returns
    /// defaultValue.
    /// </summary>
    private static XmlSettingNode.OwnerKind ParseOwnerKind(string value, XmlSettingNode.OwnerKind defaultValue)
    {
        if (string.IsNullOrEmpty(value))
        {
            return defaultValue;
        }
        if (string.Compare(value, EnumTextExtensions.ToScopeName(XmlSettingNode.OwnerKind.System), true) == 0)
        {
            return XmlSettingNode.OwnerKind.System;
        }
        if (string.Compare(value, EnumTextExtensions.ToScopeName(XmlSettingNode.OwnerKind.User), true) == 0)
        {
            return XmlSettingNode.OwnerKind.User;
        }
        if (string.Compare(value, EnumTextExtensions.ToScopeName(XmlSettingNode.OwnerKind.Unknown), true) == 0)
        {
            return XmlSettingNode.OwnerKind.Unknown;
        }
        return defaultValue;
    }

    /// <summary>
    /// This works like ParseOwnerKind, but it uses the source-kind names and checks Custom,
    /// Windows, then Unknown.
    /// </summary>
    private static XmlSettingNode.ModuleKind ParseModuleKind(string value, XmlSettingNode.ModuleKind defaultValue)
    {
        if (string.IsNullOrEmpty(value))
        {
            return defaultValue;
        }
        if (string.Compare(value, EnumTextExtensions.ToSourceKindName(XmlSettingNode.ModuleKind.Custom), true) == 0)
        {
            return XmlSettingNode.ModuleKind.Custom;
        }
        if (string.Compare(value, EnumTextExtensions.ToSourceKindName(XmlSettingNode.ModuleKind.Windows), true) == 0)
        {
            return XmlSettingNode.ModuleKind.Windows;
        }
        if (string.Compare(value, EnumTextExtensions.ToSourceKindName(XmlSettingNode.ModuleKind.Unknown), true) == 0)
        {
            return XmlSettingNode.ModuleKind.Unknown;
        }
        return defaultValue;
    }
}
