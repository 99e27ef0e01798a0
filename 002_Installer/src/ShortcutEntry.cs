/*
 * Wraps an XML node that describes a shortcut and reads its attributes as typed values, falling
 * back to a default when an attribute is missing or does not parse. TryWriteItems checks every
 * field and appends one message per problem to a StringBuilder. An optional shared list lets it
 * flag duplicates across a whole set of entries. FindMatch and Compare compare entries field by
 * field, and Compare sets the State of both entries. Apply and ApplyAll then report each entry
 * from that State and from whether it was applied. Attribute names are read once into static
 * fields that all instances share.
 */
using System;
using System.Collections;
using System.Text;
using System.Xml;

public class ShortcutEntry : PatchNode
{
	/// <summary>
	/// Personal is the fallback Scope returns when the attribute is absent, unrecognised or
	/// unreadable.
	/// </summary>
	public enum ShortcutScope
	{
		Common,
		Personal
	}
	
	public enum ShortcutLocation
	{
		Unknown,
		Desktop,
		StartMenu
	}
	
	/// <summary>
	/// ParseWindowState matches attribute text by member name only, so these explicit numbers play
	/// no part in reading the XML.
	/// </summary>
	public enum WindowState2
	{
		Normal = 1,
		Maximized = 3,
		Minimized = 7
	}
	
	public static readonly string SectionAttributeName = Logger.Decode("", 16);

	private static readonly string TargetAttribute = Logger.Decode("", 16);
	private static readonly string ArgumentsAttribute = Logger.Decode("", 16);
	private static readonly string IconPathAttribute = Logger.Decode("", 16);
	private static readonly string LocationAttribute = Logger.Decode("", 16);
	private static readonly string ScopeAttribute = Logger.Decode("", 16);
	private static readonly string WorkingDirectoryAttribute = Logger.Decode("", 16);
	private static readonly string DescriptionAttribute = Logger.Decode("", 16);
	private static readonly string HotkeyAttribute = Logger.Decode("", 16);
	private static readonly string NameAttribute = Logger.Decode("", 16);
	private static readonly string WindowStateAttribute = Logger.Decode("", 16);
	private static readonly string HasUpdateAttribute = Logger.Decode("", 16);
	private static readonly string NodeMissingAttribute = Logger.Decode("", 16);
	[NonSerialized]
	internal string changeState;

	/// <summary>
	/// Only the node is stored; every accessor re-reads its attribute from base.Node() on each
	/// call, so nothing is cached.
	/// </summary>
	public ShortcutEntry(XmlNode node)
	{
		SetNode(node);
	}

	/// <summary>
	/// Returns null when the attribute is absent or reading it throws; otherwise it makes sure the
	/// value ends with a fixed suffix.
	/// </summary>
	public string Target()
	{
		try
		{
			string text = XmlHelper.ReadAttributeOr(base.Node(), TargetAttribute, null);
			if (text == null)
			{
				return null;
			}
			// The suffix test ignores case, using the current culture because the culture argument
			// is null. A value already ending in the suffix in any letter case is returned as is;
			// any other value gets the suffix appended once.
			if (!text.EndsWith(Logger.Decode("", 9), true, null))
			{
				text += Logger.Decode("", 9);
			}
			return text;
		}
		catch
		{
		}
		return null;
	}

	protected string Arguments()
	{
		return XmlHelper.ReadAttributeOr(base.Node(), ArgumentsAttribute, null);
	}

	protected string IconPath()
	{
		return XmlHelper.ReadAttributeOr(base.Node(), IconPathAttribute, null);
	}

	/// <summary>
	/// A missing attribute, unmatched text and an exception all give Unknown, which TryWriteItems
	/// reports as a problem.
	/// </summary>
	public ShortcutLocation Location()
	{
		try
		{
			string text = XmlHelper.ReadAttributeOr(base.Node(), LocationAttribute, null);
			if (text != null)
			{
				return ParseLocation(text, ShortcutLocation.Unknown);
			}
		}
		catch
		{
		}
		return ShortcutLocation.Unknown;
	}

	public ShortcutScope Scope()
	{
		try
		{
			string text = XmlHelper.ReadAttributeOr(base.Node(), ScopeAttribute, null);
			if (text != null)
			{
				return ParseScope(text, ShortcutScope.Personal);
			}
		}
		catch
		{
		}
		return ShortcutScope.Personal;
	}

	protected string WorkingDirectory()
	{
		return XmlHelper.ReadAttributeOr(base.Node(), WorkingDirectoryAttribute, null);
	}

	public string Description()
	{
		return XmlHelper.ReadAttributeOr(base.Node(), DescriptionAttribute, null);
	}

	/// <summary>
	/// A missing hotkey comes back as null, which TryWriteItems treats as a problem; an empty
	/// string passes.
	/// </summary>
	protected string Hotkey()
	{
		return XmlHelper.ReadAttributeOrDefault(base.Node(), HotkeyAttribute, null, null);
	}

	protected string Name()
	{
		return XmlHelper.ReadAttributeOr(base.Node(), NameAttribute, null);
	}

	/// <summary>
	/// This hides rather than overrides the base Node(), so code here calls base.Node() to reach
	/// the XmlNode. A caller holding a PatchNode reference gets the base method, not this
	/// window-state reader.
	/// </summary>
	protected new WindowState2 Node()
	{
		WindowState2 state;
		try
		{
			// A missing attribute reaches the parser as null, and the parser then returns the
			// Normal fallback.
			state = ParseWindowState(XmlHelper.ReadAttributeOr(base.Node(), WindowStateAttribute, null), WindowState2.Normal);
		}
		catch
		{
			return WindowState2.Normal;
		}
		return state;
	}

	/// <summary>
	/// bool.Parse accepts only true or false, ignoring case and surrounding whitespace; any other
	/// text throws and gives false.
	/// </summary>
	protected new bool HasUpdate()
	{
		try
		{
			string text = XmlHelper.ReadAttributeOr(base.Node(), HasUpdateAttribute, null);
			if (text != null)
			{
				return bool.Parse(text);
			}
		}
		catch
		{
		}
		return false;
	}

	/// <summary>
	/// Hides the base method and reads a flag attribute that defaults to true when absent or
	/// unparsable. ApplyAll and Compare cast to PatchNode when they need the base check instead.
	/// </summary>
	public new bool IsNodeMissing()
	{
		try
		{
			string text = XmlHelper.ReadAttributeOr(base.Node(), NodeMissingAttribute, null);
			if (text != null)
			{
				return bool.Parse(text);
			}
		}
		catch
		{
		}
		return true;
	}

	/// <summary>
	/// Passing no seen list skips the duplicate check.
	/// </summary>
	public override bool TryWrite(StringBuilder builder, string indent)
	{
		return TryWriteItems(builder, indent, null);
	}

	/// <summary>
	/// A null builder is replaced by a local one, so the caller then gets only the bool. A failed
	/// check clears result but does not stop the later checks, so every problem is listed. An
	/// exception skips the remaining checks and adds its message instead.
	/// </summary>
	public override bool TryWriteItems(StringBuilder builder, string indent, ArrayList seen)
	{
		bool result = true;
		if (builder == null)
		{
			builder = new StringBuilder();
		}
		if (indent == null)
		{
			indent = "";
		}
		try
		{
			if (base.IsNodeMissing())
			{
				builder.AppendLine(indent + Logger.Decode("", 3));
				result = false;
			}
			if (string.IsNullOrEmpty(Target()))
			{
				builder.AppendLine(indent + Logger.Decode("", 3));
				result = false;
			}
			if (Hotkey() == null)
			{
				builder.AppendLine(indent + Logger.Decode("", 3) + Target() + Logger.Decode("", 3));
				result = false;
			}
			if (string.IsNullOrEmpty(Arguments()))
			{
				builder.AppendLine(indent + Logger.Decode("", 3) + Target() + Logger.Decode("", 3));
				result = false;
			}
			if (string.IsNullOrEmpty(IconPath()))
			{
				builder.AppendLine(indent + Logger.Decode("", 3) + Target() + Logger.Decode("", 3));
				result = false;
			}
			if (string.IsNullOrEmpty(Name()))
			{
				builder.AppendLine(indent + Logger.Decode("", 3) + Target() + Logger.Decode("", 3));
				result = false;
			}
			if (Location() == ShortcutLocation.Unknown)
			{
				builder.AppendLine(indent + Logger.Decode("", 3) + Target() + Logger.Decode("", 3));
				result = false;
			}
			// Only start-menu shortcuts need a working directory; desktop ones pass without it.
			if (Location() == ShortcutLocation.StartMenu && string.IsNullOrEmpty(WorkingDirectory()))
			{
				builder.AppendLine(indent + Logger.Decode("", 3) + Target() + Logger.Decode("", 3));
				result = false;
			}
			if (Scope() != ShortcutScope.Common && Scope() != ShortcutScope.Personal)
			{
				builder.AppendLine(indent + Logger.Decode("", 3) + Target() + Logger.Decode("", 3));
				result = false;
			}
			if (Node() != WindowState2.Maximized && Node() != WindowState2.Minimized && Node() != WindowState2.Normal)
			{
				builder.AppendLine(indent + Logger.Decode("", 3) + Target() + Logger.Decode("", 3));
				result = false;
			}
			if (string.IsNullOrEmpty(Description()))
			{
				builder.AppendLine(indent + Logger.Decode("", 3) + Target() + Logger.Decode("", 3));
				result = false;
			}
			// The key joins target, location name, scope name and description. The first entry
			// with a given key is recorded, and any later one is flagged. For example, two entries
			// that differ only in Name give the same key, so the second is reported. Contains
			// compares the strings exactly, so targets that differ only in case are not
			// duplicates.
			if (seen != null)
			{
				string key = string.Format(Logger.Decode("", 3), new object[]
				{
					Target(),
					EnumTextExtensions.ToName(Location()),
					EnumTextExtensions.ToName(Scope()),
					Description()
				});
				if (seen.Contains(key))
				{
					builder.AppendLine(indent + Logger.Decode("", 3) + Target() + Logger.Decode("", 3));
					result = false;
				}
				else
				{
					seen.Add(key);
				}
			}
		}
		catch (Exception ex)
		{
			builder.AppendLine(indent + Logger.Decode("", 3) + ex.Message);
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Returns the first entry whose listed fields all equal those of other. Target is compared
	/// ignoring case; the other strings are compared case-sensitively, and two nulls count as
	/// equal. HasUpdate and the node-missing flag are not compared. A null element or one whose
	/// reads throw is skipped.
	/// </summary>
	public static ShortcutEntry FindMatch(ShortcutEntry[] entries, ShortcutEntry other)
	{
		if (entries == null || other == null)
		{
			return null;
		}
		for (int index = 0; index < entries.Length; index++)
		{
			ShortcutEntry entry = entries[index];
			try
			{
				if (string.Compare(entry.Target(), other.Target(), true) == 0
					&& string.Compare(entry.Hotkey(), other.Hotkey()) == 0
					&& string.Compare(entry.Arguments(), other.Arguments()) == 0
					&& string.Compare(entry.IconPath(), other.IconPath()) == 0
					&& string.Compare(entry.Description(), other.Description()) == 0
					&& string.Compare(entry.Name(), other.Name()) == 0
					&& string.Compare(entry.WorkingDirectory(), other.WorkingDirectory()) == 0
					&& entry.Node() == other.Node()
					&& entry.Location() == other.Location()
					&& entry.Scope() == other.Scope())
				{
					return entry;
				}
			}
			catch
			{
			}
		}
		return null;
	}

	/// <summary>
	/// State starts as Added and stays so, with other left untouched, when other is null or its
	/// base node is missing. Otherwise both states are set: Same and Same, or Newer here and
	/// Outdated on other. Unlike FindMatch, this also compares HasUpdate and the node-missing flag,
	/// so an entry FindMatch returns can still come out Newer.
	/// </summary>
	public UpdateStatus Compare(ShortcutEntry other)
	{
		State = UpdateStatus.Added;
		if (other == null || ((PatchNode)other).IsNodeMissing())
		{
			return State;
		}
		bool changed = string.Compare(Target(), other.Target(), true) != 0
			|| Scope() != other.Scope()
			|| string.Compare(Hotkey(), other.Hotkey()) != 0
			|| string.Compare(Arguments(), other.Arguments()) != 0
			|| string.Compare(WorkingDirectory(), other.WorkingDirectory()) != 0
			|| string.Compare(IconPath(), other.IconPath()) != 0
			|| Location() != other.Location()
			|| string.Compare(Description(), other.Description()) != 0
			|| Node() != other.Node()
			|| string.Compare(Name(), other.Name()) != 0
			|| HasUpdate() != other.HasUpdate()
			|| IsNodeMissing() != other.IsNodeMissing();
		if (!changed)
		{
			State = UpdateStatus.Same;
			other.State = UpdateStatus.Same;
		}
		else
		{
			State = UpdateStatus.Newer;
			other.State = UpdateStatus.Outdated;
		}
		return State;
	}

	/// <summary>
	/// Entries whose base node is missing are skipped. Each element is cast to ShortcutEntry, so
	/// any other object in the list throws.
	/// </summary>
	public static void ApplyAll(ArrayList entries, bool applied)
	{
		foreach (ShortcutEntry entry in entries)
		{
			if (!((PatchNode)entry).IsNodeMissing())
			{
				Apply(entry, applied);
			}
		}
	}

	/// <summary>
	/// When applied is false, Added, Newer, Patch and Deleted are reported as failures and other
	/// states are silent. When it is true, Added, Newer, Patch and Same go to trace, and any other
	/// state is reported as info with its description.
	/// </summary>
	public static void Apply(ShortcutEntry entry, bool applied)
	{
		UpdateStatus status = entry.State;
		if (!applied)
		{
			switch (status)
			{
			case UpdateStatus.Added:
				PatchNode.ReportFailure(PatchNode.InfoPrefix + Logger.Decode("", 5) + entry.Target() + Logger.Decode("", 5));
				return;
			case UpdateStatus.Newer:
				PatchNode.ReportFailure(PatchNode.InfoPrefix + Logger.Decode("", 5) + entry.Target() + Logger.Decode("", 5));
				return;
			case UpdateStatus.Patch:
				PatchNode.ReportFailure(PatchNode.InfoPrefix + Logger.Decode("", 5) + entry.Target() + Logger.Decode("", 5));
				return;
			case UpdateStatus.Deleted:
				PatchNode.ReportFailure(PatchNode.InfoPrefix + Logger.Decode("", 5) + entry.Target() + Logger.Decode("", 5));
				return;
			default:
				return;
			}
		}
		switch (status)
		{
		case UpdateStatus.Added:
			PatchNode.ReportTrace(PatchNode.InfoPrefix + Logger.Decode("", 5) + entry.Target() + Logger.Decode("", 5));
			return;
		case UpdateStatus.Newer:
			PatchNode.ReportTrace(PatchNode.InfoPrefix + Logger.Decode("", 5) + entry.Target() + Logger.Decode("", 5));
			return;
		case UpdateStatus.Patch:
			PatchNode.ReportTrace(PatchNode.InfoPrefix + Logger.Decode("", 5) + entry.Target() + Logger.Decode("", 5));
			return;
		case UpdateStatus.Same:
			PatchNode.ReportTrace(PatchNode.InfoPrefix + Logger.Decode("", 5) + entry.Target() + Logger.Decode("", 5));
			return;
		default:
			PatchNode.ReportInfo(PatchNode.InfoPrefix + Logger.Decode("", 5) + entry.Target() + Logger.Decode("", 5) + EnumTextExtensions.DescribeChangeState(entry.State));
			return;
		}
	}

	/// <summary>
	/// Text is matched against each member's name ignoring case; empty or unmatched text gives the
	/// fallback.
	/// </summary>
	private static ShortcutScope ParseScope(string text, ShortcutScope fallback)
	{
		if (string.IsNullOrEmpty(text))
		{
			return fallback;
		}
		if (string.Compare(text, EnumTextExtensions.ToName(ShortcutScope.Common), true) == 0)
		{
			return ShortcutScope.Common;
		}
		if (string.Compare(text, EnumTextExtensions.ToName(ShortcutScope.Personal), true) == 0)
		{
			return ShortcutScope.Personal;
		}
		return fallback;
	}

	/// <summary>
	/// Unknown is matched explicitly as well, so the text for Unknown gives Unknown even when a
	/// different fallback is passed.
	/// </summary>
	private static ShortcutLocation ParseLocation(string text, ShortcutLocation fallback)
	{
		if (string.IsNullOrEmpty(text))
		{
			return fallback;
		}
		if (string.Compare(text, EnumTextExtensions.ToName(ShortcutLocation.Desktop), true) == 0)
		{
			return ShortcutLocation.Desktop;
		}
		if (string.Compare(text, EnumTextExtensions.ToName(ShortcutLocation.StartMenu), true) == 0)
		{
			return ShortcutLocation.StartMenu;
		}
		if (string.Compare(text, EnumTextExtensions.ToName(ShortcutLocation.Unknown), true) == 0)
		{
			return ShortcutLocation.Unknown;
		}
		return fallback;
	}

	/// <summary>
	/// Same matching as the other parsers: names compared ignoring case, and empty or unmatched
	/// text returns the fallback.
	/// </summary>
	private static WindowState2 ParseWindowState(string text, WindowState2 fallback)
	{
		if (string.IsNullOrEmpty(text))
		{
			return fallback;
		}
		if (string.Compare(text, EnumTextExtensions.ToName(WindowState2.Maximized), true) == 0)
		{
			return WindowState2.Maximized;
		}
		if (string.Compare(text, EnumTextExtensions.ToName(WindowState2.Minimized), true) == 0)
		{
			return WindowState2.Minimized;
		}
		if (string.Compare(text, EnumTextExtensions.ToName(WindowState2.Normal), true) == 0)
		{
			return WindowState2.Normal;
		}
		return fallback;
	}
}
