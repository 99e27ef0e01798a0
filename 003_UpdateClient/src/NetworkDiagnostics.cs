/*
 * Runs a network diagnosis and writes each finding as a line of the shared report through the
 * static ReportBase writers. Run and Initialize first check the notice messages, then call
 * Diagnose or RunSession. Diagnose checks, in order, whether the network is up, the adapters, DNS
 * resolution of host by two APIs, pings to host and to a second target, an optional trace route,
 * and a proxy test through DiagnosticSession. It then builds a summary from the flags these steps
 * set and shows it in a message box. RunSession builds and lists the proxy rules without testing
 * them.
 */
using System;
using System.Globalization;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows.Forms;

/// <summary>
/// Network connection diagnostics.
/// </summary>
public class NetworkDiagnostics : ReportBase
{
	/// <summary>
	/// Messages checked before a diagnosis is run.
	/// </summary>
	public static readonly string[] Messages = { Localizer.b("", 16), Localizer.b("", 16), Localizer.b("", 16), Localizer.b("", 16) };
	/// <summary>
	/// Name that is resolved, pinged and traced, and that the closing lines name.
	/// </summary>
	private string host;
	/// <summary>
	/// Ping target used when the user's domain matches the compared name in Diagnose.
	/// </summary>
	private string domainHost;
	/// <summary>
	/// Ping target used for every other domain.
	/// </summary>
	private string publicHost;
	/// <summary>
	/// Set once in each Diagnose run from domainHost or publicHost.
	/// </summary>
	private string pingTarget;
	/// <summary>
	/// Picks the text returned by Header, PrimaryStatus and SecondaryStatus, and is copied into
	/// DiagnosticSession before each session is built.
	/// </summary>
	private OutputMode outputMode;
	/// <summary>
	/// NonSerialized keeps this field out of binary serialization of the object.
	/// </summary>
	[NonSerialized]
	internal string PendingText;

	/// <summary>
	/// Heading prefix chosen by outputMode; it starts each emphasized section title and is also
	/// handed to DiagnosticSession.
	/// </summary>
	public string Header()
	{
		if (outputMode == default(OutputMode))
		{
			return Localizer.b("", 8);
		}
		return Localizer.b("", 8);
	}

	/// <summary>
	/// Text used as the format argument in most summary sentences and in the rule-count prompt.
	/// </summary>
	public string PrimaryStatus()
	{
		if (outputMode == default(OutputMode))
		{
			return Localizer.b("", 0);
		}
		return Localizer.b("", 0);
	}

	/// <summary>
	/// Text used in the DNS section title and in the DNS lines of the summary.
	/// </summary>
	public string SecondaryStatus()
	{
		if (outputMode == default(OutputMode))
		{
			return Localizer.b("", 11);
		}
		return Localizer.b("", 11);
	}

	/// <summary>
	/// Runs the full network diagnosis.
	/// </summary>
	public void Run()
	{
		// Diagnose runs only when WriteNoticeLines accepts the notice messages; any exception is
		// caught and written as one error line after a blank line, so nothing escapes to the
		// caller.
		try
		{
			if (ReportBase.WriteNoticeLines(Messages))
			{
				Diagnose();
			}
			else
			{
				ReportBase.WriteError(null, Localizer.b("", 9));
			}
		}
		catch (Exception ex)
		{
			ReportBase.WriteBlankLine();
			ReportBase.WriteError(null, ex.Message);
		}
	}

	public void Diagnose()
	{
		DateTime started = default(DateTime);
		bool networkAvailable = false;
		try
		{
			ReportBase.WriteBlankLine();
			base.WriteTimestamp();
			// These static values are set before the session is built here, and RunSession sets
			// them in the same order.
			DiagnosticSession.aqd = Header();
			DiagnosticSession.aqe = outputMode;
			DiagnosticSession session = new DiagnosticSession();
			// Read once here; it decides later whether the proxy rules are tested and which
			// summary sentence is written.
			bool sessionReady = session.HasProxyToTest();
			base.WriteUserAndMachine();
			base.WriteOsVersion();
			base.WriteRuntimeVersion();
			// The third argument makes the comparison ignore case, so a domain name that differs
			// only in case still selects domainHost.
			if (string.Compare(Environment.UserDomainName, Localizer.b("", 17), true) == 0)
			{
				pingTarget = domainHost;
			}
			else
			{
				pingTarget = publicHost;
			}

			// The wait cursor stays until the default cursor is restored after the outer try.
			Cursor.Current = Cursors.WaitCursor;
			ReportBase.WriteBlankLine();
			ReportBase.WriteEmphasizedInfo(Header() + Localizer.b("", 17), true);
			// Timing starts after the header and system lines, so the elapsed time shown at the
			// end excludes them.
			started = DateTime.Now;
			ReportBase.WriteBlankLine();
			ReportBase.WriteInfo(ReportBase.SectionIndent + Localizer.b("", 17));
			// If GetIsNetworkAvailable throws, the flag stays false and the summary treats the
			// network as unavailable.
			networkAvailable = false;
			try
			{
				networkAvailable = NetworkInterface.GetIsNetworkAvailable();
				if (networkAvailable)
				{
					ReportBase.WriteInfo(ReportBase.ItemIndent + Localizer.b("", 17));
				}
				else
				{
					ReportBase.WriteError(null, ReportBase.ItemIndent + Localizer.b("", 17));
				}
			}
			catch (Exception ex)
			{
				ReportBase.WriteError(null, ReportBase.ItemIndent + ex.Message);
			}

			ReportBase.WriteBlankLine();
			NetworkInterface[] interfaces = null;
			try
			{
				ReportBase.WriteInfo(Localizer.b("", 17));
				interfaces = NetworkInterface.GetAllNetworkInterfaces();
				// Null adapters are skipped; each other adapter adds one line with its name,
				// description, type and status, and the whole list is written as one block.
				if (interfaces != null && interfaces.Length != 0)
				{
					StringBuilder adapters = new StringBuilder();
					foreach (NetworkInterface adapter in interfaces)
					{
						if (adapter != null)
						{
							adapters.AppendFormat(ReportBase.ItemIndent + Localizer.b("", 17), adapter.Name, adapter.Description, adapter.NetworkInterfaceType, adapter.OperationalStatus);
							adapters.AppendLine();
						}
					}
					ReportBase.WriteInfo(adapters.ToString());
				}
				else
				{
					ReportBase.WriteError(null, ReportBase.ItemIndent + Localizer.b("", 17));
				}
			}
			catch (Exception ex)
			{
				ReportBase.WriteError(null, ReportBase.ItemIndent + ex.Message);
			}

			ReportBase.WriteBlankLine();
			// Each DNS API keeps its own addresses, error and flag, so a failure in one still lets
			// the other be reported and counted.
			IPAddress[] legacyAddresses = null;
			string legacyError = null;
			bool legacyResolved = false;
			IPAddress[] addresses = null;
			string resolveError = null;
			bool resolved = false;
			try
			{
				IPHostEntry legacyEntry = Dns.GetHostByName(host);
				if (legacyEntry != null)
				{
					legacyAddresses = legacyEntry.AddressList;
					if (legacyAddresses != null)
					{
						// The flag is set whenever an address list exists, even an empty one.
						legacyResolved = true;
					}
				}
			}
			catch (Exception ex)
			{
				legacyError = ex.Message;
			}

			try
			{
				IPHostEntry entry = Dns.GetHostEntry(host);
				if (entry != null)
				{
					addresses = entry.AddressList;
					if (addresses != null)
					{
						resolved = true;
					}
				}
			}
			catch (Exception ex)
			{
				resolveError = ex.Message;
			}

			ReportBase.WriteInfo(ReportBase.SectionIndent + SecondaryStatus() + Localizer.b("", 17));
			ReportBase.WriteInfo(ReportBase.ItemIndent + Localizer.b("", 17));
			// Each resolver result falls into one of three cases: its addresses are listed, or
			// with no addresses a bare failure line is written, or the failure line carries the
			// caught message.
			if (legacyAddresses != null)
			{
				foreach (IPAddress address in legacyAddresses)
				{
					ReportBase.WriteInfo(ReportBase.DetailIndent + address.ToString());
				}
				if (!string.IsNullOrEmpty(legacyError))
				{
					ReportBase.WriteError(null, ReportBase.DetailIndent + Localizer.b("", 17) + legacyError);
				}
			}
			else if (string.IsNullOrEmpty(legacyError))
			{
				ReportBase.WriteError(null, ReportBase.DetailIndent + Localizer.b("", 17));
			}
			else
			{
				ReportBase.WriteError(null, ReportBase.DetailIndent + Localizer.b("", 17) + legacyError);
			}

			ReportBase.WriteInfo(ReportBase.ItemIndent + Localizer.b("", 17));
			if (addresses != null)
			{
				foreach (IPAddress address in addresses)
				{
					ReportBase.WriteInfo(ReportBase.DetailIndent + address.ToString());
				}
				if (!string.IsNullOrEmpty(resolveError))
				{
					ReportBase.WriteError(null, ReportBase.DetailIndent + Localizer.b("", 17) + resolveError);
				}
			}
			else if (string.IsNullOrEmpty(resolveError))
			{
				ReportBase.WriteError(null, ReportBase.DetailIndent + Localizer.b("", 17));
			}
			else
			{
				ReportBase.WriteError(null, ReportBase.DetailIndent + Localizer.b("", 17) + resolveError);
			}

			ReportBase.WriteBlankLine();
			// Each ping reports its address and Busy state, then any error message, then the
			// status text one line at a time.
			PingMonitor hostPing = new PingMonitor();
			hostPing.Ping(host);
			ReportBase.WriteInfo(Localizer.b("", 17) + hostPing.Address);
			ReportBase.WriteInfo(ReportBase.ItemIndent + Localizer.b("", 17) + hostPing.Busy.ToString());
			if (!string.IsNullOrEmpty(hostPing.ErrorMessage))
			{
				ReportBase.WriteError(null, ReportBase.ItemIndent + Localizer.b("", 17) + hostPing.ErrorMessage);
			}
			if (!string.IsNullOrEmpty(hostPing.Status))
			{
				ReportBase.WriteError(null, ReportBase.ItemIndent + Localizer.b("", 17));
				try
				{
					// Splitting on both CR and LF and dropping empty entries keeps a CRLF ending
					// from adding blank report lines.
					string[] lines = hostPing.Status.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
					foreach (string line in lines)
					{
						ReportBase.WriteError(null, ReportBase.DetailIndent + line);
					}
				}
				catch (Exception ex)
				{
					ReportBase.WriteError(null, ReportBase.DetailIndent + Localizer.b("", 17) + ex.Message);
				}
			}

			ReportBase.WriteBlankLine();
			// Called after each long network step and in the finally below.
			ReportBase.PumpWindowEvents();
			PingMonitor targetPing = new PingMonitor();
			targetPing.Ping(pingTarget);
			ReportBase.WriteInfo(Localizer.b("", 17) + targetPing.Address);
			ReportBase.WriteInfo(ReportBase.ItemIndent + Localizer.b("", 17) + targetPing.Busy.ToString());
			if (!string.IsNullOrEmpty(targetPing.ErrorMessage))
			{
				ReportBase.WriteError(null, ReportBase.ItemIndent + Localizer.b("", 17) + targetPing.ErrorMessage);
			}
			if (!string.IsNullOrEmpty(targetPing.Status))
			{
				ReportBase.WriteError(null, ReportBase.ItemIndent + Localizer.b("", 17));
				try
				{
					string[] lines = targetPing.Status.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
					foreach (string line in lines)
					{
						ReportBase.WriteError(null, ReportBase.DetailIndent + line);
					}
				}
				catch (Exception ex)
				{
					ReportBase.WriteError(null, ReportBase.DetailIndent + Localizer.b("", 17) + ex.Message);
				}
			}

			ReportBase.WriteBlankLine();
			ReportBase.PumpWindowEvents();
			// The trace route runs only when the shared switch is on; RunTrace's result picks the
			// success or failure line.
			if (ReportBase.TraceRouteEnabled)
			{
				ReportBase.WriteInfo(Localizer.b("", 17) + host);
				TraceRouteScanner scanner = new TraceRouteScanner();
				if (scanner.RunTrace(host))
				{
					ReportBase.WriteInfo(ReportBase.ItemIndent + Localizer.b("", 17));
				}
				else
				{
					ReportBase.WriteError(null, ReportBase.ItemIndent + Localizer.b("", 17) + host);
				}
				ReportBase.WriteBlankLine();
				ReportBase.PumpWindowEvents();
			}

			ReportBase.WriteInfo(Localizer.b("", 17) + host);
			ReportBase.WriteInfo(ReportBase.ItemIndent + Localizer.b("", 17));
			ReportBase.WriteBlankLine();
			try
			{
				try
				{
					// When a proxy can be tested, the settings are written, the rules built, and
					// only then are ports connected, answers requested, and results and counts
					// written, in that order.
					if (sessionReady)
					{
						session.WriteProxySettings();
						ReportBase.WriteBlankLine();
						ReportBase.WriteEmphasizedInfo(Header() + Localizer.b("", 17), true);
						session.BuildProxyRules();
						// A prompt appears only for more than one rule: with 1 rule the test
						// starts at once, with 3 rules the user sees the count 3 and may cancel.
						if (session.ProxyRuleCount() > 1)
						{
							StringBuilder prompt = new StringBuilder();
							prompt.AppendFormat(Localizer.b("", 17), session.ProxyRuleCount(), PrimaryStatus());
							prompt.AppendLine();
							prompt.AppendLine();
							prompt.AppendFormat(Localizer.b("", 17));
							prompt.AppendLine();
							prompt.AppendLine();
							prompt.AppendFormat(Localizer.b("", 17));
							prompt.AppendLine();
							prompt.AppendFormat(Localizer.b("", 17));
							if (MessageBox.Show(prompt.ToString(), AppStrings.ProxyLabel, MessageBoxButtons.OKCancel) == DialogResult.Cancel)
							{
								ReportBase.WriteInfo(Localizer.b("", 17));
								// Returning here still runs both finally blocks, which pump events
								// and write a blank line, but no summary, closing notices or
								// elapsed time are written.
								return;
							}
						}
						session.ConnectToRulePorts();
						session.RequestRuleAnswers();
						session.WriteRuleResults();
						session.WriteResultCounts();
					}
					else
					{
						ReportBase.WriteBlankLine();
						ReportBase.WriteEmphasizedInfo(Header() + Localizer.b("", 17), true);
						ReportBase.WriteBlankLine();
						ReportBase.WriteInfo(ReportBase.ItemIndent + Localizer.b("", 17));
					}
				}
				catch (Exception ex)
				{
					ReportBase.WriteError(null, ReportBase.ItemIndent + Localizer.b("", 17) + ex.Message);
				}
			}
			finally
			{
				ReportBase.PumpWindowEvents();
			}

			// The summary is built from the flags set above; an empty summary is neither written
			// nor shown.
			StringBuilder summary = new StringBuilder();
			if (!networkAvailable)
			{
				summary.AppendLine(Localizer.b("", 17));
				summary.AppendLine();
			}
			// Added only when both DNS lookups failed; the sentence depends on whether the network
			// was available.
			if (!legacyResolved && !resolved)
			{
				if (networkAvailable)
				{
					summary.AppendFormat(Localizer.b("", 17), SecondaryStatus());
				}
				else
				{
					summary.AppendFormat(Localizer.b("", 17), SecondaryStatus());
				}
				summary.AppendLine();
			}
			if (!networkAvailable)
			{
				summary.AppendFormat(Localizer.b("", 17), SecondaryStatus());
				summary.AppendLine();
			}
			else if (legacyResolved || resolved || session.ManualProxySucceeded() || session.IsTestRunning())
			{
				if (hostPing.Succeeded && !hostPing.Busy && targetPing.Succeeded && !targetPing.Busy)
				{
					AccessControl2.LoadUserRoles();
					if (AccessControl2.IsInAdminRole())
					{
						summary.AppendLine(Localizer.b("", 17));
					}
					else
					{
						summary.AppendLine(Localizer.b("", 17));
					}
					summary.AppendLine();
				}
			}

			// Only the first matching case adds a sentence: network down, no proxy to test, manual
			// proxy success or running test, then more than one rule.
			if (!networkAvailable)
			{
				summary.AppendFormat(Localizer.b("", 17), PrimaryStatus());
			}
			else if (!sessionReady)
			{
				summary.AppendFormat(Localizer.b("", 17), PrimaryStatus());
			}
			else if (session.ManualProxySucceeded() || session.IsTestRunning())
			{
				if (session.ManualProxySucceeded())
				{
					summary.AppendFormat(Localizer.b("", 17), PrimaryStatus());
				}
				else if (session.IsTestRunning())
				{
					summary.AppendFormat(Localizer.b("", 17), PrimaryStatus());
				}
			}
			else if (session.ProxyRuleCount() > 1)
			{
				summary.AppendLine(Localizer.b("", 17));
			}

			if (networkAvailable)
			{
				// Any succeeded rule count other than zero picks the first sentence.
				if (session.SucceededRuleCount() != 0)
				{
					summary.AppendFormat(Localizer.b("", 17), PrimaryStatus());
				}
				else
				{
					summary.AppendFormat(Localizer.b("", 17), PrimaryStatus());
				}
			}

			if (summary.Length > 0)
			{
				ReportBase.WriteBlankLine();
				ReportBase.WriteEmphasizedInfo(Localizer.b("", 17), true);
				ReportBase.WriteBlankLine();
				ReportBase.WriteInfo(summary.ToString());
			}
			// Closing notices follow the summary; the last one is formatted with
			// AppConstants.SecondaryKey.
			if (session != null)
			{
				ReportBase.WriteBlankLine();
				ReportBase.WriteInfo(Localizer.b("", 17));
				ReportBase.WriteBlankLine();
				ReportBase.WriteNotice(Localizer.b("", 17));
				ReportBase.WriteBlankLine();
				ReportBase.WriteNotice(Localizer.b("", 17));
				ReportBase.WriteNotice(Localizer.b("", 17));
				ReportBase.WriteNotice(Localizer.b("", 17));
				ReportBase.WriteNotice(string.Format(Localizer.b("", 17), AppConstants.SecondaryKey));
			}

			// Elapsed time is taken before the message box opens, so time spent reading the
			// summary dialog is not counted.
			TimeSpan elapsed = DateTime.Now.Subtract(started);
			ReportBase.WriteBlankLine();
			ReportBase.WriteInfo(Localizer.b("", 17));
			ReportBase.WriteBlankLine();
			if (summary.Length > 0)
			{
				MessageBox.Show(summary.ToString(), AppStrings.ProxyLabel, MessageBoxButtons.OK);
			}
			// Under two minutes the seconds are printed with the given format, e.g. 42.5 seconds;
			// otherwise only the Minutes part is printed, so 150 seconds shows 2.
			if (elapsed.TotalSeconds < 120d)
			{
				ReportBase.WriteInfo(Localizer.b("", 17) + elapsed.TotalSeconds.ToString(Localizer.b("", 17), CultureInfo.InvariantCulture) + Localizer.b("", 17));
			}
			else
			{
				ReportBase.WriteInfo(Localizer.b("", 17) + elapsed.Minutes.ToString(CultureInfo.InvariantCulture) + Localizer.b("", 17));
			}
		}
		catch (Exception ex)
		{
			// Both error lines carry the id of the newly registered MessageStep.
			int entryId = EntryRegistry.Register(new MessageStep());
			ReportBase.WriteError(entryId, Localizer.b("", 17));
			ReportBase.WriteError(entryId, Localizer.b("", 17) + ex.Message);
		}
		finally
		{
			ReportBase.WriteBlankLine();
		}
		// Reached after the outer try and finally, including when the outer catch handled an
		// error.
		Cursor.Current = Cursors.Default;
	}

	/// <summary>
	/// Runs the diagnostic session only.
	/// </summary>
	public void Initialize()
	{
		// Uses the same notice check as Run, but on success only builds and lists proxy rules
		// through RunSession.
		try
		{
			if (ReportBase.WriteNoticeLines(Messages))
			{
				RunSession();
			}
			else
			{
				ReportBase.WriteError(null, Localizer.b("", 10));
			}
		}
		catch (Exception ex)
		{
			ReportBase.WriteBlankLine();
			ReportBase.WriteError(null, ex.Message);
		}
	}

	private void RunSession()
	{
		try
		{
			Cursor.Current = Cursors.WaitCursor;
			DiagnosticSession.aqd = Header();
			DiagnosticSession.aqe = outputMode;
			DiagnosticSession session = new DiagnosticSession();
			// With no proxy to test, one info line is written and the method ends without building
			// rules.
			if (!session.HasProxyToTest())
			{
				ReportBase.WriteInfo(Localizer.b("", 12));
				return;
			}
			session.BuildProxyRules();
			session.WriteRuleList();
			ReportBase.WriteBlankLine();
			// The count comes from ProxyRuleCount after BuildProxyRules, and the rules are listed
			// but not connected to.
			int issueCount = session.ProxyRuleCount();
			ReportBase.WriteInfo(issueCount.ToString() + Localizer.b("", 12));
			ReportBase.WriteBlankLine();
		}
		catch (Exception ex)
		{
			// As in Diagnose, both error lines share the id of the newly registered MessageStep.
			int entryId = EntryRegistry.Register(new MessageStep());
			ReportBase.WriteError(entryId, Localizer.b("", 12));
			ReportBase.WriteError(entryId, Localizer.b("", 12) + ex.Message);
		}
		finally
		{
			ReportBase.WriteBlankLine();
		}
		Cursor.Current = Cursors.Default;
	}
}
