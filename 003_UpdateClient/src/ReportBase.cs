using System;
using System.Windows.Forms;

// the base of the diagnosis reports (DiagnosticsRunner, NetworkDiagnostics): their lines go to the log; rz, sa and
// sb indent a section, its items and their details; rt turns the trace route on, rs the administrator hint
public abstract class ReportBase
{
	public static string rz = "";

	public static string sa = "    ";

	public static string sb = "        ";

	public static bool rt = true;

	public static bool rs = true;

	// the lines said before a report starts; false when there is nothing to say
	public static bool a(string[] messages)
	{
		if (messages == null)
		{
			return false;
		}
		foreach (string message in messages)
		{
			if (!string.IsNullOrEmpty(message))
			{
				ReportBase.a(message);
			}
		}
		return true;
	}

	public static void a()
	{
		Logger.Write(new LogEntry(LogLevel2.a, ""));
	}

	public static void a(string text)
	{
		Logger.Write(new LogEntry(LogLevel2.d, text));
	}

	public static void a(string text, bool emphasized)
	{
		Logger.Write(new LogEntry(LogLevel2.a, text, emphasized));
	}

	public static void a(object source, string text)
	{
		Logger.Write(new LogEntry(source, LogLevel2.h, text));
	}

	// lets the window draw the lines so far
	public static void b()
	{
		Application.DoEvents();
	}

	public static void c(string text)
	{
		Logger.Write(new LogEntry(LogLevel2.a, text));
	}

	protected void a(LogLevel level)
	{
		Logger.Write(new LogEntry(level));
	}

	// the report's head: when, who, on which system and runtime
	protected void g()
	{
		ReportBase.c(rz + DateTime.Now.ToString("u"));
	}

	protected void e()
	{
		ReportBase.c(sa + Environment.UserDomainName + "\\" + Environment.UserName + " @ " + Environment.MachineName);
	}

	protected void d()
	{
		ReportBase.c(sa + Environment.OSVersion.VersionString + (Environment.Is64BitOperatingSystem ? " (64 bit)" : " (32 bit)"));
	}

	protected void c()
	{
		ReportBase.c(sa + ".NET " + Environment.Version.ToString());
	}
}
