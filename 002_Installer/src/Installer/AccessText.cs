using System;

public static class AccessText
{
	public static string a(AccessLevel level)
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
}
