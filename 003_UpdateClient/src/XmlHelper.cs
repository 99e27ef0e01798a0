/*
 * Reads and writes values in an XmlNode tree through XPath lookups and attribute access, where
 * items are told apart by a key attribute. The element and attribute names come from three static
 * fields that the static constructor fills once from Localizer.b. Each XPath is assembled at call
 * time from more Localizer.b fragments, so which nodes match depends on the strings that call
 * returns. Readers return null, a caller default or throw on missing data, chosen per method by a
 * flag. Writers create missing elements and attributes in the node's OwnerDocument, and the typed
 * readers ReadInt, ReadBool and ReadVersion all go through ReadAttributeOr.
 */
using System;
using System.Xml;

public static class XmlHelper
{
    /// <summary>
    /// These three names are shared by every lookup and writer below; they are assigned only in the
    /// static constructor and cannot change afterwards.
    /// </summary>
    static readonly string ItemElementName;
    static readonly string KeyAttributeName;
    static readonly string ValueAttributeName;

    /// <summary>
    /// Runs once, before any member is first used; if Localizer.b throws here, the type fails to
    /// initialize and every later call raises TypeInitializationException.
    /// </summary>
    static XmlHelper()
    {
        ItemElementName = Localizer.b("\0", 5);
        KeyAttributeName = Localizer.b("\0", 5);
        ValueAttributeName = Localizer.b("\0", 5);
    }

    /// <summary>
    /// With a key, the path joins the item element name, the key attribute name and the key between
    /// fragments; with a null or empty key, only the element name is used, so the first matching
    /// item is returned. The key is inserted as is, and SelectSingleNode throws XPathException on
    /// an invalid expression, which is not caught here.
    /// </summary>
    public static XmlNode FindElement(XmlNode node, string key)
    {
        if (node == null)
            return null;

        string path;
        if (!string.IsNullOrEmpty(key))
            path = Localizer.b("\0", 16) + XmlHelper.ItemElementName + Localizer.b("\0", 16) + XmlHelper.KeyAttributeName + Localizer.b("\0", 16) + key + Localizer.b("\0", 16);
        else
            path = Localizer.b("\0", 16) + XmlHelper.ItemElementName;

        return node.SelectSingleNode(path);
    }

    /// <summary>
    /// Works like FindElement, but the leading fragment is picked from deep before the rest of the
    /// path is appended.
    /// </summary>
    public static XmlNode FindElementIn(XmlNode node, string key, bool deep)
    {
        if (node == null)
            return null;

        string prefix;
        if (deep)
            prefix = Localizer.b("\0", 6);
        else
            prefix = Localizer.b("\0", 6);

        string path;
        if (!string.IsNullOrEmpty(key))
            path = prefix + XmlHelper.ItemElementName + Localizer.b("\0", 6) + XmlHelper.KeyAttributeName + Localizer.b("\0", 6) + key + Localizer.b("\0", 6);
        else
            path = prefix + XmlHelper.ItemElementName;

        return node.SelectSingleNode(path);
    }

    /// <summary>
    /// If no item with this key exists, a new item element is appended and its key attribute is set
    /// with throwOnError true. With a null node, every step returns early and the result is null;
    /// with a null key, SetAttribute skips the value, so the new element gets no key attribute.
    /// </summary>
    public static XmlNode FindOrCreateElement(XmlNode node, string key)
    {
        XmlNode element = XmlHelper.FindElement(node, key);
        if (element == null)
        {
            element = XmlHelper.AppendElement(node, XmlHelper.ItemElementName);
            XmlHelper.SetAttribute(element, XmlHelper.KeyAttributeName, key, true);
        }
        return element;
    }

    /// <summary>
    /// Counts all nodes that match a path built from both the key and value attribute names; a null
    /// node counts as 0.
    /// </summary>
    public static int CountChildElements(XmlNode node)
    {
        int count;
        if (node == null)
        {
            count = 0;
        }
        else
        {
            string xpath = Localizer.b("\0", 11) + XmlHelper.KeyAttributeName + Localizer.b("\0", 11) + XmlHelper.ValueAttributeName + Localizer.b("\0", 11);
            XmlNodeList xmlNodeList = node.SelectNodes(xpath);
            count = xmlNodeList == null ? 0 : xmlNodeList.Count;
        }
        return count;
    }

    /// <summary>
    /// Returns null for a null node or an empty key, before any XPath is built.
    /// </summary>
    public static XmlNode FindChildElement(XmlNode node, string key)
    {
        if (node == null || string.IsNullOrEmpty(key))
            return null;

        string xpath = Localizer.b("\0", 1) + XmlHelper.KeyAttributeName + Localizer.b("\0", 1) + key + Localizer.b("\0", 1);
        return node.SelectSingleNode(xpath);
    }

    /// <summary>
    /// Passes required as true, so a node without the value attribute throws ArgumentNullException.
    /// </summary>
    public static string ReadTrimmedValue(XmlNode node)
    {
        return XmlHelper.ReadValue(node, true);
    }

    /// <summary>
    /// Returns the trimmed value attribute. An attribute that is present but blank yields "", not
    /// null. Only a missing node, collection or attribute reaches the required check.
    /// </summary>
    public static string ReadValue(XmlNode node, bool required)
    {
        if (node != null)
        {
            XmlAttributeCollection attributes = node.Attributes;
            if (attributes != null)
            {
                XmlAttribute xmlAttribute = attributes[XmlHelper.ValueAttributeName];
                if (xmlAttribute != null)
                {
                    string value = xmlAttribute.Value;
                    if (value != null)
                        value = value.Trim();
                    return value;
                }
            }
        }

        if (!required)
            return null;

        throw new ArgumentNullException(Localizer.b("\0", 3));
    }

    /// <summary>
    /// The default covers a missing child and a child without a value attribute; an empty value
    /// attribute returns "", because ReadValue gives "" rather than null.
    /// </summary>
    public static string ReadElementText(XmlNode node, string key, string defaultValue)
    {
        XmlNode xmlNode = XmlHelper.FindChildElement(node, key);
        if (xmlNode == null)
            return defaultValue;

        string value = XmlHelper.ReadValue(xmlNode, false);
        if (value == null)
            return defaultValue;

        return value;
    }

    /// <summary>
    /// Passes append as false, so a newly created element becomes the first child of node.
    /// </summary>
    public static XmlNode EnsureElement(XmlNode node, string key, string value)
    {
        return XmlHelper.AddElement(node, key, value, false);
    }

    /// <summary>
    /// Finds the child whose key attribute equals key, creates it when absent, then creates or
    /// overwrites its value attribute. Any exception inside turns into a null result.
    /// </summary>
    public static XmlNode AddElement(XmlNode node, string key, string value, bool append)
    {
        XmlNode result;
        try
        {
            string elementName = Localizer.b("\0", 1);
            if (node == null || string.IsNullOrEmpty(elementName) || string.IsNullOrEmpty(key) || value == null)
                return null;

            string path = Localizer.b("\0", 1) + XmlHelper.KeyAttributeName + Localizer.b("\0", 1) + key + Localizer.b("\0", 1);
            // When node is itself an XmlDocument, OwnerDocument is null, so CreateElement throws
            // and the catch returns null.
            XmlDocument ownerDocument = node.OwnerDocument;
            XmlNode xmlNode = node.SelectSingleNode(path);
            if (xmlNode == null)
            {
                XmlElement element = ownerDocument.CreateElement(elementName);
                if (append)
                    node.AppendChild(element);
                else
                    node.PrependChild(element);

                XmlAttribute keyAttribute = ownerDocument.CreateAttribute(XmlHelper.KeyAttributeName);
                keyAttribute.Value = key;
                element.SetAttributeNode(keyAttribute);
                // The new element is looked up again through the same path. If the path does not
                // select it, xmlNode stays null, the dereference below throws, and the catch
                // returns null while the added element stays in the tree.
                xmlNode = node.SelectSingleNode(path);
            }

            if (xmlNode.Attributes[XmlHelper.ValueAttributeName] == null)
            {
                XmlAttribute valueAttribute = ownerDocument.CreateAttribute(XmlHelper.ValueAttributeName);
                xmlNode.Attributes.Append(valueAttribute);
            }

            xmlNode.Attributes[XmlHelper.ValueAttributeName].Value = value;
            result = xmlNode;
        }
        catch
        {
            result = null;
        }
        return result;
    }

    /// <summary>
    /// Same trimming as ReadValue, but for any attribute name, and the flag is reversed: optional
    /// true returns null, while false throws.
    /// </summary>
    public static string ReadAttributeValueChecked(XmlNode node, string name, bool optional)
    {
        if (node != null)
        {
            XmlAttributeCollection attributes = node.Attributes;
            if (attributes != null)
            {
                XmlAttribute xmlAttribute = attributes[name];
                if (xmlAttribute != null)
                {
                    string value = xmlAttribute.Value;
                    if (value != null)
                        value = value.Trim();
                    return value;
                }
            }
        }

        if (optional)
            return null;

        throw new ArgumentNullException(Localizer.b("\0", 18));
    }

    /// <summary>
    /// Finds the named child by a prefixed path, or appends one. It then reuses the child's first
    /// CDATA section or appends a new one. On failure, the new Exception carries only the name and
    /// the original message, not the original exception.
    /// </summary>
    public static void WriteCData(XmlNode node, string name, string value, bool throwOnError)
    {
        try
        {
            if (node == null || string.IsNullOrEmpty(name))
                return;

            XmlNode element = node.SelectSingleNode(Localizer.b("\0", 4) + name);
            if (element == null)
                element = XmlHelper.AppendElement(node, name);

            XmlCDataSection xmlCdataSection;
            // Only the first child is checked; a CDATA section placed after a text node is not
            // reused, so a second section gets appended.
            if (element.HasChildNodes && element.FirstChild.NodeType == XmlNodeType.CDATA)
            {
                xmlCdataSection = (XmlCDataSection) element.FirstChild;
                xmlCdataSection.Value = value;
            }
            else
            {
                xmlCdataSection = element.OwnerDocument.CreateCDataSection(value);
                element.AppendChild(xmlCdataSection);
            }
        }
        catch (Exception ex)
        {
            if (throwOnError)
                throw new Exception(Localizer.b("\0", 4) + name + Localizer.b("\0", 4) + ex.Message);
        }
    }

    /// <summary>
    /// Same CDATA reuse rule as WriteCData, applied directly to node instead of a named child.
    /// </summary>
    public static void SetCDataValue(XmlNode node, string value, bool throwOnError)
    {
        try
        {
            if (node == null)
                return;

            XmlCDataSection xmlCdataSection;
            if (node.HasChildNodes && node.FirstChild.NodeType == XmlNodeType.CDATA)
            {
                xmlCdataSection = (XmlCDataSection) node.FirstChild;
                xmlCdataSection.Value = value;
            }
            else
            {
                xmlCdataSection = node.OwnerDocument.CreateCDataSection(value);
                node.AppendChild(xmlCdataSection);
            }
        }
        catch (Exception ex)
        {
            if (throwOnError)
                throw new Exception(Localizer.b("\0", 18) + ex.Message);
        }
    }

    /// <summary>
    /// Each failure (null node, empty name, no match, blank text when allowEmpty is false) returns
    /// null or throws, depending on throwOnError. Example: text "  " trims to "", so with
    /// allowEmpty it returns "", and without it, it returns null or throws.
    /// </summary>
    public static string ReadElementValue(XmlNode node, string name, bool allowEmpty, bool throwOnError)
    {
        try
        {
            if (node == null)
            {
                if (!throwOnError)
                    return null;
                throw new Exception(Localizer.b("\0", 3));
            }

            if (string.IsNullOrEmpty(name))
            {
                if (!throwOnError)
                    return null;
                throw new Exception(Localizer.b("\0", 3));
            }

            string xpath = Localizer.b("\0", 3) + name + Localizer.b("\0", 3);
            XmlNode xmlNode = node.SelectSingleNode(xpath);
            if (xmlNode == null)
            {
                if (!throwOnError)
                    return null;
                throw new Exception(Localizer.b("\0", 3));
            }

            string value = xmlNode.InnerText;
            if (!string.IsNullOrEmpty(value))
                value = value.Trim();

            if (!string.IsNullOrEmpty(value))
                return value;

            if (allowEmpty)
                return value;
        }
        catch (Exception)
        {
            // A bare throw rethrows the exceptions raised above with their stack intact, so the
            // messages built here reach the caller unchanged.
            if (throwOnError)
                throw;
            return null;
        }

        // Reached only when the trimmed text is empty and allowEmpty is false.
        if (throwOnError)
            throw new Exception(Localizer.b("\0", 3));

        return null;
    }

    /// <summary>
    /// Always trims, so whitespace-only text comes back as "".
    /// </summary>
    public static string ReadInnerText(XmlNode node)
    {
        return XmlHelper.ReadElementInnerText(node, true);
    }

    /// <summary>
    /// Returns null for a null node, no match or empty InnerText. Every exception is swallowed into
    /// null, so callers cannot tell a failure from a missing element.
    /// </summary>
    public static string ReadElementInnerText(XmlNode node, bool trim)
    {
        try
        {
            if (node == null)
                return null;

            string path = Localizer.b("\0", 11);
            XmlNode xmlNode = node.SelectSingleNode(path);
            if (xmlNode == null)
                return null;

            string value = xmlNode.InnerText;
            if (string.IsNullOrEmpty(value))
                return null;

            if (trim)
                value = value.Trim();

            return value;
        }
        catch
        {
        }
        return null;
    }

    /// <summary>
    /// Removes the first node matching a fixed path. If that match is not a direct child of node,
    /// RemoveChild throws ArgumentException, which is not caught here.
    /// </summary>
    public static void RemoveChildElement(XmlNode node)
    {
        if (node == null)
            return;

        string xpath = Localizer.b("\0", 10);
        XmlNode xmlNode = node.SelectSingleNode(xpath);
        if (xmlNode != null)
            node.RemoveChild(xmlNode);
    }

    /// <summary>
    /// Passes required as true, so a missing attribute throws an Exception whose message ends with
    /// the attribute name.
    /// </summary>
    public static string ReadTrimmedAttribute(XmlNode node, string name)
    {
        return XmlHelper.ReadAttributeValue(node, name, true);
    }

    /// <summary>
    /// Exceptions while reading are swallowed and then treated as a missing attribute, so they fall
    /// through to the required check.
    /// </summary>
    public static string ReadAttributeValue(XmlNode node, string name, bool required)
    {
        try
        {
            if (node != null)
            {
                XmlAttributeCollection attributes = node.Attributes;
                if (attributes != null)
                {
                    XmlAttribute xmlAttribute = attributes[name];
                    if (xmlAttribute != null)
                    {
                        string value = xmlAttribute.Value;
                        if (!string.IsNullOrEmpty(value))
                            value = value.Trim();
                        return value;
                    }
                }
            }
        }
        catch
        {
        }

        if (required)
            throw new Exception(Localizer.b("\0", 19) + name);

        return null;
    }

    /// <summary>
    /// Creates the attribute if it is absent, then assigns the value. A node without an attribute
    /// collection, such as a text node, throws NullReferenceException, which yields false.
    /// </summary>
    public static bool TrySetAttribute(XmlNode node, string name, string value)
    {
        bool result;
        try
        {
            if (node == null || string.IsNullOrEmpty(name))
                return false;

            if (node.Attributes[name] == null)
            {
                XmlAttribute xmlAttribute = node.OwnerDocument.CreateAttribute(name);
                node.Attributes.Append(xmlAttribute);
            }

            node.Attributes[name].Value = value;
            result = true;
        }
        catch
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// A null value is skipped silently rather than clearing the attribute. On failure, the thrown
    /// message includes both name and value.
    /// </summary>
    public static void SetAttribute(XmlNode node, string name, string value, bool throwOnError)
    {
        try
        {
            if (node == null || string.IsNullOrEmpty(name) || value == null)
                return;

            if (node.Attributes[name] == null)
            {
                XmlAttribute xmlAttribute = node.OwnerDocument.CreateAttribute(name);
                node.Attributes.Append(xmlAttribute);
            }

            node.Attributes[name].Value = value;
        }
        catch
        {
            if (throwOnError)
                throw new Exception(Localizer.b("\0", 3) + name + Localizer.b("\0", 3) + value + Localizer.b("\0", 3));
        }
    }

    /// <summary>
    /// Returns the appended element, or null on bad input or any exception, for example when node
    /// is an XmlDocument whose OwnerDocument is null.
    /// </summary>
    public static XmlNode AppendElement(XmlNode node, string name)
    {
        try
        {
            if (node == null || string.IsNullOrEmpty(name))
                return null;

            XmlElement element = node.OwnerDocument.CreateElement(name);
            return node.AppendChild(element);
        }
        catch
        {
        }
        return null;
    }

    /// <summary>
    /// Returns the first match of a prefixed path before creating anything, so repeated calls with
    /// the same name add at most one element as long as the path finds the element this method
    /// appends.
    /// </summary>
    public static XmlNode GetOrAppendElement(XmlNode node, string name)
    {
        try
        {
            if (node == null || string.IsNullOrEmpty(name))
                return null;

            string xpath = Localizer.b("\0", 6) + name;
            XmlNode xmlNode = node.SelectSingleNode(xpath);
            if (xmlNode != null)
                return xmlNode;

            XmlElement element = node.OwnerDocument.CreateElement(name);
            return node.AppendChild(element);
        }
        catch
        {
        }
        return null;
    }

    /// <summary>
    /// Unlike ReadAttributeOr, a blank attribute returns "" rather than the default. errorValue is
    /// returned only when an exception is caught.
    /// </summary>
    public static string ReadAttributeOrDefault(XmlNode node, string name, string defaultValue, string errorValue)
    {
        string result;
        try
        {
            if (node == null || string.IsNullOrEmpty(name))
                return defaultValue;

            XmlAttributeCollection attributes = node.Attributes;
            if (attributes == null)
                return defaultValue;

            XmlAttribute xmlAttribute = attributes[name];
            if (xmlAttribute == null)
                return defaultValue;

            string value = xmlAttribute.Value;
            if (value != null)
                value = value.Trim();

            result = value;
        }
        catch
        {
            result = errorValue;
        }
        return result;
    }

    /// <summary>
    /// An attribute that is missing, empty or whitespace-only gives defaultValue, so callers get
    /// either a non-empty trimmed string or their default.
    /// </summary>
    public static string ReadAttributeOr(XmlNode node, string name, string defaultValue)
    {
        try
        {
            if (node == null || string.IsNullOrEmpty(name))
                return defaultValue;

            XmlAttributeCollection attributes = node.Attributes;
            if (attributes == null)
                return defaultValue;

            XmlAttribute xmlAttribute = attributes[name];
            if (xmlAttribute == null)
                return defaultValue;

            string value = xmlAttribute.Value;
            if (value != null)
                value = value.Trim();

            if (string.IsNullOrEmpty(value))
                return defaultValue;

            return value;
        }
        catch
        {
        }
        return defaultValue;
    }

    /// <summary>
    /// Negative, unparseable or overflowing values all give the default. Examples: "12" returns 12,
    /// "-3" returns the default, and "2147483648" throws OverflowException inside, which also
    /// returns the default.
    /// </summary>
    public static int ReadInt(XmlNode node, string name, int defaultValue)
    {
        try
        {
            string s = XmlHelper.ReadAttributeOr(node, name, (string) null);
            if (!string.IsNullOrEmpty(s))
            {
                int value = int.Parse(s);
                if (value >= 0)
                    return value;
            }
        }
        catch
        {
        }
        return defaultValue;
    }

    /// <summary>
    /// bool.Parse accepts "true" or "false" in any case; "1" or "yes" throw FormatException, which
    /// is caught and gives the default.
    /// </summary>
    public static bool ReadBool(XmlNode node, string name, bool defaultValue)
    {
        try
        {
            string s = XmlHelper.ReadAttributeOr(node, name, (string) null);
            if (!string.IsNullOrEmpty(s))
                return bool.Parse(s);
        }
        catch
        {
        }
        return defaultValue;
    }

    /// <summary>
    /// Version.TryParse needs two to four numeric parts, so "1.2.3" parses, while "1" fails and
    /// returns the default.
    /// </summary>
    public static Version ReadVersion(XmlNode node, string name, Version defaultValue)
    {
        try
        {
            string text = XmlHelper.ReadAttributeOr(node, name, null);
            Version version;
            if (!string.IsNullOrEmpty(text) && Version.TryParse(text, out version) && version != (Version) null)
                return version;
        }
        catch
        {
        }
        return defaultValue;
    }
}
