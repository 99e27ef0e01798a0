/*
 * Decides whether a given redistributable version counts as installed by checking shared state in
 * order: the static entries collection of AppFlags, then two lists from EnvironmentPaths, one of
 * strings and one of BuildInfo records. IsInstalled tries entries first and falls back to
 * HasRequiredFiles, which scans the string list before the BuildInfo list. IsVersionInstalled
 * instead matches BuildInfo labels against a concrete Version. Each check swallows exceptions and
 * reports false rather than throwing, and a changed-handler delegate is kept with lock-free
 * compare-and-swap updates.
 */
using System;
using System.Collections;
using System.Threading;

public partial class NodeTree : IStateMachine
{
	/// <summary>
	/// Returns true as soon as any entry with the same redist version reports its runtime
	/// installed; an exception while scanning entries is ignored and control still reaches the
	/// file-based fallback.
	/// </summary>
	public static bool IsInstalled(VcRedistVersion version)
	{
		try
		{
			if (entries != null)
			{
				foreach (DictionaryEntry entry in entries)
				{
					AppFlags flags = (AppFlags)entry.Value;
					if (flags != null && flags.GetRedistVersion() == version && flags.IsRuntimeInstalled())
					{
						return true;
					}
				}
			}
		}
		catch
		{
		}
		return HasRequiredFiles(version);
	}

	/// <summary>
	/// A version with no decoded string pair can still succeed through the BuildInfo year and
	/// architecture match; any exception yields false.
	/// </summary>
	private static bool HasRequiredFiles(VcRedistVersion version)
	{
		int decodeKey = 15;
		bool result = false;
		try
		{
			// Enum values numerically below firstKnownVersion are rejected before either list is
			// read.
			if ((int)version < firstKnownVersion)
			{
				return result;
			}
			if (EnvironmentPaths.get_quinaryList() != null && EnvironmentPaths.get_quinaryList().Count > 0)
			{
				string first = null;
				string second = null;
				// Versions outside this chain leave first and second null, so the string scan
				// below is skipped for them.
				if (version == VcRedistVersion.eVCR2005x64sp1)
				{
					first = Logger.Decode("\u0001\u0005\r\u000b\u0005\u0001\u001f\u0007\u0002\u000e\u001e", decodeKey);
					second = Logger.Decode("\u0003\u0005\u001b\u0003\u0002\n\u001f\u0007\u0002\u000e\u001e", decodeKey);
				}
				else if (version == VcRedistVersion.eVCR2005x86sp1)
				{
					first = Logger.Decode("\u0001\u0005\r\u000b\u0005\u0001\u001f\u0007\u0002\u000e\u001e", decodeKey);
					second = Logger.Decode("\u0003\u0005\u001b\u0003\u0002\n\u001f\u0007\u0002\u000e\u001e", decodeKey);
				}
				else if (version == VcRedistVersion.eVCR2015x64)
				{
					first = Logger.Decode("\u0001\u0005\r\u000b\u0005\u0001\u001f\u0007\u0002\u000e\u001e", decodeKey);
					second = Logger.Decode("\u0003\u0005\u001b\u0003\u0002\n\u001f\u0007\u0002\u000e\u001e", decodeKey);
				}
				else if (version == VcRedistVersion.eVCR2015x86)
				{
					first = Logger.Decode("\u0001\u0005\r\u000b\u0005\u0001\u001f\u0007\u0002\u000e\u001e", decodeKey);
					second = Logger.Decode("\u0003\u0005\u001b\u0003\u0002\n\u001f\u0007\u0002\u000e\u001e", decodeKey);
				}
				else if (version == VcRedistVersion.eVCR2017x64)
				{
					first = Logger.Decode("\u0001\u0005\r\u000b\u0005\u0001\u001f\u0007\u0002\u000e\u001e", decodeKey);
					second = Logger.Decode("\u0003\u0005\u001b\u0003\u0002\n\u001f\u0007\u0002\u000e\u001e", decodeKey);
				}
				else if (version == VcRedistVersion.eVCR2017x86)
				{
					first = Logger.Decode("\u0001\u0005\r\u000b\u0005\u0001\u001f\u0007\u0002\u000e\u001e", decodeKey);
					second = Logger.Decode("\u0003\u0005\u001b\u0003\u0002\n\u001f\u0007\u0002\u000e\u001e", decodeKey);
				}
				else if (version == VcRedistVersion.VcRedist2019x64)
				{
					first = Logger.Decode("\u0001\u0005\r\u000b\u0005\u0001\u001f\u0007\u0002\u000e\u001e", decodeKey);
					second = Logger.Decode("\u0003\u0005\u001b\u0003\u0002\n\u001f\u0007\u0002\u000e\u001e", decodeKey);
				}
				else if (version == VcRedistVersion.VcRedist2019x86)
				{
					first = Logger.Decode("\u0001\u0005\r\u000b\u0005\u0001\u001f\u0007\u0002\u000e\u001e", decodeKey);
					second = Logger.Decode("\u0003\u0005\u001b\u0003\u0002\n\u001f\u0007\u0002\u000e\u001e", decodeKey);
				}
				else if (version == VcRedistVersion.VcRedist2022x64)
				{
					first = Logger.Decode("\u0001\u0005\r\u000b\u0005\u0001\u001f\u0007\u0002\u000e\u001e", decodeKey);
					second = Logger.Decode("\u0003\u0005\u001b\u0003\u0002\n\u001f\u0007\u0002\u000e\u001e", decodeKey);
				}
				else if (version == VcRedistVersion.VcRedist2022x86)
				{
					first = Logger.Decode("\u0001\u0005\r\u000b\u0005\u0001\u001f\u0007\u0002\u000e\u001e", decodeKey);
					second = Logger.Decode("\u0003\u0005\u001b\u0003\u0002\n\u001f\u0007\u0002\u000e\u001e", decodeKey);
				}
				if (first != null && second != null)
				{
					foreach (string item in EnvironmentPaths.get_quinaryList())
					{
						// An item matches only if it contains both decoded substrings, in any
						// position.
						if (!string.IsNullOrEmpty(item) && item.Contains(first) && item.Contains(second))
						{
							return true;
						}
					}
				}
			}
			if (EnvironmentPaths.get_senaryList() != null && EnvironmentPaths.get_senaryList().Count > 0)
			{
				// In the BuildInfo list a record matches on year and architecture alone, with no
				// label or version-number test.
				int year = EnumTextExtensions.GetYear(version);
				Channel2 architecture = EnumTextExtensions.GetArchitecture(version);
				foreach (BuildInfo info in EnvironmentPaths.get_senaryList())
				{
					if (info != null && info.GetNumber() == year && info.GetSource() == architecture)
					{
						return true;
					}
				}
			}
		}
		catch
		{
		}
		return result;
	}

	/// <summary>
	/// A null installedVersion or an empty BuildInfo list gives false before any record is
	/// examined.
	/// </summary>
	public static bool IsVersionInstalled(VcRedistVersion version, Version installedVersion)
	{
		if (installedVersion == null)
		{
			return false;
		}
		int year = EnumTextExtensions.GetYear(version);
		string displayName = EnumTextExtensions.GetDisplayName(version);
		if (EnvironmentPaths.get_senaryList() == null || EnvironmentPaths.get_senaryList().Count <= 0)
		{
			return false;
		}
		foreach (BuildInfo info in EnvironmentPaths.get_senaryList())
		{
			// The try sits inside the loop so a throwing or null record skips only that record and
			// scanning continues with the next.
			try
			{
				if (!info.HasLabel(displayName))
				{
					continue;
				}
				// Years from 2015 on use IsCompatibleWith, while earlier years need
				// MatchesExactly; for example year 2019 takes the first branch and year 2005 the
				// second.
				if (year >= 2015)
				{
					if (info.IsCompatibleWith(year, installedVersion))
					{
						return true;
					}
				}
				else if (info.MatchesExactly(year, installedVersion))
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

	/// <summary>
	/// Retries until no other thread replaced changedHandler between the read and CompareExchange,
	/// so concurrent adds are not lost; Delegate.Combine with a null previous yields the handler
	/// itself.
	/// </summary>
	public static void AddChangedHandler(CacheOptions handler)
	{
		CacheOptions current = changedHandler;
		CacheOptions previous;
		do
		{
			previous = current;
			CacheOptions combined = (CacheOptions)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange(ref changedHandler, combined, previous);
		}
		while (current != previous);
	}

	/// <summary>
	/// Uses the same retry loop as adding; Delegate.Remove returns null once the last handler is
	/// removed, leaving changedHandler null.
	/// </summary>
	public static void RemoveChangedHandler(CacheOptions handler)
	{
		CacheOptions current = changedHandler;
		CacheOptions previous;
		do
		{
			previous = current;
			CacheOptions remaining = (CacheOptions)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange(ref changedHandler, remaining, previous);
		}
		while (current != previous);
	}
}
