/// <summary>
/// Wraps the XML node that PageCacheStore passes to change listeners; the node is set once in the
/// constructor.
/// </summary>
public class XmlNodeContainer

{
    private System.Xml.XmlNode node = default;

    public System.Xml.XmlNode GetNode()
    {
        return node;
    }

    private void SetNode(System.Xml.XmlNode newNode)
    {
        node = newNode;
    }

    public XmlNodeContainer(System.Xml.XmlNode node)
    {
        SetNode(node);
    }
}
