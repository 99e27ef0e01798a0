using System;
using Xunit;

public class AppVersionTests
{
    [Fact]
    public void ParseTrimsTextAndRejectsInvalidVersions()
    {
        AppVersion version = AppVersion.Parse("  2.1.0.57 ");

        Assert.Equal(new Version(2, 1, 0, 57), version.Version);
        Assert.True(version.IsValid);
        Assert.False(AppVersion.Parse("0.0.0").IsValid);
        Assert.Null(AppVersion.Parse("not a version"));
    }
}
