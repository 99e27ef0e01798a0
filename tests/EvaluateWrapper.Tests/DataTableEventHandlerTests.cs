using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;
using Xunit;

// the native heap is counted (Module1.Blocks): the tests of this assembly run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public unsafe class DataTableEventHandlerTests
{
    static MDataTable* Wrap(DataTable table)
    {
        MDataTable* m = (MDataTable*)Module1.@new(12);
        *(int*)((byte*)m + 4) = table == null ? 0 : (int)GCHandle.ToIntPtr(GCHandle.Alloc(table));
        return m;
    }

    [Fact]
    public void ListenersHearEachChangeUntilQuieted()
    {
        var table = new DataTable();
        table.Columns.Add("Name");
        var handler = new DataTableEventHandler(Wrap(table));
        Assert.Same(handler, DataTableEventHandler.getHandler(table));
        Assert.False(handler.IsEnabled());
        handler.Start();
        Assert.True(handler.IsEnabled());
        List<string> heard = handler.pListeners->Heard;

        DataRow row = table.NewRow();
        table.Rows.Add(row);
        row["Name"] = "a";
        table.Clear();
        Assert.Equal(new[] { "TableNewRow", "RowChanging", "RowChanged", "ColumnChanging", "ColumnChanged",
            "RowChanging", "RowChanged", "TableClearing", "TableCleared" }, heard);

        heard.Clear();
        handler.PushQuiet();
        handler.PushQuiet();
        table.Rows.Add("b");
        handler.PopQuiet();
        Assert.False(handler.IsEnabled());
        table.Rows.Add("c");
        Assert.Empty(heard);
        handler.PopQuiet();
        Assert.True(handler.IsEnabled());
        table.Rows[0].Delete();
        Assert.Equal(new[] { "RowDeleting", "RowDeleted" }, heard);
    }

    [Fact]
    public void OnlyALiveTableIsWatchedAndItsFirstHandlerKept()
    {
        var empty = new DataTableEventHandler(Wrap(null));
        empty.Start();
        Assert.False(empty.IsEnabled());

        var table = new DataTable();
        var first = new DataTableEventHandler(Wrap(table));
        new DataTableEventHandler(Wrap(table));
        Assert.Same(first, DataTableEventHandler.getHandler(table));
        Assert.Null(DataTableEventHandler.getHandler(new DataTable()));
    }

    [Fact]
    public void QuietBeforeStartKeepsTheEventsOff()
    {
        var table = new DataTable();
        table.Columns.Add("Name");
        var handler = new DataTableEventHandler(Wrap(table));
        handler.PushQuiet();
        handler.Start();
        table.Rows.Add("a");
        Assert.False(handler.IsEnabled());
        Assert.Empty(handler.pListeners->Heard);
        handler.PopQuiet();
        table.Rows.Add("b");
        Assert.True(handler.IsEnabled());
        Assert.Equal(new[] { "RowChanging", "RowChanged" }, handler.pListeners->Heard);
    }
}
