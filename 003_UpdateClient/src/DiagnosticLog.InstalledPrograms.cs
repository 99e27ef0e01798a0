using System;
using System.Collections.Generic;
using Microsoft.Win32;

public static partial class DiagnosticLog
{
	public static List<string> Hints = new List<string>();

	public static List<InstallRecord> Tags = new List<InstallRecord>();

	public static List<EntryDescriptor> Pages = new List<EntryDescriptor>();

	private static readonly string UninstallKeyPath = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall";

	// installed programs: name and version of every entry of the machine's uninstall list, in both registry views;
	// the VC++ runtimes among them also as install records (release year, platform, version)
	public static void Reset()
	{
		List<EntryDescriptor> pages = new List<EntryDescriptor>();
		List<InstallRecord> tags = new List<InstallRecord>();
		HashSet<string> seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		RegistryView[] views = Environment.Is64BitOperatingSystem ? new RegistryView[] { RegistryView.Registry64, RegistryView.Registry32 } : new RegistryView[] { RegistryView.Default };
		foreach (RegistryView view in views)
		{
			try
			{
				using (RegistryKey uninstall = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view).OpenSubKey(UninstallKeyPath))
				{
					if (uninstall == null)
					{
						continue;
					}
					foreach (string name in uninstall.GetSubKeyNames())
					{
						using (RegistryKey entry = uninstall.OpenSubKey(name))
						{
							if (entry != null && seen.Add(name))
							{
								EntryDescriptor page = new EntryDescriptor(entry.GetValue("DisplayName") as string, entry.GetValue("DisplayVersion") as string);
								pages.Add(page);
								InstallRecord record = ParseRuntime(page);
								if (record != null)
								{
									tags.Add(record);
								}
							}
						}
					}
				}
			}
			catch
			{
			}
		}
		Pages = pages;
		Tags = tags;
	}

	// "Microsoft Visual C++ 2015-2022 Redistributable (x64) - 14.38.33130": the last year named, x64 or x86
	private static InstallRecord ParseRuntime(EntryDescriptor page)
	{
		Version version;
		if (page.ProgramName == null || page.ProgramName.IndexOf("Visual C++", StringComparison.OrdinalIgnoreCase) < 0 || !Version.TryParse(page.ProgramVersion ?? "", out version))
		{
			return null;
		}
		int year = 0;
		foreach (string part in page.ProgramName.Split(' ', '-'))
		{
			int number;
			if (part.Length == 4 && int.TryParse(part, out number) && number >= 2005)
			{
				year = number;
			}
		}
		bool x64 = page.ProgramName.IndexOf("x64", StringComparison.OrdinalIgnoreCase) >= 0;
		return year == 0 ? null : new InstallRecord(year, x64 ? Architecture.X64 : Architecture.X86, x64 ? "x64" : "x86", version);
	}
}
