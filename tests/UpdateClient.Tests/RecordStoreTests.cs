using Xunit;

// The result grid's record store: a newer listing merged into the kept one, rows the listing no longer holds dropped.
public class RecordStoreTests
{
    static void Add(RecordStore store, string name, string label, int size)
    {
        RecordView row = store.NewRow2();
        row.Name = name;
        row.Path = "apps/" + name;
        row.Label = label;
        row.Size = size;
        store.AddRow(row);
    }

    [Fact]
    public void MergeTakesNewerValuesAndNewRowsAndFilterDropsUnpinnedOnes()
    {
        RecordStore kept = RecordStore.Create();
        Add(kept, "Client", "1.0", 1);
        RecordStore listing = RecordStore.Create();
        Add(listing, "Client", "2.0", 1);
        Add(listing, "Tools", "1.5", 2);

        Assert.True(kept.Merge(listing, false));
        Assert.Equal(2, kept.RowCount());
        Assert.Equal("2.0", kept.FindRow("Client").Label);
        Assert.False(kept.Merge(listing, false));

        Assert.True(kept.FilterRows());
        Assert.Null(kept.FindRow("Tools"));
    }

    // a listed record's release notes come along into the kept store: its grid row has the notes link (RowRecord.k)
    [Fact]
    public void MergedRecordKeepsItsReleaseNotes()
    {
        RecordStore kept = RecordStore.Create();
        Add(kept, "Tools", "1.0", 1);
        RecordStore listing = RecordStore.Create();
        RecordView row = listing.NewRow2();
        row.Name = "Client";
        row.Size = 1;
        row.Notes = "http://127.0.0.1/notes";
        listing.AddRow(row);

        Assert.True(kept.Merge(listing, false));
        Assert.True(new RowRecord(kept.FindRow("Client")).HasReleaseNotes());
    }

    [Fact]
    public void MergeIntoAnEmptyStoreTakesTheOtherTable()
    {
        RecordStore empty = RecordStore.Create();
        RecordStore listing = RecordStore.Create();
        Add(listing, "Client", "2.0", 1);
        Assert.True(empty.Merge(listing, false));
        Assert.Same(listing.Table(), empty.Table());
        Assert.False(listing.Merge(RecordStore.Create(), false));
    }
}
