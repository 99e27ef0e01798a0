using System.Collections.Generic;
using Xunit;

[Collection("Log")]
public class LoggerTests
{
    [Fact]
    public void InitializeWritesTheStartBannerToLogHandlers()
    {
        List<LogEntry> entries = new List<LogEntry>();
        Logger.LogHandler handler = (sender, entry) => entries.Add(entry);
        Logger.AddLogHandler(handler);
        try
        {
            Logger.Initialize();
        }
        finally
        {
            Logger.RemoveLogHandler(handler);
        }
        Logger.Initialize();

        Assert.Equal(15, entries.Count);
        Assert.True(entries[1].IsEmphasized());
        Assert.False(entries[2].IsEmphasized());
        Assert.All(entries, e => Assert.Equal(LogLevel.Info, e.EntryLevel()));
        Assert.EndsWith(StateFlags.SecondaryLabel, entries[9].EntryText());
    }
}
