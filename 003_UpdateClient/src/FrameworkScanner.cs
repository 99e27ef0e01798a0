/*
 * Detects which .NET Framework versions are installed and reports the results through a static
 * status event. The constructor registers the new object as the shared instance, LoadVersions
 * probes each entry of knownVersions with an ArgumentBuilder, and it stores every installed one in
 * a sorted list. Flush emits a header, a message and any stored entries, then asks each stored
 * builder to report itself. IsVersionInstalled answers statically from the shared instance, so it
 * returns false until a scanner has been constructed and loaded.
 */
using System;
using System.Collections;
using System.Threading;

public class FrameworkScanner : CacheBase
{
	public static FrameworkScanner GetInstance()
	{
		return FrameworkScanner.instance;
	}

	private static void SetInstance(FrameworkScanner value)
	{
		FrameworkScanner.instance = value;
	}

	public FrameworkScanner()
	{
		this.entries = new ArrayList();
		this.versions = new SortedList(20);
		// A later construction replaces the shared instance, so static queries see the newest
		// scanner's results.
		FrameworkScanner.SetInstance(this);
	}

	public void LoadVersions()
	{
		if (FrameworkScanner.IsEnabled)
		{
			this.Log(Localizer.b("", 4));
		}
		this.entries = new ArrayList();
		UtilityCommon.eNetVersion[] array = this.knownVersions;
		int i = 0;
		while (i < array.Length)
		{
			UtilityCommon.eNetVersion eNetVersion = array[i];
			// Each version is probed on its own, so an exception for one version skips only that
			// version and scanning continues with the next.
			try
			{
				ArgumentBuilder builder = new ArgumentBuilder();
				builder.SetNetVersion(eNetVersion);
				builder.DetectFramework();
				// SortedList.Add throws on a duplicate key, so the first installed builder with a
				// given key is kept and later ones with that key are ignored.
				if (builder.IsFrameworkInstalled() && !this.versions.ContainsKey(builder.GetNetVersionKey()))
				{
					this.versions.Add(builder.GetNetVersionKey(), builder);
				}
			}
			catch (Exception)
			{
			}
			i++;
		}
	}

	public void Reset()
	{
	}

	public void Flush()
	{
		this.LogHeader();
		this.Log(Localizer.b(";5\r3\u00015\u00133\u001c<\u00133\u001f\u001a @\u0007", 4), true);
		if (this.entries != null)
		{
			foreach (object obj in this.entries)
			{
				LogEntry entry = (LogEntry)obj;
				this.Report(entry);
			}
		}
		// With nothing detected, Flush stops after the header, message and entries.
		if (this.versions == null || this.versions.Count == 0)
		{
			return;
		}
		// GetByIndex walks the sorted list, so versions are reported in ascending key order.
		for (int i = 0; i < this.versions.Count; i++)
		{
			try
			{
				((ArgumentBuilder)this.versions.GetByIndex(i)).ReportVersion();
			}
			catch (Exception)
			{
			}
		}
	}

	public static void AddStatusChanged(FrameworkScanner.StatusHandler handler)
	{
		// Lock-free subscribe: build the combined delegate, then swap it in only if the field
		// still holds the value it was built from, retrying with the newer value otherwise.
		FrameworkScanner.StatusHandler current = FrameworkScanner.statusChanged;
		FrameworkScanner.StatusHandler previous;
		do
		{
			previous = current;
			FrameworkScanner.StatusHandler combined = (FrameworkScanner.StatusHandler)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange<FrameworkScanner.StatusHandler>(ref FrameworkScanner.statusChanged, combined, previous);
		}
		while (current != previous);
	}

	public static void RemoveStatusChanged(FrameworkScanner.StatusHandler handler)
	{
		FrameworkScanner.StatusHandler current = FrameworkScanner.statusChanged;
		FrameworkScanner.StatusHandler previous;
		do
		{
			previous = current;
			FrameworkScanner.StatusHandler remaining = (FrameworkScanner.StatusHandler)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange<FrameworkScanner.StatusHandler>(ref FrameworkScanner.statusChanged, remaining, previous);
		}
		while (current != previous);
	}

	protected void RaiseStatusChanged(LogEntry entry)
	{
		try
		{
			// Reading the field into a local keeps a concurrent unsubscribe from emptying it
			// between the null check and the call.
			FrameworkScanner.StatusHandler handler = FrameworkScanner.statusChanged;
			if (handler != null && entry != null)
			{
				handler(this, entry);
			}
		}
		catch
		{
		}
	}

	private void Report(LogEntry entry)
	{
		this.RaiseStatusChanged(entry);
	}

	private void LogHeader()
	{
		this.Report(new LogEntry(LogLevel2.a, Localizer.b("-\u001f\u0017\u001b&", 11)));
	}

	private void Log(string message, bool flag)
	{
		this.Report(new LogEntry(LogLevel2.a, message, flag));
	}

	private void Log(string message)
	{
		this.Report(new LogEntry(LogLevel2.a, message));
	}

	/// <summary>
	/// Lists the versions treated as full profiles, which IsVersionInstalled uses to decide whether
	/// a stored version can satisfy a query.
	/// </summary>
	private static bool IsFullProfile(UtilityCommon.eNetVersion version)
	{
		switch (version)
		{
		case UtilityCommon.eNetVersion.NET_4_0_Full:
		case UtilityCommon.eNetVersion.NET_4_5_Full:
		case UtilityCommon.eNetVersion.NET_4_5_1_Full:
		case UtilityCommon.eNetVersion.NET_4_5_2_Full:
		case UtilityCommon.eNetVersion.NET_4_6_Full_Beta:
		case UtilityCommon.eNetVersion.NET_4_6_Full:
		case UtilityCommon.eNetVersion.NET_4_6_1_Full:
		case UtilityCommon.eNetVersion.NET_4_6_2_Full:
		case UtilityCommon.eNetVersion.NET_4_7_Full:
		case UtilityCommon.eNetVersion.NET_4_7_1_Full:
		case UtilityCommon.eNetVersion.NET_4_7_2_Full:
		case UtilityCommon.eNetVersion.NET_4_8_Full:
		case UtilityCommon.eNetVersion.NET_4_8_1:
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// A stored version matches when its numeric enum value is at least the query's and, if the
	/// query is a full profile, it is one too; for example, a query for NET_4_8_1 is not met by a
	/// stored NET_4_0_Client, whatever their values.
	/// </summary>
	public static bool IsVersionInstalled(UtilityCommon.eNetVersion version)
	{
		bool needsFull = FrameworkScanner.IsFullProfile(version);
		if (FrameworkScanner.GetInstance() != null && FrameworkScanner.GetInstance().versions != null)
		{
			foreach (object obj in FrameworkScanner.GetInstance().versions)
			{
				DictionaryEntry dictionaryEntry = (DictionaryEntry)obj;
				ArgumentBuilder builder = (ArgumentBuilder)dictionaryEntry.Value;
				if ((int)builder.GetNetVersion() < (int)version)
				{
					continue;
				}
				bool isFull = FrameworkScanner.IsFullProfile(builder.GetNetVersion());
				if (!needsFull || isFull)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// These are the candidates LoadVersions probes, in array order.
	/// </summary>
	private readonly UtilityCommon.eNetVersion[] knownVersions = new UtilityCommon.eNetVersion[]
	{
		UtilityCommon.eNetVersion.NET_2_0,
		UtilityCommon.eNetVersion.NET_3_0,
		UtilityCommon.eNetVersion.NET_3_5,
		UtilityCommon.eNetVersion.NET_3_5_SP1,
		UtilityCommon.eNetVersion.NET_4_0,
		UtilityCommon.eNetVersion.NET_4_0_Client,
		UtilityCommon.eNetVersion.NET_4_0_Full,
		UtilityCommon.eNetVersion.NET_4_5_Full_Beta,
		UtilityCommon.eNetVersion.NET_4_5_Full,
		UtilityCommon.eNetVersion.NET_4_5_1_Full,
		UtilityCommon.eNetVersion.NET_4_5_2_Full,
		UtilityCommon.eNetVersion.NET_4_6_Full_Beta,
		UtilityCommon.eNetVersion.NET_4_6_Full,
		UtilityCommon.eNetVersion.NET_4_6_1_Full,
		UtilityCommon.eNetVersion.NET_4_6_2_Full,
		UtilityCommon.eNetVersion.NET_4_7_Full,
		UtilityCommon.eNetVersion.NET_4_7_1_Full,
		UtilityCommon.eNetVersion.NET_4_7_2_Full,
		UtilityCommon.eNetVersion.NET_4_8_Full,
		UtilityCommon.eNetVersion.NET_4_8_1
	};

	/// <summary>
	/// Installed builders, keyed by GetNetVersionKey; the initial capacity of 20 matches the 20
	/// candidates.
	/// </summary>
	private SortedList versions;

	private ArrayList entries;

	private static FrameworkScanner instance = null;

	/// <summary>
	/// Controls whether LoadVersions logs its opening message.
	/// </summary>
	public static bool IsEnabled = true;

	/// <summary>
	/// Backing delegate for the status event, shared by every instance because it is static.
	/// </summary>
	private static FrameworkScanner.StatusHandler statusChanged;

	[NonSerialized]
	internal string Status;

	public delegate void StatusHandler(object sender, LogEntry entry);
}
