/*
 * Wraps one XML setting element and reads each attribute through XmlHelper every time a property
 * is accessed. TryAppendList checks the required attributes and writes one report line for each
 * that is missing. FindMatch finds the counterpart of a setting in an array. Compare then sets
 * loadState on both settings. WriteOne and WriteAll read that loadState to choose between
 * ConfigNode.Discard, LogAtLevelG and LogAtLevelA, so Compare must run before them.
 */
using System;
using System.Collections;
using System.Text;
using System.Xml;

public class XmlSetting : ConfigNode
{
	public static readonly string TypeKey = global::Localizer.b("Àñ«ê¶ïÏÊÝÌÿ¯", 11);

	public static readonly string NameKey = global::Localizer.b("Àñ«ê¶ïÏÊÝÌÿ¯", 11);

	public static readonly string TitleKey = global::Localizer.b("ÊÀê³¸¾ìÞÍÝÌÒÏÚÿÝÄÞ÷Ö´Ð¶±ðÖÜÚÖ¸Ò", 11);

	public static readonly string SourceKey = global::Localizer.b("Ñéê³¸¾ìÞÍÝÌÒÏÚÿÝÄÞ÷Ö´Ð¶±ðÖÜÚÖ¸Ò¯", 11);

	public static readonly string PathKey = global::Localizer.b(";¿¬Ð¸©ãÑÁ»¶ÛÛØáÁÍØÖö¹Ç«¬ÆÚÎÑ¹Ú", 11);

	public static readonly string PrefixKey = global::Localizer.b("Ñéê³¸¾ìÞÍÝÌÒÏÚÿÝÄÞ÷Ö´Ð¶±ðÖÜÚÖ¸Ò¯", 11);

	public static readonly string EnabledKey = global::Localizer.b("Àñ«ê¶ïÞÍÝÝÛÚëÜÐØÜõÝõØÐä»¥Îñ­áÁÎ±¸²´¹¾ùÎÍÎðóÛÑÓÎ¯Ê¶¿ÛÍÕÝ¹", 11);

	public static readonly string RequiredKey = global::Localizer.b("Àñ«ê¶ïÞÍÝÝÛÚëÜÐØÜõÝõØÐä»¥Îñ­áÁÎ¬µÐÛÚ¯ñÞÍÓÞÛ³Ö¥¥ÝÝÓ¯°¸¼ñÒÞÍ³¬¯", 11);

	public static readonly string OrderKey = global::Localizer.b("Àñ«ê¶ïÞÍÝÝÛÚëÜÐØÜõÝõØÐä»¼¯ÖÒ¾ÍÎÕÔÝëÛÒÒä±ÆÖÜ³ÞÍÔ«¸¬¤¼¯", 11);

	public static readonly string VisibleKey = global::Localizer.b("Àñ«ê¶ïÞÍÝÝÛÚëÜÐØÜõÝõØÐä»¼¯ÖÒ¾ÍÎÕÔÝëÛÒÒä±ÆÖÜ³ÞÍÔ«°¾µî­ª¶Ò", 11);

	[NonSerialized]
	internal string CachedValue;

	/// <summary>
	/// Every property reads from the node stored here, so the node must be set before any property
	/// is used.
	/// </summary>
	public XmlSetting(XmlNode node)
	{
		base.Node(node);
	}

	public string Name
	{
		get
		{
			return XmlHelper.ReadAttributeOr(base.Node(), NameKey, null);
		}
	}

	public string Title
	{
		get
		{
			return XmlHelper.ReadAttributeOr(base.Node(), TitleKey, null);
		}
	}

	protected string Source
	{
		get
		{
			return XmlHelper.ReadAttributeOr(base.Node(), SourceKey, null);
		}
	}

	public string Path
	{
		get
		{
			return XmlHelper.ReadAttributeOr(base.Node(), PathKey, null);
		}
	}

	protected string Prefix
	{
		get
		{
			return XmlHelper.ReadAttributeOr(base.Node(), PrefixKey, null);
		}
	}

	/// <summary>
	/// A missing attribute gives false, and so does text that bool.Parse rejects, such as "yes",
	/// because the catch swallows the error. "True" in any letter case gives true.
	/// </summary>
	public bool Enabled
	{
		get
		{
			try
			{
				string text = XmlHelper.ReadAttributeOr(base.Node(), EnabledKey, null);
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
	}

	/// <summary>
	/// Uses the same rule as Enabled, applied to the required attribute.
	/// </summary>
	protected bool Required
	{
		get
		{
			try
			{
				string text = XmlHelper.ReadAttributeOr(base.Node(), RequiredKey, null);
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
	}

	/// <summary>
	/// Parses the order attribute as an int that is never below zero. "7" gives 7, "-3" is clamped
	/// to 0, and "abc" gives 0 through the catch.
	/// </summary>
	protected new int Node
	{
		get
		{
			int result = 0;
			try
			{
				string text = XmlHelper.ReadAttributeOr(base.Node(), OrderKey, null);
				if (text != null)
				{
					result = int.Parse(text);
				}
				if (result < 0)
				{
					result = 0;
				}
			}
			catch
			{
			}
			return result;
		}
	}

	/// <summary>
	/// Uses the same rule as Enabled, applied to the visibility attribute.
	/// </summary>
	public new bool IsReady
	{
		get
		{
			try
			{
				string text = XmlHelper.ReadAttributeOr(base.Node(), VisibleKey, null);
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
	}

	/// <summary>
	/// Returns the element's inner text from ReadElementInnerText. Compare treats this text as part
	/// of the setting's content.
	/// </summary>
	public new string IsEmpty
	{
		get
		{
			return XmlHelper.ReadElementInnerText(base.Node(), true);
		}
	}

	public override bool TryAppend(StringBuilder report, string indent)
	{
		return TryAppendList(report, indent, null);
	}

	/// <summary>
	/// Returns true only when every check passes. A failed check appends its line and the remaining
	/// checks still run, so one call lists every problem. A null report is replaced by a new local
	/// builder, so only the bool result reaches the caller.
	/// </summary>
	public override bool TryAppendList(StringBuilder report, string indent, ArrayList items)
	{
		bool result = true;
		if (report == null)
		{
			report = new StringBuilder();
		}
		if (indent == null)
		{
			indent = "";
		}
		try
		{
			if (base.IsEmpty())
			{
				report.AppendLine(indent + global::Localizer.b(":<#8c±´®§q?iónf4oï¦§å|;x«ê·ï¥õó?g«è", 3));
				result = false;
			}
			if (string.IsNullOrEmpty(this.Name))
			{
				report.AppendLine(indent + global::Localizer.b(";!ih5xgvryj/phbixn|§q«ÿ<=:ff¤ÿxclvt¡ÿ*h{<ñ<¹¹|y#xüxx|fáÿv¢><=#¿4i¢q{ª~£d*rvoh4iè<¹¹z¥ªo%rnq|¦ÿ", 3));
				result = false;
			}
			if (string.IsNullOrEmpty(this.Title))
			{
				report.AppendLine(indent + global::Localizer.b(";!ih5xgvryj/phbixn|§q«ÿ<=:ff¤ÿxclvt¡ÿ*h{<ñ<¹¹|y#xüxx|fáÿv¢><=#¿4i¢q{ª~£d*rvoh4iè<¹¹z¥ªo%rnq|¦ÿ", 3));
				result = false;
			}
			if (string.IsNullOrEmpty(this.Source))
			{
				report.AppendLine(indent + global::Localizer.b(".$<ede!eWdn!%6<-xfcvg!<h-ÈÈ<<4e?y#y#ÕkfWW(^plx$x§¦i#osi#wqj#ÿ", 3) + this.Name + global::Localizer.b("!{r!:?ui!gg!%6<-xfcvg!<h-ÈÈ<<4e?y#y#ÕkfWW(^plx$x§¦i#osi#wqj#ÿ", 3));
				result = false;
			}
		}
		catch (Exception ex)
		{
			// An exception thrown by any check ends validation, and its message is appended after
			// the text.
			report.AppendLine(indent + global::Localizer.b("-hgyvxmñ×åÁäÉãÍóÃä´½«ïáËÛÔÌÓç¬Ý®¥ÆÆÒ±âîÜÎ®§ðÌÌÈô«îÎÑÒÊ¯§¬è¬¸ÚÎÓÝÛ¯Êì¼Óáñ’[^Ý_õUÆQ\v\\Õ[×Ûz|Üáõâñîãé©ãí²·s~¦´´¤èõèêê«²¼¥¯$ävÞ©¤®¬≆®¨©§¤Ç£ÞÄÇÀñ´­Ô¹Æ­°~h(@Ï¢¤ð¸ß³£ñ¯º¼ÀÌ¢ÏÒ»ÀºÍ±Ö¿§¾Ñ¡ñ¨ì¿¥ì§~¬†¡¼´‚ò€õ‚¡’À¸!¤ß«½ûâäêÁ–¨˧ó:$ ", 3) + ex.Message);
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Returns the first element whose Name matches the target's Name ignoring case and whose
	/// Source matches exactly. "Foo"/"src" matches "FOO"/"src", but not "Foo"/"Src". An element
	/// that throws is skipped.
	/// </summary>
	public static XmlSetting FindMatch(XmlSetting[] settings, XmlSetting target)
	{
		if (settings == null)
		{
			return null;
		}
		if (target == null)
		{
			return null;
		}
		foreach (XmlSetting setting in settings)
		{
			try
			{
				if (string.Compare(setting.Name, target.Name, ignoreCase: true) == 0 && string.Compare(setting.Source, target.Source) == 0)
				{
					return setting;
				}
			}
			catch
			{
			}
		}
		return null;
	}

	/// <summary>
	/// Returns Folder when other is null or empty, and in that case leaves other's state unchanged.
	/// </summary>
	public ItemKind Compare(XmlSetting other)
	{
		this.loadState = ItemKind.Folder;
		if (other == null)
		{
			return this.loadState;
		}
		if (((ConfigNode)other).IsEmpty())
		{
			return this.loadState;
		}
		bool changed = false;
		// Name and Source are each checked on their own.
		if (string.Compare(this.Name, other.Name, ignoreCase: true) != 0)
		{
			changed = true;
		}
		if (string.Compare(this.Source, other.Source, ignoreCase: true) != 0)
		{
			changed = true;
		}
		// The else-if chain stops at the first difference among Prefix, Required, order and inner
		// text.
		if (string.Compare(this.Prefix, other.Prefix, ignoreCase: true) != 0)
		{
			changed = true;
		}
		else if (this.Required != other.Required)
		{
			changed = true;
		}
		else if (this.Node != other.Node)
		{
			changed = true;
		}
		else if (this.IsEmpty != other.IsEmpty)
		{
			changed = true;
		}
		// When nothing differs, both settings become Archive. Otherwise this setting becomes File2
		// and other becomes Document2.
		if (!changed)
		{
			this.loadState = ItemKind.Archive;
			other.loadState = ItemKind.Archive;
		}
		else
		{
			this.loadState = ItemKind.File2;
			other.loadState = ItemKind.Document2;
		}
		return this.loadState;
	}

	public static void WriteAll(ArrayList settings, bool applied)
	{
		foreach (XmlSetting item in settings)
		{
			// Empty nodes are skipped without being written or logged.
			if (!((ConfigNode)item).IsEmpty())
			{
				WriteOne(item, applied);
			}
		}
	}

	public static void WriteOne(XmlSetting setting, bool applied)
	{
		// In applied mode, the Folder, Archive, File2 and Link states go to Discard. Every other
		// state is logged with its kind name appended.
		if (applied)
		{
			switch (setting.loadState)
			{
			case ItemKind.Folder:
			case ItemKind.Archive:
			case ItemKind.File2:
			case ItemKind.Link:
				ConfigNode.Discard(ConfigNode.FirstKey + global::Localizer.b("8 :/*?!)]-!", 4) + setting.Name + global::Localizer.b("8 :/*?!)]-!", 4));
				break;
			default:
				ConfigNode.LogAtLevelG(ConfigNode.FirstKey + global::Localizer.b("8 :/*?!)]-!", 4) + setting.Name + global::Localizer.b("8 :/*?!)]-!", 4) + ConfigValueMapper.GetKindName(setting.loadState));
				break;
			}
			return;
		}
		// In the other mode, only the Folder, File2, Link and Image states are logged, and any
		// other state produces no output.
		switch (setting.loadState)
		{
		case ItemKind.Folder:
		case ItemKind.File2:
		case ItemKind.Link:
		case ItemKind.Image:
			ConfigNode.LogAtLevelA(ConfigNode.FirstKey + global::Localizer.b("8 :/*?!)]-!", 4) + setting.Name + global::Localizer.b("8 :/*?!)]-!", 4));
			break;
		}
	}
}
