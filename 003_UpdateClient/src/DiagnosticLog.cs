/*
 * Formats version text for display, checks a version against a lazily loaded profile, and sends
 * log entries to subscribed handlers. Handlers live in one multicast delegate that AddHandler and
 * RemoveHandler swap atomically. Each logging method builds a LogEntry and passes it through Emit
 * to Dispatch, which calls the delegate only while Initialized is set.
 */
using System;
using System.Threading;

public static partial class DiagnosticLog
{
	/// <summary>
	/// If parsing or formatting throws, the empty catch leaves result at the default text plus
	/// suffix; empty versionText is parsed as the default text.
	/// </summary>
	private static string FormatVersion(string edition, string versionText)
	{
		string defaultVersion = Resource.DefaultVersionText;
		string suffix = Resource.ab;
		string result = defaultVersion + suffix;
		if (string.IsNullOrEmpty(versionText))
		{
			versionText = defaultVersion;
		}
		try
		{
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			Version version = new Version(versionText);
			if (version != null)
			{
				stringBuilder.AppendFormat(Resource.MajorVersionFormat, version.Major);
				stringBuilder.AppendFormat(Resource.MinorVersionFormat, version.Minor);
				stringBuilder.AppendFormat(Resource.BuildNumberFormat, version.Build);
				// Revision is -1 for three-part text such as "2.1.5", so the build shows as 0.
				if (version.Revision != -1)
				{
					stringBuilder.AppendFormat(" (Build {0})", version.Revision);
				}
				else
				{
					stringBuilder.AppendFormat(" (Build {0})", 0);
				}
			}
			if (string.IsNullOrEmpty(edition))
			{
				stringBuilder.Append(Resource.bx);
			}
			else if (edition.IndexOf(Resource.br, StringComparison.InvariantCultureIgnoreCase) > 0)
			{
				stringBuilder.Append(Resource.bs);
			}
			else if (edition.IndexOf(Resource.bu, StringComparison.InvariantCultureIgnoreCase) > 0)
			{
				stringBuilder.Append(Resource.bv);
			}
			else
			{
				stringBuilder.Append(Resource.bt);
			}
			result = stringBuilder.ToString();
		}
		catch
		{
		}
		return result;
	}

	public static bool IsVersionAllowed(Version version)
	{
		Profile.avm = false;
		// The profile is created and loaded on the first call only, then reused.
		if (profile == null)
		{
			profile = new Profile();
			profile.LoadInstalledVersion();
		}
		return profile.IsVersionMet(version);
	}

	public static void AddHandler(LogHandler handler)
	{
		LogHandler current = handlers;
		LogHandler previous;
		// If another thread changed handlers since it was read, CompareExchange returns the newer
		// value and the loop retries against it.
		do
		{
			previous = current;
			LogHandler combined = (LogHandler)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange(ref handlers, combined, previous);
		}
		while ((object)current != previous);
	}

	public static void RemoveHandler(LogHandler handler)
	{
		LogHandler current = handlers;
		LogHandler previous;
		do
		{
			previous = current;
			LogHandler remaining = (LogHandler)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange(ref handlers, remaining, previous);
		}
		while ((object)current != previous);
	}

	private static void Dispatch(LogEntry entry)
	{
		try
		{
			// The local copy cannot be nulled by a concurrent RemoveHandler between the check and
			// the call; handler exceptions are swallowed.
			LogHandler handler = handlers;
			if (Initialized)
			{
				if (handler != null && entry != null)
				{
					handler(null, entry);
				}
			}
		}
		catch
		{
		}
	}

	private static void Emit(LogEntry entry)
	{
		Dispatch(entry);
	}

	private static void LogInfo(string message)
	{
		Emit(new LogEntry(LogLevel2.a, message));
	}

	private static void LogWarning(string message)
	{
		Emit(new LogEntry(LogLevel2.h, message));
	}

	private static void LogMessage(string message)
	{
		// Messages are dropped unless IsLocked is true.
		if (IsLocked)
		{
			Emit(new LogEntry(LogLevel2.a, message));
		}
	}

	public delegate void LogHandler(object sender, LogEntry entry);
}
