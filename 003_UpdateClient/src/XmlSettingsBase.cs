/*
 * Keeps a selected element inside an XmlDocument and reads and writes named child values under it,
 * as a base for typed settings classes. SetDocument or TrySelectNode must pick a node first. Until
 * then every getter returns its default or null and every setter does nothing, because each checks
 * document and currentNode. Reads and writes swallow all exceptions, so bad or missing data shows
 * up as the default value rather than an error.
 */
using System;
using System.Xml;

public class XmlSettingsBase
{
	/// <summary>
	/// The path last passed to TrySelectNode, which GetText returns even when selecting it failed.
	/// </summary>
	private string nodePath;

	protected string attributeValue;

	protected XmlDocument document;

	[NonSerialized]
	internal string pendingKey;

	protected XmlNode currentNode;

	/// <summary>
	/// The typed readers only consult the XML while this holds the enum's default value; any other
	/// value makes them return the caller's default.
	/// </summary>
	public AccessSource Options = AccessSource.UseDefaults;

	public string GetText()
	{
		return nodePath;
	}

	protected void SetText(string value)
	{
		nodePath = value;
	}

	protected XmlSettingsBase()
	{
		SetText(null);
	}

	protected internal void SetDocument(XmlDocument xmlDocument, string path)
	{
		if (xmlDocument == null)
		{
			throw new Exception(Localizer.b("\u162b\u3f7a㗭愿ꋳ෕뢗㩙䉛蛝ﯟ힡ꇣ᧥俧鷩驫䇭䭯⫱᯳㳵틷᷹㻻", 14));
		}
		// The document is kept before the path is checked, so a call with an empty path still
		// replaces the document before it throws.
		document = xmlDocument;
		if (string.IsNullOrEmpty(path))
		{
			throw new Exception(Localizer.b("\u162b\u3f7a㗭愿ꋳ෕뢗㩙䉛蛝ﯟ힡ꇣ᧥俧鷩驫䇭䭯⫱᯳㳵틷᷹㻻", 14));
		}
		TrySelectNode(path);
	}

	protected bool TrySelectNode(string path)
	{
		// The path is recorded before any check, so GetText reflects the requested path even on a
		// false return.
		SetText(path);
		if (string.IsNullOrEmpty(GetText()))
		{
			return false;
		}
		if (document == null)
		{
			return false;
		}
		XmlNode xmlNode = XmlHelper.FindElement(document.DocumentElement, GetText());
		if (xmlNode == null)
		{
			return false;
		}
		// currentNode changes only on success; a failed lookup leaves the previous selection in
		// place.
		currentNode = xmlNode;
		attributeValue = XmlHelper.ReadAttributeValueChecked(xmlNode, Localizer.b("\u162b\u3f7a㗭愿ꋳ෕뢗㩙䉛蛝ﯟ힡ꇣ᧥俧鷩驫䇭䭯⫱᯳㳵틷᷹㻻", 16), true);
		return true;
	}

	protected bool HasNode(string name)
	{
		if (document == null)
		{
			return false;
		}
		if (currentNode == null)
		{
			return false;
		}
		if (string.IsNullOrEmpty(name))
		{
			return false;
		}
		if (XmlHelper.FindChildElement(currentNode, name) == null)
		{
			return false;
		}
		return true;
	}

	protected void SetFlag(string name, bool value)
	{
		// bool.ToString gives "True" or "False", which bool.Parse in ReadBool reads back.
		SetAttribute(name, value.ToString());
	}

	protected void SetNumber(string name, int value)
	{
		SetAttribute(name, value.ToString());
	}

	protected void SetAttribute(string name, string value)
	{
		try
		{
			if (document != null)
			{
				if (!string.IsNullOrEmpty(name))
				{
					if (currentNode != null)
					{
						if (value == null)
						{
							// A null value is stored as an empty string.
							value = "";
						}
						XmlHelper.EnsureElement(currentNode, name, value);
					}
				}
			}
		}
		catch
		{
		}
	}

	protected void RemoveNode(string name)
	{
		try
		{
			if (document != null)
			{
				if (!string.IsNullOrEmpty(name))
				{
					if (currentNode != null)
					{
						XmlNode xmlNode = XmlHelper.FindChildElement(currentNode, name);
						if (xmlNode != null)
						{
							currentNode.RemoveChild(xmlNode);
						}
					}
				}
			}
		}
		catch
		{
		}
	}

	protected void SetElementText(string name, string value)
	{
		try
		{
			if (document != null)
			{
				if (!string.IsNullOrEmpty(name))
				{
					if (value == null)
					{
						value = "";
					}
					if (currentNode != null)
					{
						// The element is first ensured with an empty value, and the text is then
						// written separately through SetCDataValue.
						XmlNode xmlNode = XmlHelper.EnsureElement(currentNode, name, "");
						if (xmlNode != null)
						{
							XmlHelper.SetCDataValue(xmlNode, value, false);
						}
					}
				}
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Unlike the typed readers, this does not check Options, and it returns the defaultValue only
	/// when the element is absent or reading it throws.
	/// </summary>
	protected string ReadValueOr(string name, string defaultValue)
	{
		try
		{
			if (document != null)
			{
				if (!string.IsNullOrEmpty(name))
				{
					if (currentNode != null)
					{
						XmlNode xmlNode = XmlHelper.FindChildElement(currentNode, name);
						if (xmlNode != null)
						{
							return XmlHelper.ReadInnerText(xmlNode);
						}
					}
				}
			}
		}
		catch
		{
		}
		return defaultValue;
	}

	protected string ReadValue(string name)
	{
		try
		{
			if (document != null)
			{
				if (!string.IsNullOrEmpty(name))
				{
					if (currentNode != null)
					{
						XmlNode xmlNode = XmlHelper.FindChildElement(currentNode, name);
						if (xmlNode != null)
						{
							return XmlHelper.ReadValue(xmlNode, false);
						}
					}
				}
			}
		}
		catch
		{
		}
		return null;
	}

	protected string ReadStringOr(string name, string defaultValue)
	{
		string text = null;
		try
		{
			if (Options == default(AccessSource))
			{
				if (HasNode(name))
				{
					text = ReadValue(name);
					if (text != null)
					{
						// Trimming makes a value of only whitespace fall back to defaultValue.
						text = text.Trim();
					}
					if (!string.IsNullOrEmpty(text))
					{
						return text;
					}
				}
			}
		}
		catch
		{
		}
		return defaultValue;
	}

	protected bool ReadBool(string name, bool defaultValue)
	{
		string text = null;
		try
		{
			if (Options == default(AccessSource))
			{
				if (HasNode(name))
				{
					text = ReadValue(name);
					if (!string.IsNullOrEmpty(text))
					{
						return bool.Parse(text);
					}
				}
			}
		}
		catch
		{
		}
		return defaultValue;
	}

	protected int ReadInt(string name, int defaultValue)
	{
		string text = null;
		try
		{
			if (Options == default(AccessSource))
			{
				if (HasNode(name))
				{
					text = ReadValue(name);
					if (!string.IsNullOrEmpty(text))
					{
						// Text that does not parse, such as "abc", throws here; the catch turns
						// that into defaultValue.
						return int.Parse(text);
					}
				}
			}
		}
		catch
		{
		}
		return defaultValue;
	}

	protected TimeSpan ReadTimeSpan(string name, TimeSpan defaultValue)
	{
		string text = null;
		int num = 0;
		try
		{
			if (Options == default(AccessSource))
			{
				if (HasNode(name))
				{
					text = ReadValue(name);
					if (!string.IsNullOrEmpty(text))
					{
						if (text.Contains(Localizer.b("\u162b\u3f7a㗭愿ꋳ෕뢗㩙", 11)))
						{
							// Text containing the separator string is parsed as a full TimeSpan.
							return TimeSpan.Parse(text);
						}
						// Otherwise the text is taken as whole seconds, so "90" gives 1 minute 30
						// seconds.
						num = int.Parse(text);
						// Zero or negative seconds fall through to defaultValue.
						if (num > 0)
						{
							return new TimeSpan(0, 0, num);
						}
					}
				}
			}
		}
		catch
		{
		}
		return defaultValue;
	}
}
