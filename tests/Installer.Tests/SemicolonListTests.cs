using Xunit;

public class SemicolonListTests
{
    [Fact]
    public void SplitDropsEmptyEntriesAndContainsIgnoresCase()
    {
        string[] items = SemicolonList.SplitBySemicolon("alpha;;Beta;gamma;");

        Assert.Equal(new[] { "alpha", "Beta", "gamma" }, items);
        Assert.True(SemicolonList.ContainsItem(items, "bet"));
        Assert.False(SemicolonList.ContainsItem(items, "delta"));
        Assert.Equal(new[] { "alpha", "Beta" }, SemicolonList.TrimLastEntry(items));
    }

    [Fact]
    public void EmptyInputsGiveEmptyResults()
    {
        Assert.Empty(SemicolonList.SplitBySemicolon(";;"));
        Assert.Empty(SemicolonList.SplitBySemicolon(null));
        Assert.Empty(SemicolonList.TrimLastEntry(null));
        Assert.Empty(SemicolonList.TrimLastEntry(new[] { "only" }));
        Assert.False(SemicolonList.ContainsItem(new[] { "alpha" }, ""));
        Assert.False(SemicolonList.ContainsItem(null, "alpha"));
    }

    [Fact]
    public void CompactNonEmptyKeepsOrderAndDropsBlanks()
    {
        Assert.Equal(new[] { "a", "c" }, SemicolonList.CompactNonEmpty(new[] { null, "a", "", "c" }));
        Assert.Null(SemicolonList.CompactNonEmpty(null));
    }
}
