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
	private string host;
	private string domainHost;
	private string publicHost;
	private string pingTarget;
	private OutputMode outputMode;
	[NonSerialized]
	internal string PendingText;

	public string Header()
	{
		if (outputMode == default(OutputMode))
		{
			return Localizer.b("", 8);
		}
		return Localizer.b("", 8);
	}

	public string PrimaryStatus()
	{
		if (outputMode == default(OutputMode))
		{
			return Localizer.b("", 0);
		}
		return Localizer.b("", 0);
	}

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
		try
		{
			if (ReportBase.a(Messages))
			{
				Diagnose();
			}
			else
			{
				ReportBase.a(null, Localizer.b("", 9));
			}
		}
		catch (Exception ex)
		{
			ReportBase.a();
			ReportBase.a(null, ex.Message);
		}
	}

	public void Diagnose()
	{
		DateTime started = default(DateTime);
		bool networkAvailable = false;
		try
		{
			ReportBase.a();
			base.g();
			DiagnosticSession.aqd = Header();
			DiagnosticSession.aqe = outputMode;
			DiagnosticSession session = new DiagnosticSession();
			bool sessionReady = session.i();
			base.e();
			base.d();
			base.c();
			if (string.Compare(Environment.UserDomainName, Localizer.b("", 17), true) == 0)
			{
				pingTarget = domainHost;
			}
			else
			{
				pingTarget = publicHost;
			}

			Cursor.Current = Cursors.WaitCursor;
			ReportBase.a();
			ReportBase.a(Header() + Localizer.b("", 17), true);
			started = DateTime.Now;
			ReportBase.a();
			ReportBase.c(ReportBase.rz + Localizer.b("", 17));
			networkAvailable = false;
			try
			{
				networkAvailable = NetworkInterface.GetIsNetworkAvailable();
				if (networkAvailable)
				{
					ReportBase.c(ReportBase.sa + Localizer.b("", 17));
				}
				else
				{
					ReportBase.a(null, ReportBase.sa + Localizer.b("", 17));
				}
			}
			catch (Exception ex)
			{
				ReportBase.a(null, ReportBase.sa + ex.Message);
			}

			ReportBase.a();
			NetworkInterface[] interfaces = null;
			try
			{
				ReportBase.c(Localizer.b("", 17));
				interfaces = NetworkInterface.GetAllNetworkInterfaces();
				if (interfaces != null && interfaces.Length != 0)
				{
					StringBuilder adapters = new StringBuilder();
					foreach (NetworkInterface adapter in interfaces)
					{
						if (adapter != null)
						{
							adapters.AppendFormat(ReportBase.sa + Localizer.b("", 17), adapter.Name, adapter.Description, adapter.NetworkInterfaceType, adapter.OperationalStatus);
							adapters.AppendLine();
						}
					}
					ReportBase.c(adapters.ToString());
				}
				else
				{
					ReportBase.a(null, ReportBase.sa + Localizer.b("", 17));
				}
			}
			catch (Exception ex)
			{
				ReportBase.a(null, ReportBase.sa + ex.Message);
			}

			ReportBase.a();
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

			ReportBase.c(ReportBase.rz + SecondaryStatus() + Localizer.b("", 17));
			ReportBase.c(ReportBase.sa + Localizer.b("", 17));
			if (legacyAddresses != null)
			{
				foreach (IPAddress address in legacyAddresses)
				{
					ReportBase.c(ReportBase.sb + address.ToString());
				}
				if (!string.IsNullOrEmpty(legacyError))
				{
					ReportBase.a(null, ReportBase.sb + Localizer.b("", 17) + legacyError);
				}
			}
			else if (string.IsNullOrEmpty(legacyError))
			{
				ReportBase.a(null, ReportBase.sb + Localizer.b("", 17));
			}
			else
			{
				ReportBase.a(null, ReportBase.sb + Localizer.b("", 17) + legacyError);
			}

			ReportBase.c(ReportBase.sa + Localizer.b("", 17));
			if (addresses != null)
			{
				foreach (IPAddress address in addresses)
				{
					ReportBase.c(ReportBase.sb + address.ToString());
				}
				if (!string.IsNullOrEmpty(resolveError))
				{
					ReportBase.a(null, ReportBase.sb + Localizer.b("", 17) + resolveError);
				}
			}
			else if (string.IsNullOrEmpty(resolveError))
			{
				ReportBase.a(null, ReportBase.sb + Localizer.b("", 17));
			}
			else
			{
				ReportBase.a(null, ReportBase.sb + Localizer.b("", 17) + resolveError);
			}

			ReportBase.a();
			PingMonitor hostPing = new PingMonitor();
			hostPing.Ping(host);
			ReportBase.c(Localizer.b("", 17) + hostPing.Address);
			ReportBase.c(ReportBase.sa + Localizer.b("", 17) + hostPing.Busy.ToString());
			if (!string.IsNullOrEmpty(hostPing.ErrorMessage))
			{
				ReportBase.a(null, ReportBase.sa + Localizer.b("", 17) + hostPing.ErrorMessage);
			}
			if (!string.IsNullOrEmpty(hostPing.Status))
			{
				ReportBase.a(null, ReportBase.sa + Localizer.b("", 17));
				try
				{
					string[] lines = hostPing.Status.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
					foreach (string line in lines)
					{
						ReportBase.a(null, ReportBase.sb + line);
					}
				}
				catch (Exception ex)
				{
					ReportBase.a(null, ReportBase.sb + Localizer.b("", 17) + ex.Message);
				}
			}

			ReportBase.a();
			ReportBase.b();
			PingMonitor targetPing = new PingMonitor();
			targetPing.Ping(pingTarget);
			ReportBase.c(Localizer.b("", 17) + targetPing.Address);
			ReportBase.c(ReportBase.sa + Localizer.b("", 17) + targetPing.Busy.ToString());
			if (!string.IsNullOrEmpty(targetPing.ErrorMessage))
			{
				ReportBase.a(null, ReportBase.sa + Localizer.b("", 17) + targetPing.ErrorMessage);
			}
			if (!string.IsNullOrEmpty(targetPing.Status))
			{
				ReportBase.a(null, ReportBase.sa + Localizer.b("", 17));
				try
				{
					string[] lines = targetPing.Status.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
					foreach (string line in lines)
					{
						ReportBase.a(null, ReportBase.sb + line);
					}
				}
				catch (Exception ex)
				{
					ReportBase.a(null, ReportBase.sb + Localizer.b("", 17) + ex.Message);
				}
			}

			ReportBase.a();
			ReportBase.b();
			if (ReportBase.rt)
			{
				ReportBase.c(Localizer.b("", 17) + host);
				TraceRouteScanner scanner = new TraceRouteScanner();
				if (scanner.RunTrace(host))
				{
					ReportBase.c(ReportBase.sa + Localizer.b("", 17));
				}
				else
				{
					ReportBase.a(null, ReportBase.sa + Localizer.b("", 17) + host);
				}
				ReportBase.a();
				ReportBase.b();
			}

			ReportBase.c(Localizer.b("", 17) + host);
			ReportBase.c(ReportBase.sa + Localizer.b("", 17));
			ReportBase.a();
			try
			{
				try
				{
					if (sessionReady)
					{
						session.f();
						ReportBase.a();
						ReportBase.a(Header() + Localizer.b("", 17), true);
						session.h();
						if (session.v() > 1)
						{
							StringBuilder prompt = new StringBuilder();
							prompt.AppendFormat(Localizer.b("", 17), session.v(), PrimaryStatus());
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
								ReportBase.c(Localizer.b("", 17));
								return;
							}
						}
						session.g();
						session.d();
						session.c();
						session.b();
					}
					else
					{
						ReportBase.a();
						ReportBase.a(Header() + Localizer.b("", 17), true);
						ReportBase.a();
						ReportBase.c(ReportBase.sa + Localizer.b("", 17));
					}
				}
				catch (Exception ex)
				{
					ReportBase.a(null, ReportBase.sa + Localizer.b("", 17) + ex.Message);
				}
			}
			finally
			{
				ReportBase.b();
			}

			StringBuilder summary = new StringBuilder();
			if (!networkAvailable)
			{
				summary.AppendLine(Localizer.b("", 17));
				summary.AppendLine();
			}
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
			else if (legacyResolved || resolved || session.m() || session.l())
			{
				if (hostPing.Succeeded && !hostPing.Busy && targetPing.Succeeded && !targetPing.Busy)
				{
					AccessControl2.a();
					if (AccessControl2.h())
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

			if (!networkAvailable)
			{
				summary.AppendFormat(Localizer.b("", 17), PrimaryStatus());
			}
			else if (!sessionReady)
			{
				summary.AppendFormat(Localizer.b("", 17), PrimaryStatus());
			}
			else if (session.m() || session.l())
			{
				if (session.m())
				{
					summary.AppendFormat(Localizer.b("", 17), PrimaryStatus());
				}
				else if (session.l())
				{
					summary.AppendFormat(Localizer.b("", 17), PrimaryStatus());
				}
			}
			else if (session.v() > 1)
			{
				summary.AppendLine(Localizer.b("", 17));
			}

			if (networkAvailable)
			{
				if (session.s() != 0)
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
				ReportBase.a();
				ReportBase.a(Localizer.b("", 17), true);
				ReportBase.a();
				ReportBase.c(summary.ToString());
			}
			if (session != null)
			{
				ReportBase.a();
				ReportBase.c(Localizer.b("", 17));
				ReportBase.a();
				ReportBase.a(Localizer.b("", 17));
				ReportBase.a();
				ReportBase.a(Localizer.b("", 17));
				ReportBase.a(Localizer.b("", 17));
				ReportBase.a(Localizer.b("", 17));
				ReportBase.a(string.Format(Localizer.b("", 17), AppConstants.SecondaryKey));
			}

			TimeSpan elapsed = DateTime.Now.Subtract(started);
			ReportBase.a();
			ReportBase.c(Localizer.b("", 17));
			ReportBase.a();
			if (summary.Length > 0)
			{
				MessageBox.Show(summary.ToString(), AppStrings.ProxyLabel, MessageBoxButtons.OK);
			}
			if (elapsed.TotalSeconds < 120d)
			{
				ReportBase.c(Localizer.b("", 17) + elapsed.TotalSeconds.ToString(Localizer.b("", 17), CultureInfo.InvariantCulture) + Localizer.b("", 17));
			}
			else
			{
				ReportBase.c(Localizer.b("", 17) + elapsed.Minutes.ToString(CultureInfo.InvariantCulture) + Localizer.b("", 17));
			}
		}
		catch (Exception ex)
		{
			int entryId = EntryRegistry.Register(new MessageStep());
			ReportBase.a(entryId, Localizer.b("", 17));
			ReportBase.a(entryId, Localizer.b("", 17) + ex.Message);
		}
		finally
		{
			ReportBase.a();
		}
		Cursor.Current = Cursors.Default;
	}

	/// <summary>
	/// Runs the diagnostic session only.
	/// </summary>
	public void Initialize()
	{
		try
		{
			if (ReportBase.a(Messages))
			{
				RunSession();
			}
			else
			{
				ReportBase.a(null, Localizer.b("", 10));
			}
		}
		catch (Exception ex)
		{
			ReportBase.a();
			ReportBase.a(null, ex.Message);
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
			if (!session.i())
			{
				ReportBase.c(Localizer.b("", 12));
				return;
			}
			session.h();
			session.e();
			ReportBase.a();
			int issueCount = session.v();
			ReportBase.c(issueCount.ToString() + Localizer.b("", 12));
			ReportBase.a();
		}
		catch (Exception ex)
		{
			int entryId = EntryRegistry.Register(new MessageStep());
			ReportBase.a(entryId, Localizer.b("", 12));
			ReportBase.a(entryId, Localizer.b("", 12) + ex.Message);
		}
		finally
		{
			ReportBase.a();
		}
		Cursor.Current = Cursors.Default;
	}
}
