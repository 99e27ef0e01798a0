/*
 * Wraps one XML configuration element and reads its settings from attributes and child elements on
 * every call, falling back to a default when a value is missing or cannot be parsed. TryAppendList
 * checks the settings and appends one line per problem to a StringBuilder, optionally tracking
 * display names to flag duplicates. FindMatch pairs items by display name, and Compare then sets
 * loadState on both items according to whether any setting differs. ApplyAll and Report log each
 * non-empty item according to its loadState, so Compare has to run first for the log to reflect a
 * comparison.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Xml;
using System.Windows.Forms;

public class ValidationItem : ConfigNode
{
	public static string BasePath;

	/// <summary>
	/// Exact pattern that a date attribute must match, parsed with invariant culture in
	/// TryAppendList.
	/// </summary>
	protected static readonly string DateFormat;

	private static readonly string DisplayNameKey;

	private static readonly string TitleKey;

	private static readonly string PathKey;

	private static readonly string EnabledKey;

	private static readonly string NetVersionKey;

	private static readonly string ReservedKey;

	private static readonly string VCRedistKey;

	private static readonly string VersionKey;

	private static readonly string MethodKey;

	private static readonly string RequiredKey;

	private static readonly string ParametersKey;

	private static readonly string ArgumentsKey;

	private static readonly string CountKey;

	private static readonly string DateKey;

	private static readonly string CommentKey;

	#pragma warning disable CS0649 // Field 'ValidationItem.cachedValue' is never assigned to, and will always have its default value null
	[NonSerialized]
	internal string cachedValue;
	#pragma warning restore CS0649 // Field 'ValidationItem.cachedValue' is never assigned to, and will always have its default value null

	/// <summary>
	/// The XmlNode argument makes this call resolve to the base class's Node(XmlNode), because the
	/// parameterless Node() declared below cannot take it.
	/// </summary>
	public ValidationItem(XmlNode node)
	{
		Node(node);
	}

	public string DisplayName()
	{
		return XmlHelper.ReadAttributeOr(base.Node(), DisplayNameKey, null);
	}

	public string Title()
	{
		return XmlHelper.ReadAttributeOr(base.Node(), TitleKey, null);
	}

	public string Path()
	{
		return XmlHelper.ReadAttributeOr(base.Node(), PathKey, null);
	}

	public bool Enabled()
	{
		return XmlHelper.ReadBool(base.Node(), EnabledKey, false);
	}

	/// <summary>
	/// Yields Unknown when the attribute is absent or empty, or when the mapper throws.
	/// </summary>
	public UtilityCommon.eNetVersion NetVersion()
	{
		string text = null;
		try
		{
			text = XmlHelper.ReadAttributeOr(base.Node(), NetVersionKey, null);
			if (!string.IsNullOrEmpty(text))
			{
				return ConfigValueMapper.ParseNetVersion(text, UtilityCommon.eNetVersion.Unknown);
			}
		}
		catch
		{
		}
		return UtilityCommon.eNetVersion.Unknown;
	}

	public UtilityCommon.eVCRedistVersion VCRedistVersion()
	{
		string text = null;
		try
		{
			text = XmlHelper.ReadAttributeOr(base.Node(), VCRedistKey, null);
			if (!string.IsNullOrEmpty(text))
			{
				return ConfigValueMapper.MapKeyToVersion(text, UtilityCommon.eVCRedistVersion.None);
			}
		}
		catch
		{
		}
		return UtilityCommon.eVCRedistVersion.None;
	}

	public System.Version Version()
	{
		System.Version result = null;
		try
		{
			string text = XmlHelper.ReadAttributeOr(base.Node(), VersionKey, null);
			if (!string.IsNullOrEmpty(text))
			{
				System.Version result2 = null;
				if (System.Version.TryParse(text, out result2))
				{
					result = result2;
				}
			}
		}
		catch
		{
		}
		return result;
	}

	/// <summary>
	/// Defaults to Install for a missing value, an empty value or a mapping exception.
	/// </summary>
	public UtilityCommon.eMethod InstallMethod()
	{
		string text = null;
		try
		{
			text = XmlHelper.ReadAttributeOr(base.Node(), MethodKey, null);
			if (!string.IsNullOrEmpty(text))
			{
				return ConfigValueMapper.ParseInstallMethod(text, UtilityCommon.eMethod.Install);
			}
		}
		catch
		{
		}
		return UtilityCommon.eMethod.Install;
	}

	public bool Required()
	{
		return XmlHelper.ReadBool(base.Node(), RequiredKey, false);
	}

	public string Parameters()
	{
		return XmlHelper.ReadAttributeOr(base.Node(), ParametersKey, null);
	}

	public string Arguments()
	{
		return XmlHelper.ReadAttributeOr(base.Node(), ArgumentsKey, null);
	}

	public int Count()
	{
		return XmlHelper.ReadInt(base.Node(), CountKey, 0);
	}

	public string DateText()
	{
		return XmlHelper.ReadAttributeOr(base.Node(), DateKey, null);
	}

	/// <summary>
	/// Defaults to "" rather than null, so two items without a comment compare as equal strings in
	/// Compare.
	/// </summary>
	public string Comment()
	{
		return XmlHelper.ReadAttributeOr(base.Node(), CommentKey, "");
	}

	/// <summary>
	/// Returns "" when the child element is missing or blank, while ExpectedText returns null in
	/// the same case.
	/// </summary>
	public string ExpectedValue()
	{
		string text = null;
		try
		{
			XmlNode xmlNode = base.Node().SelectSingleNode(Localizer.b("͍Ϟ\u0379ϧϻίύͯίΉ\u038dϰϲ\u038fΜ\u0378ϡ\u0376ϡ", 18));
			if (xmlNode != null)
			{
				text = xmlNode.InnerText.Trim();
				if (!string.IsNullOrEmpty(text))
				{
					return text;
				}
			}
		}
		catch
		{
		}
		return "";
	}

	public System.Version RequiredVersion()
	{
		System.Version version = new System.Version(0, 0, 0, 0);
		try
		{
			XmlNode xmlNode = base.Node().SelectSingleNode(Localizer.b("͍Ϟ\u0379ϧϻίύͯΉ\u0381ϴέ\u0381ϱ\u0380\u0377\u0376ϟ", 2));
			if (xmlNode != null)
			{
				string s = xmlNode.InnerText.Trim();
				System.Version result = null;
				if (System.Version.TryParse(s, out result))
				{
					version = result;
				}
			}
		}
		catch
		{
		}
		return version;
	}

	public string ExpectedText()
	{
		string text = null;
		try
		{
			XmlNode xmlNode = base.Node().SelectSingleNode(Localizer.b("͍Ϟ\u0379ϧϻίύ\u038dΈΊͯͬί\u0370ϱ\u0378ϱϴ", 9));
			if (xmlNode != null)
			{
				text = xmlNode.InnerText.Trim();
				if (!string.IsNullOrEmpty(text))
				{
					return text;
				}
			}
		}
		catch
		{
		}
		return null;
	}

	/// <summary>
	/// Enum.TryParse is case-sensitive here and also accepts numeric text, so "7" yields
	/// DialogResult.No. Unparsable text keeps the Yes default.
	/// </summary>
	public DialogResult ExpectedResult()
	{
		DialogResult result = DialogResult.Yes;
		try
		{
			XmlNode xmlNode = base.Node().SelectSingleNode(Localizer.b("͍Ϟ\u0379ϧϻίύͯͬί\u0384ͯΊͯΈ\u0383", 9));
			if (xmlNode != null)
			{
				if (Enum.TryParse<DialogResult>(xmlNode.InnerText.Trim(), out var result2))
				{
					result = result2;
				}
			}
		}
		catch
		{
		}
		return result;
	}

	/// <summary>
	/// Passing true means an element that is present but blank yields "" instead of null.
	/// </summary>
	public string HostName()
	{
		return ReadNamedValue(base.Node(), Localizer.b("͍Ϟ\u0379ϧϻί", 3), true);
	}

	public string ServiceName()
	{
		return ReadNamedValue(base.Node(), Localizer.b("͍Ϟ\u0379ϧϻί", 12), true);
	}

	/// <summary>
	/// int.Parse throws on non-numeric or overflowing text, and the catch leaves the result at 0.
	/// Negative numbers are clamped, so "-5" gives 0.
	/// </summary>
	public int ExpectedCount()
	{
		int result = 0;
		try
		{
			XmlNode xmlNode = base.Node().SelectSingleNode(Localizer.b("͍Ϟ\u0379ϧϻί", 14));
			if (xmlNode != null)
			{
				result = int.Parse(xmlNode.InnerText.Trim());
				if (result < 0)
				{
					result = 0;
				}
			}
		}
		catch
		{
		}
		return result;
	}

	/// <summary>
	/// Blank text yields null here because empty values are not allowed.
	/// </summary>
	public string SourceUrl()
	{
		return ReadNamedValue(base.Node(), Localizer.b("͍Ϟ\u0379ϧϻί", 6), false);
	}

	/// <summary>
	/// Hides the base Node(), so the accessors in this class call base.Node() explicitly to reach
	/// the XML element. When SourceUrl yields no IDs, a built-in list of five codes is returned
	/// instead.
	/// </summary>
	public new ArrayList Node()
	{
		ArrayList arrayList = ConfigNode.ParseIds(SourceUrl());
		if (arrayList.Count == 0)
		{
			arrayList.Add(0);
			arrayList.Add(1603);
			arrayList.Add(1638);
			arrayList.Add(1707);
			arrayList.Add(5100);
		}
		return arrayList;
	}

	/// <summary>
	/// Hides the base member and returns raw text that IsEmpty below turns into an ID list.
	/// </summary>
	public new string IsReady()
	{
		return ReadNamedValue(base.Node(), Localizer.b("͍Ϟ\u0379ϧϻίͬͱͭΰϹ\u0376ͮΜ", 10), false);
	}

	/// <summary>
	/// Hides the base boolean IsEmpty, so emptiness checks in this class use base.IsEmpty() or a
	/// cast to ConfigNode. When no IDs parse, two built-in codes are returned.
	/// </summary>
	public new ArrayList IsEmpty()
	{
		ArrayList arrayList = ConfigNode.ParseIds(IsReady());
		if (arrayList.Count == 0)
		{
			arrayList.Add(1641);
			arrayList.Add(3010);
		}
		return arrayList;
	}

	/// <summary>
	/// Passing null seenNames skips the duplicate-name check.
	/// </summary>
	public override bool TryAppend(StringBuilder builder, string prefix)
	{
		return TryAppendList(builder, prefix, null);
	}

	/// <summary>
	/// num counts problems, and the method returns true only when it stays at 0. A null builder is
	/// replaced by a local one the caller never sees, so the messages are lost but the result is
	/// still correct.
	/// </summary>
	public override bool TryAppendList(StringBuilder builder, string prefix, ArrayList seenNames)
	{
		int num = 0;
		if (builder == null)
		{
			builder = new StringBuilder();
		}
		if (prefix == null)
		{
			prefix = "";
		}
		try
		{
			// Uses the base emptiness check, and FirstKey instead of prefix, for this message.
			if (base.IsEmpty())
			{
				num++;
				builder.AppendLine(FirstKey + Localizer.b("͍Ϟ\u0379ϧϻΌΉϰϰ~", 4));
			}
			if (string.IsNullOrEmpty(DisplayName()))
			{
				num++;
				builder.AppendLine(prefix + Localizer.b("͍Ϟ\u0379ϧϻΌΉϰϰ~", 4));
			}
			if (string.IsNullOrEmpty(Title()))
			{
				num++;
				builder.AppendLine(prefix + Localizer.b("Μ\u001f", 4) + DisplayName() + Localizer.b("Μ\u001f", 4));
			}
			if (string.IsNullOrEmpty(Path()))
			{
				num++;
				builder.AppendLine(prefix + Localizer.b("Μ\u001f", 4) + DisplayName() + Localizer.b("Μ\u001f", 4));
			}
			if (string.IsNullOrEmpty(Parameters()))
			{
				num++;
				builder.AppendLine(prefix + Localizer.b("Μ\u001f", 4) + DisplayName() + Localizer.b("Μ\u001f", 4));
			}
			// A missing date is not an error; only a present date that fails the exact format is
			// reported, with the parser's message appended.
			if (!string.IsNullOrEmpty(DateText()))
			{
				try
				{
					DateTime.ParseExact(DateText(), DateFormat, DateTimeFormatInfo.InvariantInfo);
				}
				catch (Exception ex)
				{
					builder.AppendLine(prefix + Localizer.b("Μ\u001f", 4) + DisplayName() + Localizer.b("Μ\u001f", 4) + ex.Message);
					num++;
				}
			}
			// Count() gives 0 when the attribute is absent, so only an explicit negative value is
			// flagged.
			if (Count() < 0)
			{
				num++;
				builder.AppendLine(prefix + Localizer.b("Μ\u001f", 4) + DisplayName() + Localizer.b("Μ\u001f", 4));
			}
			// The first occurrence of a name is recorded and later ones are flagged. Contains uses
			// Equals, so matching is case-sensitive. For example, names A, B, A flag only the
			// third, leaving seenNames as [A, B].
			if (seenNames != null)
			{
				string name = DisplayName();
				if (seenNames.Contains(name))
				{
					num++;
					builder.AppendLine(prefix + Localizer.b("Μ\u001f", 4) + DisplayName() + Localizer.b("Μ\u001f", 4));
				}
				else
				{
					seenNames.Add(name);
				}
			}
		}
		catch (Exception ex)
		{
			// An exception from any accessor ends the checks and counts as one more problem.
			builder.AppendLine(prefix + Localizer.b("Μ\u001f", 4) + ex.Message);
			num++;
		}
		return num == 0;
	}

	/// <summary>
	/// Linear search that returns the first candidate whose display name matches case-sensitively.
	/// string.Compare treats two nulls as equal, so an item without a name matches the first
	/// candidate that also lacks one. A candidate whose accessor throws is skipped.
	/// </summary>
	public static ValidationItem FindMatch(ValidationItem[] items, ValidationItem item)
	{
		if (items != null && item != null)
		{
			ValidationItem[] array = items;
			int num = 0;
			while (num < array.Length)
			{
				ValidationItem candidate = array[num];
				try
				{
					if (string.Compare(candidate.DisplayName(), item.DisplayName(), false) == 0)
					{
						return candidate;
					}
				}
				catch
				{
				}
				num++;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns Folder unchanged when other is null or empty. Otherwise, any differing setting marks
	/// this item File2 and the other Document2, and no difference marks both Archive.
	/// </summary>
	public ItemKind Compare(ValidationItem other)
	{
		loadState = ItemKind.Folder;
		if (other == null || ((ConfigNode)other).IsEmpty())
		{
			return loadState;
		}
		bool changed = false;
		// Title, Path, Parameters, SourceUrl and IsReady ignore case. DateText and HostName use
		// the culture-sensitive, case-sensitive overload, and the remaining strings compare
		// case-sensitively.
		if (string.Compare(Title(), other.Title(), true) != 0
			|| string.Compare(Path(), other.Path(), true) != 0
			|| Enabled() != other.Enabled()
			|| NetVersion() != other.NetVersion()
			|| VCRedistVersion() != other.VCRedistVersion()
			|| InstallMethod() != other.InstallMethod()
			|| Required() != other.Required()
			|| string.Compare(Parameters(), other.Parameters(), true) != 0
			|| string.Compare(DateText(), other.DateText()) != 0
			|| Count() != other.Count()
			|| string.Compare(Comment(), other.Comment(), false) != 0
			|| string.Compare(ExpectedValue(), other.ExpectedValue(), false) != 0
			|| RequiredVersion() != other.RequiredVersion()
			|| string.Compare(ExpectedText(), other.ExpectedText(), false) != 0
			|| ExpectedResult() != other.ExpectedResult()
			|| string.Compare(HostName(), other.HostName()) != 0
			|| string.Compare(ServiceName(), other.ServiceName(), false) != 0
			|| ExpectedCount() != other.ExpectedCount()
			|| string.Compare(SourceUrl(), other.SourceUrl(), true) != 0
			|| string.Compare(IsReady(), other.IsReady(), true) != 0)
		{
			changed = true;
		}
		if (changed)
		{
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

	public static void ApplyAll(ArrayList items, bool verbose)
	{
		// foreach casts each element, so a non-ValidationItem entry throws InvalidCastException.
		foreach (ValidationItem item in items)
		{
			if (!((ConfigNode)item).IsEmpty())
			{
				Report(item, verbose);
			}
		}
	}

	/// <summary>
	/// Verbose mode logs Folder, File2, Link and Archive, and logs any other state at level G
	/// together with its kind name. Non-verbose mode logs Folder, File2, Link and Image only, so
	/// Archive and Document2 items stay silent.
	/// </summary>
	public static void Report(ValidationItem item, bool verbose)
	{
		if (verbose)
		{
			switch (item.loadState)
			{
			case ItemKind.Folder:
				ConfigNode.LogAtLevelA(ConfigNode.FirstKey + Localizer.b("Μ\u001f", 10) + item.DisplayName() + Localizer.b("Μ\u001f", 10));
				return;
			case ItemKind.File2:
				ConfigNode.LogAtLevelA(ConfigNode.FirstKey + Localizer.b("Μ\u001f", 10) + item.DisplayName() + Localizer.b("Μ\u001f", 10));
				return;
			case ItemKind.Link:
				ConfigNode.LogAtLevelA(ConfigNode.FirstKey + Localizer.b("Μ\u001f", 10) + item.DisplayName() + Localizer.b("Μ\u001f", 10));
				return;
			case ItemKind.Archive:
				ConfigNode.LogAtLevelA(ConfigNode.FirstKey + Localizer.b("Μ\u001f", 10) + item.DisplayName() + Localizer.b("Μ\u001f", 10));
				return;
			default:
				ConfigNode.LogAtLevelG(ConfigNode.FirstKey + Localizer.b("Μ\u001f", 10) + item.DisplayName() + Localizer.b("Μ\u001f", 10) + ConfigValueMapper.GetKindName(item.loadState));
				return;
			}
		}
		switch (item.loadState)
		{
		case ItemKind.Folder:
			ConfigNode.LogAtLevelA(ConfigNode.FirstKey + Localizer.b("Μ\u001f", 10) + item.DisplayName() + Localizer.b("Μ\u001f", 10));
			break;
		case ItemKind.File2:
			ConfigNode.LogAtLevelA(ConfigNode.FirstKey + Localizer.b("Μ\u001f", 10) + item.DisplayName() + Localizer.b("Μ\u001f", 10));
			break;
		case ItemKind.Link:
			ConfigNode.LogAtLevelA(ConfigNode.FirstKey + Localizer.b("Μ\u001f", 10) + item.DisplayName() + Localizer.b("Μ\u001f", 10));
			break;
		case ItemKind.Image:
			ConfigNode.LogAtLevelA(ConfigNode.FirstKey + Localizer.b("Μ\u001f", 10) + item.DisplayName() + Localizer.b("Μ\u001f", 10));
			break;
		}
	}

	/// <summary>
	/// Builds an XPath from name, takes the first match and trims its text. allowEmpty decides
	/// whether blank text comes back as "" or null. A null node, an empty name, or an XPath error
	/// such as one from a name that breaks the expression all yield null.
	/// </summary>
	private static string ReadNamedValue(XmlNode node, string name, bool allowEmpty)
	{
		try
		{
			if (node == null || string.IsNullOrEmpty(name))
			{
				return null;
			}
			string xpath = string.Format(Localizer.b("Ώ\u000b\u001e2N\u00046\u0016\u0011\r\u0015-E\u0004m\r\u001d;\u0000=\u000b\u0010\fK\u0000\u000e[GX!\f\u000b\u0010\fK\u0000\u000er]OV5@\u001f", 2), name);
			XmlNode xmlNode = node.SelectSingleNode(xpath);
			if (xmlNode != null)
			{
				string s = xmlNode.InnerText.Trim();
				if (allowEmpty || !string.IsNullOrEmpty(s))
				{
					return s;
				}
			}
		}
		catch
		{
		}
		return null;
	}

	/// <summary>
	/// Fills every key before first use of the type, because each accessor depends on these names.
	/// </summary>
	static ValidationItem()
	{
		BasePath = Localizer.b("", 17);
		DateFormat = Localizer.b("", 17);
		DisplayNameKey = Localizer.b("", 17);
		TitleKey = Localizer.b("", 17);
		PathKey = Localizer.b("", 17);
		EnabledKey = Localizer.b("", 17);
		NetVersionKey = Localizer.b("", 17);
		ReservedKey = Localizer.b("", 17);
		VCRedistKey = Localizer.b("", 17);
		VersionKey = Localizer.b("", 17);
		MethodKey = Localizer.b("", 17);
		RequiredKey = Localizer.b("", 17);
		ParametersKey = Localizer.b("", 17);
		ArgumentsKey = Localizer.b("", 17);
		CountKey = Localizer.b("", 17);
		DateKey = Localizer.b("", 17);
		CommentKey = Localizer.b("", 17);
	}
}
