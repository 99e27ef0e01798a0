/*
 * Runs a one-shot connection diagnostic and returns what the system event log recorded about it.
 * CollectEntries logs machine, assembly and TLS details, tests either an explicit address or a
 * FeatureKind through a ServiceClient, pauses, then scans the event log for entries written since
 * just before the test and returns them as Cookie items in an ArrayList. Every message goes out
 * only through the static reportHandler delegate; with no subscriber, output is dropped. A
 * registry DWORD holds a level: CollectEntries writes 7, LoadCachedState copies the stored value
 * into cachedState, and SyncStoredState writes it back, so calling LoadCachedState before and
 * SyncStoredState after restores the earlier value.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using System.Threading;
using System.Collections;
using System.Globalization;
using System.Diagnostics;
using System.Security;

using Microsoft.Win32;

public static class ErrorReporter
{
	/// <summary>
	/// The two keywords feed IsRelevant; the two sources are chosen by GetSource and stripped from
	/// non-verbose output in ReadEvents.
	/// </summary>
	readonly static string primaryKeyword = Logger.Decode("", 7);
	readonly static string secondaryKeyword = Logger.Decode("", 7);
	readonly static string defaultSource = Logger.Decode("", 7);
	readonly static string alternateSource = Logger.Decode("", 7);
	readonly static string nameMarker = Logger.Decode("", 7);
	/// <summary>
	/// Only affects the non-legacy branch of ReadEvents: true logs the whole entry text, false logs
	/// a shortened form; the returned Cookie holds the full text either way.
	/// </summary>
	public static bool IsVerbose = false;
	/// <summary>
	/// Token inside the default ClientContext address that both CreateContext overloads replace
	/// with the target.
	/// </summary>
	static string addressPlaceholder = Logger.Decode("", 7);
	readonly static string registryKeyPath = Logger.Decode("", 7);
	readonly static string registryValueName = Logger.Decode("", 7);
	readonly static int diagnosticLevel = 7;
	/// <summary>
	/// -1 means not loaded or unreadable; WriteStoredState never writes -1.
	/// </summary>
	static int cachedState = -1;
	/// <summary>
	/// OS versions below this take the legacy path: an extra 500 ms wait and every matching event
	/// is returned instead of only the first relevant one.
	/// </summary>
	readonly static Version legacyOsVersion = new Version(6, 1, 7602);
	static string codeMarker = Logger.Decode("", 7);
	static ReportHandler reportHandler;

	private static string GetDefaultSource()
	{
		return defaultSource;
	}
	private static string GetSource(FeatureKind kind)
	{
		// Only Option12 uses the alternate source; every other kind, including Default, uses the
		// default one.
		return (kind == FeatureKind.Option12) ? (alternateSource) : (defaultSource);
	}

	private static string GetDefaultShortSource()
	{
		string source = GetDefaultSource();
		// When the source starts with either prefix, exactly three characters are dropped
		// regardless of the prefix's length.
		if (source.StartsWith(Logger.Decode("", 12)) || source.StartsWith(Logger.Decode("", 12))) {
			source = source.Substring(3);
		}
		return source;
	}
	private static string GetShortSource(FeatureKind kind)
	{
		string source = GetSource(kind);
		if (source.StartsWith(Logger.Decode("", 5)) || source.StartsWith(Logger.Decode("", 5))) {
			source = source.Substring(3);
		}
		return source;
	}

	/// <summary>Parse messages to find solution</summary>
	public static ArrayList CollectErrors()
	{
		// keepAddress is true, so TestFeature leaves the context address unchanged and the test
		// uses ClientSettings.Extended.
		return CollectEntries(FeatureKind.Default, null, true);
	}
	public static ArrayList CollectEntries(FeatureKind kind, string address, bool keepAddress)
	{
		// Entries generated up to one second before this call still count; ReadEvents stops its
		// backward scan at the first entry older than this.
		DateTime since = DateTime.Now.Subtract(new TimeSpan(0, 0, 1));
		// Overwrites the stored level on every run; a caller wanting the earlier value back needs
		// LoadCachedState before this and SyncStoredState after.
		WriteStoredState(diagnosticLevel);
		LogSeparator();
		LogInfo(Logger.Decode("", 5));
		LogInfo(string.Format(Logger.Decode("", 5), Logger.Decode("", 5), Environment.MachineName));
		LogInfo(string.Format(Logger.Decode("", 5), Logger.Decode("", 5), DateTime.Now.ToString(Logger.Decode("", 5))));
		LogInfo(string.Format(Logger.Decode("", 5), Logger.Decode("", 5), AssemblyInfo.GetEntryTitle(), AssemblyInfo.GetEntryAssemblyName()));
		LogInfo(string.Format(Logger.Decode("", 5), Logger.Decode("", 5), AssemblyInfo.GetCallingTitle(), AssemblyInfo.GetCallingAssemblyName()));
		LogInfo(string.Format(Logger.Decode("", 5), Logger.Decode("", 5), AssemblyInfo.ReadEntryFrameworkName(), AssemblyInfo.GetExecutingAssemblyName()));
		LogInfo(string.Format(Logger.Decode("", 5), Logger.Decode("", 5), ServicePointManager.EncryptionPolicy));
		LogReserved();
		LogInfo(string.Format(Logger.Decode("", 5), Logger.Decode("", 5), ServicePointManager.SecurityProtocol));

		// A non-empty address takes precedence over kind both for the test and for which
		// ReadEvents overload runs.
		bool flag = !string.IsNullOrEmpty(address);
		if (flag) {
			LogInfo(string.Format(Logger.Decode("", 5), Logger.Decode("", 5), address));
		}
		else {
			LogInfo(string.Format(Logger.Decode("", 5), Logger.Decode("", 5), EnumTextExtensions.ToName(kind)));
		}
		if (flag) {
			TestAddress(address);
		}
		else {
			TestFeature(kind, keepAddress);
		}
		bool flag2 = Environment.OSVersion.Version.CompareTo(legacyOsVersion) < 0;

		// The pause sits between the test and the log scan; DoEvents keeps the calling thread's
		// message queue serviced after each blocking sleep.
		Thread.Sleep(1500);
		Application.DoEvents();
		if (flag2) {
			Thread.Sleep(500);
			Application.DoEvents();
		}

		ArrayList result = new ArrayList();
		if (flag) {
			result = ReadEvents(since, address);
		}
		else {
			result = ReadEvents(since, kind);
		}

		LogSeparator();
		return result;
	}

	public static void LoadCachedState()
	{
		SetCachedState(ReadStoredState());
	}
	/// <summary>
	/// Writes only on a difference, and WriteStoredState skips -1, so a value that was missing
	/// before is never put back as missing.
	/// </summary>
	public static void SyncStoredState()
	{
		int stored = ReadStoredState();
		if (GetCachedState() != stored) {
			WriteStoredState(GetCachedState());
		}
	}

	private static void TestAddress(string address)
	{
		// An explicit address always tests with the default source and extended settings.
		ClientContext context = CreateContext(address);
		string source = GetDefaultSource();
		RunConnectionTest(context, true, source);
	}
	private static void TestFeature(FeatureKind kind, bool keepAddress)
	{
		ClientContext context = CreateContext(kind);
		if (!keepAddress) {
			// Without keepAddress, the default-kind address is rewritten by two substring
			// replacements before testing.
			context.SetAddress(context.GetAddress().Replace(Logger.Decode("", 4), Logger.Decode("", 4)).Replace(Logger.Decode("", 4), Logger.Decode("", 4)));
		}
		string source = GetSource(kind);
		RunConnectionTest(context, keepAddress, source);
	}

	/// <summary>
	/// Never throws: the outcome is only logged. result starts as Code23000, becomes Code23006 when
	/// no network is available, otherwise the Build code, then the CreateResult code if Build gave
	/// Code0. step records the last stage reached so a failure message names where it broke.
	/// </summary>
	private static void RunConnectionTest(ClientContext context, bool keepAddress, string source)
	{
		LogSeparator();
		string step = null;
		ErrorCode2 result = ErrorCode2.Code23000;
		string failure = null;
		try {
			step = Logger.Decode("", 1);
			if (!NetworkInterface.GetIsNetworkAvailable()) {
				result = ErrorCode2.Code23006;
			}
			else {
				step = Logger.Decode("", 1);
				ClientSettings settings = keepAddress ? ClientSettings.Extended : ClientSettings.Standard;
				step = Logger.Decode("", 1);
				ServiceClient client = null;
				try {
					try {
						string address = context.GetAddress();
						LogInfo(Logger.Decode("", 1));
						LogInfo(string.Format(Logger.Decode("", 1), Logger.Decode("", 1), address));
						// The finally below closes the channel even when Build or CreateResult
						// throws.
						client = new ServiceClient(settings, context, address);
						client.Configure(source);
						client.AutoReconnect = false;
						result = client.Build();
						if (result == ErrorCode2.Code0) {
							step = Logger.Decode("", 1);
							result = client.CreateResult();
						}
					}
					catch (Exception ex) {
						// Exceptions are mapped by ExceptionFormatter, falling back to Code23000
						// when none fits.
						result = ExceptionFormatter.ClassifyErrorAs(ex, ErrorCode2.Code23000);
						failure = Logger.Decode("", 1) + step + Logger.Decode("", 1) + ex.Message;
					}
				}
				finally {
					if (client != null) {
						client.CloseChannel();
					}
				}
			}
		}
		catch (Exception error) {
			// Catches failures before the client exists, such as the availability check throwing.
			result = ExceptionFormatter.ClassifyErrorAs(error, ErrorCode2.Code23000);
			failure = Logger.Decode("", 1) + step + Logger.Decode("", 1) + error.Message;
		}
		LogSeparator();
		LogInfo(Logger.Decode("", 1));
		// Any non-zero code is logged as an error together with PathSettings.DescribeCode text.
		if (result != ErrorCode2.Code0) {
			LogError(string.Format(Logger.Decode("", 1), Logger.Decode("", 1), PathSettings.DescribeCode(result)));
		}
		else {
			LogInfo(string.Format(Logger.Decode("", 1), Logger.Decode("", 1)));
		}
		if (!string.IsNullOrEmpty(failure)) {
			LogError(Logger.Decode("", 1) + failure);
		}
	}
	private static ClientContext CreateContext(string address)
	{
		ClientContext context = ClientContext.CreateDefault();
		// Two substrings are removed from the address before it replaces the placeholder; a null
		// or empty address keeps the default context unchanged.
		if (!string.IsNullOrEmpty(address)) {
			address = address.Replace(Logger.Decode("", 14), "");
			address = address.Replace(Logger.Decode("", 14), "");
			context.SetAddress(context.GetAddress().Replace(addressPlaceholder, address));
		}
		return context;
	}
	private static ClientContext CreateContext(FeatureKind kind)
	{
		ClientContext context = ClientContext.CreateDefault();
		// Kinds without a case, Option12 and Default among them, keep the placeholder unreplaced
		// in the address.
		switch (kind) {
		case FeatureKind.Option3:
			context.SetAddress(context.GetAddress().Replace(addressPlaceholder, StringKeys.ResourceKey3));
			break;
		case FeatureKind.Option6:
			context.SetAddress(context.GetAddress().Replace(addressPlaceholder, StringKeys.ResourceKey6));
			break;
		case FeatureKind.Option9:
			context.SetAddress(context.GetAddress().Replace(addressPlaceholder, StringKeys.ResourceKey9));
			break;
		case FeatureKind.Option17:
			context.SetAddress(context.GetAddress().Replace(addressPlaceholder, Logger.Decode("", 17)));
			break;
		case FeatureKind.Option18:
			context.SetAddress(context.GetAddress().Replace(addressPlaceholder, StringKeys.ResourceKey12));
			break;
		case FeatureKind.Option19:
			context.SetAddress(context.GetAddress().Replace(addressPlaceholder, StringKeys.ResourceKey13));
			break;
		case FeatureKind.Option20:
			context.SetAddress(context.GetAddress().Replace(addressPlaceholder, Logger.Decode("", 17)));
			break;
		case FeatureKind.Option21:
			context.SetAddress(context.GetAddress().Replace(addressPlaceholder, Logger.Decode("", 17)));
			break;
		}
		return context;
	}
	private static void LogReserved()
	{
	}

	public static int GetCachedState()
	{
		return cachedState;
	}
	private static void SetCachedState(int state)
	{
		cachedState = state;
	}

	private static int ReadStoredState()
	{
		int result = -1;
		try {
			// Registry.GetValue returns null when the key is absent, so the cast throws and the
			// catch yields -1; a value that is not a DWORD fails the cast the same way.
			result = (int)Registry.GetValue(registryKeyPath, registryValueName, -1);
		} catch {
		}
		return result;
	}
	private static void WriteStoredState(int level)
	{
		try {
			// Skips -1 and skips the write when the stored value already equals level; errors such
			// as denied access are swallowed.
			if (level != -1 && ReadStoredState() != level) {
				Registry.SetValue(registryKeyPath, registryValueName, level, RegistryValueKind.DWord);
			}
		}
		catch {
		}
	}

	private static ArrayList ReadEvents(DateTime since, string address)
	{
		string source = GetDefaultSource();
		// The address only selects this overload; reading always uses the default source.
		return ReadEvents(since, source, GetDefaultShortSource());
	}
	private static ArrayList ReadEvents(DateTime since, FeatureKind kind)
	{
		string source = GetSource(kind);
		return ReadEvents(since, source, GetShortSource(kind));
	}
	/// <summary>
	/// Always returns a list: on every failure or empty result it holds a single Cookie carrying a
	/// message. Entries are scanned from the last index backwards and the scan ends at the first
	/// one older than since, so it relies on the log's chronological order.
	/// </summary>
	private static ArrayList ReadEvents(DateTime since, string source, string shortSource)
	{
		ArrayList arrayList = new ArrayList();
		LogSeparator();
		LogInfo(string.Format(Logger.Decode("", 11), Logger.Decode("", 11)));
		LogSeparator();
		bool flag = Environment.OSVersion.Version.CompareTo(legacyOsVersion) < 0;
		try
		{
			if (!EventLog.Exists(Logger.Decode("", 11)))
			{
				LogError(string.Format(Logger.Decode("", 11), Logger.Decode("", 11)));
				arrayList.Add(Cookie.FromValue(Logger.Decode("", 11)));
				return arrayList;
			}
			EventLog eventLog = new EventLog(Logger.Decode("", 11));
			int entryCount = 0;
			try
			{
				// Reading the entry collection can throw SecurityException when the process lacks
				// access to this log; that is reported and returned as a Cookie.
				entryCount = eventLog.Entries.Count;
			}
			catch (SecurityException ex)
			{
				LogError(string.Format(Logger.Decode("", 11), Logger.Decode("", 11), ex.Message));
				LogNotice(string.Format(Logger.Decode("", 11), Logger.Decode("", 11)));
				arrayList.Add(Cookie.FromValue(Logger.Decode("", 11)));
				return arrayList;
			}
			if (entryCount == 0)
			{
				LogError(string.Format(Logger.Decode("", 11), Logger.Decode("", 11)));
				arrayList.Add(Cookie.FromValue(Logger.Decode("", 11)));
				return arrayList;
			}
			int found = 0;
			for (int index = eventLog.Entries.Count - 1; index >= 0; index--)
			{
				EventLogEntry entry = eventLog.Entries[index];
				if (entry == null || string.IsNullOrEmpty(entry.Message))
				{
					continue;
				}
				DateTime generated = entry.TimeGenerated;
				if (generated.CompareTo(since) < 0)
				{
					break;
				}
				// Only entries from one source name (compared case-insensitively) with InstanceId
				// 36880 are considered.
				if (string.Compare(entry.Source, Logger.Decode("", 11), true) != 0 || entry.InstanceId != 36880L)
				{
					continue;
				}
				// Legacy path collects every matching entry, separating each after the first; the
				// other path returns at the first entry passing IsRelevant.
				if (flag)
				{
					found++;
					if (found > 1)
					{
						LogSeparator();
					}
					string text = FormatCodes(entry.Message);
					string name = ReadName(entry.Message);
					int code = ReadCode(entry.Message);
					// A missing or default name is replaced with a fixed one only when the parsed
					// code is known to ErrorCodeHelper.
					if (IsDefaultName(name) && ErrorCodeHelper.IsKnown(code))
					{
						name = Logger.Decode("", 11);
						text = text.Replace(Logger.Decode("", 11), name);
					}
					generated = entry.TimeGenerated;
					text = text + string.Format(Logger.Decode("", 11), generated.ToString(Logger.Decode("", 11)));
					LogInfo(text);
					arrayList.Add(Cookie.Create(text, entry.TimeGenerated));
				}
				else
				{
					if (!IsRelevant(entry.Message))
					{
						continue;
					}
					found++;
					string text = FormatCodes(entry.Message);
					string name = ReadName(entry.Message);
					int code = ReadCode(entry.Message);
					if (IsDefaultName(name) && ErrorCodeHelper.IsKnown(code))
					{
						name = Logger.Decode("", 11);
						text = text.Replace(Logger.Decode("", 11), name);
					}
					text = text + string.Format(Logger.Decode("", 11), generated.ToString(Logger.Decode("", 11)));
					if (IsVerbose)
					{
						text = CleanLines(text);
						LogInfo(text);
					}
					else
					{
						// The short form removes two fixed substrings and the source text, then
						// trims, before blank-only marker lines are cleaned.
						LogInfo(CleanLines(text.Replace(Logger.Decode("", 11), "").Replace(Logger.Decode("", 11), "").Replace(source, "").Trim()));
					}
					arrayList.Add(Cookie.Create(text, entry.TimeGenerated));
					return arrayList;
				}
			}
			if (found == 0)
			{
				LogWarning(string.Format(Logger.Decode("", 11), Logger.Decode("", 11)));
				arrayList.Add(Cookie.FromValue(Logger.Decode("", 11)));
			}
		}
		catch (Exception ex)
		{
			LogError(string.Format(Logger.Decode("", 11), Logger.Decode("", 11), ex.Message));
			arrayList.Add(Cookie.FromValue(ex.Message));
		}
		return arrayList;
	}
	/// <summary>
	/// Splits into non-blank lines and, for each of two markers, drops the first line containing it
	/// if nothing but whitespace remains without the marker; index &gt; 0 means the first line is
	/// never dropped. Example: A, marker, B becomes A and B joined by the separator. If nothing was
	/// dropped the original text is returned unchanged, blank lines included.
	/// </summary>
	private static string CleanLines(string text)
	{
		if (string.IsNullOrEmpty(text)) {
			return text;
		}
		string[] array = StringArrays.RemoveBlank(text.Split(new char[]{
			'\n',
			'\r'
		}, StringSplitOptions.RemoveEmptyEntries));
		string[] markers = new string[] { Logger.Decode("", 3), Logger.Decode("", 3) };
		bool changed = false;
		foreach (string marker in markers)
		{
			int index = StringArrays.IndexOfContaining(array, marker);
			if (index > 0 && string.IsNullOrWhiteSpace(array[index].Replace(marker, "")))
			{
				array[index] = null;
				changed = true;
			}
		}
		if (changed) {
			array = StringArrays.RemoveNulls(array);
			text = string.Join(Logger.Decode("", 3), array);
		}
		return text;
	}
	/// <summary>
	/// For each line containing the marker, parses the rest as hex and appends
	/// ErrorCodeHelper.GetText's description; any exception returns the original message. Rejoining
	/// also removes empty lines, since the split discarded them.
	/// </summary>
	private static string FormatCodes(string message)
	{
		try
		{
			if (!string.IsNullOrEmpty(message))
			{
				string[] array = message.Split(new char[]
				{
					'\r',
					'\n'
				}, StringSplitOptions.RemoveEmptyEntries);
				int num = StringArrays.Count(array);
				if (num > 0)
				{
					for (int i = 0; i < num; i = checked(i + 1))
					{
						string text = array[i];
						if (string.IsNullOrEmpty(text))
						{
							continue;
						}
						string text2 = Logger.Decode("", 0);
						int num2 = text.IndexOf(text2, 0, StringComparison.InvariantCultureIgnoreCase);
						if (num2 < 0)
						{
							continue;
						}
						string text3 = text.Substring(num2 + text2.Length);
						if (string.IsNullOrEmpty(text3))
						{
							continue;
						}
						text3 = text3.Trim();
						if (text3.StartsWith(Logger.Decode("", 0)) || text3.StartsWith(Logger.Decode("", 0)))
						{
							// Hex parsing rejects a prefix, so two characters are stripped when
							// either prefix is present. Negative results are skipped: FFFFFFFF
							// parses as -1.
							text3 = text3.Substring(2);
						}
						int code = -1;
						if (int.TryParse(text3, NumberStyles.HexNumber, null, out code) && code >= 0)
						{
							string description = ErrorCodeHelper.GetText(code);
							if (!string.IsNullOrEmpty(description))
							{
								array[i] = string.Format(Logger.Decode("", 0), text, description);
							}
						}
					}
					message = string.Join(Logger.Decode("", 0), array);
				}
			}
		}
		catch
		{
		}
		return message;
	}
	private static bool IsRelevant(string message)
	{
		// IndexOf must be above zero, so a keyword at the very start of the message does not
		// count.
		return !string.IsNullOrEmpty(message) && ((message.IndexOf(secondaryKeyword, 0, StringComparison.CurrentCultureIgnoreCase) > 0) || (message.IndexOf(primaryKeyword, 0, StringComparison.CurrentCultureIgnoreCase) > 0));
	}
	/// <summary>
	/// Returns the first line's parsed non-negative hex code after codeMarker, or -1 when none
	/// parses or anything throws.
	/// </summary>
	private static int ReadCode(string message)
	{
		try
		{
			if (!string.IsNullOrEmpty(message))
			{
				string[] array = message.Split(new char[]
				{
					'\r',
					'\n'
				}, StringSplitOptions.RemoveEmptyEntries);
				int num = StringArrays.Count(array);
				for (int i = 0; i < num; i = checked(i + 1))
				{
					string text = array[i];
					if (string.IsNullOrEmpty(text))
					{
						continue;
					}
					int num2 = text.IndexOf(codeMarker, 0, StringComparison.InvariantCultureIgnoreCase);
					if (num2 < 0)
					{
						continue;
					}
					string value = text.Substring(num2 + codeMarker.Length);
					if (string.IsNullOrEmpty(value))
					{
						continue;
					}
					value = value.Trim();
					if (value.StartsWith(Logger.Decode("", 10)) || value.StartsWith(Logger.Decode("", 10)))
					{
						value = value.Substring(2);
					}
					int result = -1;
					if (int.TryParse(value, NumberStyles.HexNumber, null, out result) && result >= 0)
					{
						return result;
					}
				}
			}
		}
		catch
		{
		}
		return -1;
	}
	/// <summary>
	/// Returns the trimmed text after nameMarker on the first line where something follows it; a
	/// whitespace-only remainder gives an empty string, and no match gives null.
	/// </summary>
	private static string ReadName(string message)
	{
		try
		{
			if (!string.IsNullOrEmpty(message))
			{
				string[] array = message.Split(new char[]
				{
					'\r',
					'\n'
				}, StringSplitOptions.RemoveEmptyEntries);
				int num = StringArrays.Count(array);
				for (int i = 0; i < num; i = checked(i + 1))
				{
					string text = array[i];
					if (string.IsNullOrEmpty(text))
					{
						continue;
					}
					int num2 = text.IndexOf(nameMarker, 0, StringComparison.InvariantCultureIgnoreCase);
					if (num2 < 0)
					{
						continue;
					}
					string value = text.Substring(num2 + nameMarker.Length);
					if (string.IsNullOrEmpty(value))
					{
						continue;
					}
					return value.Trim();
				}
			}
		}
		catch
		{
		}
		return null;
	}

	/// <summary>
	/// True for null, empty, or a case-insensitive match with the default name.
	/// </summary>
	private static bool IsDefaultName(string name)
	{
		bool result;
		if (string.IsNullOrEmpty(name))
		{
		}
		else if (string.Compare(name, Logger.Decode("", 19), true) != 0)
		{
			result = false;
			return result;
		}
		result = true;
		return result;
	}

	public static void AddReportHandler(ReportHandler handler)
	{
		// Lock-free add: if another thread changed reportHandler between the read and
		// CompareExchange, the loop retries with the newer value.
		ReportHandler current = reportHandler;
		ReportHandler previous;
		do
		{
			previous = current;
			ReportHandler combined = (ReportHandler)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange(ref reportHandler, combined, previous);
		}
		while (current != previous);
	}

	public static void RemoveReportHandler(ReportHandler handler)
	{
		ReportHandler current = reportHandler;
		ReportHandler previous;
		do
		{
			previous = current;
			ReportHandler remaining = (ReportHandler)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange(ref reportHandler, remaining, previous);
		}
		while (current != previous);
	}

	private static void RaiseReport(LogEntry entry)
	{
		try
		{
			// The local copy keeps a concurrent removal from nulling the delegate between the
			// check and the call; exceptions from subscribers are swallowed so reporting cannot
			// end a diagnosis.
			ReportHandler handler = reportHandler;
			if (handler != null && entry != null)
			{
				handler(null, entry);
			}
		}
		catch
		{
		}
	}
	private static void Report(LogEntry entry)
	{
		RaiseReport(entry);
	}

	private static void LogSeparator()
	{
		Report(new LogEntry(LogLevel.Info, Logger.Decode("", 4)));
	}
	private static void LogInfo(string text)
	{
		Report(new LogEntry(LogLevel.Info, text));
	}
	private static void LogError(string text)
	{
		Report(new LogEntry(null, LogLevel.Error, text));
	}
	private static void LogWarning(string text)
	{
		Report(new LogEntry(LogLevel.Warning, text));
	}
	private static void LogNotice(string text)
	{
		Report(new LogEntry(LogLevel.Notice, text));
	}

	public delegate void ReportHandler(object sender, LogEntry entry);
}
