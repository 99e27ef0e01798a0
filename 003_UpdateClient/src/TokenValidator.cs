using System;

// the names of the vendor's own hosts and accounts (their encoded texts are lost: each is empty until set);
// IsKnownToken tells whether a name is one of them
public static class TokenValidator
{
	public static string Value03 = "";

	public static string Value06 = "";

	public static string Value09 = "";

	public static string Value12 = "";

	public static string Value13 = "";

	public static bool IsKnownToken(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return false;
		}
		foreach (string value in new string[] { Value03, Value06, Value09, Value12, Value13 })
		{
			if (!string.IsNullOrEmpty(value) && string.Compare(name, value, StringComparison.OrdinalIgnoreCase) == 0)
			{
				return true;
			}
		}
		return false;
	}
}
