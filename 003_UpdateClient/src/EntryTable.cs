using System.Collections;

// The transfer kinds the update service offers the signed-in user (the login fills it).
public static class EntryTable
{
	public static readonly ArrayList Entries = new ArrayList();

	public static bool Contains(string key)
	{
		return Entries.Contains(key);
	}
}
