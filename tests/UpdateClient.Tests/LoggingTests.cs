extern alias Installer;
using System.Collections.Generic;
using System.Threading;
using Xunit;

public class LoggingTests
{
    [Fact]
    public void AsyncLoggerHandsQueuedEntriesToItsHandlersInBatches()
    {
        List<Installer::LogEntry> received = new List<Installer::LogEntry>();
        AsyncLogger.AddHandler((sender, entry) => { lock (received) received.Add(entry); });
        AsyncLogger.SetWaitTimeout(100);
        AsyncLogger.state = WorkerState.b;

        Assert.True(AsyncLogger.TryStart());
        AsyncLogger.LogError("disk full");

        for (int i = 0; i < 50 && !Contains(received, "disk full"); i++)
        {
            Thread.Sleep(100);
        }
        lock (received)
        {
            Installer::LogEntry error = received.Find(e => e.EntryText() == "disk full");
            Assert.NotNull(error);
            Assert.Equal(Installer::LogLevel.h, error.EntryLevel());
            Assert.True(received[0].EntryCommand() == LogLevel.c);
        }
    }

    private static bool Contains(List<Installer::LogEntry> entries, string text)
    {
        lock (entries)
        {
            return entries.Exists(e => e.EntryText() == text);
        }
    }
}
