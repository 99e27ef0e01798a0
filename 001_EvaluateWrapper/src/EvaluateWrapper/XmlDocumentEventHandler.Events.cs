using System.Xml;

unsafe internal partial class XmlDocumentEventHandler
{
    private void XmlNodeChanged(object sender, XmlNodeChangedEventArgs e)
    {
        pListeners->Fire("NodeChanged");
    }

    private void XmlNodeChanging(object sender, XmlNodeChangedEventArgs e)
    {
        pListeners->Fire("NodeChanging");
    }

    private void XmlNodeInserted(object sender, XmlNodeChangedEventArgs e)
    {
        pListeners->Fire("NodeInserted");
    }

    private void XmlNodeInserting(object sender, XmlNodeChangedEventArgs e)
    {
        pListeners->Fire("NodeInserting");
    }

    private void XmlNodeRemoved(object sender, XmlNodeChangedEventArgs e)
    {
        pListeners->Fire("NodeRemoved");
    }

    private void XmlNodeRemoving(object sender, XmlNodeChangedEventArgs e)
    {
        pListeners->Fire("NodeRemoving");
    }
}
