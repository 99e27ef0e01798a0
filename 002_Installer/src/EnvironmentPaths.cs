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
}
