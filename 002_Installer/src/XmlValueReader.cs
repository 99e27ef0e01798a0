/*
 * Reads typed values stored under an XmlNode, first checking a type-name attribute against the
 * requested type's .NET full name, ignoring case, and throwing InvalidCastException when they
 * differ. ReadLong and ReadString find a child with SelectNode, get its type through ReadTypeName,
 * then read the value from that child. ReadDataSet instead takes the node's own type from
 * ReadAttributeValue and copies the value element's first child into a standalone XML document
 * before loading it into a DataSet. Failures while reading an already type-matched value surface
 * as NullReferenceException.
 */
using System.Xml;
using System.Data;
using System;

public class XmlValueReader
{
    /// <summary>
    /// Root for every lookup; when null, ReadDataSet returns an empty DataSet and HasElement
    /// returns false.
    /// </summary>
    private XmlNode node;
    private static readonly string NameA = "";
    private static readonly string NameB = "";
    private static readonly string TypeAttribute = "";

    private static readonly string ValueName = "";
    private static readonly string NameC = "";

    private static readonly string DefaultTypeName = "";

    private static readonly string NameD = "";
    private static readonly string NameE = "";

    private static readonly string NameF = "";

    private static readonly string NameG = "";

    private static readonly string NameH = "";

    [NonSerialized]
    internal string Tag;
    public XmlValueReader(XmlNode node)
    {
        this.node = node;
    }

    /// <summary>
    /// Trims the node's own type attribute and falls back to DefaultTypeName when it is missing,
    /// blank or reading throws; for example, " System.Int64 " becomes "System.Int64".
    /// </summary>
    public string ReadAttributeValue()
    {
        try
        {
            string typeName = XmlHelper.ReadAttributeString(this.node, TypeAttribute);
            if (!string.IsNullOrEmpty(typeName))
            {
                typeName = typeName.Trim();
            }
            if (string.IsNullOrEmpty(typeName))
            {
                return DefaultTypeName;
            }
            return typeName;
        }
        catch { }
        return DefaultTypeName;
    }

    public DataSet ReadDataSet()
    {
        return this.LoadDataSet(true);
    }

    /// <summary>
    /// readSchema picks ReadSchema over InferSchema; ReadDataSet always passes true.
    /// </summary>
    private DataSet LoadDataSet(bool readSchema)
    {
        if (this.node == null)
        {
            return new DataSet();
        }

        string expectedType = typeof(DataSet).FullName;
        string actualType = this.ReadAttributeValue();

        if (string.Compare(expectedType, actualType, true) == 0)
        {
            // A value element with no first child yields an empty DataSet, not an error.
            XmlNode valueNode = XmlHelper.GetOrAppendElement(this.node, ValueName);
            if (valueNode == null || valueNode.FirstChild == null)
            {
                return new DataSet();
            }

            try
            {
                XmlNode content = valueNode.FirstChild;
                if (content == null)
                {
                    throw new System.Exception("");
                }
                string encoding = null;
                string version = null;
                // Carries the source document's declaration version and encoding into the rebuilt
                // document, with the version defaulting to 1.0 below.
                XmlDocument ownerDocument = this.node.OwnerDocument;
                if (ownerDocument != null && ownerDocument.FirstChild != null && ownerDocument.FirstChild.NodeType == XmlNodeType.XmlDeclaration)
                {
                    XmlDeclaration declaration = (XmlDeclaration)ownerDocument.FirstChild;
                    encoding = declaration.Encoding;
                    version = declaration.Version;
                }

                // Importing into a fresh document detaches the content so it can be serialized
                // alone; a new document has no root yet, so the imported node becomes the root.
                XmlDocument document = new XmlDocument();
                XmlNode imported = document.ImportNode(content, true);
                if (document.DocumentElement == null)
                {

                    document.AppendChild(imported);
                }
                else
                {

                    document.DocumentElement.PrependChild(imported);
                }

                XmlDeclaration newDeclaration = document.CreateXmlDeclaration(version ?? "1.0", encoding, null);
                // The declaration goes before the root element so the serialized text is a
                // well-formed document.
                document.InsertBefore(newDeclaration, document.DocumentElement);
                string xml = document.InnerXml;
                if (string.IsNullOrEmpty(xml))
                {
                    throw new System.Exception("");
                }

                XmlReadMode readMode = readSchema ? XmlReadMode.ReadSchema : XmlReadMode.InferSchema;
                DataSet dataSet = new DataSet();
                System.Xml.XmlReader reader = System.Xml.XmlReader.Create(new System.IO.StringReader(xml));
                dataSet.ReadXml(reader, readMode);
                return dataSet;
            }
            catch (System.Exception ex)
            {
                // Any failure while rebuilding or loading is rethrown as NullReferenceException
                // carrying the original message.
                throw new System.NullReferenceException("" + ex.Message);
            }
        }

        // Reached whenever the node's type name does not equal DataSet's full name.
        throw new System.InvalidCastException("" + actualType + "" + expectedType);
    }

    public bool HasElement()
    {

        // Evaluates an XPath built from ValueName relative to the node; returns true only when
        // something matches.
        if (this.node != null)
        {
            return this.node.SelectSingleNode("" + ValueName) != null;
        }
        return false;
    }

    /// <summary>
    /// Requires the named child's type to equal System.Int64, ignoring case, then parses its
    /// trimmed ValueName attribute; for example, " 42 " yields 42.
    /// </summary>
    public long ReadLong(string name)
    {
        XmlNode valueNode = default;
        string text = default;
        string expectedType, actualType;

        expectedType = typeof(long).FullName;
        actualType = this.ReadTypeName(name);
        if (string.Compare(expectedType, actualType, true) == 0)
        {
            try
            {
                valueNode = this.SelectNode(name);
                if (valueNode != null)
                {
                    text = XmlHelper.ReadAttribute(valueNode, ValueName, false);
                    if (text != null)
                    {
                        text = text.Trim();
                    }
                    if (!string.IsNullOrEmpty(text))
                    {
                        return System.Int64.Parse(text);
                    }
                }
            }
            catch
            {
            }
            // A missing child, a missing or blank value, or a parse error such as overflow all end
            // here.
            throw new System.NullReferenceException("" + name + "");
        }
        throw new System.InvalidCastException("" + actualType + "" + expectedType);
    }

    public string ReadString(string name)
    {
        string expectedType, actualType;


        // Unlike ReadLong, the text comes from ReadElementText rather than an attribute and is not
        // trimmed here.
        expectedType = typeof(string).FullName;
        actualType = this.ReadTypeName(name);
        if (string.Compare(expectedType, actualType, true) == 0)
        {
            try
            {
                XmlNode valueNode = this.SelectNode(name);
                if (valueNode != null)
                {
                    return XmlHelper.ReadElementText(valueNode, ValueName, true, false);
                }
            }
            catch
            {
            }
            throw new System.NullReferenceException("" + name + "");
        }
        throw new System.InvalidCastException("" + actualType + "" + expectedType);
    }


    /// <summary>
    /// Returns null for a null or empty name and when the XPath query throws, so callers see only a
    /// found or not-found result.
    /// </summary>
    private XmlNode SelectNode(string name)
    {
        XmlNode found;
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }

        try
        {
            found = this.node.SelectSingleNode("" + name + "");
        }
        catch
        {
            return null;
        }
        return found;
    }


    /// <summary>
    /// Returns the named child's trimmed type attribute, or an empty string when the child or
    /// attribute is missing or blank; an empty string never equals a type's full name, so callers
    /// then throw InvalidCastException.
    /// </summary>
    private string ReadTypeName(string name)
    {
        string value = default;
        XmlNode found;
        try
        {
            XmlAttributeCollection attributes;

            XmlAttribute attribute;

            found = this.SelectNode(name);
            if (found != null)
            {
                attributes = found.Attributes;
                if (attributes != null)
                {
                    attribute = attributes[TypeAttribute];
                    if (attribute != null)
                    {
                        value = attribute.Value;
                        if (value != null)
                        {
                            value = value.Trim();
                        }
                        if (!string.IsNullOrEmpty(value))
                        {
                            return value;
                        }
                    }
                }
            }
        }
        catch { }

        return "";
    }
}
