using System.Collections.Generic;

public static partial class DiagnosticLog
{
	// how much a prerequisite check reports
	public static BuildSettings Mode;

	// reads the installed programs again; the hints are the names of those that contain the filter (all without one)
	public static void Open(string filter)
	{
		Reset();
		List<string> hints = new List<string>();
		foreach (EntryDescriptor page in Pages)
		{
			if (!string.IsNullOrEmpty(page.ProgramName) && (string.IsNullOrEmpty(filter) || page.ProgramName.IndexOf(filter, System.StringComparison.OrdinalIgnoreCase) >= 0))
			{
				hints.Add(page.ProgramName);
			}
		}
		Hints = hints;
	}

	// before the prerequisites of a package are checked: the title is logged and the installed programs read again
	public static void Configure(string title, bool redists, bool frameworks, bool programs, bool components, bool system, bool files, bool services, bool verbose)
	{
		LogInfo(title);
		Open(null);
	}
}
