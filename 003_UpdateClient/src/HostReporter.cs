/*
 * Collects identity and network facts about the local machine and reports them as a sequence of
 * log entries to whatever handlers are registered. CollectLocal reads user, machine, domain and
 * host names and IP addresses from several system APIs, lower-cases the names, and passes them all
 * to the public constructor. Run then walks those values, skipping names that repeat one already
 * logged and issuing warnings for missing or suspicious values. Every entry goes through Post and
 * Raise to one static delegate, shared by all instances and changed only through AddHandler and
 * RemoveHandler.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows.Forms;

public class HostReporter
{
	private string envUserName;
	private string sysUserName;
	private string envDomainName;
	private string sysDomainName;
	private string envMachineName;
	private string sysComputerName;
	private string hostName;
	private string domainName;
	private string fullHostName;
	/// <summary>
	/// Holds the raw address array from the host entry, while ARefServerList holds the
	/// de-duplicated string forms that Run reports through GetAliases.
	/// </summary>
	private IPAddress[] UpdServerList;
	private ArrayList ARefServerList;
	private bool IsConnected;
	private bool RunningInTerminalsession;
	/// <summary>
	/// Static, so handlers added once receive entries from every instance.
	/// </summary>
	private static ReportHandler reportHandler;

	public delegate void ReportHandler(object sender, LogEntry entry);

	/// <summary>
	/// Stores each argument as given; a null string or list is accepted and Run checks for it.
	/// </summary>
	public HostReporter(string userName, string systemUserName, string userDomainName, string systemUserDomainName, string machineName, string computerName, string localHostName, string localDomainName, string localFullHostName, bool isConnected, bool terminalSession, IPAddress[] addressList, ArrayList addresses)
	{
		this.envUserName = userName;
		this.sysUserName = systemUserName;
		this.envDomainName = userDomainName;
		this.sysDomainName = systemUserDomainName;
		this.envMachineName = machineName;
		this.sysComputerName = computerName;
		this.hostName = localHostName;
		this.domainName = localDomainName;
		this.fullHostName = localFullHostName;
		this.UpdServerList = addressList;
		this.ARefServerList = addresses;
		this.IsConnected = isConnected;
		this.RunningInTerminalsession = terminalSession;
	}

	private HostReporter()
	{
		this.envUserName = null;
		this.sysUserName = null;
		this.envDomainName = null;
		this.sysDomainName = null;
		this.envMachineName = null;
		this.sysComputerName = null;
		this.hostName = null;
		this.domainName = null;
		this.fullHostName = null;
		this.UpdServerList = null;
		this.ARefServerList = null;
		this.IsConnected = false;
		this.RunningInTerminalsession = false;
	}

	/// <summary>
	/// Builds a snapshot without throwing for most lookups, so a host with broken DNS or missing
	/// domain data still yields a reporter whose missing values are null.
	/// </summary>
	public static HostReporter CollectLocal()
	{
		string userName = null;
		string systemUserName = null;
		string machineName = null;
		string computerName = null;
		string localHostName = null;
		string localDomainName = null;
		string localFullHostName = null;
		string userDomainName = null;
		string systemUserDomainName = null;
		IPAddress[] addressList = null;
		IPAddress[] hostAddresses = null;
		ArrayList arrayList;
		// Each source has its own try, so one failure leaves only that value null; lower-casing
		// lets Run compare names with plain equality.
		try
		{
			userName = Environment.UserName.ToLower();
		}
		catch
		{
		}
		try
		{
			systemUserName = SystemInformation.UserName.ToLower();
		}
		catch
		{
		}
		try
		{
			machineName = Environment.MachineName.ToLower();
		}
		catch
		{
		}
		try
		{
			computerName = SystemInformation.ComputerName.ToLower();
		}
		catch
		{
		}
		try
		{
			localHostName = Dns.GetHostName().ToLower();
		}
		catch
		{
		}
		try
		{
			// Uses the host name from the previous step; if that lookup failed, this step fails
			// too and localFullHostName stays null.
			IPHostEntry hostEntry = Dns.GetHostEntry(localHostName);
			try
			{
				localFullHostName = hostEntry.HostName.ToLower();
			}
			catch
			{
			}
		}
		catch
		{
		}
		try
		{
			localDomainName = IPGlobalProperties.GetIPGlobalProperties().DomainName.ToLower();
		}
		catch
		{
		}
		try
		{
			userDomainName = Environment.UserDomainName.ToLower();
		}
		catch
		{
		}
		try
		{
			systemUserDomainName = SystemInformation.UserDomainName.ToLower();
		}
		catch
		{
		}
		try
		{
			addressList = Dns.GetHostEntry(localHostName).AddressList;
		}
		catch
		{
		}
		try
		{
			hostAddresses = Dns.GetHostAddresses(localHostName);
		}
		catch
		{
		}
		arrayList = new ArrayList();
		try
		{
			if (addressList != null)
			{
				foreach (IPAddress address in addressList)
				{
					string text = address.ToString();
					if (!arrayList.Contains(text))
					{
						arrayList.Add(text);
					}
				}
				foreach (IPAddress address in hostAddresses)
				{
					string text = address.ToString();
					if (!arrayList.Contains(text))
					{
						arrayList.Add(text);
					}
				}
			}
		}
		catch
		{
		}
		// These two reads are outside any try, so an exception from them leaves CollectLocal.
		bool isConnected = NetworkInterface.GetIsNetworkAvailable();
		bool terminalSession = SystemInformation.TerminalServerSession;
		return new HostReporter(userName, systemUserName, userDomainName, systemUserDomainName, machineName, computerName, localHostName, localDomainName, localFullHostName, isConnected, terminalSession, addressList, arrayList);
	}

	public void Run()
	{
		try
		{
			LogSeparator();
			LogInfo(Localizer.b("", 18));
			// The flags suppress duplicate names: with machine "pc1", computer "pc1" and host
			// "pc1-x", only the machine and host lines are logged.
			bool logMachineName = false;
			bool logComputerName = false;
			bool logHostName = false;
			if (!string.IsNullOrEmpty(this.envMachineName))
			{
				logMachineName = true;
			}
			if (!string.IsNullOrEmpty(this.sysComputerName) && this.sysComputerName != this.envMachineName)
			{
				logComputerName = true;
			}
			if (!string.IsNullOrEmpty(this.hostName) && this.hostName != this.envMachineName)
			{
				logHostName = true;
			}
			if (logMachineName)
			{
				LogInfo(Localizer.b("", 18) + this.envMachineName);
			}
			if (logComputerName)
			{
				LogInfo(Localizer.b("", 18) + this.sysComputerName);
			}
			if (logHostName)
			{
				LogInfo(Localizer.b("", 18) + this.hostName);
			}
			if (!string.IsNullOrEmpty(this.domainName))
			{
				LogInfo(Localizer.b("", 18) + this.domainName);
			}
			else
			{
				LogWarning(Localizer.b("", 18));
			}
			if (!string.IsNullOrEmpty(this.fullHostName))
			{
				LogInfo(Localizer.b("", 18) + this.fullHostName);
			}
			else
			{
				LogWarning(Localizer.b("", 18));
			}
			// The user domain is logged whenever it is present, and the system domain only when it
			// differs from it or when the user domain is empty.
			bool logUserDomain = false;
			bool logSystemDomain = false;
			if (!string.IsNullOrEmpty(this.envDomainName))
			{
				logUserDomain = true;
				if (!string.IsNullOrEmpty(this.sysDomainName) && this.envDomainName != this.sysDomainName)
				{
					logSystemDomain = true;
				}
			}
			else if (!string.IsNullOrEmpty(this.sysDomainName))
			{
				logSystemDomain = true;
			}
			if (logUserDomain)
			{
				// A domain equal to the machine name is reported as a warning; if envMachineName
				// is null, CompareTo returns nonzero and the info line is used.
				if (this.envDomainName.CompareTo(this.envMachineName) != 0)
				{
					LogInfo(Localizer.b("", 18) + this.envDomainName);
				}
				else
				{
					LogWarning(Localizer.b("", 18) + this.envDomainName);
				}
			}
			if (logSystemDomain)
			{
				if (this.sysDomainName.CompareTo(this.sysComputerName) != 0)
				{
					LogInfo(Localizer.b("", 18) + this.sysDomainName);
				}
				else
				{
					LogWarning(Localizer.b("", 18) + this.sysDomainName);
				}
			}
			LogSeparator();
			LogInfo(Localizer.b("", 18));
			if (this.GetAliases() != null)
			{
				foreach (object alias in this.GetAliases())
				{
					// Null entries in the alias list are skipped rather than cast.
					if (alias != null)
					{
						LogInfo(Localizer.b("", 18) + (string)alias);
					}
				}
			}
			LogSeparator();
			if (this.HasNetwork())
			{
				LogInfo(Localizer.b("", 18) + this.HasNetwork().ToString());
			}
			else
			{
				LogWarning(Localizer.b("", 18) + this.HasNetwork().ToString());
			}
			LogInfo(Localizer.b("", 18) + this.IsTerminalSession().ToString());
		}
		catch (Exception ex)
		{
			LogWarning(Localizer.b("", 18) + ex.Message);
		}
	}

	public ArrayList GetAliases()
	{
		return this.ARefServerList;
	}

	public bool HasNetwork()
	{
		return this.IsConnected;
	}

	public bool IsTerminalSession()
	{
		return this.RunningInTerminalsession;
	}

	public static void AddHandler(ReportHandler handler)
	{
		// Lock-free add: if another thread changed the field between the read and the swap,
		// CompareExchange returns the new value and the loop retries with it.
		ReportHandler current = reportHandler;
		ReportHandler previous;
		do
		{
			previous = current;
			ReportHandler combined = (ReportHandler)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange<ReportHandler>(ref reportHandler, combined, previous);
		}
		while (current != previous);
	}

	public static void RemoveHandler(ReportHandler handler)
	{
		// Same retry pattern as AddHandler; removing the last handler leaves the field null.
		ReportHandler current = reportHandler;
		ReportHandler previous;
		do
		{
			previous = current;
			ReportHandler remaining = (ReportHandler)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange<ReportHandler>(ref reportHandler, remaining, previous);
		}
		while (current != previous);
	}

	private static void Raise(LogEntry entry)
	{
		try
		{
			// Copies the field to a local first, so a concurrent RemoveHandler cannot null it
			// between the check and the call.
			ReportHandler handler = reportHandler;
			if (handler != null && entry != null)
			{
				// The sender is null because the call is static, and any exception from a handler
				// is discarded.
				handler(null, entry);
			}
		}
		catch
		{
		}
	}

	private static void Post(LogEntry entry)
	{
		// Delivery is synchronous on the calling thread.
		Raise(entry);
	}

	private static void LogSeparator()
	{
		Post(new LogEntry(LogLevel2.Info, Localizer.b("", 16)));
	}

	private static void LogInfo(string message)
	{
		Post(new LogEntry(LogLevel2.Info, message));
	}

	private static void LogWarning(string message)
	{
		Post(new LogEntry(LogLevel2.Warning, message));
	}
}
