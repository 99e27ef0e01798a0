using System;
using System.IO;

// The install log file: once started (CountMatches), every line of the update client's log is added to it.
public static class ChangeNotifier
{
	public static string FilePath = Path.Combine(Path.GetTempPath(), "UpdateClient.log");

	private static bool ready;

	public static bool IsReady()
	{
		return ready;
	}

	public static void CountMatches()
	{
		if (ready)
		{
			return;
		}
		ready = true;
		DiagnosticLog.AddHandler(Write);
	}

	private static void Write(object sender, LogEntry entry)
	{
		try
		{
			File.AppendAllText(FilePath, entry.EntryTime().ToString("s") + " " + entry.EntryLevel() + " " + entry.EntryText() + Environment.NewLine);
		}
		catch
		{
		}
	}
}
