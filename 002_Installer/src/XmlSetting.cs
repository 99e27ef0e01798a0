/*
 * Wraps an XML node and reads a type hint and a trimmed text value from it. Missing data and
 * exceptions become defaults instead of errors. Kind matches one attribute against enum
 * descriptions through ParseKind, and Text reads through XmlHelper.
 */
using System;
using System.Xml;

public class XmlSetting
{
	public enum ValueKind
	{
		Auto = 0,
		Text = 1,
		Integer = 2,
		Decimal = 3,
		Date = 4
	}

	private XmlNode node;

	/// <summary>
	/// Compares case-insensitively, in declaration order, and the first match wins. Empty or
	/// unmatched input returns defaultKind.
	/// </summary>
	private static ValueKind ParseKind(string value, ValueKind defaultKind)
	{
		if (string.IsNullOrEmpty(value))
		{
			return defaultKind;
		}
		if (string.Compare(value, EnumTextExtensions.DescribeViewMode(ValueKind.Auto), true) == 0)
		{
			return ValueKind.Auto;
		}
		if (string.Compare(value, EnumTextExtensions.DescribeViewMode(ValueKind.Text), true) == 0)
		{
			return ValueKind.Text;
		}
		if (string.Compare(value, EnumTextExtensions.DescribeViewMode(ValueKind.Integer), true) == 0)
		{
			return ValueKind.Integer;
		}
		if (string.Compare(value, EnumTextExtensions.DescribeViewMode(ValueKind.Decimal), true) == 0)
		{
			return ValueKind.Decimal;
		}
		if (string.Compare(value, EnumTextExtensions.DescribeViewMode(ValueKind.Date), true) == 0)
		{
			return ValueKind.Date;
		}
		return defaultKind;
	}

	public XmlSetting(XmlNode node)
	{
		this.node = node;
	}

	/// <summary>
	/// A null node, a missing attribute, an empty value or any exception all yield Auto.
	/// </summary>
	public ValueKind Kind
	{
		get
		{
			try
			{
				if (node == null)
				{
					return ValueKind.Auto;
				}
				XmlAttributeCollection xmlAttributeCollection = node.Attributes;
				if (xmlAttributeCollection == null)
				{
					return ValueKind.Auto;
				}
				XmlAttribute xmlAttribute = xmlAttributeCollection[Logger.Decode("", 6)];
				if (xmlAttribute == null)
				{
					return ValueKind.Auto;
				}
				string value = xmlAttribute.Value;
				if (string.IsNullOrEmpty(value))
				{
					return ValueKind.Auto;
				}
				return ParseKind(value, ValueKind.Auto);
			}
			catch
			{
				return ValueKind.Auto;
			}
		}
	}

	/// <summary>
	/// A null node or an exception gives an empty string, but a null read returns null, so callers
	/// must handle both.
	/// </summary>
	public string Text
	{
		get
		{
			try
			{
				string text;
				if (node != null)
				{
					text = XmlHelper.ReadText(node);
					if (text == null)
					{
						return null;
					}
					return text.Trim();
				}
				return "";
			}
			catch
			{
				return "";
			}
		}
	}
}
