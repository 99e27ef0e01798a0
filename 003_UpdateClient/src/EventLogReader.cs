using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Net.NetworkInformation;
using System.Security;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

/// <summary>
/// Checks the connection to the update server and collects update warnings from the event log.
/// </summary>
public static class EventLogReader
{
	static readonly string primaryWarningMark = Localizer.b("", 19);

	static readonly string secondaryWarningMark = Localizer.b("", 19);

	static readonly string defaultLogName = Localizer.b("", 19);

	static readonly string alternateLogName = Localizer.b("", 19);

	static readonly string versionMarker = Localizer.b("", 19);

	public static bool Enabled = false;

	static string addressPlaceholder = Localizer.b("", 19);

	/// <summary>
	/// The registry path that holds the event log entry ID.
	/// </summary>
	internal static readonly string registryKeyPath = Localizer.b("", 19);

	/// <summary>
	/// The registry value name that holds the event log entry ID.
	/// </summary>
	internal static readonly string registryValueName = Localizer.b("", 19);

	static readonly int initialEntryId = 7;

	static int entryId = -1;

	/// <summary>
	/// Systems older than this version get extra time and a different scan of the log.
	/// </summary>
	static readonly Version legacyOsVersion = new Version(6, 1, 7602);

	static string codeMarker = Localizer.b("", 19);

	public delegate void LogHandler(object sender, LogEntry entry);

	public static event LogHandler EntryLogged;

	public static int EntryId
	{
		get { return entryId; }
		private set { entryId = value; }
	}

	private static string GetDefaultLogName()
	{
		return defaultLogName;
	}

	private static string GetLogName(Paths type)
	{
		if (type == Paths.m)
		{
			return alternateLogName;
		}
		return defaultLogName;
	}

	private static string GetDefaultSourceName()
	{
		string name = GetDefaultLogName();
		if (name.StartsWith(Localizer.b("", 12)) || name.StartsWith(Localizer.b("", 12)))
		{
			name = name.Substring(3);
		}
		return name;
	}

	private static string GetSourceName(Paths type)
	{
		string name = GetLogName(type);
		if (name.StartsWith(Localizer.b("", 11)) || name.StartsWith(Localizer.b("", 11)))
		{
			name = name.Substring(3);
		}
		return name;
	}

	/// <summary>
	/// Checks the update server for the given type and returns the warnings found in the event log.
	/// </summary>
	public static ArrayList Read(Paths type)
	{
		return Read(type, null, true);
	}

	/// <summary>
	/// Checks the update server and returns the warnings found in the event log.
	/// </summary>
	/// <param name="serverUrl">The URL to the server or null to use the address of the given type.</param>
	/// <param name="manual">True for a manual check, false for an automatic one.</param>
	public static ArrayList Read(Paths type, string serverUrl, bool manual)
	{
		bool hasUrl = !string.IsNullOrEmpty(serverUrl);
		DateTime since = DateTime.Now.Subtract(new TimeSpan(0, 0, 1));
		WriteStoredEntryId(initialEntryId);
		SwitchConfig.ReadSwitches(null);
		SwitchConfig.DisableSwitches(null);
		SwitchConfig.ReadSwitches(null);
		WriteSeparator();
		LogInfo(Localizer.b("", 14));
		LogInfo(string.Format(Localizer.b("", 14), Localizer.b("", 14), Environment.MachineName));
		LogInfo(string.Format(Localizer.b("", 14), Localizer.b("", 14), DateTime.Now.ToString(Localizer.b("", 14))));
		LogInfo(string.Format(Localizer.b("", 14), Localizer.b("", 14), SystemInfo.GetFirstSwitchName(), SystemInfo.GetFirstSwitchState()));
		LogInfo(string.Format(Localizer.b("", 14), Localizer.b("", 14), SystemInfo.GetSecondSwitchName(), SystemInfo.GetSecondSwitchState()));
		LogInfo(string.Format(Localizer.b("", 14), Localizer.b("", 14), SystemInfo.GetThirdSwitchName(), SystemInfo.GetThirdSwitchState()));
		LogInfo(string.Format(Localizer.b("", 14), Localizer.b("", 14), ServicePointManager.EncryptionPolicy));
		LogInfo(string.Format(Localizer.b("", 14), Localizer.b("", 14), ServicePointManager.SecurityProtocol));
		if (hasUrl)
		{
			LogInfo(string.Format(Localizer.b("", 14), Localizer.b("", 14), serverUrl));
		}
		else
		{
			LogInfo(string.Format(Localizer.b("", 14), Localizer.b("", 14), ConfigValueMapper.GetPlatformName(type)));
		}
		if (hasUrl)
		{
			CheckServer(serverUrl);
		}
		else
		{
			CheckServer(type, manual);
		}
		bool legacyOs = Environment.OSVersion.Version.CompareTo(legacyOsVersion) < 0;
		Thread.Sleep(1500);
		Application.DoEvents();
		if (legacyOs)
		{
			Thread.Sleep(500);
			Application.DoEvents();
		}
		ArrayList result = new ArrayList();
		if (hasUrl)
		{
			result = ScanLog(since, serverUrl);
		}
		else
		{
			result = ScanLog(since, type);
		}
		WriteSeparator();
		return result;
	}

	public static void LoadEntryId()
	{
		EntryId = ReadStoredEntryId();
	}

	public static void SaveEntryId()
	{
		int stored = ReadStoredEntryId();
		if (EntryId != stored)
		{
			WriteStoredEntryId(EntryId);
		}
	}

	private static void CheckServer(string serverUrl)
	{
		ChannelOptions options = CreateOptions(serverUrl);
		string logName = GetDefaultLogName();
		CheckConnection(options, true, logName);
	}

	private static void CheckServer(Paths type, bool manual)
	{
		ChannelOptions options = CreateOptions(type);
		if (!manual)
		{
			options.SetPrimaryAddress(options.GetPrimaryServiceAddress().Replace(Localizer.b("", 16), Localizer.b("", 16)).Replace(Localizer.b("", 16), Localizer.b("", 16)));
		}
		string logName = GetLogName(type);
		CheckConnection(options, manual, logName);
	}

	private static void CheckConnection(ChannelOptions options, bool manual, string logName)
	{
		WriteSeparator();
		string step = null;
		ErrorCode2 code = ErrorCode2.cq;
		string error = null;
		try
		{
			step = Localizer.b("", 4);
			if (!NetworkInterface.GetIsNetworkAvailable())
			{
				code = ErrorCode2.cw;
			}
			else
			{
				step = Localizer.b("", 4);
				ChunkKind kind = manual ? ChunkKind.Manual : ChunkKind.Automatic;
				step = Localizer.b("", 4);
				PingClient client = null;
				try
				{
					string address = options.GetPrimaryServiceAddress();
					LogInfo(Localizer.b("", 4));
					LogInfo(string.Format(Localizer.b("", 4), Localizer.b("", 4), address));
					client = new PingClient(kind, options, address);
					client.ApplyAddress(logName);
					client.IsConfigured = false;
					code = client.GetDefaultStatus();
					if (code == ErrorCode2.Success)
					{
						step = Localizer.b("", 4);
						code = client.CreateStatus();
					}
				}
				catch (Exception ex)
				{
					code = ExceptionFormatter.ResolveCode(ex, ErrorCode2.cq);
					error = Localizer.b("", 4) + step + Localizer.b("", 4) + ex.Message;
				}
				finally
				{
					if (client != null)
					{
						client.TryCloseChannel();
					}
				}
			}
		}
		catch (Exception ex)
		{
			code = ExceptionFormatter.ResolveCode(ex, ErrorCode2.cq);
			error = Localizer.b("", 4) + step + Localizer.b("", 4) + ex.Message;
		}
		WriteSeparator();
		LogInfo(Localizer.b("", 4));
		if (code != ErrorCode2.Success)
		{
			LogError(string.Format(Localizer.b("", 4), Localizer.b("", 4), ConfigStrings.FormatErrorCode(code)));
		}
		else
		{
			LogInfo(string.Format(Localizer.b("", 4), Localizer.b("", 4)));
		}
		if (!string.IsNullOrEmpty(error))
		{
			LogError(Localizer.b("", 4) + error);
		}
	}

	private static ChannelOptions CreateOptions(string serverUrl)
	{
		ChannelOptions options = ChannelOptions.CreateDefaultOptions();
		if (!string.IsNullOrEmpty(serverUrl))
		{
			serverUrl = serverUrl.Replace(Localizer.b("", 13), "");
			serverUrl = serverUrl.Replace(Localizer.b("", 13), "");
			options.SetPrimaryAddress(options.GetPrimaryServiceAddress().Replace(addressPlaceholder, serverUrl));
		}
		return options;
	}

	private static ChannelOptions CreateOptions(Paths type)
	{
		ChannelOptions options = ChannelOptions.CreateDefaultOptions();
		if (type == Paths.a)
		{
			return options;
		}
		if (type == Paths.d)
		{
			options.SetPrimaryAddress(options.GetPrimaryServiceAddress().Replace(addressPlaceholder, TokenValidator.Value03));
			options.SetPrimaryAddress(options.GetPrimaryServiceAddress().Replace(addressPlaceholder, Localizer.b("", 19)));
		}
		else if (type == Paths.g)
		{
			options.SetPrimaryAddress(options.GetPrimaryServiceAddress().Replace(addressPlaceholder, TokenValidator.Value06));
		}
		else if (type == Paths.j)
		{
			options.SetPrimaryAddress(options.GetPrimaryServiceAddress().Replace(addressPlaceholder, TokenValidator.Value09));
		}
		else if (type == Paths.r)
		{
			options.SetPrimaryAddress(options.GetPrimaryServiceAddress().Replace(addressPlaceholder, Localizer.b("", 19)));
		}
		else if (type == Paths.s)
		{
			options.SetPrimaryAddress(options.GetPrimaryServiceAddress().Replace(addressPlaceholder, TokenValidator.Value12));
		}
		else if (type == Paths.t)
		{
			options.SetPrimaryAddress(options.GetPrimaryServiceAddress().Replace(addressPlaceholder, TokenValidator.Value13));
		}
		else if (type == Paths.w)
		{
			options.SetPrimaryAddress(options.GetPrimaryServiceAddress().Replace(addressPlaceholder, Localizer.b("", 19)));
		}
		else if (type == Paths.x)
		{
			options.SetPrimaryAddress(options.GetPrimaryServiceAddress().Replace(addressPlaceholder, Localizer.b("", 19)));
		}
		return options;
	}

	private static int ReadStoredEntryId()
	{
		int value = -1;
		try
		{
			value = (int)Registry.GetValue(registryKeyPath, registryValueName, -1);
		}
		catch
		{
		}
		return value;
	}

	private static void WriteStoredEntryId(int value)
	{
		try
		{
			if (value == -1)
			{
				return;
			}
			if (ReadStoredEntryId() == value)
			{
				return;
			}
			Registry.SetValue(registryKeyPath, registryValueName, value, RegistryValueKind.DWord);
		}
		catch
		{
		}
	}

	private static ArrayList ScanLog(DateTime since, string serverUrl)
	{
		string logName = GetDefaultLogName();
		string sourceName = GetDefaultSourceName();
		return ScanLog(since, logName, sourceName);
	}

	private static ArrayList ScanLog(DateTime since, Paths type)
	{
		string logName = GetLogName(type);
		string sourceName = GetSourceName(type);
		return ScanLog(since, logName, sourceName);
	}

	/// <summary>
	/// Scans the event log backwards from the newest entry for update warnings written since the given time.
	/// </summary>
	private static ArrayList ScanLog(DateTime since, string logName, string sourceName)
	{
		ArrayList result = new ArrayList();
		WriteSeparator();
		LogInfo(string.Format(Localizer.b("", 15), Localizer.b("", 15)));
		WriteSeparator();
		bool legacyOs = Environment.OSVersion.Version.CompareTo(legacyOsVersion) < 0;
		try
		{
			if (!EventLog.Exists(Localizer.b("", 15)))
			{
				LogError(string.Format(Localizer.b("", 15), Localizer.b("", 15)));
				result.Add(Cookie.FromValue(Localizer.b("", 15)));
				return result;
			}
			EventLog eventLog = new EventLog(Localizer.b("", 15));
			int count = 0;
			try
			{
				count = eventLog.Entries.Count;
			}
			catch (SecurityException ex)
			{
				LogError(string.Format(Localizer.b("", 15), Localizer.b("", 15), ex.Message));
				LogDebug(string.Format(Localizer.b("", 15), Localizer.b("", 15)));
				result.Add(Cookie.FromValue(Localizer.b("", 15)));
				return result;
			}
			if (count == 0)
			{
				LogError(string.Format(Localizer.b("", 15), Localizer.b("", 15)));
				result.Add(Cookie.FromValue(Localizer.b("", 15)));
				return result;
			}
			int found = 0;
			for (int index = eventLog.Entries.Count - 1; index >= 0; index--)
			{
				EventLogEntry entry = eventLog.Entries[index];
				if (entry == null || string.IsNullOrEmpty(entry.Message))
				{
					continue;
				}
				if (entry.TimeGenerated.CompareTo(since) < 0)
				{
					break;
				}
				if (string.Compare(entry.Source, Localizer.b("", 15), true) != 0)
				{
					continue;
				}
				if (entry.InstanceId != 36880L)
				{
					continue;
				}
				if (legacyOs)
				{
					found++;
					if (found > 1)
					{
						WriteSeparator();
					}
					string text = AppendSuiteNames(entry.Message);
					string version = ReadVersion(entry.Message);
					int code = ReadCode(entry.Message);
					if (IsDefaultVersion(version) && CipherSuiteRegistry.IsTls13Suite(code))
					{
						version = Localizer.b("", 15);
						text = text.Replace(Localizer.b("", 15), version);
					}
					text = text + string.Format(Localizer.b("", 15), entry.TimeGenerated.ToString(Localizer.b("", 15)));
					LogInfo(text);
					result.Add(Cookie.Create(text, entry.TimeGenerated));
					continue;
				}
				if (!IsWarning(entry.Message))
				{
					continue;
				}
				found++;
				string message = AppendSuiteNames(entry.Message);
				string messageVersion = ReadVersion(entry.Message);
				int messageCode = ReadCode(entry.Message);
				if (IsDefaultVersion(messageVersion) && CipherSuiteRegistry.IsTls13Suite(messageCode))
				{
					messageVersion = Localizer.b("", 15);
					message = message.Replace(Localizer.b("", 15), messageVersion);
				}
				message = message + string.Format(Localizer.b("", 15), entry.TimeGenerated.ToString(Localizer.b("", 15)));
				if (Enabled)
				{
					message = RemoveMarkerLines(message);
					LogInfo(message);
				}
				else
				{
					LogInfo(RemoveMarkerLines(message.Replace(Localizer.b("", 15), "").Replace(Localizer.b("", 15), "").Replace(logName, "").Trim()));
				}
				result.Add(Cookie.Create(message, entry.TimeGenerated));
				return result;
			}
			if (found == 0)
			{
				LogWarning(string.Format(Localizer.b("", 15), Localizer.b("", 15)));
				result.Add(Cookie.FromValue(Localizer.b("", 15)));
			}
			return result;
		}
		catch (Exception ex)
		{
			LogError(string.Format(Localizer.b("", 15), Localizer.b("", 15), ex.Message));
			result.Add(Cookie.FromValue(ex.Message));
			return result;
		}
	}

	/// <summary>
	/// Removes the lines after the first one that hold nothing but a marker.
	/// </summary>
	private static string RemoveMarkerLines(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return text;
		}
		string[] lines = StringArrayOps.RemoveWhiteSpace(text.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries));
		string[] markers = new string[] { Localizer.b("", 4), Localizer.b("", 4) };
		bool changed = false;
		for (int index = 0; index < markers.Length; index++)
		{
			string marker = markers[index];
			int position = StringArrayOps.IndexOf3(lines, marker);
			if (position <= 0)
			{
				continue;
			}
			if (!string.IsNullOrWhiteSpace(lines[position].Replace(marker, "")))
			{
				continue;
			}
			lines[position] = null;
			changed = true;
		}
		if (!changed)
		{
			return text;
		}
		lines = StringArrayOps.RemoveNulls(lines);
		text = string.Join(Localizer.b("", 4), lines);
		return text;
	}

	/// <summary>
	/// Adds the cipher suite name to each line that carries a hexadecimal suite code.
	/// </summary>
	private static string AppendSuiteNames(string text)
	{
		try
		{
			if (string.IsNullOrEmpty(text))
			{
				return text;
			}
			string[] lines = text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			int count = StringArrayOps.CountItems(lines);
			if (count <= 0)
			{
				return text;
			}
			for (int index = 0; index < count; index++)
			{
				string line = lines[index];
				if (string.IsNullOrEmpty(line))
				{
					continue;
				}
				string marker = Localizer.b("", 9);
				int position = line.IndexOf(marker, 0, StringComparison.InvariantCultureIgnoreCase);
				if (position < 0)
				{
					continue;
				}
				string value = line.Substring(position + marker.Length);
				if (string.IsNullOrEmpty(value))
				{
					continue;
				}
				value = value.Trim();
				if (value.StartsWith(Localizer.b("", 9)) || value.StartsWith(Localizer.b("", 9)))
				{
					value = value.Substring(2);
				}
				int code;
				if (!int.TryParse(value, NumberStyles.HexNumber, null, out code))
				{
					continue;
				}
				if (code < 0)
				{
					continue;
				}
				string name = CipherSuiteRegistry.NameOf(code);
				if (string.IsNullOrEmpty(name))
				{
					continue;
				}
				line = string.Format(Localizer.b("", 9), line, name);
				lines[index] = line;
			}
			text = string.Join(Localizer.b("", 9), lines);
		}
		catch
		{
		}
		return text;
	}

	private static bool IsWarning(string message)
	{
		if (string.IsNullOrEmpty(message))
		{
			return false;
		}
		if (message.IndexOf(primaryWarningMark, 0, StringComparison.CurrentCultureIgnoreCase) > 0)
		{
			return true;
		}
		if (message.IndexOf(secondaryWarningMark, 0, StringComparison.CurrentCultureIgnoreCase) > 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns the hexadecimal code of the first line that carries one, or -1.
	/// </summary>
	private static int ReadCode(string message)
	{
		try
		{
			if (string.IsNullOrEmpty(message))
			{
				return -1;
			}
			string[] lines = message.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			int count = StringArrayOps.CountItems(lines);
			if (count <= 0)
			{
				return -1;
			}
			for (int index = 0; index < count; index++)
			{
				string line = lines[index];
				if (string.IsNullOrEmpty(line))
				{
					continue;
				}
				int position = line.IndexOf(codeMarker, 0, StringComparison.InvariantCultureIgnoreCase);
				if (position < 0)
				{
					continue;
				}
				string value = line.Substring(position + codeMarker.Length);
				if (string.IsNullOrEmpty(value))
				{
					continue;
				}
				value = value.Trim();
				if (value.StartsWith(Localizer.b("", 13)) || value.StartsWith(Localizer.b("", 13)))
				{
					value = value.Substring(2);
				}
				int code;
				if (!int.TryParse(value, NumberStyles.HexNumber, null, out code))
				{
					continue;
				}
				if (code < 0)
				{
					continue;
				}
				return code;
			}
		}
		catch
		{
		}
		return -1;
	}

	/// <summary>
	/// Returns the version text of the first line that carries one, or null.
	/// </summary>
	private static string ReadVersion(string message)
	{
		try
		{
			if (string.IsNullOrEmpty(message))
			{
				return null;
			}
			string[] lines = message.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			int count = StringArrayOps.CountItems(lines);
			if (count <= 0)
			{
				return null;
			}
			for (int index = 0; index < count; index++)
			{
				string line = lines[index];
				if (string.IsNullOrEmpty(line))
				{
					continue;
				}
				int position = line.IndexOf(versionMarker, 0, StringComparison.InvariantCultureIgnoreCase);
				if (position < 0)
				{
					continue;
				}
				string value = line.Substring(position + versionMarker.Length);
				if (string.IsNullOrEmpty(value))
				{
					continue;
				}
				value = value.Trim();
				return value;
			}
		}
		catch
		{
		}
		return null;
	}

	private static bool IsDefaultVersion(string version)
	{
		if (string.IsNullOrEmpty(version))
		{
			return true;
		}
		return string.Compare(version, Localizer.b("", 13), true) == 0;
	}

	private static void RaiseEntryLogged(LogEntry entry)
	{
		try
		{
			LogHandler handler = EntryLogged;
			if (handler != null && entry != null)
			{
				handler.Invoke(null, entry);
			}
		}
		catch
		{
		}
	}

	private static void Write(LogEntry entry)
	{
		RaiseEntryLogged(entry);
	}

	private static void WriteSeparator()
	{
		Write(new LogEntry(LogLevel2.a, Localizer.b("", 4)));
	}

	private static void LogInfo(string text)
	{
		Write(new LogEntry(LogLevel2.a, text));
	}

	private static void LogError(string text)
	{
		Write(new LogEntry(null, LogLevel2.h, text));
	}

	private static void LogWarning(string text)
	{
		Write(new LogEntry(LogLevel2.g, text));
	}

	private static void LogDebug(string text)
	{
		Write(new LogEntry(LogLevel2.d, text));
	}
}
