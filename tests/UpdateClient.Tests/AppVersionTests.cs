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

    [Fact]
    public void VersionInfoListSkipsSeparatorsAndKeepsDefaultsForEmptyText()
    {
        VersionInfo[] defaults = new VersionInfo[0];
        VersionInfo[] list = VersionInfo.ParseList("6.1.7601, 10.0;5.1.2600 | bad", defaults);

        Assert.Equal(4, list.Length);
        Assert.Equal(new Version(10, 0), list[1].GetVersion());
        Assert.Equal(new Version(1, 0, 0), list[3].GetVersion());
        Assert.Same(defaults, VersionInfo.ParseList("", defaults));
    }

    // before Vista the build follows the version's marker; it counts only there
    [Fact]
    public void BuildAfterTheMarkerIsReadBeforeVistaOnly()
    {
        Assert.Equal(2, new VersionInfo("5.1.2600 (b:2").GetMinor());
        Assert.Equal(new Version(5, 1, 2600), new VersionInfo("5.1.2600 (b:2").GetVersion());
        Assert.Equal(0, new VersionInfo("6.1.7601 (b:2").GetMinor());
    }
}
