using System;
using System.Collections.Generic;

// The prerequisite checks of a deployment, against what this machine has: VC++ runtimes, the .NET Framework,
// the Windows version and this program's version. Initialize forgets what was detected, so that the next
// check looks again (after the user installed something).
public static class CompatibilityGate
{
	// whether each .NET version asked for was found
	private static Dictionary<DotNetVersion, bool> frameworks = new Dictionary<DotNetVersion, bool>();

	public static void Initialize()
	{
		frameworks.Clear();
	}

	public static bool IsEntryValid(VcRedistVersion version)
	{
		return NodeTree.IsInstalled(version);
	}

	// The runtime or a later one of the same architecture.
	public static bool CanUseEntry(VcRedistVersion version)
	{
		return NodeTree.IsRedistInstalled(version);
	}

	public static bool IsPermitted(DotNetVersion version)
	{
		if (!frameworks.ContainsKey(version))
		{
			DotNetFrameworkInfo framework = new DotNetFrameworkInfo();
			framework.UpdateFramework(version);
			framework.DetectFromRegistry();
			frameworks[version] = framework.GetIsEnabled();
		}
		return frameworks[version];
	}

	public static bool IsVersionSupported(Version version)
	{
		return Environment.OSVersion.Version.CompareTo(version) >= 0;
	}

	public static bool IsVersionCurrent(Version version)
	{
		return EnvironmentPaths.IsSupported(version);
	}
}
