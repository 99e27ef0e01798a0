/*
 * Validates one configuration item backed by an XML node, appending a localized message line to sb
 * for each failed check and returning false if any check failed. Checks run one after another and
 * keep going after a failure, so every problem is reported in a single pass. A missing node is the
 * only failure that returns at once, and an item whose HasItems is true returns right after the
 * name check. Child nodes of several kinds are each wrapped in their own class and checked through
 * TryAppendList, sharing sb and head. Any exception ends the run and is logged.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Xml;

/// <summary>
/// 設定項目の内容確認
/// </summary>
public partial class ContentChecker : ConfigItem
{
	/// <summary>
	/// 設定内容の検証
	/// </summary>
	/// <param name='sb'>ログメッセージ文字列</param>
	/// <param name='head'>ログ行の先頭文字列</param>
	/// <returns>true:成功</returns>
	public override bool WriteXmlNodes(System.Text.StringBuilder sb, string head)
	{
		// result starts true and is only ever set to false, so one failed check marks the whole
		// item invalid while later checks still run and log.
		var result = true;

		#region variable
		ArrayList list;
		string value;
		#endregion variable

		// A null sb or head is replaced so the checks can append freely; messages written to a
		// replaced builder are not seen by the caller.
		if (sb == null)
		{
			sb = new System.Text.StringBuilder();
		}
		if (head == null)
		{
			head = "";
		}

		try
		{
			// Every later read depends on the node, so this check returns immediately instead of
			// continuing.
			if (this.Node() == null)
			{
				sb.AppendLine(head + Localizer.GetText("", 3));
				result = false;
				return result;
			}

			if (string.IsNullOrEmpty(this.Name()))
			{
				sb.AppendLine(head + Localizer.GetText("", 3));
				result = false;
			}

			// When HasItems is true, result keeps only what the node and name checks set.
			if (this.HasItems())
			{
				return result;
			}

			if (string.IsNullOrEmpty(this.Value()))
			{
				sb.AppendLine(head + Localizer.GetText("", 3));
				result = false;
			}

			// Fails only when Title is empty and Caption or Prefix is empty too; for example, an
			// empty Title with Caption "a" and Prefix "b" passes.
			if (string.IsNullOrEmpty(base.Title())
				&& (string.IsNullOrEmpty(base.Caption()) || string.IsNullOrEmpty(base.Prefix())))
			{
				sb.AppendLine(head + Localizer.GetText("", 3));
				result = false;
			}

			// These checks test for null only, so an empty string is accepted.
			if (base.Suffix() == null)
			{
				sb.AppendLine(head + Localizer.GetText("", 3));
				result = false;
			}

			if (base.Separator() == null)
			{
				sb.AppendLine(head + Localizer.GetText("", 3));
				result = false;
			}

			if (base.Prefix() == null)
			{
				sb.AppendLine(head + Localizer.GetText("", 3));
				result = false;
			}

			if (base.Filter() == null)
			{
				sb.AppendLine(head + Localizer.GetText("", 3));
				result = false;
			}

			// The attribute must be present and parse with bool.Parse, which accepts only true or
			// false, in any letter case.
			value = ConfigItem.ReadAttribute(this.Node(), ConfigItem.IsEnabledAttribute, null);
			if (string.IsNullOrEmpty(value))
			{
				sb.AppendLine(head + Localizer.GetText("", 3));
				result = false;
			}
			else
			{
				try
				{
					bool.Parse(value);
				}
				catch
				{
					sb.AppendLine(head + Localizer.GetText("", 3));
					result = false;
				}
			}

			if (string.IsNullOrEmpty(this.Command()))
			{
				sb.AppendLine(head + Localizer.GetText("", 3));
				result = false;
			}

			try
			{
				// A null or unparsable Command throws into the catch below, which appends the
				// exception message; a parsed date later than the local DateTime.Now also fails.
				var date = DateTime.ParseExact(this.Command(), ConfigItem.PrimaryAttributes, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None);
				if (date == DateTime.MinValue || date == DateTime.MaxValue)
				{
					sb.AppendLine(head + Localizer.GetText("", 3));
					result = false;
				}
				if (date > DateTime.Now)
				{
					sb.AppendLine(head + Localizer.GetText("", 3));
					result = false;
				}
			}
			catch (Exception ex)
			{
				sb.AppendLine(head + Localizer.GetText("", 3) + ex.Message);
				result = false;
			}

			// Once the attribute is present, Priority must be 10 or more: zero, 1 to 9 and
			// negatives each log their own message, so 5 fails and 10 passes.
			value = ConfigItem.ReadAttribute(this.Node(), ConfigItem.FilterAttribute, null);
			if (string.IsNullOrEmpty(value))
			{
				sb.AppendLine(head + Localizer.GetText("", 3));
				result = false;
			}
			else if (this.Priority() == 0)
			{
				sb.AppendLine(head + Localizer.GetText("", 3));
				result = false;
			}
			else if (0 < this.Priority() && this.Priority() < 10)
			{
				sb.AppendLine(head + Localizer.GetText("", 3));
				result = false;
			}
			else if (this.Priority() < 0)
			{
				sb.AppendLine(head + Localizer.GetText("", 3));
				result = false;
			}

			if (base.IsMinimumVersion())
			{
				if (string.IsNullOrEmpty(this.Arguments()))
				{
					sb.AppendLine(head + Localizer.GetText("", 3));
				}
				else
				{
					var current = base.HasDownloadUrl();
					// The comparison is case-sensitive and culture-sensitive, and an empty
					// HasDownloadUrl value skips it.
					if (!string.IsNullOrEmpty(current) && string.Compare(current, this.Arguments(), false) != 0)
					{
						sb.AppendLine(head + Localizer.GetText("", 3));
						result = false;
					}
				}
			}

			// At least one SelectNodes2 node is required, and the same list is passed to each
			// SettingNode in the loop.
			list = new ArrayList();
			if (base.SelectNodes2() == null || base.SelectNodes2().Count == 0)
			{
				sb.AppendLine(head + Localizer.GetText("", 3));
				result = false;
			}
			else
			{
				foreach (XmlNode node in base.SelectNodes2())
				{
					if (!new SettingNode(node).TryAppendList(sb, head, list))
					{
						result = false;
					}
				}

				var text = ConfigItem.ReadAttribute(this.Node(), Localizer.GetText("", 3), null);
				if (!string.IsNullOrEmpty(text))
				{
					// The attribute value is lowered before the substring tests and is then
					// inserted into the formatted message.
					text = text.ToLower();
					if (text.Contains(Localizer.GetText("", 3)) || text.Contains(Localizer.GetText("", 3)))
					{
						sb.AppendFormat(head + Localizer.GetText("", 3), text);
						sb.AppendLine();
						result = false;
					}
				}
			}

			// Each child kind gets a new list, so entries from one kind are not passed to the
			// next; unlike SelectNodes2, these loops accept zero nodes.
			list = new ArrayList();
			foreach (XmlNode node in base.SelectAttributes())
			{
				if (!new EnvVarEntry(node).TryAppendList(sb, head, list))
				{
					result = false;
				}
			}

			list = new ArrayList();
			foreach (XmlNode node in base.SelectItems())
			{
				if (!new RegistryItem(node).TryAppendList(sb, head, list))
				{
					result = false;
				}
			}

			list = new ArrayList();
			foreach (XmlNode node in base.SelectEntries())
			{
				if (!new ShortcutItem(node).TryAppendList(sb, head, list))
				{
					result = false;
				}
			}

			list = new ArrayList();
			foreach (XmlNode node in base.SelectLinks())
			{
				if (!new XmlSetting(node).TryAppendList(sb, head, list))
				{
					result = false;
				}
			}

			list = new ArrayList();
			foreach (XmlNode node in base.HasItems())
			{
				if (!new PrerequisiteCheck(node).TryAppendList(sb, head, list))
				{
					result = false;
				}
			}

			list = new ArrayList();
			// Like SelectNodes2, SelectChildren must hold at least one node.
			if (base.SelectChildren() == null || base.SelectChildren().Count == 0)
			{
				sb.AppendLine(head + Localizer.GetText("", 3));
				result = false;
			}
			else
			{
				foreach (XmlNode node in base.SelectChildren())
				{
					if (!new ValidationItem(node).TryAppendList(sb, head, list))
					{
						result = false;
					}
				}
			}
		}
		catch (Exception ex)
		{
			// An unexpected exception skips all remaining checks, logs its message and makes the
			// result false.
			sb.AppendLine(head + Localizer.GetText("", 3) + ex.Message);
			result = false;
		}

		return result;
	}
}
