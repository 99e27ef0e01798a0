using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;
using Xunit;

public unsafe class XmlDocumentEventHandlerTests
{
    [Fact]
    public void ListenersHearEachNodeChangeUntilQuieted()
    {
        var doc = new XmlDocument();
        doc.LoadXml("<root/>");
        MXmlDocument* m = (MXmlDocument*)Module1.@new(12);
        *(int*)((byte*)m + 4) = (int)GCHandle.ToIntPtr(GCHandle.Alloc(doc));
        var handler = new XmlDocumentEventHandler(m);
        Assert.Same(handler, XmlDocumentEventHandler.getHandler(doc));
        handler.Start();
        Assert.True(handler.IsEnabled());
        List<string> heard = handler.pListeners->Heard;

        XmlElement item = doc.CreateElement("item");
        doc.DocumentElement.AppendChild(item);
        item.AppendChild(doc.CreateTextNode("a"));
        item.FirstChild.Value = "b";
        doc.DocumentElement.RemoveChild(item);
        Assert.Equal(new[] { "NodeInserting", "NodeInserted", "NodeInserting", "NodeInserted",
            "NodeChanging", "NodeChanged", "NodeRemoving", "NodeRemoved" }, heard);

        heard.Clear();
        handler.PushQuiet();
        handler.PushQuiet();
        handler.PopQuiet();
        doc.DocumentElement.AppendChild(doc.CreateElement("quiet"));
        Assert.False(handler.IsEnabled());
        Assert.Empty(heard);
        handler.PopQuiet();
        doc.DocumentElement.RemoveAll();
        Assert.Equal(new[] { "NodeRemoving", "NodeRemoved" }, heard);
    }
}
