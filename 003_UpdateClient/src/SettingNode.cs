/*
 * Wraps one XML element as a named setting, reading its name, value, value kind and node kind from
 * attributes on the underlying node. TryAppendList checks those attributes and writes one line per
 * problem into a report. Reconcile compares this setting with a counterpart and stores the outcome
 * in the inherited loadState field on both nodes. WriteNode later reads loadState to choose a
 * message, so Reconcile must run first.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text;
using System.Xml;

public class SettingNode : ConfigNode
{
    /// <summary>
    /// Attribute names used as keys when reading the wrapped XML node.
    /// </summary>
    public static readonly string IdKey = global::Localizer.b("", 19);

    public static readonly string NameKey = global::Localizer.b("", 19);

    public static readonly string ValueKindKey = global::Localizer.b("", 19);

    public static readonly string NodeKindKey = global::Localizer.b("", 19);

    public static readonly string ValueKey = global::Localizer.b("", 19);

    public static readonly string DefaultKey = global::Localizer.b("", 19);

    public static readonly string ModeKey = global::Localizer.b("", 19);

    /// <summary>
    /// Excluded from serialization.
    /// </summary>
    [NonSerialized]
    internal string CachedText;

    public SettingNode(XmlNode A_0)
    {
		this.Node(A_0);
    }

    public string Name()
    {
        return XmlHelper.ReadAttributeOr(base.Node(), NameKey, null);
    }

    /// <summary>
    /// Returns DataKind.a when the value-kind attribute is missing or empty. Returns DataKind.d
    /// when parsing throws, and d is also passed to the parser as its fallback.
    /// </summary>
    protected new DataKind Node()
    {
        string text = XmlHelper.ReadAttributeOr(base.Node(), ValueKindKey, null);
        if (string.IsNullOrEmpty(text))
        {
            return DataKind.a;
        }
        try
        {
            return ConfigValueMapper.ParseProxyMode(text, DataKind.d);
        }
        catch
        {
            return DataKind.d;
        }
    }

    /// <summary>
    /// Same pattern for the node-kind attribute: a missing attribute gives Neutral, and a failed
    /// parse gives ItemCategory.e.
    /// </summary>
    protected new ItemCategory IsReady()
    {
        string text = XmlHelper.ReadAttributeOr(base.Node(), NodeKindKey, null);
        if (string.IsNullOrEmpty(text))
        {
            return ItemCategory.Neutral;
        }
        try
        {
            return ConfigValueMapper.ParseSortDirection(text, ItemCategory.e);
        }
        catch
        {
            return ItemCategory.e;
        }
    }

    public new string IsEmpty()
    {
        // The value attribute can come back null, and validation treats null differently from an
        // empty string.
        return XmlHelper.ReadAttributeOrDefault(base.Node(), ValueKey, null, null);
    }

    public override bool TryAppend(StringBuilder A_0, string A_1)
    {
        return this.TryAppendList(A_0, A_1, null);
    }

    /// <summary>
    /// Appends one line per problem to A_0, each prefixed by A_1, and returns false if any check
    /// fails. All checks run, so one call can report several problems. A null builder or prefix is
    /// replaced with a fresh builder or an empty string.
    /// </summary>
    public override bool TryAppendList(StringBuilder A_0, string A_1, ArrayList A_2)
    {
        int textId = 6;
        bool result = true;
        if (A_0 == null)
        {
            A_0 = new StringBuilder();
        }
        if (A_1 == null)
        {
            A_1 = "";
        }
        try
        {
            if (base.IsEmpty())
            {
                A_0.AppendLine(A_1 + Localizer.b("", textId));
                result = false;
            }
            if (string.IsNullOrEmpty(this.Name()))
            {
                A_0.AppendLine(A_1 + Localizer.b("", textId));
                result = false;
            }
            this.IsEmpty();
            // The allowed values depend on the node kind.
            switch (this.IsReady())
            {
                // This kind needs no value.
                case ItemCategory.Ascending2:
                    break;
                // An empty string passes here; only a missing value attribute fails.
                case ItemCategory.Descending:
                    if (this.IsEmpty() == null)
                    {
                        A_0.AppendLine(A_1 + Localizer.b("", textId) + this.Name() + Localizer.b("", textId));
                        result = false;
                    }
                    break;
                // Neutral means the node-kind attribute was absent, so it gets the same non-empty
                // rule as Default2.
                case ItemCategory.Neutral:
                case ItemCategory.Default2:
                    if (string.IsNullOrEmpty(this.IsEmpty()))
                    {
                        A_0.AppendLine(A_1 + Localizer.b("", textId) + this.Name() + Localizer.b("", textId));
                        result = false;
                    }
                    break;
                // The node-kind attribute did not parse, so this is always an error.
                case ItemCategory.e:
                    A_0.AppendLine(A_1 + Localizer.b("", textId) + this.Name() + Localizer.b("", textId));
                    result = false;
                    break;
            }
            // A_2 gathers names across calls. The first setting with a name is added, and any
            // later one with the same name is reported as a duplicate.
            if (A_2 != null)
            {
                string name = this.Name();
                if (A_2.Contains(name))
                {
                    A_0.AppendLine(A_1 + Localizer.b("", textId) + this.Name() + Localizer.b("", textId));
                    result = false;
                }
                else
                {
                    A_2.Add(name);
                }
            }
            // A missing value-kind attribute yields DataKind.a, so that case is reported here.
            if (this.Node() == DataKind.a)
            {
                A_0.AppendLine(A_1 + Localizer.b("", textId) + this.Name() + Localizer.b("", textId));
                result = false;
            }
        }
        catch (Exception ex)
        {
            A_0.AppendLine(A_1 + Localizer.b("", textId) + ex.Message);
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Scans linearly and returns the first element whose name matches A_1's name,
    /// case-sensitively. An element that throws, such as a null entry, is skipped. Null inputs or
    /// no match give null.
    /// </summary>
    public static SettingNode FindByName(SettingNode[] A_0, SettingNode A_1)
    {
        if (A_0 == null)
        {
            return null;
        }
        if (A_1 == null)
        {
            return null;
        }
        for (int i = 0; i < A_0.Length; i++)
        {
            SettingNode node = A_0[i];
            try
            {
                if (string.Compare(node.Name(), A_1.Name(), false) == 0)
                {
                    return node;
                }
            }
            catch
            {
            }
        }
        return null;
    }

    /// <summary>
    /// Sets the state to Folder first, so a null or empty counterpart leaves Folder as the result.
    /// </summary>
    public ItemKind Reconcile(SettingNode A_0)
    {
        this.loadState = ItemKind.Folder;
        if (A_0 == null)
        {
            return this.loadState;
        }
        if (((ConfigNode)A_0).IsEmpty())
        {
            return this.loadState;
        }
        bool changed = false;
        // Compares data kind, then node kind, then value text; the first difference counts as a
        // change.
        if (this.Node() != A_0.Node())
        {
            changed = true;
        }
        else if (this.IsReady() != A_0.IsReady())
        {
            changed = true;
        }
        else if (string.Compare(this.IsEmpty(), A_0.IsEmpty(), false) != 0)
        {
            changed = true;
        }
        // On a change, this node becomes File2 and the counterpart Document2. Otherwise both
        // become Archive.
        if (changed)
        {
            this.loadState = ItemKind.File2;
            A_0.loadState = ItemKind.Document2;
        }
        else
        {
            this.loadState = ItemKind.Archive;
            A_0.loadState = ItemKind.Archive;
        }
        return this.loadState;
    }

    /// <summary>
    /// Each element is cast to SettingNode, so any other type in the list throws. Empty nodes are
    /// skipped.
    /// </summary>
    public static void WriteAll(ArrayList A_0, bool A_1)
    {
        foreach (SettingNode node in A_0)
        {
            if (!((ConfigNode)node).IsEmpty())
            {
                SettingNode.WriteNode(node, A_1);
            }
        }
    }

    /// <summary>
    /// A_1 picks which states produce output. With true, Folder, File2, Link and Archive each
    /// discard a message, and any other state is logged with its name.
    /// </summary>
    public static void WriteNode(SettingNode A_0, bool A_1)
    {
        int textId = 13;
        ItemKind kind = A_0.loadState;
        if (A_1)
        {
            switch (kind)
            {
                case ItemKind.Folder:
                    ConfigNode.Discard(ConfigNode.FirstKey + Localizer.b("", textId) + A_0.Name() + Localizer.b("", textId));
                    return;
                case ItemKind.File2:
                    ConfigNode.Discard(ConfigNode.FirstKey + Localizer.b("", textId) + A_0.Name() + Localizer.b("", textId));
                    return;
                case ItemKind.Link:
                    ConfigNode.Discard(ConfigNode.FirstKey + Localizer.b("", textId) + A_0.Name() + Localizer.b("", textId));
                    return;
                case ItemKind.Archive:
                    ConfigNode.Discard(ConfigNode.FirstKey + Localizer.b("", textId) + A_0.Name() + Localizer.b("", textId));
                    return;
                default:
                    ConfigNode.LogAtLevelG(ConfigNode.FirstKey + Localizer.b("", textId) + A_0.Name() + Localizer.b("", textId) + A_0.loadState.ToString());
                    return;
            }
        }
        // With false, only Link and Image produce output; every other state does nothing.
        switch (kind)
        {
            case ItemKind.Link:
                ConfigNode.Discard(ConfigNode.FirstKey + Localizer.b("", textId) + A_0.Name() + Localizer.b("", textId));
                return;
            case ItemKind.Image:
                ConfigNode.Discard(ConfigNode.FirstKey + Localizer.b("", textId) + A_0.Name() + Localizer.b("", textId));
                return;
        }
    }
}
