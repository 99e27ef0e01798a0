using System;
using System.IO;

// The installation log file: once started, every log entry is added to it.
public static class Logger2
{
	public static string FilePath = Path.Combine(Path.GetTempPath(), "Installer.log");

	private static bool enabled;

	public static bool IsEnabled()
	{
		return enabled;
	}

	public static void Run()
	{
		if (enabled)
		{
			return;
		}
		enabled = true;
		Logger.AddLogHandler(Write);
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
