/*
 * Wraps one element of an XmlDocument, found by name under the document root, and offers guarded
 * reads and writes of its named child nodes. A subclass calls InitializeDocument first to store
 * the document and select the node. Every other method returns early, or returns its default,
 * while the document or node is unset. The typed readers go through HasNode and ReadNodeText, then
 * trim or parse the text. They fall back to the caller's default when Mode is not Severity.First,
 * when the child is missing or its text is empty, or when parsing throws.
 */
using System;
using System.Xml;

public class XmlSettingStore
{
	#region [Properties]
	string elementName;
	public string GetElementName()
	{
		return elementName;
	}
	protected void SetElementName(string value)
	{
		elementName = value;
	}
	#endregion

	/// <summary>
	/// Only Severity.First lets the typed readers consult the document; any other value makes them
	/// return their defaults.
	/// </summary>
	public Severity Mode = Severity.Third;

	[NonSerialized]
	internal string pendingValue;
	protected string nodeValue;
	protected XmlDocument document;
	protected XmlNode node;

	protected XmlSettingStore()
	{
		SetElementName(null);
	}

	protected void InitializeDocument(XmlDocument document, string elementName)
	{
		// The null check runs before the assignment, so a failed call leaves any earlier document
		// in place.
		if (document == null) throw new Exception(Logger.Decode("3xTq2ycrFkixeYT1rHN", 5));

		this.document = document;

		if (String.IsNullOrEmpty(elementName)) throw new Exception(Logger.Decode("3xTq2ycrFkixeYT1rHN", 5));

		// A missing element is not an error here: TrySelectNode's false result is ignored and node
		// keeps its previous value.
		TrySelectNode(elementName);
	}
	protected bool TrySelectNode(string elementName)
	{
		// The name is stored even when the lookup below fails, so GetElementName can report a name
		// whose node was never found.
		SetElementName(elementName);

		if (String.IsNullOrEmpty(GetElementName()))
			return false;

		if (document == null)
			return false;

		XmlNode selectedNode = XmlHelper.FindNode(document.DocumentElement, GetElementName());
		if (selectedNode == null)
			return false;

		this.node = selectedNode;
		// nodeValue is refreshed only on a successful match, from an attribute of the selected
		// node.
		this.nodeValue = XmlHelper.ReadAttribute(selectedNode, Logger.Decode("", 8), true);

		return true;
	}
	protected bool HasNode(string name)
	{
		if (document == null) return false;
		if (node == null) return false;
		if (String.IsNullOrEmpty(name)) return false;

		if (XmlHelper.FindNamedNode(node, name) != null)
			return true;

		return false;
	}
	protected void SetAttribute(string name, string value)
	{
		try
		{
			if (document == null) return;
			if (node == null) return;
			if (String.IsNullOrEmpty(name)) return;

			// A null value is passed on as an empty string.
			if (value == null)
				value = "";

			XmlHelper.EnsureElement(node, name, value);
		}
		catch
		{
		}
	}
	protected void RemoveNode(string name)
	{
		try
		{
			if (document == null) return;
			if (node == null) return;
			if (String.IsNullOrEmpty(name)) return;

			XmlNode childNode = XmlHelper.FindNamedNode(node, name);
			if (childNode == null) return;

			node.RemoveChild(childNode);
		}
		catch
		{
		}
	}
	protected void SetNodeValue(string name, string value)
	{
		try
		{
			if (document == null) return;
			if (node == null) return;
			if (String.IsNullOrEmpty(name)) return;

			if (value == null)
				value = "";

			// The child is ensured with empty content and then filled through WriteCData, whereas
			// SetAttribute passes the value straight to EnsureElement.
			XmlNode childNode = XmlHelper.EnsureElement(node, name, "");
			if (childNode == null) return;

			XmlHelper.WriteCData(childNode, value, false);
		}
		catch
		{
		}
	}
	/// <summary>
	/// Returns the default only when a guard fails, the child is absent or an exception occurs; an
	/// existing child yields its ReadText result untrimmed.
	/// </summary>
	protected string ReadValue(string name, string defaultValue)
	{
		try
		{
			if (document == null) return defaultValue;
			if (node == null) return defaultValue;
			if (String.IsNullOrEmpty(name)) return defaultValue;

			XmlNode childNode = XmlHelper.FindNamedNode(node, name);
			if (childNode == null) return defaultValue;

			return XmlHelper.ReadText(childNode);
		}
		catch
		{
		}
		return defaultValue;
	}
	protected string ReadNodeText(string name)
	{
		try
		{
			if (document == null) return null;
			if (node == null) return null;
			if (String.IsNullOrEmpty(name)) return null;

			XmlNode childNode = XmlHelper.FindNamedNode(node, name);
			if (childNode == null) return null;

			return XmlHelper.ReadValue(childNode, false);
		}
		catch
		{
		}
		return null;
	}
	protected string ReadStringOrDefault(string name, string defaultValue)
	{
		try
		{
			if (Mode != Severity.First) return defaultValue;
			if (!HasNode(name)) return defaultValue;

			string text = ReadNodeText(name);
			if (text != null)
				text = text.Trim();

			// Whitespace-only text trims to empty and so yields the default.
			if (String.IsNullOrEmpty(text)) return defaultValue;

			return text;
		}
		catch
		{
		}
		return defaultValue;
	}
	protected bool ReadBool(string name, bool defaultValue)
	{
		try
		{
			if (Mode != Severity.First) return defaultValue;
			if (!HasNode(name)) return defaultValue;

			string text = ReadNodeText(name);
			if (String.IsNullOrEmpty(text)) return defaultValue;

			// bool.Parse accepts only true or false, ignoring case; any other text throws and the
			// catch returns the default.
			return bool.Parse(text);
		}
		catch
		{
		}
		return defaultValue;
	}
	protected int ReadInt(string name, int defaultValue)
	{
		try
		{
			if (Mode != Severity.First) return defaultValue;
			if (!HasNode(name)) return defaultValue;

			string text = ReadNodeText(name);
			if (String.IsNullOrEmpty(text)) return defaultValue;

			// Non-numeric or out-of-range text makes int.Parse throw, and the catch returns the
			// default.
			return int.Parse(text);
		}
		catch
		{
		}
		return defaultValue;
	}
	protected TimeSpan ReadTimeSpan(string name, TimeSpan defaultValue)
	{
		try
		{
			if (Mode != Severity.First) return defaultValue;
			if (!HasNode(name)) return defaultValue;

			string text = ReadNodeText(name);
			if (String.IsNullOrEmpty(text)) return defaultValue;

			// Text containing the marker string goes to TimeSpan.Parse; other text is read as a
			// whole number of seconds.
			if (text.Contains(Logger.Decode("", 2)))
				return TimeSpan.Parse(text);

			int seconds = int.Parse(text);
			// Zero or negative counts fall back to the default, so "90" gives 1 minute 30 seconds
			// but "0" gives defaultValue.
			if (seconds <= 0) return defaultValue;

			return new TimeSpan(0, 0, seconds);
		}
		catch
		{
		}
		return defaultValue;
	}
}
