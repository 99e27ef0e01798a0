/*
 * Writes a network and proxy diagnostic report through the static writers of ReportBase, and has
 * two public entry points. Each entry point runs only when ReportBase.WriteNoticeLines(Markers)
 * returns true. RunDiagnostics gathers settings through CertificateReportHandler and writes user,
 * OS and runtime details. It then checks network availability, lists adapters, resolves one host
 * with two DNS calls, pings two hosts, optionally traces the route, and runs the handler under a
 * TraceLevelController. The flags and counts from these stages decide which findings lines are
 * shown, before the collected trace lines and the elapsed time are written. RunChecks only edits
 * settings, rebuilds and dumps the handler's entries, and writes the rule count.
 */
using System;
using System.Globalization;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows.Forms;

/// <summary>
/// All report output goes through the static members of ReportBase, so the order of calls here is
/// the order of lines in the report.
/// </summary>
public class DiagnosticsRunner : ReportBase
{
    #region Fields

    /// <summary>
    /// Public, static and writable, so any caller can change it; it is joined to the start of the
    /// main section heading in RunNetworkDiagnostics.
    /// </summary>
    public static string ReportTitle = Localizer.b("", 5);

    /// <summary>
    /// Passed to ReportBase.WriteNoticeLines by both entry points, and the bool it returns decides
    /// whether any checks run.
    /// </summary>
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

    /// <summary>
    /// Entry point for the full diagnostic run; exceptions are caught here, so nothing propagates
    /// to the caller.
    /// </summary>
    public void RunDiagnostics()
    {
        try
        {
            // The diagnostics run only when WriteNoticeLines reports true for the markers;
            // otherwise a single error line is written.
            if (ReportBase.WriteNoticeLines(Markers))
            {
                RunNetworkDiagnostics();
            }
            else
            {
                ReportBase.WriteError(null, Localizer.b("", 3));
            }
        }
        catch (Exception exception)
        {
            // A blank line goes before the exception message so that it stands apart from any
            // partial output above it.
            ReportBase.WriteBlankLine();
            ReportBase.WriteError(null, exception.Message);
        }
    }

    private void RunNetworkDiagnostics()
    {
        // The same key value is passed to every Localizer.b call in this method, and the first
        // argument is always empty.
        int textKey = 10;
        try
        {
            ReportBase.WriteBlankLine();
            this.WriteTimestamp();
            string host = Localizer.b("", textKey);
            string secondHost = Localizer.b("", textKey);
            CertificateReportHandler handler = new CertificateReportHandler();

            // The result of this first EditSettings call is kept as settingsEdited. It later
            // decides whether the proxy and port stage runs and which findings are added.
            bool settingsEdited = handler.EditSettings();
            // Repeats while the settings were edited and ProxyAddress equals host, compared
            // ignoring case; for example, the same address in different casing still compares as
            // 0. Each pass shows a message, clears the static ProxyAddress and Port, and calls
            // EditSettings again. The loop stops once EditSettings returns false or the address
            // differs.
            while (settingsEdited && string.Compare(host, CertificateReportHandler.ProxyAddress, true) == 0)
            {
                MessageBox.Show(Localizer.b("", textKey), AppStrings.PortLabel);
                // ProxyAddress and Port are static, so clearing them affects every
                // CertificateReportHandler, not only this handler.
                CertificateReportHandler.ProxyAddress = "";
                CertificateReportHandler.Port = 0;
                settingsEdited = handler.EditSettings();
            }

            this.WriteUserAndMachine();
            base.WriteOsVersion();
            base.WriteRuntimeVersion();
            // The wait cursor stays set through every stage; the reset to the default cursor comes
            // after the outer try/finally.
            Cursor.Current = Cursors.WaitCursor;
            ReportBase.WriteBlankLine();
            ReportBase.WriteEmphasizedInfo(ReportTitle + Localizer.b("", textKey), true);
            // Elapsed time is measured from here, after the header lines, so the time spent
            // editing settings and writing the header is not counted.
            DateTime startTime = DateTime.Now;
            ReportBase.WriteBlankLine();
            ReportBase.WriteInfo(ReportBase.SectionIndent + Localizer.b("", textKey));

            // Network availability
            bool networkAvailable = false;
            // Each probe below has its own try block, so one failure writes one error line and the
            // later stages still run.
            try
            {
                // If this call throws, networkAvailable stays false, and the findings then treat
                // the network as unavailable.
                networkAvailable = NetworkInterface.GetIsNetworkAvailable();
                if (networkAvailable)
                {
                    ReportBase.WriteInfo(ReportBase.ItemIndent + Localizer.b("", textKey));
                }
                else
                {
                    ReportBase.WriteError(null, ReportBase.ItemIndent + Localizer.b("", textKey));
                }
            }
            catch (Exception exception)
            {
                ReportBase.WriteError(null, ReportBase.ItemIndent + exception.Message);
            }
            ReportBase.WriteBlankLine();

            // Network adapters
            try
            {
                ReportBase.WriteInfo(Localizer.b("", textKey));
                NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();
                // A null or empty adapter array writes one error line instead of the list.
                if (interfaces == null || interfaces.Length == 0)
                {
                    ReportBase.WriteError(null, ReportBase.ItemIndent + Localizer.b("", textKey));
                }
                else
                {
                    StringBuilder adapters = new StringBuilder();
                    // Null entries are skipped. Each adapter fills the format with four values in
                    // order: name, description, interface type and operational status. All rows
                    // are buffered and written by a single WriteInfo call.
                    foreach (NetworkInterface adapter in interfaces)
                    {
                        if (adapter == null)
                        {
                            continue;
                        }
                        adapters.AppendFormat(ReportBase.ItemIndent + Localizer.b("", textKey), new object[] { adapter.Name, adapter.Description, adapter.NetworkInterfaceType, adapter.OperationalStatus });
                        adapters.AppendLine();
                    }
                    ReportBase.WriteInfo(adapters.ToString());
                }
            }
            catch (Exception exception)
            {
                ReportBase.WriteError(null, ReportBase.ItemIndent + exception.Message);
            }
            ReportBase.WriteBlankLine();

            // Name resolution
            IPAddress[] hostAddresses = null;
            // Each lookup keeps three results: its address array, its exception message and its
            // resolved flag. The flag is true whenever the call returned an entry with a non-null
            // AddressList, even when that list is empty.
            string hostError = null;
            bool hostResolved = false;
            IPAddress[] entryAddresses = null;
            string entryError = null;
            bool entryResolved = false;

            try
            {
                // The host is resolved by both Dns.GetHostByName and Dns.GetHostEntry, and the two
                // results are reported separately. The findings count the host as unresolved only
                // when both fail.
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
                // On an exception the addresses stay null and only the message is kept for the
                // report.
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

            ReportBase.WriteInfo(ReportBase.SectionIndent + Localizer.b("", textKey));
            ReportBase.WriteInfo(ReportBase.ItemIndent + Localizer.b("", textKey));
            // There are three report cases: list the addresses, write the exception message, or
            // write a generic error when the call returned no entry or no address list.
            if (hostAddresses != null)
            {
                foreach (IPAddress address in hostAddresses)
                {
                    ReportBase.WriteInfo(ReportBase.DetailIndent + address.ToString());
                }
                if (!string.IsNullOrEmpty(hostError))
                {
                    ReportBase.WriteError(null, ReportBase.DetailIndent + Localizer.b("", textKey) + hostError);
                }
            }
            else if (!string.IsNullOrEmpty(hostError))
            {
                ReportBase.WriteError(null, ReportBase.DetailIndent + Localizer.b("", textKey) + hostError);
            }
            else
            {
                ReportBase.WriteError(null, ReportBase.DetailIndent + Localizer.b("", textKey));
            }

            ReportBase.WriteInfo(ReportBase.ItemIndent + Localizer.b("", textKey));
            // Same three-case report for the GetHostEntry result.
            if (entryAddresses != null)
            {
                foreach (IPAddress address in entryAddresses)
                {
                    ReportBase.WriteInfo(ReportBase.DetailIndent + address.ToString());
                }
                if (!string.IsNullOrEmpty(entryError))
                {
                    ReportBase.WriteError(null, ReportBase.DetailIndent + Localizer.b("", textKey) + entryError);
                }
            }
            else if (!string.IsNullOrEmpty(entryError))
            {
                ReportBase.WriteError(null, ReportBase.DetailIndent + Localizer.b("", textKey) + entryError);
            }
            else
            {
                ReportBase.WriteError(null, ReportBase.DetailIndent + Localizer.b("", textKey));
            }

            // Ping of the first host
            ReportBase.WriteBlankLine();
            // After Ping returns, the report reads Address, Busy, ErrorMessage and Status. Busy is
            // also used later: one findings branch needs both pings to report Busy as false.
            PingMonitor hostPing = new PingMonitor();
            hostPing.Ping(host);
            ReportBase.WriteInfo(Localizer.b("", textKey) + hostPing.Address);
            ReportBase.WriteInfo(ReportBase.ItemIndent + Localizer.b("", textKey) + hostPing.Busy.ToString());
            if (!string.IsNullOrEmpty(hostPing.ErrorMessage))
            {
                ReportBase.WriteError(null, ReportBase.ItemIndent + Localizer.b("", textKey) + hostPing.ErrorMessage);
            }
            if (!string.IsNullOrEmpty(hostPing.Status))
            {
                ReportBase.WriteError(null, ReportBase.ItemIndent + Localizer.b("", textKey));
                // Splitting on both CR and LF with empty entries removed gives one line per text
                // line; for example, "a\r\nb" becomes "a" and "b", and each is written as an error
                // at DetailIndent.
                string[] statusLines = hostPing.Status.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string line in statusLines)
                {
                    ReportBase.WriteError(null, ReportBase.DetailIndent + line);
                }
            }

            // Ping of the second host
            ReportBase.WriteBlankLine();
            // PumpWindowEvents is called between the longer stages, here before the second ping.
            ReportBase.PumpWindowEvents();
            PingMonitor secondPing = new PingMonitor();
            // The second host goes through the same reporting steps as the first, with its own
            // PingMonitor instance.
            secondPing.Ping(secondHost);
            ReportBase.WriteInfo(Localizer.b("", textKey) + secondPing.Address);
            ReportBase.WriteInfo(ReportBase.ItemIndent + Localizer.b("", textKey) + secondPing.Busy.ToString());
            if (!string.IsNullOrEmpty(secondPing.ErrorMessage))
            {
                ReportBase.WriteError(null, ReportBase.ItemIndent + Localizer.b("", textKey) + secondPing.ErrorMessage);
            }
            if (!string.IsNullOrEmpty(secondPing.Status))
            {
                ReportBase.WriteError(null, ReportBase.ItemIndent + Localizer.b("", textKey));
                string[] statusLines = secondPing.Status.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string line in statusLines)
                {
                    ReportBase.WriteError(null, ReportBase.DetailIndent + line);
                }
            }
            ReportBase.WriteBlankLine();
            ReportBase.PumpWindowEvents();

            // Optional route trace
            if (ReportBase.TraceRouteEnabled)
            {
                // This stage runs only when ReportBase.TraceRouteEnabled is set, and the bool from
                // RunTrace picks either the success line or the error line.
                ReportBase.WriteInfo(Localizer.b("", textKey) + host);
                TraceRouteScanner scanner = new TraceRouteScanner();
                if (scanner.RunTrace(host))
                {
                    ReportBase.WriteInfo(ReportBase.ItemIndent + Localizer.b("", textKey));
                }
                else
                {
                    ReportBase.WriteError(null, ReportBase.ItemIndent + Localizer.b("", textKey) + host);
                }
                ReportBase.WriteBlankLine();
                ReportBase.PumpWindowEvents();
            }

            // These lines are written whether or not the route trace ran.
            ReportBase.WriteInfo(Localizer.b("", textKey) + host);
            ReportBase.WriteInfo(ReportBase.ItemIndent + Localizer.b("", textKey));
            ReportBase.WriteBlankLine();

            // Proxy and port rules
            TraceLevelController traceController = null;
            // An inner catch writes the error for this stage. The outer finally always stops the
            // controller, if one was created, and pumps events, including when Cancel returns
            // early.
            try
            {
                try
                {
                    // The handler stage runs only if the settings were edited; otherwise a heading
                    // and one info line are written.
                    if (settingsEdited)
                    {
                        handler.WriteLog();
                        ReportBase.WriteBlankLine();
                        ReportBase.WriteEmphasizedInfo(Localizer.b("", textKey), true);
                        // Entries are rebuilt before RuleCount is read, so the count reflects the
                        // rebuilt entries.
                        handler.RebuildEntries();
                        // With more than one rule, the user gets an OK/Cancel prompt that includes
                        // the count. Cancel writes one line and returns from the whole method, so
                        // the findings, the trace listing and the elapsed time are not written.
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
                                ReportBase.WriteInfo(Localizer.b("", textKey));
                                return;
                            }
                        }
                        // StartCollecting comes before RunTransfer, so output from both
                        // RunTransfer and Run is collected. UseWarningLevel is called between the
                        // two, which changes the controller before Run starts.
                        traceController = new TraceLevelController();
                        traceController.StartCollecting();
                        handler.RunTransfer(traceController);
                        traceController.UseWarningLevel();
                        handler.Run(traceController);
                        // WriteEntries and WriteAll write the handler's results after Run has
                        // finished.
                        handler.WriteEntries();
                        handler.WriteAll();
                    }
                    else
                    {
                        ReportBase.WriteBlankLine();
                        ReportBase.WriteEmphasizedInfo(Localizer.b("", textKey), true);
                        ReportBase.WriteBlankLine();
                        ReportBase.WriteInfo(ReportBase.ItemIndent + Localizer.b("", textKey));
                    }
                }
                catch (Exception exception)
                {
                    ReportBase.WriteError(null, ReportBase.ItemIndent + Localizer.b("", textKey) + exception.Message);
                }
            }
            finally
            {
                // Collection stops here, but the collected lines are kept; they are read after the
                // findings and cleared at the end.
                if (traceController != null)
                {
                    traceController.StopCollecting();
                }
                ReportBase.PumpWindowEvents();
            }

            // Findings
            StringBuilder findings = new StringBuilder();
            // Each finding is one line plus a blank line. A finding about the network being
            // unavailable is added first whenever the availability check failed.
            if (!networkAvailable)
            {
                findings.AppendLine(Localizer.b("", textKey));
                findings.AppendLine();
            }
            // Added only when neither DNS call resolved; the text chosen depends on whether the
            // network was reported as available.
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

            // With the network unavailable, a line is added. Otherwise, the admin-related line is
            // considered only if something answered (a DNS lookup, or the handler being open or
            // running) and neither ping reported Busy.
            if (!networkAvailable)
            {
                findings.AppendLine(Localizer.b("", textKey));
                findings.AppendLine();
            }
            else if (hostResolved || entryResolved || handler.IsOpen() || handler.IsRunning())
            {
                if (!hostPing.Busy && !secondPing.Busy)
                {
                    // When ReportBase.AdminCheckEnabled is set, the user roles are loaded just
                    // before IsInAdminRole is asked, and the answer picks one of two lines.
                    if (ReportBase.AdminCheckEnabled)
                    {
                        AccessControl2.LoadUserRoles();
                        if (AccessControl2.IsInAdminRole())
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

            // This heading is always added. Appending ItemIndent on its own gives a line that
            // holds only the indent, which acts as a spacer.
            findings.AppendLine(Localizer.b("", textKey));
            findings.AppendLine(ReportBase.ItemIndent);
            // The first matching case wins: no network, settings not edited, no reserved entries,
            // no pending entries, otherwise the last line. For example, network up, settings
            // edited, ReservedCount 2 and PendingCount 0 picks the fourth case.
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

            // The detailed handler state is added only when the network is available and the
            // settings were edited, since the handler stage ran only then.
            if (networkAvailable && settingsEdited)
            {
                findings.AppendLine(ReportBase.ItemIndent);
                findings.AppendLine(Localizer.b("", textKey));
                findings.AppendLine(ReportBase.ItemIndent);

                // Each flag is read once. Four combinations add lines: none set, ready only, ready
                // and loaded, and all three. Any other mix, such as loaded without ready, adds
                // nothing.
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
                    // With all three flags set, IsOpen picks which of two lines is added.
                    if (handler.IsOpen())
                    {
                        findings.AppendLine(Localizer.b("", textKey));
                    }
                    else
                    {
                        findings.AppendLine(Localizer.b("", textKey));
                    }
                }

                findings.AppendLine(ReportBase.ItemIndent);
                findings.AppendLine(Localizer.b("", textKey));
                findings.AppendLine(ReportBase.ItemIndent);

                // Each count is read once, and the first matching case wins. RuleCount equal to 1
                // comes before every other case. For example, safePorts 0, exceptions 2, reserved
                // 0 and pending 0 picks the exceptions-greater-than-one case. Some cases add lines
                // only if a flag is unset, so safePorts 1 with nothing else adds nothing when
                // ready is true.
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

            // The findings are written under their own heading, as one block.
            if (findings.Length > 0)
            {
                ReportBase.WriteBlankLine();
                ReportBase.WriteEmphasizedInfo(Localizer.b("", textKey), true);
                ReportBase.WriteBlankLine();
                ReportBase.WriteInfo(findings.ToString());
            }

            // Rule listing of the trace controller
            if (handler != null && traceController != null)
            {
                // The controller exists only when the handler stage reached its creation. This
                // listing shows the lines collected between StartCollecting and StopCollecting.
                string[] lines = traceController.CollectedLines();
                if (lines != null && lines.Length != 0)
                {
                    ReportBase.WriteBlankLine();
                    ReportBase.WriteEmphasizedInfo(Localizer.b("", textKey), true);
                    // The listing runs under a wait cursor between two SendLogCommand calls, and
                    // the cursor that was active before is restored afterwards.
                    Cursor previousCursor = Cursor.Current;
                    Cursor.Current = Cursors.WaitCursor;
                    this.SendLogCommand(LogLevel.c);
                    for (int index = 0; index < lines.Length; index++)
                    {
                        string line = lines[index];
                        // Only lines that contain the prefix followed by ProxyScript() are
                        // changed. Replace then swaps every occurrence of ProxyScript() in that
                        // line, not just the one after the prefix.
                        if (line != null && line.Contains(Localizer.b("", textKey) + CertificateReportHandler.ProxyScript()))
                        {
                            line = line.Replace(CertificateReportHandler.ProxyScript(), Localizer.b("", textKey));
                        }
                        ReportBase.WriteInfo(line);
                    }
                    this.SendLogCommand(LogLevel.d);
                    Cursor.Current = previousCursor;
                    ReportBase.WriteBlankLine();
                    ReportBase.WriteInfo(Localizer.b("", textKey));
                    ReportBase.WriteBlankLine();
                    ReportBase.WriteNotice(Localizer.b("", textKey));
                    ReportBase.WriteBlankLine();
                    ReportBase.WriteNotice(Localizer.b("", textKey));
                    ReportBase.WriteNotice(Localizer.b("", textKey));
                    ReportBase.WriteNotice(Localizer.b("", textKey));
                    // AppConstants.SecondaryKey fills the {0} placeholder of the formatted notice.
                    ReportBase.WriteNotice(string.Format(Localizer.b("", textKey), AppConstants.SecondaryKey));
                }
            }
            if (traceController != null)
            {
                // Clearing after the listing means the collected lines are not kept once the
                // report is written.
                traceController.ClearCollectedLines();
            }

            // Summary and elapsed time
            TimeSpan elapsed = DateTime.Now.Subtract(startTime);
            // The findings are repeated in a message box after the report lines, so the user sees
            // them even without reading the report.
            ReportBase.WriteBlankLine();
            ReportBase.WriteInfo(Localizer.b("", textKey));
            ReportBase.WriteBlankLine();
            if (findings.Length > 0)
            {
                MessageBox.Show(findings.ToString(), AppStrings.PortLabel, MessageBoxButtons.OK);
            }
            // Under 120 seconds, TotalSeconds is written using a format string from Localizer.b
            // with the invariant culture. From 120 seconds on, elapsed.Minutes is written; it is
            // the minutes component (0–59) of the TimeSpan, so 150 seconds gives 2.
            if (elapsed.TotalSeconds < 120d)
            {
                ReportBase.WriteInfo(Localizer.b("", textKey) + elapsed.TotalSeconds.ToString(Localizer.b("", textKey), CultureInfo.InvariantCulture) + Localizer.b("", textKey));
            }
            else
            {
                ReportBase.WriteInfo(Localizer.b("", textKey) + elapsed.Minutes.ToString(CultureInfo.InvariantCulture) + Localizer.b("", textKey));
            }
        }
        catch (Exception exception)
        {
            // A new MessageStep is registered, and its returned id is passed with both error
            // lines, so the two lines share one entry.
            int entryId = EntryRegistry.Register(new MessageStep());
            ReportBase.WriteError(entryId, Localizer.b("", textKey));
            ReportBase.WriteError(entryId, Localizer.b("", textKey) + exception.Message);
        }
        finally
        {
            ReportBase.WriteBlankLine();
        }
        // Runs after the try/finally on both the normal and the exception path.
        Cursor.Current = Cursors.Default;
    }

    /// <summary>
    /// Entry point for the rule summary only. It uses the same marker gate as RunDiagnostics and
    /// catches any exception the same way.
    /// </summary>
    public void RunChecks()
    {
        try
        {
            if (!ReportBase.WriteNoticeLines(Markers))
            {
                // The rejected gate writes its error using key 10, the same key that
                // RunNetworkDiagnostics uses.
                ReportBase.WriteError(null, Localizer.b("", 10));
            }
            else
            {
                ShowRuleSummary();
            }
        }
        catch (Exception exception)
        {
            ReportBase.WriteBlankLine();
            ReportBase.WriteError(null, exception.Message);
        }
    }

    /// <summary>
    /// Uses key 9 for its Localizer.b calls. It works on a new handler with no controller, ping or
    /// DNS stage.
    /// </summary>
    private void ShowRuleSummary()
    {
        int textKey = 9;
        try
        {
            Cursor.Current = Cursors.WaitCursor;
            CertificateReportHandler handler = new CertificateReportHandler();
            // If EditSettings returns false, one info line is written and the method returns; the
            // finally block still adds the blank line.
            if (!handler.EditSettings())
            {
                ReportBase.WriteInfo(Localizer.b("", textKey));
                return;
            }
            // Entries are rebuilt before they are dumped and counted, so the dump and the count
            // come from the same rebuilt entries.
            handler.RebuildEntries();
            handler.DumpEntries();
            ReportBase.WriteBlankLine();
            int ruleCount = handler.RuleCount();
            // The rule count is written as a number followed by a string from Localizer.b.
            ReportBase.WriteInfo(ruleCount.ToString() + Localizer.b("", textKey));
            ReportBase.WriteBlankLine();
        }
        catch (Exception exception)
        {
            // Same error pattern as in RunNetworkDiagnostics: a new MessageStep is registered, and
            // its id tags both error lines.
            int entryId = EntryRegistry.Register(new MessageStep());
            ReportBase.WriteError(entryId, Localizer.b("", textKey));
            ReportBase.WriteError(entryId, Localizer.b("", textKey) + exception.Message);
        }
        finally
        {
            ReportBase.WriteBlankLine();
        }
        // The cursor is reset to the default once the try/finally has finished.
        Cursor.Current = Cursors.Default;
    }

    #endregion
}
