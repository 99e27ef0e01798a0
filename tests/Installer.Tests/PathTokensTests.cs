using System;
using Xunit;

public class PathTokensTests
{
    [Fact]
    public void EmptyTextIsLeftAsItIs()
    {
        Assert.Equal("", PathTokens.ExpandTokens("", null));
        Assert.Null(PathTokens.ExpandPlaceholders(null));
        Assert.False(PathTokens.NeedsExpansion(""));
        Assert.False(PathTokens.ContainsTokens(null));
    }

    [Fact]
    public void BaseTokenWithoutRootIsAnError()
    {
        Assert.Throws<Exception>(() => PathTokens.ExpandTokens("data", null));
    }
}
