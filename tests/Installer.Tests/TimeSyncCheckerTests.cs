using System;
using Xunit;

// I18: the clock-drift check against a daytime server (TCP port 13). The server's host name is a hidden text that
// names no host: the server can't be reached, so the clock stays unchecked.
public class TimeSyncCheckerTests
{
    [Fact]
    public void ClockStaysUncheckedWhenTheTimeServerCantBeReached()
    {
        TimeSyncChecker checker = new TimeSyncChecker();
        checker.Synchronize();

        Assert.False(checker.IsSynced());
        Assert.Equal(0, checker.GetDriftMinutes());
        Assert.False(checker.IsDriftExceeded());
    }

    [Fact]
    public void DriftUnderThreeAndAHalfMinutesGivesNoReport()
    {
        DateTime now = DateTime.UtcNow;
        Assert.Null(TimeSyncChecker.BuildTimeReport(now, now.AddMinutes(-3.4), "Installer"));
        Assert.NotNull(TimeSyncChecker.BuildTimeReport(now, now.AddMinutes(3.6), "Installer"));
    }
}
