/// <summary>
/// Treats null, empty text and a placeholder set by the static constructor (matched ignoring case)
/// as an empty string, then either returns the text or compares two such texts using the caller's
/// case setting. Both fields are assigned once, before first use.
/// </summary>
public static class TextNormalizer
{
	private static readonly string placeholder;

	private static readonly string emptyText;

	public static string NormalizeText(string value)
	{
		if (string.IsNullOrEmpty(value))
		{
			return emptyText;
		}
		if (string.Compare(value, placeholder, true) == 0)
		{
			return emptyText;
		}
		return value;
	}

	public static int CompareTextWithPlaceholder(string first, string second, bool ignoreCase)
	{
		if (first == null || string.Compare(first, placeholder, true) == 0)
		{
			first = emptyText;
		}
		if (second == null || string.Compare(second, placeholder, true) == 0)
		{
			second = emptyText;
		}
		return string.Compare(first, second, ignoreCase);
	}

	static TextNormalizer()
	{
		placeholder = Logger.Decode("", 9);
		emptyText = string.Empty;
	}
}
