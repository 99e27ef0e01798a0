using System;
using UtilityCommon;

public static class VersionUtil
{
	private static VcRedistDetector2 redistDetector;

	// the redistributable is installed: found by its registry keys, or as an installed program of at least that version
	public static bool a(eVCRedistVersion version, Version minimum)
	{
		if (redistDetector == null)
		{
			DiagnosticLog.Reset();
			redistDetector = new VcRedistDetector2();
			redistDetector.LoadEntries();
		}
		return VcRedistDetector2.IsRedistInstalled(version) || VcRedistDetector2.IsVersionMatch(version, minimum);
	}

	// a component of at least that version is installed
	public static bool b(Version minimum)
	{
		return ScanHost.IsVersionPresent(minimum) || ComponentRegistry.HasEntryForVersion(minimum);
	}

	public static bool a(eVCRedistVersion version)
	{
		return a(version, new Version(0, 0));
	}

	public static bool b(eVCRedistVersion version)
	{
		return a(version);
	}

	// the .NET Framework version is installed (registry, through ArgumentBuilder)
	public static bool a(eNetVersion version)
	{
		ArgumentBuilder framework = new ArgumentBuilder();
		framework.a(version);
		framework.r();
		return framework.d();
	}

	// scan again after an install
	public static void b()
	{
		redistDetector = null;
	}
}
