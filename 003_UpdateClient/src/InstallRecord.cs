using System;

public class InstallRecord
{
	private readonly string label;

	private readonly Version version;

	public InstallRecord(int releaseYear, Architecture architecture, string label, Version version)
	{
		ReleaseYear = releaseYear;
		Architecture = architecture;
		this.label = label;
		this.version = version;
	}

	public int ReleaseYear { get; private set; }

	public Architecture Architecture { get; private set; }

	public bool MatchesLabel(string text)
	{
		return string.Compare(label, text, true) == 0;
	}

	public bool CoversVersion(int year, Version minimum)
	{
		if (ReleaseYear < 2015)
		{
			return false;
		}
		if (ReleaseYear > year)
		{
			return true;
		}
		return IsSameYearAndAtLeast(year, minimum);
	}

	public bool IsSameYearAndAtLeast(int year, Version minimum)
	{
		return ReleaseYear == year && version != null && minimum != null && version.CompareTo(minimum) >= 0;
	}

	public Architecture GetRecordArchitecture()
	{
		return Architecture;
	}

	public int GetRecordReleaseYear()
	{
		return ReleaseYear;
	}
}
