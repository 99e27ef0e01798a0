using System;

public class UrlFilter
{
	private string title;

	private string[] patterns;

	private string[] lowerPatterns;

	private string[] exclusions;

	private string[] lowerExclusions;

	private bool enabled;

	[NonSerialized]
	internal string note;

	protected string Title
	{
		set
		{
			title = value;
		}
	}

	public string[] Patterns
	{
		get
		{
			return patterns;
		}
		private set
		{
			patterns = value;
		}
	}

	public string[] LowerPatterns
	{
		get
		{
			return lowerPatterns;
		}
		private set
		{
			lowerPatterns = value;
		}
	}

	public string[] Exclusions
	{
		get
		{
			return exclusions;
		}
		private set
		{
			exclusions = value;
		}
	}

	public string[] LowerExclusions
	{
		get
		{
			return lowerExclusions;
		}
		private set
		{
			lowerExclusions = value;
		}
	}

	private bool Enabled
	{
		set
		{
			enabled = value;
		}
	}

	public UrlFilter(string pattern)
	{
		Title = "";
		Patterns = ToArray(pattern);
		Exclusions = ToArray("");
		LowerPatterns = LowerAll(Patterns);
		LowerExclusions = LowerAll(Exclusions);
		Enabled = true;
	}

	public UrlFilter(string pattern, string exclusion)
	{
		Title = "";
		Patterns = ToArray(pattern);
		Exclusions = ToArray(exclusion);
		LowerPatterns = LowerAll(Patterns);
		LowerExclusions = LowerAll(Exclusions);
		Enabled = true;
	}

	private static string[] ToArray(string value)
	{
		if (string.IsNullOrEmpty(value))
		{
			return new string[0];
		}
		return new string[1] { value };
	}

	private static string[] LowerAll(string[] values)
	{
		if (StringArrayOps.IsEmptyArray(values))
		{
			return new string[0];
		}
		string[] array2 = new string[values.Length];
		int num = 0;
		while (num < values.Length)
		{
			array2[num] = Lower(values[num]);
			num++;
		}
		return array2;
	}

	private static string Lower(string value)
	{
		if (string.IsNullOrEmpty(value))
		{
			return value;
		}
		try
		{
			return value.ToLowerInvariant();
		}
		catch
		{
			try
			{
				return value.ToLower();
			}
			catch
			{
				return value;
			}
		}
	}

	public static int CountMatches(string url, UrlFilter[] filters)
	{
		int num = 0;
		if (string.IsNullOrEmpty(url))
		{
			return num;
		}
		if (filters == null)
		{
			return num;
		}
		if (filters.Length == 0)
		{
			return num;
		}
		url = Lower(url);
		if (string.IsNullOrEmpty(url))
		{
			return num;
		}
		foreach (UrlFilter filter in filters)
		{
			bool matched = true;
			bool notExcluded = true;
			string[] array = filter.LowerPatterns;
			for (int j = 0; j < array.Length; j++)
			{
				if (!url.Contains(array[j]))
				{
					matched = false;
					break;
				}
			}
			if (!matched)
			{
				continue;
			}
			array = filter.LowerExclusions;
			for (int j = 0; j < array.Length; j++)
			{
				if (url.Contains(array[j]))
				{
					notExcluded = false;
					break;
				}
			}
			if (!matched || !notExcluded)
			{
				continue;
			}
			num++;
		}
		return num;
	}
}
