/*
 * Wraps one XML node and reads its attributes through the key strings that the static constructor
 * sets. TryWriteItems checks that the required attributes are present and appends a message for
 * each missing one. FindMatch pairs items across two sets. CompareWith then records an
 * UpdateStatus on both items of a pair. Apply and ApplyAll read that State to pick a trace, info
 * or failure report, so CompareWith must run before them.
 */
using System;
using System.Collections;
using System.Text;
using System.Xml;

public class SyncItem : PatchNode
{
	/// <summary>
	/// These attribute keys are assigned once in the static constructor, before any instance reads
	/// an attribute.
	/// </summary>
	public static readonly string PrefixKey;
	public static readonly string LabelKey;
	public static readonly string IdentifierKey;
	public static readonly string CategoryKey;
	public static readonly string TargetKey;
	public static readonly string LocationKey;
	public static readonly string EnabledKey;
	public static readonly string HiddenKey;
	public static readonly string OrderKey;
	public static readonly string RequiredKey;

	public SyncItem(XmlNode node)
	{
		this.SetNode(node);
	}

	[NonSerialized]
	internal string Tag3;

	public string Label() => XmlHelper.ReadAttributeOr(base.Node(), LabelKey, null);
	public string Identifier() => XmlHelper.ReadAttributeOr(base.Node(), IdentifierKey, null);
	protected string Category() => XmlHelper.ReadAttributeOr(base.Node(), CategoryKey, null);
	public string Target() => XmlHelper.ReadAttributeOr(base.Node(), TargetKey, null);
	protected string Location() => XmlHelper.ReadAttributeOr(base.Node(), LocationKey, null);
	/// <summary>
	/// A missing attribute gives false, and so does any text that bool.Parse rejects. For example,
	/// "True" gives true, while "yes" throws inside the try and gives false.
	/// </summary>
	public bool IsEnabled()
	{
		try
		{
			var text = XmlHelper.ReadAttributeOr(base.Node(), EnabledKey, null);
			if (text != null)
				return bool.Parse(text);
		}
		catch { }
		return false;
	}
	protected bool IsHidden()
	{
		try
		{
			var text = XmlHelper.ReadAttributeOr(base.Node(), HiddenKey, null);
			if (text != null)
				return bool.Parse(text);
		}
		catch { }
		return false;
	}
	/// <summary>
	/// This hides the base Node() and returns the order attribute as an int. A missing attribute
	/// gives 0, "7" gives 7, and "abc" throws and gives 0. "-3" is clamped to 0.
	/// </summary>
	protected int Node()
	{
		int order = 0;
		try
		{
			var text = XmlHelper.ReadAttributeOr(base.Node(), OrderKey, null);
			if (text != null)
				order = int.Parse(text);
			if (order < 0)
				order = 0;
		}
		catch { }
		return order;
	}
	public bool HasUpdate()
	{
		try
		{
			var text = XmlHelper.ReadAttributeOr(base.Node(), RequiredKey, null);
			if (text != null)
				return bool.Parse(text);
		}
		catch { }
		return false;
	}
	/// <summary>
	/// Despite the name, this returns the node's trimmed text. CompareWith treats a text difference
	/// as a change.
	/// </summary>
	public string IsNodeMissing() => XmlHelper.ReadTrimmedText(base.Node(), true);
	public override bool TryWrite(StringBuilder output, string prefix) => TryWriteItems(output, prefix, null);
	/// <summary>
	/// Every check runs, so several messages can build up in one call. A null output gets a private
	/// builder, and its messages are lost. The method returns false if any check fails or anything
	/// throws.
	/// </summary>
	public override bool TryWriteItems(StringBuilder output, string prefix, ArrayList items)
	{
		bool valid = true;
		if (output == null) { output = new StringBuilder(); }
		if (prefix == null) { prefix = ""; }
		try
		{
			if (base.IsNodeMissing())
			{
				output.AppendLine(prefix + Logger.Decode("", 0));
				valid = false;
			}
			if (string.IsNullOrEmpty(this.Label()))
			{
				output.AppendLine(prefix + Logger.Decode("", 0));
				valid = false;
			}
			if (string.IsNullOrEmpty(this.Identifier()))
			{
				output.AppendLine(prefix + Logger.Decode("", 0));
				valid = false;
			}
			if (string.IsNullOrEmpty(this.Category()))
			{
				output.AppendLine(prefix + Logger.Decode("", 0) + this.Label() + Logger.Decode("", 0));
				valid = false;
			}
		}
		catch (Exception ex)
		{
			output.AppendLine(prefix + Logger.Decode("", 0) + ex.Message);
			valid = false;
		}
		return valid;
	}
	/// <summary>
	/// Returns the first candidate whose label matches ignoring case and whose category matches
	/// with case. A null element throws inside the try and is skipped.
	/// </summary>
	public static SyncItem FindMatch(SyncItem[] items, SyncItem item)
	{
		if (items == null) { return null; }
		if (item == null) { return null; }
		for (int index = 0; index < items.Length; index++)
		{
			SyncItem candidate = items[index];
			try
			{
				if ((string.Compare(candidate.Label(), item.Label(), true) == 0) && (string.Compare(candidate.Category(), item.Category()) == 0))
					return candidate;
			}
			catch { }
		}
		return null;
	}
	/// <summary>
	/// Unlike FindMatch, this compares categories ignoring case. Identifier, target, enabled and
	/// required are not compared. Order values "-1" and "0" both read as 0, so they count as
	/// unchanged.
	/// </summary>
	public UpdateStatus CompareWith(SyncItem other)
	{
		// A null or node-less other leaves this item Added and leaves the other's State untouched.
		this.State = UpdateStatus.Added;
		if (other == null)
			return this.State;
		if (((PatchNode)other).IsNodeMissing())
			return this.State;
		bool changed = false;
		if (string.Compare(this.Label(), other.Label(), true) != 0)
			changed = true;
		if (string.Compare(this.Category(), other.Category(), true) != 0)
			changed = true;
		if (string.Compare(this.Location(), other.Location(), true) != 0
			|| this.IsHidden() != other.IsHidden()
			|| this.Node() != other.Node()
			|| this.IsNodeMissing() != other.IsNodeMissing())
			changed = true;
		if (changed)
		{
			this.State = UpdateStatus.Newer; other.State = UpdateStatus.Outdated;
		}
		else
		{
			this.State = UpdateStatus.Same; other.State = UpdateStatus.Same;
		}
		return this.State;
	}
	/// <summary>
	/// Items whose base node is missing are skipped. A non-SyncItem element makes the foreach cast
	/// throw.
	/// </summary>
	public static void ApplyAll(ArrayList items, bool report)
	{
		foreach (SyncItem item in items)
		{
			if (((PatchNode)item).IsNodeMissing())
				continue;
			Apply(item, report);
		}
	}
	/// <summary>
	/// When reporting, Outdated, Unknown and Deleted go to info with the state described, and the
	/// other states go to trace. Otherwise only Added, Newer, Patch and Deleted produce a failure
	/// report.
	/// </summary>
	public static void Apply(SyncItem item, bool report)
	{
		UpdateStatus state = item.State;
		if (report)
		{
			switch (state)
			{
				case UpdateStatus.Added:
				case UpdateStatus.Newer:
				case UpdateStatus.Patch:
				case UpdateStatus.Same:
					PatchNode.ReportTrace(PatchNode.InfoPrefix + Logger.Decode("", 1) + item.Label() + Logger.Decode("", 1));
					return;
				default:
					PatchNode.ReportInfo(PatchNode.InfoPrefix + Logger.Decode("", 1) + item.Label() + Logger.Decode("", 1) + EnumTextExtensions.DescribeChangeState(item.State));
					return;
			}
		}
		switch (state)
		{
			case UpdateStatus.Added:
			case UpdateStatus.Newer:
			case UpdateStatus.Patch:
			case UpdateStatus.Deleted:
				PatchNode.ReportFailure(PatchNode.InfoPrefix + Logger.Decode("", 1) + item.Label() + Logger.Decode("", 1));
				return;
		}
	}

	static SyncItem()
	{
		PrefixKey = Logger.Decode("", 0);
		LabelKey = Logger.Decode("", 0);
		IdentifierKey = Logger.Decode("", 0);
		CategoryKey = Logger.Decode("", 0);
		TargetKey = Logger.Decode("", 0);
		LocationKey = Logger.Decode("", 0);
		EnabledKey = Logger.Decode("", 0);
		HiddenKey = Logger.Decode("", 0);
		OrderKey = Logger.Decode("", 0);
		RequiredKey = Logger.Decode("", 0);
	}
}
