using System;
using Xunit;

public class VersionInfoTests
{
    [Fact]
    public void ServicePackCountsOnlyBeforeVista()
    {
        VersionInfo xpSp3 = new VersionInfo(new Version(5, 1, 2600), "Service Pack 3");
        VersionInfo xpSp2 = new VersionInfo(new Version(5, 1, 2600), "Service Pack 2");
        VersionInfo win7Sp1 = new VersionInfo(new Version(6, 1, 7601), "Service Pack 1");

        Assert.Equal(3, xpSp3.Revision);
        Assert.True(xpSp3.CompareWith(xpSp2) > 0);
        Assert.True(xpSp2.CompareWith(xpSp3) < 0);
        Assert.Equal(0, win7Sp1.Revision);
        Assert.True(win7Sp1.CompareWith(null) > 0);
    }

    [Fact]
    public void TextThatIsNoVersionFallsBackToOneZeroZero()
    {
        Assert.Equal(new Version(6, 1, 7601), new VersionInfo("6.1.7601").Version);
        Assert.Equal(new Version(1, 0, 0), new VersionInfo("not a version").Version);
        Assert.Equal(new Version(1, 0, 0), new VersionInfo((string)null).Version);
    }
}
