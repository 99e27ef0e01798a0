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
            Assert.Contains(logged, e => e.EntryLevel() == Installer::LogLevel.h && e.EntryText().Contains("no-such-host.invalid"));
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
        Assert.True(reached.Succeeded);
        Assert.Equal("", reached.ErrorMessage);

        PingMonitor unknown = new PingMonitor();
        unknown.Ping("no-such-host.invalid", 1000);
        Assert.False(unknown.Busy);
        Assert.False(unknown.Succeeded);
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
        // every suite's name is a hidden text and reads as the placeholder, so a name finds the first suite's code
        string name = CipherSuiteRegistry.NameOf(5);

        Assert.False(string.IsNullOrEmpty(name));
        Assert.Equal(CipherSuiteRegistry.FindCode(CipherSuiteRegistry.NameOf(0)), CipherSuiteRegistry.FindCode(name.ToLowerInvariant()));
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
        Assert.Contains(report, e => e.EntryText().StartsWith(ComponentBase.aae) && e.EntryText().Contains(address));
        // BCrypt is Windows-only: the suite list stays empty and the load failure is reported as an error
        Assert.Empty(probe.EnumerateCryptoProviders());
        Assert.Contains(report, e => e.EntryLevel() == Installer::LogLevel.h && e.EntryText().StartsWith(ComponentBase.aaf) && e.EntryText().ToLowerInvariant().Contains("bcrypt"));
    }
}

// U12 through the menu handlers' classes: the proxy rules (a rules file) point at ports of this machine, one
// answering HTTP, one closed; the message boxes the report shows are answered with OK. (The start takes the manual
// setting from the configuration's proxy node, whose lookup is a hidden text: there is none.)
[Collection("Log")]
public class ProxyDiagnosisTests : System.IDisposable
{
    private readonly System.Net.Sockets.TcpListener listener = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
    private readonly string rules = System.IO.Path.GetTempFileName();
    private readonly int open;
    private readonly int closed;

    public ProxyDiagnosisTests()
    {
        listener.Start();
        open = ((IPEndPoint)listener.LocalEndpoint).Port;
        System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        closed = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        new System.Threading.Thread(Serve) { IsBackground = true }.Start();
        System.IO.File.WriteAllLines(rules, new[] { "open;Manual;127.0.0.1;" + open, "closed;HttpProxy;127.0.0.1;" + closed + ";;user;secret" });
        CertificateReportHandler.configPath = rules;
    }

    public void Dispose()
    {
        listener.Stop();
        System.IO.File.Delete(rules);
        CertificateReportHandler.configPath = null;
    }

    private void Serve()
    {
        try
        {
            while (true)
            {
                using (System.Net.Sockets.TcpClient client = listener.AcceptTcpClient())
                {
                    System.Net.Sockets.NetworkStream stream = client.GetStream();
                    stream.ReadTimeout = 500;
                    try
                    {
                        stream.Read(new byte[1024], 0, 1024);
                    }
                    catch (System.IO.IOException)
                    {
                    }
                    byte[] reply = System.Text.Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\n\r\n");
                    stream.Write(reply, 0, reply.Length);
                }
            }
        }
        catch (System.Exception)
        {
        }
    }

    // runs the action while a timer answers each message box with OK; gives the log lines and the boxes shown
    private static List<string> RunAnswering(System.Action action, out int boxes)
    {
        int shown = 0;
        List<string> lines = new List<string>();
        Installer::Logger.LogHandler handler = (sender, entry) => { lock (lines) lines.Add(entry.EntryText() ?? ""); };
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer() { Interval = 200 };
        timer.Tick += delegate
        {
            foreach (System.Windows.Forms.Form form in System.Windows.Forms.Application.OpenForms)
            {
                shown++;
                form.DialogResult = System.Windows.Forms.DialogResult.OK;
                return;
            }
        };
        Installer::Logger.AddLogHandler(handler);
        timer.Start();
        try
        {
            action();
        }
        finally
        {
            timer.Stop();
            timer.Dispose();
            Installer::Logger.RemoveLogHandler(handler);
        }
        boxes = shown;
        return lines;
    }

    [Fact]
    public void DiagnosisReportsTheReachableAndTheClosedProxyPort()
    {
        int boxes;
        List<string> report = RunAnswering(() => new DiagnosticsRunner().RunDiagnostics(), out boxes);

        // the open port's proxy answered HTTP 200 (stage 3), the closed port failed (-1)
        Assert.Contains(report, l => l.StartsWith("  open 127.0.0.1:" + open + " 3 "));
        Assert.Contains(report, l => l.StartsWith("  closed 127.0.0.1:" + closed + " -1 "));
        Assert.Contains("  0 / 1 / 0 / 1", report);
        // the trace of both steps is listed: the connection, the refusal and the proxy's answer
        Assert.Contains("127.0.0.1:" + open + " connected", report);
        Assert.Contains(report, l => l.StartsWith("127.0.0.1:" + closed + " ") && !l.EndsWith("connected"));
        Assert.Contains("! 127.0.0.1:" + open + " HTTP/1.0 200 OK", report);
        // the prompt for more than one rule and the findings
        Assert.Equal(2, boxes);
    }

    [Fact]
    public void SessionCountsTheRulesAndAReportWithoutProxyIsSkipped()
    {
        int boxes;
        List<string> counted = RunAnswering(() => new NetworkDiagnostics().Initialize(), out boxes);
        Assert.Contains(counted, l => l.StartsWith("2"));
        Assert.DoesNotContain(counted, l => l.Contains("secret"));

        CertificateReportHandler.configPath = null;
        List<string> skipped = RunAnswering(() => new DiagnosticsRunner().RunChecks(), out boxes);
        Assert.DoesNotContain(skipped, l => l.Contains("127.0.0.1"));
        Assert.Equal(0, boxes);
    }
}

public class NetworkMonitorTests
{
    [Fact]
    public void ConnectFailureTakesTheClientOfflineUntilRefreshed()
    {
        List<ActionKind> changes = new List<ActionKind>();
        NetworkMonitor.StateHandler handler = (sender, e) => changes.Add(NetworkMonitor.GetState());
        NetworkMonitor.AddStateListener(handler);
        try
        {
            NetworkMonitor.Refresh();
            changes.Clear();

            NetworkMonitor.HandleWebException(new WebException("refused", WebExceptionStatus.ConnectFailure));
            // offline already: a failed name lookup changes nothing
            NetworkMonitor.HandleStatus(WebExceptionStatus.NameResolutionFailure);
            NetworkMonitor.Refresh();

            Assert.Equal(new List<ActionKind> { ActionKind.Offline, ActionKind.Online }, changes);
        }
        finally
        {
            NetworkMonitor.RemoveStateListener(handler);
        }
    }
}
