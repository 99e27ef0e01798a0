using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;

public partial class CertificateReportHandler
{
	// the proxy settings under test (ProxyAddress, Port, ProxyDomain, Account, Password), the file of further
	// proxy rules (configPath: a line "name;type;host;port[;domain;user;password]" each) and the rules built from them
	public static string ProxyAddress;

	public static int Port;

	public static string ProxyDomain;

	public static string Account;

	public static string Password;

	public static string configPath;

	public static string RemotePrefix = "  ";

	private static ArrayList entries = new ArrayList();

	private TraceLevelController handle;

	// what each rule reached: -1 failed, 1 its port took the connection, 2 it answered, 3 it answered with success
	private readonly Hashtable stages = new Hashtable();

	private readonly Hashtable durations = new Hashtable();

	private bool running;

	public static string ProxyScript()
	{
		return configPath ?? "";
	}

	// true when there is a proxy to test
	public bool EditSettings()
	{
		return (!string.IsNullOrEmpty(ProxyAddress) && Port > 0) || (!string.IsNullOrEmpty(configPath) && File.Exists(configPath));
	}

	public void RebuildEntries()
	{
		CertificateReportHandler.entries.Clear();
		this.stages.Clear();
		if (!string.IsNullOrEmpty(ProxyAddress) && Port > 0)
		{
			CertificateReportHandler.entries.Add(new FileEntry("Manual", ParseFtpProxyType("Manual"), null, ProxyAddress, Port, "http", ProxyDomain, Account, Password));
		}
		if (string.IsNullOrEmpty(configPath) || !File.Exists(configPath))
		{
			return;
		}
		foreach (string line in File.ReadAllLines(configPath))
		{
			string[] parts = line.Split(';');
			int port;
			if (parts.Length < 4 || !int.TryParse(parts[3].Trim(), out port))
			{
				continue;
			}
			CertificateReportHandler.entries.Add(new FileEntry(parts[0].Trim(), ParseFtpProxyType(parts[1].Trim()), null, parts[2].Trim(), port, "http",
				parts.Length > 4 ? parts[4] : null, parts.Length > 5 ? parts[5] : null, parts.Length > 6 ? parts[6] : null));
		}
	}

	public int RuleCount()
	{
		return CertificateReportHandler.entries.Count;
	}

	// connects to each rule's port
	public void RunTransfer(TraceLevelController trace)
	{
		this.running = true;
		foreach (FileEntry entry in CertificateReportHandler.entries)
		{
			Stopwatch watch = Stopwatch.StartNew();
			try
			{
				using (TcpClient client = Connect(entry))
				{
					this.stages[entry] = 1;
					Trace(trace, entry.GetProxyHost() + ":" + entry.GetProxyPort() + " connected");
				}
			}
			catch (Exception ex)
			{
				this.stages[entry] = -1;
				Trace(trace, entry.GetProxyHost() + ":" + entry.GetProxyPort() + " " + ex.Message);
			}
			this.durations[entry] = (int)watch.ElapsedMilliseconds;
		}
	}

	// asks each reachable rule for an HTTP answer
	public void Run(TraceLevelController trace)
	{
		foreach (FileEntry entry in CertificateReportHandler.entries)
		{
			if (!(this.stages[entry] is int) || (int)this.stages[entry] < 1)
			{
				continue;
			}
			try
			{
				using (TcpClient client = Connect(entry))
				{
					NetworkStream stream = client.GetStream();
					byte[] request = Encoding.ASCII.GetBytes("HEAD http://" + entry.GetProxyHost() + "/ HTTP/1.0\r\n\r\n");
					stream.Write(request, 0, request.Length);
					string status = new StreamReader(stream, Encoding.ASCII).ReadLine();
					if (string.IsNullOrEmpty(status))
					{
						continue;
					}
					string[] parts = status.Split(' ');
					int code;
					this.stages[entry] = parts.Length > 1 && int.TryParse(parts[1], out code) && code < 400 ? 3 : 2;
					Trace(trace, entry.GetProxyHost() + ":" + entry.GetProxyPort() + " " + status);
				}
			}
			catch (Exception ex)
			{
				Trace(trace, entry.GetProxyHost() + ":" + entry.GetProxyPort() + " " + ex.Message);
			}
		}
		this.running = false;
	}

	public void WriteEntries()
	{
		foreach (FileEntry entry in CertificateReportHandler.entries)
		{
			object stage = this.stages[entry];
			object duration = this.durations[entry];
			this.Publish(RemotePrefix + entry.GetRuleName() + " " + entry.GetProxyHost() + ":" + entry.GetProxyPort().ToString() + " " + (stage == null ? 0 : (int)stage).ToString()
				+ " " + FormatDuration(duration == null ? 0 : (int)duration));
		}
	}

	public void WriteAll()
	{
		this.Publish(RemotePrefix + string.Format("{0} / {1} / {2} / {3}", this.SafePortCount(), this.ExceptionCount(), this.ReservedCount(), this.PendingCount()));
	}

	public int SafePortCount()
	{
		return this.Count(1);
	}

	public int ExceptionCount()
	{
		return this.Count(-1);
	}

	public int ReservedCount()
	{
		return this.Count(2);
	}

	public int PendingCount()
	{
		return this.Count(3);
	}

	public bool IsReady()
	{
		return this.SafePortCount() + this.ReservedCount() + this.PendingCount() > 0;
	}

	public bool IsLoaded()
	{
		return this.ReservedCount() + this.PendingCount() > 0;
	}

	public bool IsClosed()
	{
		return this.PendingCount() > 0;
	}

	// the manual setting itself worked
	public bool IsOpen()
	{
		foreach (FileEntry entry in CertificateReportHandler.entries)
		{
			if (entry.GetRuleName() == "Manual" && this.stages[entry] is int && (int)this.stages[entry] == 3)
			{
				return true;
			}
		}
		return false;
	}

	public bool IsRunning()
	{
		return this.running;
	}

	private int Count(int stage)
	{
		int count = 0;
		foreach (object value in this.stages.Values)
		{
			if ((int)value == stage)
			{
				count++;
			}
		}
		return count;
	}

	private static TcpClient Connect(FileEntry entry)
	{
		TcpClient client = new TcpClient();
		try
		{
			if (!client.ConnectAsync(entry.GetProxyHost(), entry.GetProxyPort()).Wait(3000))
			{
				throw new TimeoutException(entry.GetProxyHost() + ":" + entry.GetProxyPort().ToString());
			}
		}
		catch (AggregateException ex)
		{
			client.Close();
			throw ex.InnerException;
		}
		catch (TimeoutException)
		{
			client.Close();
			throw;
		}
		client.ReceiveTimeout = 3000;
		return client;
	}

	private static void Trace(TraceLevelController trace, string text)
	{
		if (trace != null)
		{
			trace.AddLine(text);
		}
	}

	private void Publish()
	{
		Logger.Write(new LogEntry(LogLevel2.a, ""));
	}

	private void Publish(string text)
	{
		Logger.Write(new LogEntry(LogLevel2.a, text));
	}

	private void Publish(string text, bool emphasized)
	{
		Logger.Write(new LogEntry(LogLevel2.a, text, emphasized));
	}
}
