using System;
using System.Windows.Forms;

// the base of the diagnosis reports (DiagnosticsRunner, NetworkDiagnostics): their lines go to the log; rz, sa and
// sb indent a section, its items and their details; rt turns the trace route on, rs the administrator hint
public abstract class ReportBase
{
	public static string SectionIndent = "";

	public static string ItemIndent = "    ";

	public static string DetailIndent = "        ";

	public static bool TraceRouteEnabled = true;

	public static bool AdminCheckEnabled = true;

	// the lines said before a report starts; false when there is nothing to say
	public static bool WriteNoticeLines(string[] messages)
	{
		if (messages == null)
		{
			return false;
		}
		foreach (string message in messages)
		{
			if (!string.IsNullOrEmpty(message))
			{
				ReportBase.WriteNotice(message);
			}
		}
		return true;
	}

	public static void WriteBlankLine()
	{
		Logger.Write(new LogEntry(LogLevel2.a, ""));
	}

	public static void WriteNotice(string text)
	{
		Logger.Write(new LogEntry(LogLevel2.d, text));
	}

	public static void WriteEmphasizedInfo(string text, bool emphasized)
	{
		Logger.Write(new LogEntry(LogLevel2.a, text, emphasized));
	}

	public static void WriteError(object source, string text)
	{
		Logger.Write(new LogEntry(source, LogLevel2.h, text));
	}

	// lets the window draw the lines so far
	public static void PumpWindowEvents()
	{
		Application.DoEvents();
	}

	public static void WriteInfo(string text)
	{
		Logger.Write(new LogEntry(LogLevel2.a, text));
	}

	protected void SendLogCommand(LogLevel level)
	{
		Logger.Write(new LogEntry(level));
	}

	// the report's head: when, who, on which system and runtime
	protected void WriteTimestamp()
	{
		ReportBase.WriteInfo(SectionIndent + DateTime.Now.ToString("u"));
	}

	protected void WriteUserAndMachine()
	{
		ReportBase.WriteInfo(ItemIndent + Environment.UserDomainName + "\\" + Environment.UserName + " @ " + Environment.MachineName);
	}

	protected void WriteOsVersion()
	{
		ReportBase.WriteInfo(ItemIndent + Environment.OSVersion.VersionString + (Environment.Is64BitOperatingSystem ? " (64 bit)" : " (32 bit)"));
	}

	protected void WriteRuntimeVersion()
	{
		ReportBase.WriteInfo(ItemIndent + ".NET " + Environment.Version.ToString());
	}
}
