using System;
using System.Xml;

// A request to or a reply from the update web service as XML: the file's name and path, the request kind, the
// caller's entry and named values; a reply carries its status code as its kind. (003's own: 002's XmlSettings
// is a settings file.)
public class XmlSettings
{
	private readonly XmlDocument document = new XmlDocument();

	public static XmlSettings CreateDefault()
	{
		return new XmlSettings();
	}

	public static XmlSettings FromXml(string xml)
	{
		XmlSettings settings = new XmlSettings();
		settings.document.LoadXml(xml);
		return settings;
	}

	// starts the message: its root and its values node
	public void Save()
	{
		document.RemoveAll();
		document.AppendChild(document.CreateElement("message")).AppendChild(document.CreateElement("meta"));
	}

	public void SetNameValue(string value)
	{
		SetAttribute("name", value);
	}

	public void SetPathValue(string value)
	{
		SetAttribute("path", value);
	}

	public void SetKindValue(string value)
	{
		SetAttribute("kind", value);
	}

	public void SetEntryValue(string value)
	{
		SetAttribute("entry", value);
	}

	public void WriteEntry(string name, string value)
	{
		XmlElement entry = document.CreateElement("value");
		entry.SetAttribute("name", name);
		entry.SetAttribute("value", value);
		MetaNode().AppendChild(entry);
	}

	public void SetEntryNumber(string name, int value)
	{
		WriteEntry(name, value.ToString());
	}

	public ErrorCode2 ReadKind()
	{
		return (ErrorCode2)Convert.ToInt32(document.DocumentElement.GetAttribute("kind"));
	}

	public XmlNode MetaNode()
	{
		return document.DocumentElement.SelectSingleNode("meta");
	}

	public string ToXmlString()
	{
		return document.OuterXml;
	}

	private void SetAttribute(string name, string value)
	{
		document.DocumentElement.SetAttribute(name, value);
	}
}
