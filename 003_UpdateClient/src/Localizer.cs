// Stand-in for this part's hidden-text routine, which is not in the first commit: the encoded literals can't be
// read back, so every member returns one fixed placeholder, whatever it is given, and every text reads as it.
public static class Localizer
{
	private const string Placeholder = "Placeholder";

	public static string b(string text, int seed)
	{
		return Placeholder;
	}

	public static string b(int text, int seed)
	{
		return Placeholder;
	}

	public static string b(int id)
	{
		return Placeholder;
	}

	public static string GetString(string text, int seed)
	{
		return Placeholder;
	}

	public static string Get(string text, int seed)
	{
		return Placeholder;
	}

	public static string GetText(string text, int seed)
	{
		return Placeholder;
	}

	public static string Decode(string text, int seed)
	{
		return Placeholder;
	}

	public static string Assemble(string text, int seed)
	{
		return Placeholder;
	}
}
