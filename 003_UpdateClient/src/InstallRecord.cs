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

	public bool a(string text)
	{
		return string.Compare(label, text, true) == 0;
	}

	public bool a(int year, Version minimum)
	{
		if (ReleaseYear < 2015)
		{
			return false;
		}
		if (ReleaseYear > year)
		{
			return true;
		}
		return b(year, minimum);
	}

	public bool b(int year, Version minimum)
	{
		return ReleaseYear == year && version != null && minimum != null && version.CompareTo(minimum) >= 0;
	}

	public Architecture c()
	{
		return Architecture;
	}

	public int d()
	{
		return ReleaseYear;
	}
}
