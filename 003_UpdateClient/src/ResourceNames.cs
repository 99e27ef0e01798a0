/// <summary>
/// Turns a culture or a key into a display string fetched through Localizer.b. ResolveResourceKey
/// compares the key, ignoring case, with localized strings. It falls back to GetResourceName for
/// the culture when the key is null, empty or unmatched.
/// </summary>
public static class ResourceNames
{
	public static string GetResourceName(CultureInfoHolder culture)
	{
		int stringId = 14;
		if (culture == CultureInfoHolder.Secondary)
		{
			return Localizer.b(string.Empty, stringId);
		}
		if (culture == CultureInfoHolder.Primary)
		{
			return Localizer.b(string.Empty, stringId);
		}
		if (culture != default(CultureInfoHolder))
		{
			return Localizer.b(string.Empty, stringId);
		}
		return Localizer.b(string.Empty, stringId);
	}

	public static string ResolveResourceKey(string key, CultureInfoHolder culture)
	{
		int stringId = 1;
		// A null or empty key skips the comparisons and goes straight to the culture-based name.
		if (string.IsNullOrEmpty(key))
		{
			return GetResourceName(culture);
		}
		if (string.Compare(key, Localizer.b(string.Empty, stringId), ignoreCase: true) == 0)
		{
			return Localizer.b(string.Empty, stringId);
		}
		if (string.Compare(key, Localizer.b(string.Empty, stringId), ignoreCase: true) == 0)
		{
			return Localizer.b(string.Empty, stringId);
		}
		if (string.Compare(key, Localizer.b(string.Empty, stringId), ignoreCase: true) == 0)
		{
			return Localizer.b(string.Empty, stringId);
		}
		return GetResourceName(culture);
	}
}
