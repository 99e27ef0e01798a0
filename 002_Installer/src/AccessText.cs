using System;

public static class AccessText
{
	public static string GetAccessLevelName(AccessLevel level)
	{
		switch (level)
		{
		case AccessLevel.Guest:
			return "Guest";
		case AccessLevel.User:
			return "User";
		case AccessLevel.PowerUser:
			return "Power User";
		case AccessLevel.Admin:
			return "Administrator";
		default:
			return "Unknown";
		}
	}

	public static AccessLevel ParseAccessLevel(string text, AccessLevel defaultLevel)
	{
		foreach (AccessLevel level in Enum.GetValues(typeof(AccessLevel)))
		{
			if (string.Compare(text, level.ToString(), true) == 0 || string.Compare(text, GetAccessLevelName(level), true) == 0)
			{
				return level;
			}
		}
		return defaultLevel;
	}
}
