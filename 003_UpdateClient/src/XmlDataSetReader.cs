/*
 * Reads typed values from one XML node that holds serialized data: a type attribute names the
 * payload, and a value child carries it. Every public reader first compares that type name,
 * case-insensitively, with the type it expects and throws InvalidCastException on a mismatch. Then
 * it pulls the value child out into a DataSet, a standalone XmlDocument, an int or a string. Most
 * internal failures are swallowed or rethrown as NullReferenceException.
 */
using System;
using System.IO;
using System.Data;
using System.Xml;

public class XmlDataSetReader
{
	private static readonly string TypeAttributeName = Localizer.b("", 11);

	private static readonly string ValueName = Localizer.b("", 11);

	private static readonly string DefaultTypeName = Localizer.b("", 11);

	private static readonly string XmlDocumentTypeName = Localizer.b("", 11);

	private XmlNode node;

	[NonSerialized]
	internal string CachedValue;

	/// <summary>
	/// The node is stored as given; a null node makes ToDataSet return an empty DataSet and
	/// FindNode return null.
	/// </summary>
	public XmlDataSetReader(XmlNode xmlNode)
	{
		node = xmlNode;
	}

	/// <summary>
	/// Returns the trimmed type attribute of the wrapped node, or DefaultTypeName when it is
	/// missing, blank or reading it throws.
	/// </summary>
	public string ReadText()
	{
		try
		{
			string text = XmlHelper.ReadTrimmedAttribute(node, TypeAttributeName);
			if (!string.IsNullOrEmpty(text))
			{
				text = text.Trim();
			}
			if (!string.IsNullOrEmpty(text))
			{
				return text;
			}
		}
		catch
		{
		}
		return DefaultTypeName;
	}

	/// <summary>
	/// Passes true, so the DataSet is read with XmlReadMode.ReadSchema instead of InferSchema.
	/// </summary>
	public DataSet ToDataSet()
	{
		return ReadDataSet(true);
	}

	private DataSet ReadDataSet(bool readSchema)
	{
		if (node == null)
		{
			return new DataSet();
		}
		string expectedType = typeof(DataSet).FullName;
		string actualType = ReadText();
		if (string.Compare(expectedType, actualType, true) != 0)
		{
			throw new InvalidCastException(Localizer.b("ۤۯۯۭۯۭۯۭۭ۬ۤۖۡ", 9) + actualType + Localizer.b("ۤۯۯۭۯۭۯۭ۬ۤۤۘۡ", 9) + expectedType);
		}
		// A value element that is missing or has no children yields an empty DataSet rather than
		// an error.
		XmlNode valueNode = XmlHelper.GetOrAppendElement(node, ValueName);
		if (valueNode == null || valueNode.FirstChild == null)
		{
			return new DataSet();
		}
		try
		{
			XmlNode content = valueNode.FirstChild;
			string encoding = null;
			string version = null;
			// The owner document's declaration encoding and version are copied so the rebuilt
			// standalone document keeps them; without a declaration the version falls back to
			// "1.0" and the encoding stays null.
			XmlDocument ownerDocument = node.OwnerDocument;
			if (ownerDocument != null && ownerDocument.FirstChild != null && ownerDocument.FirstChild.NodeType == XmlNodeType.XmlDeclaration)
			{
				XmlDeclaration ownerDeclaration = (XmlDeclaration)ownerDocument.FirstChild;
				encoding = ownerDeclaration.Encoding;
				version = ownerDeclaration.Version;
			}
			XmlDocument document = new XmlDocument();
			// ImportNode with deep set to true copies the whole subtree into the new document,
			// because the original node belongs to another document.
			XmlNode imported = document.ImportNode(content, true);
			if (document.DocumentElement != null)
			{
				document.DocumentElement.PrependChild(imported);
			}
			else
			{
				document.AppendChild(imported);
			}
			XmlDeclaration declaration = document.CreateXmlDeclaration(version ?? "1.0", encoding, null);
			document.InsertBefore(declaration, document.DocumentElement);
			string xml = document.InnerXml;
			if (string.IsNullOrEmpty(xml))
			{
				throw new Exception(Localizer.b("", 9));
			}
			XmlReadMode mode = readSchema ? XmlReadMode.ReadSchema : XmlReadMode.InferSchema;
			DataSet dataSet = new DataSet();
			XmlReader reader = XmlReader.Create(new StringReader(xml));
			dataSet.ReadXml(reader, mode);
			return dataSet;
		}
		catch (Exception ex)
		{
			throw new NullReferenceException(Localizer.b("ۤۯۯۨۯ", 9) + ex.Message);
		}
	}

	/// <summary>
	/// The type check runs before any value lookup, so a child whose type attribute names another
	/// type throws InvalidCastException even when its value would parse.
	/// </summary>
	public int ReadInt(string name)
	{
		string expectedType = typeof(int).FullName;
		string actualType = ReadTypeName(name);
		if (string.Compare(expectedType, actualType, true) != 0)
		{
			throw new InvalidCastException(Localizer.b("ۤۯۯۭۯۭۯۭۭ۬ۤۙۡ", 14) + actualType + Localizer.b("ۤۯۯۭۯۭۯۭ۬ۤ۫ۘۡ", 14) + expectedType);
		}
		try
		{
			XmlNode valueNode = FindNode(name);
			if (valueNode != null)
			{
				string text = XmlHelper.ReadAttributeValueChecked(valueNode, ValueName, false);
				if (text != null)
				{
					text = text.Trim();
				}
				if (!string.IsNullOrEmpty(text))
				{
					// For example, " 42 " is trimmed to "42" and returns 42. Text like "12a", or
					// "9999999999" (which overflows int), throws inside the try and ends in the
					// NullReferenceException below.
					return int.Parse(text);
				}
			}
		}
		catch
		{
		}
		throw new NullReferenceException(Localizer.b("ۤۯۯۭۯۭۯۭۭ۬ۤ۫ۘ", 14) + name + Localizer.b("ۤۯۯۭۯۭۯۭ۬ۤ۬ۘ", 14));
	}

	public string ReadString(string name)
	{
		string expectedType = typeof(string).FullName;
		string actualType = ReadTypeName(name);
		if (string.Compare(expectedType, actualType, true) != 0)
		{
			throw new InvalidCastException(Localizer.b("ۤۯۯۭۯۭۯۭۭ۬ۤۖۡ", 6) + actualType + Localizer.b("ۤۯۯۭۯۭۯۭ۬ۤۤۘۡ", 6) + expectedType);
		}
		try
		{
			XmlNode valueNode = FindNode(name);
			if (valueNode != null)
			{
				return XmlHelper.ReadElementValue(valueNode, ValueName, true, false);
			}
		}
		catch
		{
		}
		throw new NullReferenceException(Localizer.b("ۤۯۯۭۯۭۯۭۭ۬ۤ۫ۘ", 6) + name + Localizer.b("ۤۯۯۭۯۭۯۭ۬ۤ۬ۘ", 6));
	}

	/// <summary>
	/// Builds an XPath expression by placing the name between two fixed strings. An empty name or
	/// null node gives null, and an invalid expression is caught and also gives null.
	/// </summary>
	private XmlNode FindNode(string name)
	{
		if (string.IsNullOrEmpty(name) || node == null)
		{
			return null;
		}
		try
		{
			return node.SelectSingleNode(Localizer.b("", 10) + name + Localizer.b("", 10));
		}
		catch
		{
			return null;
		}
	}

	/// <summary>
	/// Looks up the named child and returns its trimmed type attribute; a missing child, attribute
	/// or blank value falls through to the fixed fallback string.
	/// </summary>
	private string ReadTypeName(string name)
	{
		try
		{
			XmlNode valueNode = FindNode(name);
			if (valueNode != null)
			{
				XmlAttributeCollection attributes = valueNode.Attributes;
				if (attributes != null)
				{
					XmlAttribute attribute = attributes[TypeAttributeName];
					if (attribute != null)
					{
						string text = attribute.Value;
						if (text != null)
						{
							text = text.Trim();
						}
						if (!string.IsNullOrEmpty(text))
						{
							return text;
						}
					}
				}
			}
		}
		catch
		{
		}
		return Localizer.b("", 18);
	}

	public XmlDocument ToXmlDocument()
	{
		return BuildXmlDocument();
	}

	private XmlDocument BuildXmlDocument()
	{
		string expectedType = XmlDocumentTypeName;
		string actualType = ReadText();
		if (string.Compare(expectedType, actualType, true) != 0)
		{
			throw new InvalidCastException(Localizer.b("", 2) + actualType + Localizer.b("", 2) + expectedType);
		}
		try
		{
			XmlNode valueNode = node.SelectSingleNode(ValueName);
			if (valueNode == null || valueNode.FirstChild == null)
			{
				return null;
			}
			XmlDocument document = new XmlDocument();
			// Version, encoding and standalone are read from attributes of the value element; a
			// declaration is added only when at least one is present.
			string version = XmlHelper.ReadAttributeValueChecked(valueNode, Localizer.b("", 2), true);
			string encoding = XmlHelper.ReadAttributeValueChecked(valueNode, Localizer.b("", 2), true);
			string standalone = XmlHelper.ReadAttributeValueChecked(valueNode, Localizer.b("", 2), true);
			if (version != null || encoding != null || standalone != null)
			{
				// XmlDocument.CreateXmlDeclaration rejects a version other than "1.0", and that
				// ArgumentException ends in the NullReferenceException below.
				XmlDeclaration declaration = document.CreateXmlDeclaration(version, encoding, standalone);
				XmlElement root = document.DocumentElement;
				if (root != null)
				{
					document.InsertBefore(declaration, root);
				}
				else
				{
					document.AppendChild(declaration);
				}
			}
			XmlNode content = valueNode.FirstChild;
			if (content != null)
			{
				XmlNode imported = document.ImportNode(content, true);
				document.AppendChild(imported);
			}
			return document;
		}
		catch
		{
			throw new NullReferenceException(Localizer.b("", 2));
		}
	}
}
