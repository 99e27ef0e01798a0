/*
 * Builds ContentChecker objects from text, an XML string, an existing node or a path, and reports
 * whether any attribute-reference entry contains a given Localizer string. FromText and FromPath
 * go through FromXml, which, like FromNode, uses the document-and-node constructor and then calls
 * Persist. Both constructors set the source kind, load every section list and clear the previous
 * folder. FromXml and FromNode rethrow errors with a prefixed message, while FromPath and
 * HasValidEntries swallow them and return null or false.
 */
using System;
using System.Xml;

public partial class ContentChecker : ConfigItem
{
    public bool HasValidEntries()
    {
        try
        {
            // With no links, the entries are not scanned at all.
            if (base.LinkCount() <= 0)
            {
                return false;
            }
            AttributeRef[] entries = this.AttributeCount();
            for (int i = 0; i < entries.Length; i++)
            {
                AttributeRef current = entries[i];
                if (current == null)
                {
                    continue;
                }
                // The cast assumes each entry is an XmlSetting; a failed cast reaches the empty
                // catch and the method returns false.
                if (string.IsNullOrEmpty(((XmlSetting)current).IsEmpty))
                {
                    continue;
                }
                if (!((XmlSetting)current).IsEmpty.Contains(Localizer.b("", 4)))
                {
                    continue;
                }
                // The first entry whose text contains the Localizer string ends the scan.
                return true;
            }
        }
        catch
        {
        }
        return false;
    }

    public ContentChecker()
    {
        // Only this constructor sets hasDefault; the XML constructor leaves it as the base or
        // field default.
        this.hasDefault = false;
        this.SetSource(ConfigKind.c);
        this.InitializeSections();
        this.SetPreviousFolder((string)null);
    }

    public ContentChecker(XmlDocument document, XmlNode node) : base(document, node)
    {
        this.SetSource(ConfigKind.c);
        // Runs after the base constructor has taken the document and node, which
        // InitializeSections selects from.
        this.InitializeSections();
        this.SetPreviousFolder((string)null);
    }

    public static ContentChecker FromText(string text)
    {
        return FromXml(ConfigItem.FromText(text));
    }

    public static ContentChecker FromXml(string xml)
    {
        try
        {
            if (string.IsNullOrEmpty(xml))
            {
                // This and the missing-node error are caught below, so the message prefix appears
                // twice in the rethrown text.
                throw new Exception(Localizer.b("", 10));
            }
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            XmlNode node = doc.SelectSingleNode(ConfigItem.TypeAttribute);
            if (node == null)
            {
                throw new Exception(Localizer.b("", 10));
            }
            ContentChecker checker = new ContentChecker(doc, node);
            ((ConfigItem)checker).Persist();
            return checker;
        }
        catch (Exception exception)
        {
            throw new Exception(Localizer.b("", 10) + exception.Message);
        }
    }

    public static ContentChecker FromNode(XmlNode node)
    {
        try
        {
            if (node == null)
            {
                throw new Exception(Localizer.b("", 15));
            }
            ContentChecker checker = new ContentChecker(node.OwnerDocument, node);
            ((ConfigItem)checker).Persist();
            return checker;
        }
        catch (Exception exception)
        {
            throw new Exception(Localizer.b("", 15) + exception.Message);
        }
    }

    public static ContentChecker FromPath(string path)
    {
        try
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            // Any failure here, including a FromXml exception, becomes null.
            return FromXml(replaceTo.Replace(prefix, path));
        }
        catch
        {
        }
        return null;
    }

    private void InitializeSections()
    {
        this.SetShortcuts(ShortcutItem2.LoadAll(base.SelectEntries()));
        this.SetVariables(EnvironmentVariableNode.FromXmlNodes(base.SelectAttributes()));
        this.SetRegistryItems(Element.FromNodeList(base.SelectItems()));
        this.SetSettings(XmlItem.FromNodes(base.SelectNodes2()));
        this.SetXmlSettings(AttributeRef.FromNodeList(base.SelectLinks()));
        this.SetPrerequisites(FileNode.FromXmlNodes(base.HasItems()));
        this.SetModules(CopyOperation.FromNodeList(base.SelectChildren()));
    }
}
