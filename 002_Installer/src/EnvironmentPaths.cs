using System;
using System.Reflection;
using System.Collections.Generic;

public static class EnvironmentPaths
{
	private static List<string> quinaryList = new List<string>();

	public static List<BuildInfo> senaryList = new List<BuildInfo>();

	public static List<string> get_quinaryList()
	{
		return quinaryList;
	}

	public static List<BuildInfo> get_senaryList()
	{
		return senaryList;
	}

	// A version is met when the running program is not older (003's DiagnosticLog.IsVersionAllowed).
	public static bool IsSupported(Version version)
	{
		Version installed = (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version;
		return version != null && installed.CompareTo(version) >= 0;
	}

	// Set while a deployment runs, with the source it runs from.
	public static bool Active;

	public static Source2 Mode;

	// Lists the VC++ runtimes this machine has (or the one named).
	public static void Report(string name)
	{
		quinaryList.Clear();
		foreach (VcRedistVersion version in Enum.GetValues(typeof(VcRedistVersion)))
		{
			if (version != default(VcRedistVersion) && (name == null || name == version.ToString()) && NodeTree.IsInstalled(version))
			{
				quinaryList.Add(version.ToString());
			}
		}
	}

	// Writes a titled report to the log: the runtimes when asked for, then the operating system.
	public static void Emit(string title, bool builds, bool frameworks, bool runtimes, bool software, bool paths, bool services, bool drives, bool network)
	{
		Logger.Write(new LogEntry(LogLevel.Info, title));
		if (runtimes)
		{
			foreach (string entry in quinaryList)
			{
				Logger.Write(new LogEntry(LogLevel.Info, PatchNode.InfoPrefix + entry));
			}
		}
		Logger.Write(new LogEntry(LogLevel.Info, PatchNode.InfoPrefix + Environment.OSVersion.VersionString));
	}
}
