/*
 * Decides whether a given Visual C++ redistributable version is installed, and compares an install
 * against a file version. IsInstalled first scans the shared entryIndex of detectors and falls
 * back to IsVersionPresent, which searches DiagnosticLog hints and then its install records.
 * IsVersionMatch reads the same records, and the last two methods add and remove handlers on a
 * shared delegate field without locks.
 */
using System;
using System.Collections;
using System.Threading;
using UtilityCommon;

public partial class VcRedistDetector2 : CacheBase
{
	/// <summary>
	/// Any exception while scanning the index is swallowed, so a broken index still falls back to
	/// IsVersionPresent.
	/// </summary>
	public static bool IsInstalled(eVCRedistVersion evcVersion)
	{
		try
		{
			if (entryIndex != null)
			{
				foreach (DictionaryEntry entry in entryIndex)
				{
					VcRedistDetector detector = (VcRedistDetector)entry.Value;
					// A null entry is skipped, and a non-detector value throws on the cast, which
					// ends the scan and leads to the fallback.
					if (detector != null && detector.Version() == evcVersion && detector.IsVersionEightOrLater())
					{
						return true;
					}
				}
			}
		}
		catch
		{
		}
		return IsVersionPresent(evcVersion);
	}

	private static bool IsVersionPresent(eVCRedistVersion evcVersion)
	{
		try
		{
			// A version whose numeric value is below MaxCount is reported absent here without
			// looking at the log.
			if ((int)evcVersion < MaxCount)
			{
				return false;
			}
			if (DiagnosticLog.Hints != null && DiagnosticLog.Hints.Count > 0)
			{
				string firstKey = null;
				string secondKey = null;
				switch (evcVersion)
				{
				case eVCRedistVersion.eVCR2005x64sp1:
					firstKey = Localizer.b("", 3);
					secondKey = Localizer.b("", 3);
					break;
				case eVCRedistVersion.eVCR2005x86sp1:
					firstKey = Localizer.b("", 3);
					secondKey = Localizer.b("", 3);
					break;
				case eVCRedistVersion.eVCR2015x64:
					firstKey = Localizer.b("", 3);
					secondKey = Localizer.b("", 3);
					break;
				case eVCRedistVersion.eVCR2015x86:
					firstKey = Localizer.b("", 3);
					secondKey = Localizer.b("", 3);
					break;
				case eVCRedistVersion.eVCR2017x64:
					firstKey = Localizer.b("", 3);
					secondKey = Localizer.b("", 3);
					break;
				case eVCRedistVersion.eVCR2017x86:
					firstKey = Localizer.b("", 3);
					secondKey = Localizer.b("", 3);
					break;
				case eVCRedistVersion.eVCR2019x64:
					firstKey = Localizer.b("", 3);
					secondKey = Localizer.b("", 3);
					break;
				case eVCRedistVersion.eVCR2019x86:
					firstKey = Localizer.b("", 3);
					secondKey = Localizer.b("", 3);
					break;
				case eVCRedistVersion.eVCR2022x64:
					firstKey = Localizer.b("", 3);
					secondKey = Localizer.b("", 3);
					break;
				case eVCRedistVersion.eVCR2022x86:
					firstKey = Localizer.b("", 3);
					secondKey = Localizer.b("", 3);
					break;
				}
				// Versions not named in the switch leave both keys null, which skips the hint scan
				// but still allows the record check below. A hint counts only when a single string
				// contains both keys.
				if (firstKey != null && secondKey != null)
				{
					foreach (string hint in DiagnosticLog.Hints)
					{
						if (!string.IsNullOrEmpty(hint) && hint.Contains(firstKey) && hint.Contains(secondKey))
						{
							return true;
						}
					}
				}
			}
			if (DiagnosticLog.Tags != null && DiagnosticLog.Tags.Count > 0)
			{
				// Records must match both the release year and the architecture that
				// ConfigValueMapper derives from the version.
				int releaseYear = ConfigValueMapper.GetReleaseYear(evcVersion);
				Architecture architecture = ConfigValueMapper.GetArchitecture(evcVersion);
				foreach (InstallRecord record in DiagnosticLog.Tags)
				{
					if (record != null && record.GetRecordReleaseYear() == releaseYear && record.GetRecordArchitecture() == architecture)
					{
						return true;
					}
				}
			}
		}
		catch
		{
		}
		// Reached when nothing matched or when any step threw.
		return false;
	}

	public static bool IsVersionMatch(eVCRedistVersion evcVersion, Version fileVersion)
	{
		if (fileVersion == null)
		{
			return false;
		}
		// Records are first filtered by display name, then checked by year: a year of 2015 or
		// later uses CoversVersion, while 2013, for example, uses IsSameYearAndAtLeast.
		int releaseYear = ConfigValueMapper.GetReleaseYear(evcVersion);
		string displayName = ConfigValueMapper.GetDisplayName(evcVersion);
		if (DiagnosticLog.Tags == null || DiagnosticLog.Tags.Count <= 0)
		{
			return false;
		}
		foreach (InstallRecord record in DiagnosticLog.Tags)
		{
			// Each record has its own try, so a null or failing record is skipped instead of
			// ending the search.
			try
			{
				if (!record.MatchesLabel(displayName))
				{
					continue;
				}
				if (releaseYear >= 2015)
				{
					if (record.CoversVersion(releaseYear, fileVersion))
					{
						return true;
					}
				}
				else if (record.IsSameYearAndAtLeast(releaseYear, fileVersion))
				{
					return true;
				}
			}
			catch
			{
			}
		}
		return false;
	}

	public static void AddInstallationChanged(InstallationChangedHandler handler)
	{
		// Lock-free add. If another thread replaced the field after it was read, CompareExchange
		// returns that newer value, and the loop combines again from it.
		InstallationChangedHandler current = installationChangedHandler;
		InstallationChangedHandler previous;
		do
		{
			previous = current;
			InstallationChangedHandler combined = (InstallationChangedHandler)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange(ref installationChangedHandler, combined, previous);
		}
		while ((object)current != (object)previous);
	}

	public static void RemoveInstallationChanged(InstallationChangedHandler handler)
	{
		// Works the same way as the add. Removing a handler that is not present leaves the list
		// unchanged, and removing the last one leaves the field null.
		InstallationChangedHandler current = installationChangedHandler;
		InstallationChangedHandler previous;
		do
		{
			previous = current;
			InstallationChangedHandler remaining = (InstallationChangedHandler)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange(ref installationChangedHandler, remaining, previous);
		}
		while ((object)current != (object)previous);
	}
}
