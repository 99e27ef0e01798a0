/// <summary>
/// Pairs a key with an XML node as input to PageCacheStore.ApplyPageSource; both are fixed at
/// construction.
/// </summary>
public class PageSource

{
    private string key = null;
    private System.Xml.XmlNode node = default;

    public string GetKey()
    {
        return key;
    }

    private void SetKey(string newKey)
    {
        key = newKey;
    }

    public System.Xml.XmlNode GetNode()
    {
        return node;
    }

    private void SetNode(System.Xml.XmlNode newNode)
    {
        node = newNode;
    }

    /// <summary>
    /// Null arguments are accepted; a null node makes ApplyPageSource reset the cached state.
    /// </summary>
    public PageSource(string key, System.Xml.XmlNode node)
    {
        SetKey(key);
        SetNode(node);
    }
}
