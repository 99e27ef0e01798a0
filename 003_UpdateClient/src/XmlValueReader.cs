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

	private static ValueKind ParseKind(string text, ValueKind defaultKind)
	{
		bool flag = string.IsNullOrEmpty(text);
		if (flag)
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
			bool flag = node != null;
			if (flag)
			{
				XmlAttributeCollection attributes = node.Attributes;
				bool flag2 = attributes != null;
				if (flag2)
				{
					XmlAttribute attribute = attributes[Localizer.b(668746, 313)];
					bool flag3 = attribute != null;
					if (flag3)
					{
						string value = attribute.Value;
						bool flag4 = !string.IsNullOrEmpty(value);
						if (flag4)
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
			bool flag = node != null;
			if (flag)
			{
				string text = XmlHelper.ReadInnerText(node);
				bool flag2 = text != null;
				if (flag2)
				{
					text = text.Trim();
				}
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
