/*
 * Wraps one XML node to read a ValueKind from a single attribute and a trimmed label from its
 * inner text. ReadKind hands the attribute text to ParseKind, which matches it against each kind's
 * mode text. Both readers swallow exceptions and fall back to Standard or an empty string.
 */
using System;
using System.Xml;

#region mclass : XMLAttrib

public class XmlValueReader
{
	private XmlNode node;

	public XmlValueReader(XmlNode node)
	{
		this.node = node;
	}

	/// <summary>
	/// Matches case-insensitively against ConfigValueMapper.ToModeText for each kind in declaration
	/// order, and the first match wins. For example, text equal to Compact's mode text in any
	/// letter case yields Compact. Null, empty or unmatched text yields defaultKind.
	/// </summary>
	private static ValueKind ParseKind(string text, ValueKind defaultKind)
	{
		if (string.IsNullOrEmpty(text))
		{
			return defaultKind;
		}
		if (string.Compare(text, ConfigValueMapper.ToModeText(ValueKind.Standard), true) == 0)
		{
			return ValueKind.Standard;
		}
		if (string.Compare(text, ConfigValueMapper.ToModeText(ValueKind.Extended), true) == 0)
		{
			return ValueKind.Extended;
		}
		if (string.Compare(text, ConfigValueMapper.ToModeText(ValueKind.Compact), true) == 0)
		{
			return ValueKind.Compact;
		}
		if (string.Compare(text, ConfigValueMapper.ToModeText(ValueKind.Verbose), true) == 0)
		{
			return ValueKind.Verbose;
		}
		if (string.Compare(text, ConfigValueMapper.ToModeText(ValueKind.Silent), true) == 0)
		{
			return ValueKind.Silent;
		}
		return defaultKind;
	}

	public ValueKind ReadKind()
	{
		try
		{
			if (node != null)
			{
				XmlAttributeCollection attributes = node.Attributes;
				if (attributes != null)
				{
					// A node with no attributes, a missing attribute or an empty value all end at
					// Standard.
					XmlAttribute attribute = attributes[Localizer.b(668746, 313)];
					if (attribute != null)
					{
						string value = attribute.Value;
						if (!string.IsNullOrEmpty(value))
						{
							return ParseKind(value, ValueKind.Standard);
						}
					}
				}
			}
		}
		catch
		{
		}
		return ValueKind.Standard;
	}

	public string ReadLabel()
	{
		try
		{
			if (node != null)
			{
				string text = XmlHelper.ReadInnerText(node);
				if (text != null)
				{
					text = text.Trim();
				}
				// A null result from XmlHelper.ReadInnerText is returned as null. The empty string
				// comes only from a null node or a caught exception.
				return text;
			}
		}
		catch
		{
		}
		return "";
	}

	public enum ValueKind
	{
		Standard,
		Extended,
		Compact,
		Verbose,
		Silent
	}
}
#endregion
