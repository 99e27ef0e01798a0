using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using Xunit;

// I18: the clock-drift check against a daytime server (TCP port 13) on this machine. The server's host name and
// its time format are encoded literals the checker decodes to nothing usable here: the test sets them.
public class TimeSyncCheckerTests
{
    private static TimeSyncChecker CheckAgainst(string answer)
    {
        RuntimeHelpers.RunClassConstructor(typeof(TimeSyncChecker).TypeHandle);
        typeof(TimeSyncChecker).GetField("timeServerHost", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, "127.0.0.1");
        typeof(TimeSyncChecker).GetField("serverTimeFormat", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, "yy-MM-dd HH:mm:ss");
        TcpListener listener = new TcpListener(IPAddress.Loopback, 13);
        listener.Start();
        Thread server = new Thread(() =>
        {
            try
            {
                while (true)
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    using (StreamWriter writer = new StreamWriter(client.GetStream()))
                    {
                        writer.Write(answer);
                    }
                }
            }
            catch (Exception)
            {
            }
        });
        server.IsBackground = true;
        server.Start();
        try
        {
            TimeSyncChecker checker = new TimeSyncChecker();
            checker.Synchronize();
            return checker;
        }
        finally
        {
            listener.Stop();
        }
    }

    [Fact]
    public void DriftAgainstTheDaytimeServerIsFoundAndReported()
    {
        DateTime server = DateTime.UtcNow.AddMinutes(-10);
        TimeSyncChecker checker = CheckAgainst("\n60000 " + server.ToString("yy-MM-dd HH:mm:ss") + " 00 0 0  50.0 UTC(NIST) * \n");

        Assert.True(checker.IsSynced());
        Assert.InRange(checker.GetDriftMinutes(), 9.9, 10.1);
        Assert.True(checker.IsDriftExceeded());
        Assert.NotNull(checker.GetReport("Installer"));
    }

    [Fact]
    public void AnUnreadableAnswerLeavesTheClockUnchecked()
    {
        TimeSyncChecker checker = CheckAgainst("\nno time here, sorry\n");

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
