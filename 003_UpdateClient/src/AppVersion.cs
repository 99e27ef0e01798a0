/*
 * Holds a System.Version parsed from text; Parse yields null rather than throwing on empty or
 * malformed input, and IsValid requires a version above 0.0.0.
 */
using System;

public class AppVersion
{
	private Version _version;

	[NonSerialized]
	internal string Label;

	public Version Version
	{
		get
		{
			return _version;
		}
		private set
		{
			_version = value;
		}
	}

	public bool IsValid
	{
		get
		{
			if (Version == null)
			{
				return false;
			}
			if (Version.CompareTo(new Version(0, 0, 0)) > 0)
			{
				return true;
			}
			return false;
		}
	}

	public AppVersion(Version version)
	{
		Version = version;
	}

	public static AppVersion Parse(string text)
	{
		try
		{
			if (string.IsNullOrEmpty(text))
			{
				return null;
			}
			text = text.Trim();
			Version result;
			if (string.IsNullOrEmpty(text) || !Version.TryParse(text, out result))
			{
				return null;
			}
			return new AppVersion(result);
		}
		catch
		{
		}
		return null;
	}
}
