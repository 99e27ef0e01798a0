using System.Xml;

// A settings node read for writing into another: SaveTo replaces the target node's children with copies of this
// node's (the target keeps its own name and attributes).
public class ConfigLoader3
{
    private XmlNode node;

    public static ConfigLoader3 FromNode(XmlNode source)
    {
        ConfigLoader3 loader = new ConfigLoader3();
        loader.node = source;
        return loader;
    }

    public void SaveTo(XmlNode target)
    {
        while (target.HasChildNodes)
            target.RemoveChild(target.FirstChild);
        foreach (XmlNode child in node.ChildNodes)
            target.AppendChild(target.OwnerDocument.ImportNode(child, true));
    }
}
