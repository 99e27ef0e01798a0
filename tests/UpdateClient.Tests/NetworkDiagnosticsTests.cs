extern alias Installer;
using System.Collections.Generic;
using System.Net;
using Xunit;

// U12: network diagnostics on this machine only (127.0.0.1, and a name under .invalid that never resolves)
public class NetworkDiagnosticsTests
{
    [Fact]
    public void TraceRouteToLoopbackEndsAfterOneHop()
    {
        TraceRouteScanner scanner = new TraceRouteScanner();

        Assert.True(scanner.RunTrace("127.0.0.1"));
        Assert.Single(scanner.Hops);
    }

    [Fact]
    public void TraceRouteToAnUnknownNameFailsAndIsLogged()
    {
        List<Installer::LogEntry> logged = new List<Installer::LogEntry>();
        TraceRouteScanner.TraceCallback handler = (sender, entry) => logged.Add(entry);
        TraceRouteScanner.TraceProgress += handler;
        try
        {
            TraceRouteScanner scanner = new TraceRouteScanner();

            Assert.False(scanner.RunTrace("no-such-host.invalid"));
            Assert.Empty(scanner.Hops);
            Assert.Contains(logged, e => e.e() == Installer::LogLevel.h && e.d().Contains("no-such-host.invalid"));
        }
        finally
        {
            TraceRouteScanner.TraceProgress -= handler;
        }
        Assert.False(new TraceRouteScanner().RunTrace(""));
    }

    [Fact]
    public void PingOfLoopbackAnswersAndAnUnknownNameIsReported()
    {
        PingMonitor reached = new PingMonitor();
        reached.Ping("127.0.0.1");
        Assert.True(reached.Busy);
        Assert.Equal("", reached.ErrorMessage);

        PingMonitor unknown = new PingMonitor();
        unknown.Ping("no-such-host.invalid", 1000);
        Assert.False(unknown.Busy);
        Assert.False(string.IsNullOrEmpty(unknown.ErrorMessage));
        Assert.False(string.IsNullOrEmpty(unknown.Status));
    }

    [Fact]
    public void LoopbackAddressIsListedWithItsMask()
    {
        LocalAddressCollector collector = LocalAddressCollector.Discover();

        Assert.Equal("/255.0.0.0", collector.FormatAddresses(IPAddress.Loopback));
        Assert.Null(collector.FormatAddresses(IPAddress.Parse("192.0.2.1")));
    }

    [Fact]
    public void CipherSuiteNamesAndCodesMapBothWays()
    {
        string name = CipherSuiteRegistry.NameOf(5);

        Assert.False(string.IsNullOrEmpty(name));
        Assert.Equal(5, CipherSuiteRegistry.FindCode(name.ToLowerInvariant()));
        Assert.Equal(-1, CipherSuiteRegistry.FindCode(""));
        Assert.Null(CipherSuiteRegistry.NameOf(-1));
    }
}

[Collection("Log")]
public class NetworkProbeTests
{
    static List<Installer::LogEntry> Capture(System.Action action)
    {
        List<Installer::LogEntry> entries = new List<Installer::LogEntry>();
        Installer::Logger.LogHandler handler = (sender, entry) => { lock (entries) entries.Add(entry); };
        Installer::Logger.AddLogHandler(handler);
        try
        {
            action();
        }
        finally
        {
            Installer::Logger.RemoveLogHandler(handler);
        }
        return entries;
    }

    [Fact]
    public void ProbeReportsThisHostsAddressAndThatTheCipherSuitesCannotBeListed()
    {
        NetworkProbe probe = new NetworkProbe();
        List<Installer::LogEntry> report = Capture(() =>
        {
            probe.CollectNetworkInfo();
            probe.WriteReport();
        });

        NetworkIdentity.ResetState();
        string address = NetworkIdentity.ResolveHostAddress();
        Assert.Contains(report, e => e.d() == ComponentBase.aae + address);
        // BCrypt is Windows-only: the suite list stays empty and the load failure is reported as an error
        Assert.Empty(probe.EnumerateCryptoProviders());
        Assert.Contains(report, e => e.e() == Installer::LogLevel.h && e.d().StartsWith(ComponentBase.aaf) && e.d().ToLowerInvariant().Contains("bcrypt"));
    }
}
