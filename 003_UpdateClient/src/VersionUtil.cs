using System;
using UtilityCommon;

public static class VersionUtil
{
	private static VcRedistDetector2 redistDetector;

	// the redistributable is installed: found by its registry keys, or as an installed program of at least that version
	public static bool IsRedistPresent(eVCRedistVersion version, Version minimum)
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
	public static bool IsComponentInstalled(Version minimum)
	{
		return ScanHost.IsVersionPresent(minimum) || ComponentRegistry.HasEntryForVersion(minimum);
	}

	public static bool IsInstalled(eVCRedistVersion version)
	{
		return IsRedistPresent(version, new Version(0, 0));
	}

	public static bool IsInstalled(eVCRedistVersion version, Version minimum)
	{
		return IsRedistPresent(version, minimum);
	}

	public static bool IsInstalled(eNetVersion version)
	{
		return FrameworkScanner.IsVersionInstalled(version);
	}

	public static bool IsInstalled(Version minimum)
	{
		return IsComponentInstalled(minimum);
	}

	// the system is at least of that version
	public static bool IsSupported(Version minimum)
	{
		return Environment.OSVersion.Version.CompareTo(minimum) >= 0;
	}

	// the next check reads the installed runtimes again
	public static void Refresh()
	{
		redistDetector = null;
	}

	// the names of the prerequisites that are not installed, and the system version when this one is older
	public static System.Collections.ArrayList FindMissing(eNetVersion netVersion, System.Collections.ArrayList redists, Version system)
	{
		System.Collections.ArrayList missing = new System.Collections.ArrayList();
		if (redists != null)
		{
			foreach (eVCRedistVersion redist in redists)
			{
				if (redist != default(eVCRedistVersion) && !IsInstalled(redist))
				{
					missing.Add(ConfigValueMapper.ToDisplayName(redist));
				}
			}
		}
		if (netVersion != default(eNetVersion) && !IsInstalled(netVersion))
		{
			missing.Add(ConfigValueMapper.GetNetVersionName(netVersion));
		}
		if (system != null && !IsSupported(system))
		{
			missing.Add(system.ToString());
		}
		return missing;
	}
}

