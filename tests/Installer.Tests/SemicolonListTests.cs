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
}
