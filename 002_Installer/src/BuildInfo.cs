/*
 * Holds a build's number, label, source and version, and can build one from a space-separated
 * text. Parse returns null unless it finds a token of "v" followed by an integer of at least 2000
 * and the last token parses as a Version. The constructor derives the source from the label. The
 * comparison methods check a given number and version against the stored ones.
 */
using System;

public class BuildInfo
{
	public BuildInfo(int number, string label, Version version)
	{
		this.SetNumber(number);
		this.SetLabel(label);
		this.SetSource((Channel2)EnumTextExtensions.ToName(this.GetLabel(), (Kind)Channel2.First));
		this.SetVersion(version);
	}

	/// <summary>
	/// Example: "Tool v2019 1.2.3" gives number 2019 and version 1.2.3.
	/// </summary>
	public static BuildInfo Parse(string text)
	{
		if (!string.IsNullOrEmpty(text))
		{
			text = text.TrimEnd(Array.Empty<char>());
			string[] array = text.Split(new char[]
			{
				' '
			}, StringSplitOptions.RemoveEmptyEntries);
			int num = StringArrays.Count(array);
			if (num >= 2)
			{
				int year = 0;
				string[] array2 = array;
				for (int i = 0; i < array2.Length; i++)
				{
					string item = array2[i];
					if (item != null && item.StartsWith("v"))
					{
						year = 0;
						int.TryParse(item.Substring(1), out year);
						// Tokens below 2000 keep the scan going, and the loop stops at the first
						// token of at least 2000.
						if (year >= 2000)
						{
							break;
						}
					}
				}
				if (year >= 2000)
				{
					string label = SemicolonList.ContainsItem(array, "") ? "" : "";
					Version version;
					if (Version.TryParse(array[num - 1], out version))
					{
						return new BuildInfo(year, label, version);
					}
				}
			}
		}
		return null;
	}

	public bool HasLabel(string label)
	{
		// The comparison ignores case.
		return string.Compare(this.GetLabel(), label, true) == 0;
	}

	public bool MatchesExactly(int number, Version version)
	{
		// This is true when the numbers are equal and the stored version is equal to or newer than
		// the given one. It is false if either version is null.
		return this.GetNumber() == number && this.GetVersion() != null && version != null && this.GetVersion().CompareTo(version) >= 0;
	}

	public bool IsCompatibleWith(int number, Version version)
	{
		// Numbers below 2015 never match, and a higher stored number matches whatever the version.
		if (this.GetNumber() < 2015)
		{
			return false;
		}
		if (this.GetNumber() > number)
		{
			return true;
		}
		return this.GetNumber() == number && this.GetVersion() != null && version != null && this.GetVersion().CompareTo(version) >= 0;
	}

	public int GetNumber()
	{
		return this.number;
	}

	private void SetNumber(int value)
	{
		this.number = value;
	}

	public Channel2 GetSource()
	{
		return this.source;
	}

	private void SetSource(Channel2 value)
	{
		this.source = value;
	}

	public string GetLabel()
	{
		return this.label;
	}

	private void SetLabel(string value)
	{
		this.label = value;
	}

	public Version GetVersion()
	{
		return this.version;
	}

	private void SetVersion(Version value)
	{
		this.version = value;
	}

	private int number;

	private Channel2 source;

	private string label;

	private Version version;

	[NonSerialized]
	internal string transientText;
}
