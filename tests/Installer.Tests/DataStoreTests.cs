using System;
using System.Data;
using System.Xml;
using Xunit;

// the Applications table (DataStore, RowRecord, DataRowHelper): rows to XML and back, as the page cache keeps them
public class DataStoreTests
{
    [Fact]
    public void ThePageCacheReadsTheTableFromItsPageAndHandsEditsOnAsXml()
    {
        XmlDocument page = new XmlDocument();
        page.LoadXml("<page><Applications><Applications Title=\"Viewer\" Summary=\"C:\\Viewer\" Version=\"3\" Active=\"true\" /></Applications></page>");
        XmlNodeContainer handed = null;
        PageCacheStore.ChangeListener listener = (sender, e) => handed = e;
        PageCacheStore.AddChangeListener(listener);
        try
        {
            PageCacheStore.ApplyPageSource(null, new PageSource("start", page.DocumentElement));
            DataStore store = PageCacheStore.GetCurrentState();
            RowRecord viewer = store.FindRow("Viewer");
            Assert.Equal("C:\\Viewer", viewer.Summary);
            Assert.Equal(3, viewer.Version);
            Assert.True(viewer.IsActive);

            RowRecord editor = store.NewRow2();
            editor.Title = "Editor";
            editor.Owner = "Tools";
            editor.Size = 12;
            store.InsertRow(editor);
            PageCacheStore.SetCurrentState(store);
        }
        finally
        {
            PageCacheStore.RemoveChangeListener(listener);
        }

        DataStore back = DataStore.FromXml(handed.GetNode());
        Assert.Equal("C:\\Viewer", back.FindRow("Viewer").Summary);
        Assert.Equal("Tools", back.FindRow("Editor").Owner);
        Assert.Equal(12, back.FindRow("Editor").Size);
    }

    [Fact]
    public void TitleIsTheKeyAndFoundRowsAreReadOnly()
    {
        DataStore store = DataStore.Create();
        RowRecord row = store.NewRow2();
        row.Title = "Viewer";
        store.InsertRow(row);
        RowRecord again = store.NewRow2();
        again.Title = "Viewer";

        Assert.Throws<Exception>(() => store.InsertRow(again));
        RowRecord found = store.FindRow("Viewer");
        Assert.Equal("", found.Owner);
        Assert.Equal(0, found.Version);
        Assert.False(found.IsHidden);
        Assert.Throws<ReadOnlyException>(() => found.Summary = "x");
        Assert.Null(store.FindRow("Editor"));
        Assert.True(store.RemoveByKey("Viewer"));
        Assert.Null(store.FindRow("Viewer"));
    }
}
