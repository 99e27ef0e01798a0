/*
 * Wraps one XML configuration node that describes a shortcut, and reads each property from the
 * node's attributes on every call. Attribute text is turned into enum values with fallbacks
 * instead of exceptions. TryAppendList checks those properties and writes one line per problem
 * into a StringBuilder; a shared list can catch duplicates across items. FindMatch and Compare
 * relate two items property by property. Compare stores its outcome in loadState on both items,
 * and ApplyToAll and ApplyItem later read that state to choose which ConfigNode helper to call.
 */
using System;
using System.Collections;
using System.Text;
using System.Xml;

public class ShortcutItem : ConfigNode
{
	public enum eAccessType
	{
		Common,
		Personal
	}

	public enum eShortcutType
	{
		Unknown,
		Desktop,
		StartMenu
	}

	public enum eWindowStyle
	{
		Normal = 1,
		Maximized = 3,
		Minimized = 7
	}

	public static readonly string ElementName;

	private static readonly string TitleKey;

	private static readonly string DescriptionKey;

	private static readonly string PathKey;

	private static readonly string ShortcutKey;

	private static readonly string AccessKey;

	private static readonly string HotkeyKey;

	private static readonly string IconKey;

	private static readonly string TooltipKey;

	private static readonly string WorkingDirectoryKey;

	private static readonly string WindowStyleKey;

	private static readonly string ReadyKey;

	private static readonly string EmptyKey;

	[NonSerialized]
	internal string BackingText;

	/// <summary>
	/// Resolves every attribute name once through Localizer.b before any instance exists; all the
	/// getters below look attributes up by these keys.
	/// </summary>
	static ShortcutItem()
	{
		ElementName = Localizer.b("", 19);
		TitleKey = Localizer.b("", 19);
		DescriptionKey = Localizer.b("", 19);
		PathKey = Localizer.b("", 19);
		ShortcutKey = Localizer.b("", 19);
		AccessKey = Localizer.b("", 19);
		HotkeyKey = Localizer.b("", 19);
		IconKey = Localizer.b("", 19);
		TooltipKey = Localizer.b("", 19);
		WorkingDirectoryKey = Localizer.b("", 19);
		WindowStyleKey = Localizer.b("", 19);
		ReadyKey = Localizer.b("", 19);
		EmptyKey = Localizer.b("", 19);
	}

	public ShortcutItem(XmlNode XmlNode)
	{
		// Stores the node in the base class. Nothing is cached here, so each getter reflects the
		// node's current attributes.
		Node(XmlNode);
	}

	/// <summary>
	/// Makes sure the title ends with a backslash, so "Tools" becomes "Tools\" and "Tools\" is left
	/// as it is. A missing attribute or any exception gives null. A present but empty attribute
	/// becomes "\" and so passes the IsNullOrEmpty check in TryAppendList.
	/// </summary>
	public string Title()
	{
		try
		{
			string text = XmlHelper.ReadAttributeOr(base.Node(), TitleKey, null);
			if (text == null)
			{
				return null;
			}
			if (!text.EndsWith("\\", StringComparison.OrdinalIgnoreCase))
			{
				text += "\\";
			}
			return text;
		}
		catch
		{
		}
		return null;
	}

	protected string Description()
	{
		return XmlHelper.ReadAttributeOr(base.Node(), DescriptionKey, null);
	}

	protected string Path()
	{
		return XmlHelper.ReadAttributeOr(base.Node(), PathKey, null);
	}

	/// <summary>
	/// A missing attribute, unrecognised text or any exception all yield Unknown, which
	/// TryAppendList reports as a problem.
	/// </summary>
	public eShortcutType Shortcut()
	{
		try
		{
			string text = XmlHelper.ReadAttributeOr(base.Node(), ShortcutKey, null);
			if (text != null)
			{
				return ParseShortcutType(text, eShortcutType.Unknown);
			}
		}
		catch
		{
		}
		return eShortcutType.Unknown;
	}

	/// <summary>
	/// Falls back to Personal when the attribute is missing, unrecognised or fails to read, so the
	/// result is only ever Common or Personal.
	/// </summary>
	public eAccessType Access()
	{
		try
		{
			string text = XmlHelper.ReadAttributeOr(base.Node(), AccessKey, null);
			if (text != null)
			{
				return ParseAccessType(text, eAccessType.Personal);
			}
		}
		catch
		{
		}
		return eAccessType.Personal;
	}

	protected string Hotkey()
	{
		return XmlHelper.ReadAttributeOr(base.Node(), HotkeyKey, null);
	}

	public string Icon()
	{
		return XmlHelper.ReadAttributeOr(base.Node(), IconKey, null);
	}

	/// <summary>
	/// Unlike the other getters this one uses ReadAttributeOrDefault. TryAppendList rejects only
	/// null here, so an empty tooltip passes.
	/// </summary>
	protected string Tooltip()
	{
		return XmlHelper.ReadAttributeOrDefault(base.Node(), TooltipKey, null, null);
	}

	protected string WorkingDirectory()
	{
		return XmlHelper.ReadAttributeOr(base.Node(), WorkingDirectoryKey, null);
	}

	/// <summary>
	/// Hides the base Node(). Inside this class, base.Node() is the XML node and Node() is the
	/// window style. The style falls back to Normal when the attribute is missing, unrecognised or
	/// throws.
	/// </summary>
	protected new eWindowStyle Node()
	{
		eWindowStyle result;
		try
		{
			result = ParseWindowStyle(XmlHelper.ReadAttributeOr(base.Node(), WindowStyleKey, null), eWindowStyle.Normal);
		}
		catch
		{
			return eWindowStyle.Normal;
		}
		return result;
	}

	/// <summary>
	/// Gives false when the attribute is missing or when bool.Parse rejects it. Values such as
	/// "true" or "False" parse regardless of case.
	/// </summary>
	protected new bool IsReady()
	{
		try
		{
			string text = XmlHelper.ReadAttributeOr(base.Node(), ReadyKey, null);
			if (text == null)
			{
				return false;
			}
			return bool.Parse(text);
		}
		catch
		{
			return false;
		}
	}

	/// <summary>
	/// Defaults to true, the opposite of IsReady, so an item without this attribute counts as
	/// empty. Compare and ApplyToAll cast to ConfigNode to call the base IsEmpty instead of this
	/// one.
	/// </summary>
	public new bool IsEmpty()
	{
		try
		{
			string text = XmlHelper.ReadAttributeOr(base.Node(), EmptyKey, null);
			if (text == null)
			{
				return true;
			}
			return bool.Parse(text);
		}
		catch
		{
		}
		return true;
	}

	public override bool TryAppend(StringBuilder stringBuilder, string prefix)
	{
		return TryAppendList(stringBuilder, prefix, null);
	}

	/// <summary>
	/// Runs every check without stopping at the first failure, so one call can append several
	/// lines. It returns true only if no check failed. A null builder is replaced by a local one,
	/// so the messages are lost but the result still holds.
	/// </summary>
	public override bool TryAppendList(StringBuilder stringBuilder, string prefix, ArrayList arrayList)
	{
		bool result = true;
		if (stringBuilder == null)
		{
			stringBuilder = new StringBuilder();
		}
		if (prefix == null)
		{
			prefix = "";
		}
		try
		{
			if (base.IsEmpty())
			{
				stringBuilder.AppendLine(prefix + Localizer.b("", 2));
				result = false;
			}
			if (string.IsNullOrEmpty(Title()))
			{
				stringBuilder.AppendLine(prefix + Localizer.b("", 2));
				result = false;
			}
			if (Tooltip() == null)
			{
				stringBuilder.AppendLine(prefix + Localizer.b("", 2) + Title() + Localizer.b("", 2));
				result = false;
			}
			if (string.IsNullOrEmpty(Description()))
			{
				stringBuilder.AppendLine(prefix + Localizer.b("", 2) + Title() + Localizer.b("", 2));
				result = false;
			}
			if (string.IsNullOrEmpty(Path()))
			{
				stringBuilder.AppendLine(prefix + Localizer.b("", 2) + Title() + Localizer.b("", 2));
				result = false;
			}
			if (string.IsNullOrEmpty(WorkingDirectory()))
			{
				stringBuilder.AppendLine(prefix + Localizer.b("", 2) + Title() + Localizer.b("", 2));
				result = false;
			}
			if (Shortcut() == eShortcutType.Unknown)
			{
				stringBuilder.AppendLine(prefix + Localizer.b("", 2) + Title() + Localizer.b("", 2));
				result = false;
			}
			// A hotkey is required only for StartMenu shortcuts.
			if (Shortcut() == eShortcutType.StartMenu && string.IsNullOrEmpty(Hotkey()))
			{
				stringBuilder.AppendLine(prefix + Localizer.b("", 2) + Title() + Localizer.b("", 2));
				result = false;
			}
			if (Access() != eAccessType.Common && Access() != eAccessType.Personal)
			{
				stringBuilder.AppendLine(prefix + Localizer.b("", 2) + Title() + Localizer.b("", 2));
				result = false;
			}
			if (Node() != eWindowStyle.Maximized && Node() != eWindowStyle.Minimized && Node() != eWindowStyle.Normal)
			{
				stringBuilder.AppendLine(prefix + Localizer.b("", 2) + Title() + Localizer.b("", 2));
				result = false;
			}
			if (string.IsNullOrEmpty(Icon()))
			{
				stringBuilder.AppendLine(prefix + Localizer.b("", 2) + Title() + Localizer.b("", 2));
				result = false;
			}
			// Builds a key from title, shortcut type, access type and icon. The first item with a
			// given key is added to the list, and later items with the same key are reported as
			// duplicates. Pass one list across all items to check a whole set. Contains compares
			// strings by case, so titles that differ only in case do not clash.
			if (arrayList != null)
			{
				string text = string.Format(Localizer.b("", 2), new object[4]
				{
					Title(),
					ConfigValueMapper.ShortcutTypeToString(Shortcut()),
					ConfigValueMapper.AccessTypeToString(Access()),
					Icon()
				});
				if (arrayList.Contains(text))
				{
					stringBuilder.AppendLine(prefix + Localizer.b("", 2) + Title() + Localizer.b("", 2));
					result = false;
				}
				else
				{
					arrayList.Add(text);
				}
			}
		}
		catch (Exception ex)
		{
			// An exception from any check adds one line with its message and makes the result
			// false. Lines already appended stay in the builder.
			stringBuilder.AppendLine(prefix + Localizer.b("", 2) + ex.Message);
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Returns the first candidate that equals the item on ten properties. Only the title is
	/// compared ignoring case. A candidate whose getters throw, including a null entry, is skipped
	/// rather than ending the search.
	/// </summary>
	public static ShortcutItem FindMatch(ShortcutItem[] items, ShortcutItem item)
	{
		if (items == null || item == null)
		{
			return null;
		}
		foreach (ShortcutItem candidate in items)
		{
			try
			{
				if (string.Compare(candidate.Title(), item.Title(), true) == 0
					&& string.Compare(candidate.Tooltip(), item.Tooltip()) == 0
					&& string.Compare(candidate.Description(), item.Description()) == 0
					&& string.Compare(candidate.Path(), item.Path()) == 0
					&& string.Compare(candidate.Icon(), item.Icon()) == 0
					&& string.Compare(candidate.WorkingDirectory(), item.WorkingDirectory()) == 0
					&& string.Compare(candidate.Hotkey(), item.Hotkey()) == 0
					&& candidate.Node() == item.Node()
					&& candidate.Shortcut() == item.Shortcut()
					&& candidate.Access() == item.Access())
				{
					return candidate;
				}
			}
			catch
			{
			}
		}
		return null;
	}

	/// <summary>
	/// Starts loadState at Folder and keeps it when other is null or base-empty; in that case
	/// other's state is left untouched. If all properties match, both items become Archive.
	/// Otherwise this item becomes File2 and other becomes Document2. Unlike FindMatch, this also
	/// compares IsReady and IsEmpty.
	/// </summary>
	public ItemKind Compare(ShortcutItem other)
	{
		loadState = ItemKind.Folder;
		if (other == null || ((ConfigNode)other).IsEmpty())
		{
			return loadState;
		}
		bool changed = string.Compare(Title(), other.Title(), true) != 0
			|| Access() != other.Access()
			|| string.Compare(Tooltip(), other.Tooltip()) != 0
			|| string.Compare(Description(), other.Description()) != 0
			|| string.Compare(Hotkey(), other.Hotkey()) != 0
			|| string.Compare(Path(), other.Path()) != 0
			|| Shortcut() != other.Shortcut()
			|| string.Compare(Icon(), other.Icon()) != 0
			|| Node() != other.Node()
			|| string.Compare(WorkingDirectory(), other.WorkingDirectory()) != 0
			|| IsReady() != other.IsReady()
			|| IsEmpty() != other.IsEmpty();
		if (!changed)
		{
			loadState = ItemKind.Archive;
			other.loadState = ItemKind.Archive;
		}
		else
		{
			loadState = ItemKind.File2;
			other.loadState = ItemKind.Document2;
		}
		return loadState;
	}

	/// <summary>
	/// Each element must be a ShortcutItem because foreach casts it. Items that are base-empty are
	/// skipped. loadState should already have been set, for example by Compare.
	/// </summary>
	public static void ApplyToAll(ArrayList items, bool flag)
	{
		foreach (ShortcutItem item in items)
		{
			if (!((ConfigNode)item).IsEmpty())
			{
				ApplyItem(item, flag);
			}
		}
	}

	/// <summary>
	/// With flag true, Folder, File2, Link and Archive pass a message of FirstKey plus title to
	/// ConfigNode.Discard. Any other state is logged through LogAtLevelG with the kind name
	/// appended. With flag false, Folder, File2, Link and Image are logged through LogAtLevelA, and
	/// other states do nothing.
	/// </summary>
	public static void ApplyItem(ShortcutItem item, bool flag)
	{
		ItemKind kind = item.loadState;
		if (flag)
		{
			switch (kind)
			{
			case ItemKind.Folder:
			case ItemKind.File2:
			case ItemKind.Link:
			case ItemKind.Archive:
				ConfigNode.Discard(ConfigNode.FirstKey + Localizer.b("", 16) + item.Title() + Localizer.b("", 16));
				return;
			}
			ConfigNode.LogAtLevelG(ConfigNode.FirstKey + Localizer.b("", 16) + item.Title() + Localizer.b("", 16) + ConfigValueMapper.GetKindName(item.loadState));
			return;
		}
		switch (kind)
		{
		case ItemKind.Folder:
		case ItemKind.File2:
		case ItemKind.Link:
		case ItemKind.Image:
			ConfigNode.LogAtLevelA(ConfigNode.FirstKey + Localizer.b("", 16) + item.Title() + Localizer.b("", 16));
			break;
		}
	}

	/// <summary>
	/// Matches the text, ignoring case, against ConfigValueMapper's text for each value. Empty or
	/// unmatched text returns the fallback.
	/// </summary>
	private static eAccessType ParseAccessType(string text, eAccessType fallback)
	{
		if (string.IsNullOrEmpty(text))
		{
			return fallback;
		}
		if (string.Compare(text, ConfigValueMapper.AccessTypeToString(eAccessType.Common), true) == 0)
		{
			return eAccessType.Common;
		}
		if (string.Compare(text, ConfigValueMapper.AccessTypeToString(eAccessType.Personal), true) == 0)
		{
			return eAccessType.Personal;
		}
		return fallback;
	}

	/// <summary>
	/// Unknown is matched explicitly, so its mapped text returns Unknown even when the fallback
	/// differs.
	/// </summary>
	private static eShortcutType ParseShortcutType(string text, eShortcutType fallback)
	{
		if (string.IsNullOrEmpty(text))
		{
			return fallback;
		}
		if (string.Compare(text, ConfigValueMapper.ShortcutTypeToString(eShortcutType.Desktop), true) == 0)
		{
			return eShortcutType.Desktop;
		}
		if (string.Compare(text, ConfigValueMapper.ShortcutTypeToString(eShortcutType.StartMenu), true) == 0)
		{
			return eShortcutType.StartMenu;
		}
		if (string.Compare(text, ConfigValueMapper.ShortcutTypeToString(eShortcutType.Unknown), true) == 0)
		{
			return eShortcutType.Unknown;
		}
		return fallback;
	}

	/// <summary>
	/// Checks Maximized, then Minimized, then Normal, ignoring case. Anything else, including null,
	/// returns the fallback.
	/// </summary>
	private static eWindowStyle ParseWindowStyle(string text, eWindowStyle fallback)
	{
		if (string.IsNullOrEmpty(text))
		{
			return fallback;
		}
		if (string.Compare(text, ConfigValueMapper.WindowStyleToString(eWindowStyle.Maximized), true) == 0)
		{
			return eWindowStyle.Maximized;
		}
		if (string.Compare(text, ConfigValueMapper.WindowStyleToString(eWindowStyle.Minimized), true) == 0)
		{
			return eWindowStyle.Minimized;
		}
		if (string.Compare(text, ConfigValueMapper.WindowStyleToString(eWindowStyle.Normal), true) == 0)
		{
			return eWindowStyle.Normal;
		}
		return fallback;
	}
}
