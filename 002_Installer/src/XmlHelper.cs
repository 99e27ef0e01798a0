/*
 * Static helpers for reading and writing attributes, child elements, text and CDATA sections on
 * System.Xml nodes. The element and attribute names these helpers share, and the XPath fragments
 * built at each call, come from Logger.Decode, so what an expression selects depends on those
 * results. Writers create a missing attribute before setting its value, and GetOrCreateNode and
 * CreateNodeWithValue look a node up by its name attribute before adding one. Readers trim what
 * they find and, depending on a flag, return null or a default or throw. The int, bool and Version
 * readers sit on ReadAttributeOr, and any parse failure falls back to the caller's default.
 */
using System;
using System.Xml;

public static class XmlHelper
{
    /// <summary>
    /// Element name used by FindNode and by GetOrCreateNode when it appends a new item.
    /// </summary>
    private static readonly string ItemElementName;
    /// <summary>
    /// Attribute whose value identifies a node; the lookups match on it and the create paths write
    /// it.
    /// </summary>
    private static readonly string NameAttributeName;
    /// <summary>
    /// Attribute that holds a node's value; ReadValue reads it, CountItems selects on it and
    /// CreateNodeWithValue writes it.
    /// </summary>
    private static readonly string ValueAttributeName;

    /// <summary>
    /// Sets the three shared names once, before any helper runs, so every method sees the same
    /// names.
    /// </summary>
    static XmlHelper()
    {
        ItemElementName = Logger.Decode("", 6);
        NameAttributeName = Logger.Decode("", 6);
        ValueAttributeName = Logger.Decode("", 6);
    }

    /// <summary>
    /// Returns null for a null parent or when nothing matches. With a null or empty name the
    /// expression filters only on the element name, so the first such item is returned whatever its
    /// name.
    /// </summary>
    public static XmlNode FindNode(XmlNode parent, string name)
    {
        XmlNode node = null;
        if (parent == null)
            return node;

        string xpath = "";
        if (string.IsNullOrEmpty(name))
            xpath = Logger.Decode("", 18) + ItemElementName;
        else
            xpath = Logger.Decode("", 18) + ItemElementName + Logger.Decode("", 18) + NameAttributeName + Logger.Decode("", 18) + name + Logger.Decode("", 18);

        node = parent.SelectSingleNode(xpath);
        return node;
    }

    /// <summary>
    /// Lookup first, so a second call with the same name returns the existing node instead of
    /// adding a duplicate. A new node goes at the end of parent, and a failure to set its name
    /// attribute throws. With a null name the new node gets no name attribute, because SetAttribute
    /// skips null values.
    /// </summary>
    public static XmlNode GetOrCreateNode(XmlNode parent, string name)
    {
        XmlNode node = FindNode(parent, name);
        if (node != null)
            return node;

        node = AppendElement(parent, ItemElementName);
        SetAttribute(node, NameAttributeName, name, true);
        return node;
    }

    /// <summary>
    /// Returns 0 for a null parent or a null result; otherwise it counts every node the expression
    /// selects.
    /// </summary>
    public static int CountItems(XmlNode parent)
    {
        int count = 0;
        if (parent == null)
            return count;

        string xpath = Logger.Decode("", 6) + NameAttributeName + Logger.Decode("", 6) + ValueAttributeName + Logger.Decode("", 6);
        XmlNodeList nodes = parent.SelectNodes(xpath);
        if (nodes == null)
            return count;

        count = nodes.Count;
        return count;
    }

    /// <summary>
    /// Unlike FindNode, an empty name returns null here instead of matching any node.
    /// </summary>
    public static XmlNode FindNamedNode(XmlNode parent, string name)
    {
        XmlNode node = null;
        if (parent == null || string.IsNullOrEmpty(name))
            return node;

        string xpath = Logger.Decode("", 8) + NameAttributeName + Logger.Decode("", 8) + name + Logger.Decode("", 8);
        node = parent.SelectSingleNode(xpath);
        return node;
    }

    /// <summary>
    /// A value made only of whitespace comes back as an empty string, not null. ReadStringOr
    /// therefore returns "" rather than its default for such a value.
    /// </summary>
    public static string ReadValue(XmlNode node, bool throwIfMissing)
    {
        if (node != null)
        {
            XmlAttributeCollection attributes = node.Attributes;
            if (attributes != null)
            {
                XmlAttribute attribute = attributes[ValueAttributeName];
                if (attribute != null)
                {
                    string value = attribute.Value;
                    if (value != null)
                        value = value.Trim();
                    return value;
                }
            }
        }

        // The flag controls only the missing case; a present attribute is returned even when it is
        // empty.
        if (throwIfMissing)
            throw new ArgumentNullException(Logger.Decode("", 17));
        return null;
    }

    /// <summary>
    /// The default covers a missing node or a missing value attribute, but not an empty one.
    /// </summary>
    public static string ReadStringOr(XmlNode parent, string name, string defaultValue)
    {
        XmlNode node = FindNamedNode(parent, name);
        if (node == null)
            return defaultValue;

        string value = ReadValue(node, false);
        if (value == null)
            return defaultValue;
        return value;
    }

    /// <summary>
    /// Passes append false, so a newly created node is put before parent's existing children.
    /// </summary>
    public static XmlNode EnsureElement(XmlNode parent, string name, string value)
    {
        return CreateNodeWithValue(parent, name, value, false);
    }

    /// <summary>
    /// Returns null for a null parent, an empty name or a null value, and for any exception. An
    /// existing node keeps its position and only has its value attribute replaced.
    /// </summary>
    public static XmlNode CreateNodeWithValue(XmlNode parent, string name, string value, bool append)
    {
        XmlNode result;
        try
        {
            string elementName = Logger.Decode("", 8);
            if (parent == null || string.IsNullOrEmpty(elementName) || string.IsNullOrEmpty(name) || value == null)
                return null;

            // The name is placed between decoded fragments, and this same expression is used for
            // the lookup and the reselect.
            string xpath = Logger.Decode("", 8) + NameAttributeName + Logger.Decode("", 8) + name + Logger.Decode("", 8);
            XmlDocument document = parent.OwnerDocument;
            XmlNode node = parent.SelectSingleNode(xpath);

            if (node == null)
            {
                XmlElement element = document.CreateElement(elementName);
                if (append)
                    parent.AppendChild(element);
                else
                    parent.PrependChild(element);

                XmlAttribute nameAttribute = document.CreateAttribute(NameAttributeName);
                nameAttribute.Value = name;
                element.SetAttributeNode(nameAttribute);
                // Reselecting yields the new element only if the expression matches what was just
                // created. If it does not, the dereference below throws, and the catch returns
                // null.
                node = parent.SelectSingleNode(xpath);
            }

            if (node.Attributes[ValueAttributeName] == null)
            {
                XmlAttribute valueAttribute = document.CreateAttribute(ValueAttributeName);
                node.Attributes.Append(valueAttribute);
            }

            node.Attributes[ValueAttributeName].Value = value;
            result = node;
        }
        catch
        {
            result = null;
        }
        return result;
    }

    /// <summary>
    /// Works like ReadValue for any attribute, but the flag is inverted: optional true returns
    /// null, false throws ArgumentNullException.
    /// </summary>
    public static string ReadAttribute(XmlNode node, string attributeName, bool optional)
    {
        if (node != null)
        {
            XmlAttributeCollection attributes = node.Attributes;
            if (attributes != null)
            {
                XmlAttribute attribute = attributes[attributeName];
                if (attribute != null)
                {
                    string value = attribute.Value;
                    if (value != null)
                        value = value.Trim();
                    return value;
                }
            }
        }

        if (optional)
            return null;
        throw new ArgumentNullException(Logger.Decode("", 10));
    }

    /// <summary>
    /// Reuses a CDATA section only when it is the first child. If some other node comes first, a
    /// new section is appended even if a later one exists. Errors are swallowed unless throwOnError
    /// is set, in which case they are rethrown with a prefix added to the message.
    /// </summary>
    public static void WriteCData(XmlNode node, string text, bool throwOnError)
    {
        try
        {
            if (node == null)
                return;

            XmlCDataSection section = null;
            if (node.HasChildNodes && node.FirstChild.NodeType == XmlNodeType.CDATA)
            {
                section = (XmlCDataSection)node.FirstChild;
                section.Value = text;
            }
            else
            {
                section = node.OwnerDocument.CreateCDataSection(text);
                node.AppendChild(section);
            }
        }
        catch (Exception ex)
        {
            if (throwOnError)
                throw new Exception(Logger.Decode("", 6) + ex.Message);
        }
    }

    /// <summary>
    /// Returns the trimmed text of the first matching child. Empty or whitespace-only text is
    /// returned as "" only when allowEmpty is true; otherwise it falls through to the final null or
    /// throw. For example, "  " becomes "", so the result is "" with allowEmpty and null without
    /// it.
    /// </summary>
    public static string ReadElementText(XmlNode parent, string name, bool allowEmpty, bool throwOnError)
    {
        try
        {
            if (parent == null || string.IsNullOrEmpty(name))
            {
                if (throwOnError)
                    throw new Exception(Logger.Decode("", 11));
                return null;
            }

            string xpath = Logger.Decode("", 11) + name + Logger.Decode("", 11);
            XmlNode child = parent.SelectSingleNode(xpath);
            if (child == null)
            {
                if (throwOnError)
                    throw new Exception(Logger.Decode("", 11));
                return null;
            }

            string text = child.InnerText;
            if (!string.IsNullOrEmpty(text))
                text = text.Trim();

            if (!string.IsNullOrEmpty(text))
                return text;

            if (allowEmpty)
                return text;
        }
        catch (Exception)
        {
            // This also rethrows the exceptions raised inside the try for a bad argument or a
            // missing child, so the caller gets those exceptions unchanged.
            if (throwOnError)
                throw;
        }

        if (throwOnError)
            throw new Exception(Logger.Decode("", 11));
        return null;
    }

    public static string ReadText(XmlNode parent)
    {
        return ReadTrimmedText(parent, true);
    }

    /// <summary>
    /// Any exception gives null, as does an empty text; with trim false, surrounding whitespace is
    /// kept.
    /// </summary>
    public static string ReadTrimmedText(XmlNode parent, bool trim)
    {
        try
        {
            if (parent == null)
                return null;

            XmlNode child = parent.SelectSingleNode(Logger.Decode("", 10));
            if (child != null)
            {
                string text = child.InnerText;
                if (!string.IsNullOrEmpty(text))
                {
                    if (trim)
                        text = text.Trim();
                    return text;
                }
            }
        }
        catch
        {
        }
        return null;
    }

    /// <summary>
    /// RemoveChild needs the match to be a direct child of parent. It throws otherwise, and nothing
    /// here catches that.
    /// </summary>
    public static void RemoveNode(XmlNode parent)
    {
        if (parent == null)
            return;

        XmlNode child = parent.SelectSingleNode(Logger.Decode("", 2));
        if (child == null)
            return;

        parent.RemoveChild(child);
    }

    public static string ReadAttributeString(XmlNode node, string attributeName)
    {
        return ReadAttributeValue(node, attributeName, true);
    }

    /// <summary>
    /// Errors during the lookup are swallowed and handled as a missing attribute. When
    /// throwIfMissing is set, the message includes the attribute name.
    /// </summary>
    public static string ReadAttributeValue(XmlNode node, string attributeName, bool throwIfMissing)
    {
        try
        {
            if (node != null)
            {
                XmlAttributeCollection attributes = node.Attributes;
                if (attributes != null)
                {
                    XmlAttribute attribute = attributes[attributeName];
                    if (attribute != null)
                    {
                        string value = attribute.Value;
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

        if (throwIfMissing)
            throw new Exception(Logger.Decode("", 2) + attributeName);
        return null;
    }

    /// <summary>
    /// Returns false for a null node, an empty name or any exception, and true once the value has
    /// been assigned.
    /// </summary>
    public static bool TrySetAttribute(XmlNode node, string attributeName, string value)
    {
        bool result;
        try
        {
            if (node == null || string.IsNullOrEmpty(attributeName))
                return false;

            if (node.Attributes[attributeName] == null)
            {
                XmlAttribute attribute = node.OwnerDocument.CreateAttribute(attributeName);
                node.Attributes.Append(attribute);
            }

            node.Attributes[attributeName].Value = value;
            result = true;
        }
        catch
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// A null value is silently ignored, unlike in TrySetAttribute. When an assignment fails and
    /// throwOnError is set, the exception message includes both the name and the value.
    /// </summary>
    public static void SetAttribute(XmlNode node, string attributeName, string value, bool throwOnError)
    {
        try
        {
            if (node == null || string.IsNullOrEmpty(attributeName) || value == null)
                return;

            if (node.Attributes[attributeName] == null)
            {
                XmlAttribute attribute = node.OwnerDocument.CreateAttribute(attributeName);
                node.Attributes.Append(attribute);
            }

            node.Attributes[attributeName].Value = value;
        }
        catch
        {
            if (throwOnError)
                throw new Exception(Logger.Decode("", 8) + attributeName + Logger.Decode("", 8) + value + Logger.Decode("", 8));
        }
    }

    /// <summary>
    /// Always adds a new element, even if one with that name already exists; use GetOrAppendElement
    /// to reuse one.
    /// </summary>
    public static XmlNode AppendElement(XmlNode parent, string elementName)
    {
        try
        {
            if (parent == null || string.IsNullOrEmpty(elementName))
                return null;

            XmlElement element = parent.OwnerDocument.CreateElement(elementName);
            return parent.AppendChild(element);
        }
        catch
        {
        }
        return null;
    }

    public static XmlNode GetOrAppendElement(XmlNode parent, string elementName)
    {
        try
        {
            if (parent == null || string.IsNullOrEmpty(elementName))
                return null;

            XmlNode existing = parent.SelectSingleNode(Logger.Decode("", 2) + elementName);
            if (existing != null)
                return existing;

            XmlElement element = parent.OwnerDocument.CreateElement(elementName);
            return parent.AppendChild(element);
        }
        catch
        {
        }
        return null;
    }

    /// <summary>
    /// The missing value covers a null node, an empty name and an absent attribute; the error value
    /// covers only exceptions. An attribute that exists but is blank returns "".
    /// </summary>
    public static string ReadAttributeOrDefault(XmlNode node, string attributeName, string missingValue, string errorValue)
    {
        string result;
        try
        {
            if (node == null || string.IsNullOrEmpty(attributeName))
                return missingValue;

            XmlAttributeCollection attributes = node.Attributes;
            if (attributes == null)
                return missingValue;

            XmlAttribute attribute = attributes[attributeName];
            if (attribute == null)
                return missingValue;

            string value = attribute.Value;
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
    /// Blank values count as absent, so an attribute of "   " returns the default.
    /// </summary>
    public static string ReadAttributeOr(XmlNode node, string attributeName, string defaultValue)
    {
        try
        {
            if (node != null && !string.IsNullOrEmpty(attributeName))
            {
                XmlAttributeCollection attributes = node.Attributes;
                if (attributes != null)
                {
                    XmlAttribute attribute = attributes[attributeName];
                    if (attribute != null)
                    {
                        string value = attribute.Value;
                        if (value != null)
                            value = value.Trim();
                        if (!string.IsNullOrEmpty(value))
                            return value;
                    }
                }
            }
        }
        catch
        {
        }
        return defaultValue;
    }

    /// <summary>
    /// Negative, non-numeric and overflowing values all yield the default. For example, "42" gives
    /// 42, "-3" fails the check below, "abc" makes int.Parse throw, and "99999999999" throws
    /// OverflowException.
    /// </summary>
    public static int ReadInt(XmlNode node, string attributeName, int defaultValue)
    {
        try
        {
            string text = ReadAttributeOr(node, attributeName, (string)null);
            if (!string.IsNullOrEmpty(text))
            {
                int value = int.Parse(text);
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
    /// bool.Parse accepts "true" or "false" in any letter case. Other text, such as "1" or "yes",
    /// throws and yields the default.
    /// </summary>
    public static bool ReadBool(XmlNode node, string attributeName, bool defaultValue)
    {
        try
        {
            string text = ReadAttributeOr(node, attributeName, (string)null);
            if (!string.IsNullOrEmpty(text))
                return bool.Parse(text);
        }
        catch
        {
        }
        return defaultValue;
    }

    /// <summary>
    /// Version.TryParse needs at least a major and a minor part, so "1.2" parses but "1" returns
    /// the default.
    /// </summary>
    public static Version ReadVersion(XmlNode node, string attributeName, Version defaultValue)
    {
        try
        {
            string fallback = null;
            string text = ReadAttributeOr(node, attributeName, fallback);
            if (!string.IsNullOrEmpty(text))
            {
                Version version = null;
                if (Version.TryParse(text, out version) && version != null)
                    return version;
            }
        }
        catch
        {
        }
        return defaultValue;
    }
}
