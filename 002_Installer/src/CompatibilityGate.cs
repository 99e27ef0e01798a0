using System;

// The prerequisite checks of a deployment, against what this machine has: VC++ runtimes, the .NET Framework,
// the Windows version and this program's version. Initialize forgets what was detected, so that the next
// check looks again (after the user installed something).
public static class CompatibilityGate
{
	private static DotNetFrameworkInfo framework;

	public static void Initialize()
	{
		framework = null;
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
		if (framework == null)
		{
			framework = new DotNetFrameworkInfo();
			framework.DetectFromRegistry();
		}
		return framework.GetFramework() >= version;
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
