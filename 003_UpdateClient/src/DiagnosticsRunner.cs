using System;
using System.Globalization;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows.Forms;

public class DiagnosticsRunner : ReportBase
{
    #region Fields

    public static string ReportTitle = Localizer.b("", 5);

    public static readonly string[] Markers = new string[]
    {
        Localizer.b("", 5),
        Localizer.b("", 5),
        Localizer.b("", 5),
        Localizer.b("", 5),
        Localizer.b("", 5)
    };

    [NonSerialized]
    internal string LastError;

    #endregion

    #region Methods

    public void RunDiagnostics()
    {
        try
        {
            if (ReportBase.a(Markers))
            {
                RunNetworkDiagnostics();
            }
            else
            {
                ReportBase.a(null, Localizer.b("", 3));
            }
        }
        catch (Exception exception)
        {
            ReportBase.a();
            ReportBase.a(null, exception.Message);
        }
    }

    private void RunNetworkDiagnostics()
    {
        int textKey = 10;
        try
        {
            ReportBase.a();
            this.g();
            string host = Localizer.b("", textKey);
            string secondHost = Localizer.b("", textKey);
            CertificateReportHandler handler = new CertificateReportHandler();

            bool settingsEdited = handler.EditSettings();
            while (settingsEdited && string.Compare(host, CertificateReportHandler.ProxyAddress, true) == 0)
            {
                MessageBox.Show(Localizer.b("", textKey), AppStrings.PortLabel);
                CertificateReportHandler.ProxyAddress = "";
                CertificateReportHandler.Port = 0;
                settingsEdited = handler.EditSettings();
            }

            this.e();
            base.d();
            base.c();
            Cursor.Current = Cursors.WaitCursor;
            ReportBase.a();
            ReportBase.a(ReportTitle + Localizer.b("", textKey), true);
            DateTime startTime = DateTime.Now;
            ReportBase.a();
            ReportBase.c(ReportBase.rz + Localizer.b("", textKey));

            // Network availability
            bool networkAvailable = false;
            try
            {
                networkAvailable = NetworkInterface.GetIsNetworkAvailable();
                if (networkAvailable)
                {
                    ReportBase.c(ReportBase.sa + Localizer.b("", textKey));
                }
                else
                {
                    ReportBase.a(null, ReportBase.sa + Localizer.b("", textKey));
                }
            }
            catch (Exception exception)
            {
                ReportBase.a(null, ReportBase.sa + exception.Message);
            }
            ReportBase.a();

            // Network adapters
            try
            {
                ReportBase.c(Localizer.b("", textKey));
                NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();
                if (interfaces == null || interfaces.Length == 0)
                {
                    ReportBase.a(null, ReportBase.sa + Localizer.b("", textKey));
                }
                else
                {
                    StringBuilder adapters = new StringBuilder();
                    foreach (NetworkInterface adapter in interfaces)
                    {
                        if (adapter == null)
                        {
                            continue;
                        }
                        adapters.AppendFormat(ReportBase.sa + Localizer.b("", textKey), new object[] { adapter.Name, adapter.Description, adapter.NetworkInterfaceType, adapter.OperationalStatus });
                        adapters.AppendLine();
                    }
                    ReportBase.c(adapters.ToString());
                }
            }
            catch (Exception exception)
            {
                ReportBase.a(null, ReportBase.sa + exception.Message);
            }
            ReportBase.a();

            // Name resolution
            IPAddress[] hostAddresses = null;
            string hostError = null;
            bool hostResolved = false;
            IPAddress[] entryAddresses = null;
            string entryError = null;
            bool entryResolved = false;

            try
            {
                IPHostEntry hostByName = Dns.GetHostByName(host);
                if (hostByName != null)
                {
                    hostAddresses = hostByName.AddressList;
                    if (hostAddresses != null)
                    {
                        hostResolved = true;
                    }
                }
            }
            catch (Exception exception)
            {
                hostError = exception.Message;
            }

            try
            {
                IPHostEntry hostEntry = Dns.GetHostEntry(host);
                if (hostEntry != null)
                {
                    entryAddresses = hostEntry.AddressList;
                    if (entryAddresses != null)
                    {
                        entryResolved = true;
                    }
                }
            }
            catch (Exception exception)
            {
                entryError = exception.Message;
            }

            ReportBase.c(ReportBase.rz + Localizer.b("", textKey));
            ReportBase.c(ReportBase.sa + Localizer.b("", textKey));
            if (hostAddresses != null)
            {
                foreach (IPAddress address in hostAddresses)
                {
                    ReportBase.c(ReportBase.sb + address.ToString());
                }
                if (!string.IsNullOrEmpty(hostError))
                {
                    ReportBase.a(null, ReportBase.sb + Localizer.b("", textKey) + hostError);
                }
            }
            else if (!string.IsNullOrEmpty(hostError))
            {
                ReportBase.a(null, ReportBase.sb + Localizer.b("", textKey) + hostError);
            }
            else
            {
                ReportBase.a(null, ReportBase.sb + Localizer.b("", textKey));
            }

            ReportBase.c(ReportBase.sa + Localizer.b("", textKey));
            if (entryAddresses != null)
            {
                foreach (IPAddress address in entryAddresses)
                {
                    ReportBase.c(ReportBase.sb + address.ToString());
                }
                if (!string.IsNullOrEmpty(entryError))
                {
                    ReportBase.a(null, ReportBase.sb + Localizer.b("", textKey) + entryError);
                }
            }
            else if (!string.IsNullOrEmpty(entryError))
            {
                ReportBase.a(null, ReportBase.sb + Localizer.b("", textKey) + entryError);
            }
            else
            {
                ReportBase.a(null, ReportBase.sb + Localizer.b("", textKey));
            }

            // Ping of the first host
            ReportBase.a();
            PingMonitor hostPing = new PingMonitor();
            hostPing.Ping(host);
            ReportBase.c(Localizer.b("", textKey) + hostPing.Address);
            ReportBase.c(ReportBase.sa + Localizer.b("", textKey) + hostPing.Busy.ToString());
            if (!string.IsNullOrEmpty(hostPing.ErrorMessage))
            {
                ReportBase.a(null, ReportBase.sa + Localizer.b("", textKey) + hostPing.ErrorMessage);
            }
            if (!string.IsNullOrEmpty(hostPing.Status))
            {
                ReportBase.a(null, ReportBase.sa + Localizer.b("", textKey));
                string[] statusLines = hostPing.Status.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string line in statusLines)
                {
                    ReportBase.a(null, ReportBase.sb + line);
                }
            }

            // Ping of the second host
            ReportBase.a();
            ReportBase.b();
            PingMonitor secondPing = new PingMonitor();
            secondPing.Ping(secondHost);
            ReportBase.c(Localizer.b("", textKey) + secondPing.Address);
            ReportBase.c(ReportBase.sa + Localizer.b("", textKey) + secondPing.Busy.ToString());
            if (!string.IsNullOrEmpty(secondPing.ErrorMessage))
            {
                ReportBase.a(null, ReportBase.sa + Localizer.b("", textKey) + secondPing.ErrorMessage);
            }
            if (!string.IsNullOrEmpty(secondPing.Status))
            {
                ReportBase.a(null, ReportBase.sa + Localizer.b("", textKey));
                string[] statusLines = secondPing.Status.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string line in statusLines)
                {
                    ReportBase.a(null, ReportBase.sb + line);
                }
            }
            ReportBase.a();
            ReportBase.b();

            // Optional route trace
            if (ReportBase.rt)
            {
                ReportBase.c(Localizer.b("", textKey) + host);
                TraceRouteScanner scanner = new TraceRouteScanner();
                if (scanner.RunTrace(host))
                {
                    ReportBase.c(ReportBase.sa + Localizer.b("", textKey));
                }
                else
                {
                    ReportBase.a(null, ReportBase.sa + Localizer.b("", textKey) + host);
                }
                ReportBase.a();
                ReportBase.b();
            }

            ReportBase.c(Localizer.b("", textKey) + host);
            ReportBase.c(ReportBase.sa + Localizer.b("", textKey));
            ReportBase.a();

            // Proxy and port rules
            TraceLevelController traceController = null;
            try
            {
                try
                {
                    if (settingsEdited)
                    {
                        handler.WriteLog();
                        ReportBase.a();
                        ReportBase.a(Localizer.b("", textKey), true);
                        handler.RebuildEntries();
                        if (handler.RuleCount() > 1)
                        {
                            StringBuilder prompt = new StringBuilder();
                            prompt.AppendFormat(Localizer.b("", textKey), handler.RuleCount());
                            prompt.AppendLine();
                            prompt.AppendLine();
                            prompt.AppendFormat(Localizer.b("", textKey));
                            prompt.AppendLine();
                            prompt.AppendLine();
                            prompt.AppendFormat(Localizer.b("", textKey));
                            prompt.AppendLine();
                            prompt.AppendFormat(Localizer.b("", textKey));
                            if (MessageBox.Show(prompt.ToString(), AppStrings.PortLabel, MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                            {
                                ReportBase.c(Localizer.b("", textKey));
                                return;
                            }
                        }
                        traceController = new TraceLevelController();
                        traceController.f();
                        handler.RunTransfer(traceController);
                        traceController.UseWarningLevel();
                        handler.Run(traceController);
                        handler.WriteEntries();
                        handler.WriteAll();
                    }
                    else
                    {
                        ReportBase.a();
                        ReportBase.a(Localizer.b("", textKey), true);
                        ReportBase.a();
                        ReportBase.c(ReportBase.sa + Localizer.b("", textKey));
                    }
                }
                catch (Exception exception)
                {
                    ReportBase.a(null, ReportBase.sa + Localizer.b("", textKey) + exception.Message);
                }
            }
            finally
            {
                if (traceController != null)
                {
                    traceController.e();
                }
                ReportBase.b();
            }

            // Findings
            StringBuilder findings = new StringBuilder();
            if (!networkAvailable)
            {
                findings.AppendLine(Localizer.b("", textKey));
                findings.AppendLine();
            }
            if (!hostResolved && !entryResolved)
            {
                if (networkAvailable)
                {
                    findings.AppendLine(Localizer.b("", textKey));
                }
                else
                {
                    findings.AppendLine(Localizer.b("", textKey));
                }
                findings.AppendLine();
            }

            if (!networkAvailable)
            {
                findings.AppendLine(Localizer.b("", textKey));
                findings.AppendLine();
            }
            else if (hostResolved || entryResolved || handler.IsOpen() || handler.IsRunning())
            {
                if (!hostPing.Busy && !secondPing.Busy)
                {
                    if (ReportBase.rs)
                    {
                        AccessControl2.a();
                        if (AccessControl2.h())
                        {
                            findings.AppendLine(Localizer.b("", textKey));
                        }
                        else
                        {
                            findings.AppendLine(Localizer.b("", textKey));
                        }
                    }
                    else
                    {
                        findings.AppendLine(Localizer.b("", textKey));
                    }
                    findings.AppendLine();
                }
            }

            findings.AppendLine(Localizer.b("", textKey));
            findings.AppendLine(ReportBase.sa);
            if (!networkAvailable)
            {
                findings.AppendLine(Localizer.b("", textKey));
            }
            else if (!settingsEdited)
            {
                findings.AppendLine(Localizer.b("", textKey));
            }
            else if (handler.ReservedCount() == 0)
            {
                findings.AppendLine(Localizer.b("", textKey));
            }
            else if (handler.PendingCount() == 0)
            {
                findings.AppendLine(Localizer.b("", textKey));
            }
            else
            {
                findings.AppendLine(Localizer.b("", textKey));
            }

            if (networkAvailable && settingsEdited)
            {
                findings.AppendLine(ReportBase.sa);
                findings.AppendLine(Localizer.b("", textKey));
                findings.AppendLine(ReportBase.sa);

                bool ready = handler.IsReady();
                bool loaded = handler.IsLoaded();
                bool closed = handler.IsClosed();
                if (!ready && !loaded && !closed)
                {
                    findings.AppendLine(Localizer.b("", textKey));
                }
                else if (ready && !loaded && !closed)
                {
                    findings.AppendLine(Localizer.b("", textKey));
                    findings.AppendLine(Localizer.b("", textKey));
                }
                else if (ready && loaded && !closed)
                {
                    findings.AppendLine(Localizer.b("", textKey));
                    findings.AppendLine(Localizer.b("", textKey));
                }
                else if (ready && loaded && closed)
                {
                    if (handler.IsOpen())
                    {
                        findings.AppendLine(Localizer.b("", textKey));
                    }
                    else
                    {
                        findings.AppendLine(Localizer.b("", textKey));
                    }
                }

                findings.AppendLine(ReportBase.sa);
                findings.AppendLine(Localizer.b("", textKey));
                findings.AppendLine(ReportBase.sa);

                int rules = handler.RuleCount();
                int safePorts = handler.SafePortCount();
                int exceptions = handler.ExceptionCount();
                int reserved = handler.ReservedCount();
                int pending = handler.PendingCount();
                if (rules == 1)
                {
                    findings.AppendLine(Localizer.b("", textKey));
                }
                else if (safePorts == 0 && exceptions == 0 && reserved == 0 && pending == 0)
                {
                    findings.AppendLine(Localizer.b("", textKey));
                }
                else if (safePorts == 1 && exceptions == 0 && reserved == 0 && pending == 0)
                {
                    if (!ready)
                    {
                        findings.AppendLine(Localizer.b("", textKey));
                        findings.AppendLine(Localizer.b("", textKey));
                    }
                }
                else if (safePorts > 1 && exceptions == 0 && reserved == 0 && pending == 0)
                {
                    findings.AppendLine(Localizer.b("", textKey));
                    findings.AppendLine(Localizer.b("", textKey));
                }
                else if (safePorts == 0 && exceptions == 1 && reserved == 0 && pending == 0)
                {
                    if (!loaded)
                    {
                        findings.AppendLine(Localizer.b("", textKey));
                        findings.AppendLine(Localizer.b("", textKey));
                    }
                }
                else if (safePorts == 0 && exceptions > 1 && reserved == 0 && pending == 0)
                {
                    findings.AppendLine(Localizer.b("", textKey));
                    findings.AppendLine(Localizer.b("", textKey));
                }
                else if (reserved == 1 && pending == 0)
                {
                    if (!closed)
                    {
                        findings.AppendLine(Localizer.b("", textKey));
                    }
                }
                else if (reserved > 1 && pending == 0)
                {
                    findings.AppendLine(Localizer.b("", textKey));
                }
                else if (pending == 1)
                {
                    if (!closed)
                    {
                        findings.AppendLine(Localizer.b("", textKey));
                    }
                }
                else if (pending > 1 || handler.IsRunning())
                {
                    findings.AppendLine(Localizer.b("", textKey));
                }
            }

            if (findings.Length > 0)
            {
                ReportBase.a();
                ReportBase.a(Localizer.b("", textKey), true);
                ReportBase.a();
                ReportBase.c(findings.ToString());
            }

            // Rule listing of the trace controller
            if (handler != null && traceController != null)
            {
                string[] lines = traceController.a();
                if (lines != null && lines.Length != 0)
                {
                    ReportBase.a();
                    ReportBase.a(Localizer.b("", textKey), true);
                    Cursor previousCursor = Cursor.Current;
                    Cursor.Current = Cursors.WaitCursor;
                    this.a(LogLevel.c);
                    for (int index = 0; index < lines.Length; index++)
                    {
                        string line = lines[index];
                        if (line != null && line.Contains(Localizer.b("", textKey) + CertificateReportHandler.ProxyScript()))
                        {
                            line = line.Replace(CertificateReportHandler.ProxyScript(), Localizer.b("", textKey));
                        }
                        ReportBase.c(line);
                    }
                    this.a(LogLevel.d);
                    Cursor.Current = previousCursor;
                    ReportBase.a();
                    ReportBase.c(Localizer.b("", textKey));
                    ReportBase.a();
                    ReportBase.a(Localizer.b("", textKey));
                    ReportBase.a();
                    ReportBase.a(Localizer.b("", textKey));
                    ReportBase.a(Localizer.b("", textKey));
                    ReportBase.a(Localizer.b("", textKey));
                    ReportBase.a(string.Format(Localizer.b("", textKey), AppConstants.SecondaryKey));
                }
            }
            if (traceController != null)
            {
                traceController.d();
            }

            // Summary and elapsed time
            TimeSpan elapsed = DateTime.Now.Subtract(startTime);
            ReportBase.a();
            ReportBase.c(Localizer.b("", textKey));
            ReportBase.a();
            if (findings.Length > 0)
            {
                MessageBox.Show(findings.ToString(), AppStrings.PortLabel, MessageBoxButtons.OK);
            }
            if (elapsed.TotalSeconds < 120d)
            {
                ReportBase.c(Localizer.b("", textKey) + elapsed.TotalSeconds.ToString(Localizer.b("", textKey), CultureInfo.InvariantCulture) + Localizer.b("", textKey));
            }
            else
            {
                ReportBase.c(Localizer.b("", textKey) + elapsed.Minutes.ToString(CultureInfo.InvariantCulture) + Localizer.b("", textKey));
            }
        }
        catch (Exception exception)
        {
            int entryId = EntryRegistry.Register(new MessageStep());
            ReportBase.a(entryId, Localizer.b("", textKey));
            ReportBase.a(entryId, Localizer.b("", textKey) + exception.Message);
        }
        finally
        {
            ReportBase.a();
        }
        Cursor.Current = Cursors.Default;
    }

    public void RunChecks()
    {
        try
        {
            if (!ReportBase.a(Markers))
            {
                ReportBase.a(null, Localizer.b("", 10));
            }
            else
            {
                ShowRuleSummary();
            }
        }
        catch (Exception exception)
        {
            ReportBase.a();
            ReportBase.a(null, exception.Message);
        }
    }

    private void ShowRuleSummary()
    {
        int textKey = 9;
        try
        {
            Cursor.Current = Cursors.WaitCursor;
            CertificateReportHandler handler = new CertificateReportHandler();
            if (!handler.EditSettings())
            {
                ReportBase.c(Localizer.b("", textKey));
                return;
            }
            handler.RebuildEntries();
            handler.DumpEntries();
            ReportBase.a();
            int ruleCount = handler.RuleCount();
            ReportBase.c(ruleCount.ToString() + Localizer.b("", textKey));
            ReportBase.a();
        }
        catch (Exception exception)
        {
            int entryId = EntryRegistry.Register(new MessageStep());
            ReportBase.a(entryId, Localizer.b("", textKey));
            ReportBase.a(entryId, Localizer.b("", textKey) + exception.Message);
        }
        finally
        {
            ReportBase.a();
        }
        Cursor.Current = Cursors.Default;
    }

    #endregion
}
