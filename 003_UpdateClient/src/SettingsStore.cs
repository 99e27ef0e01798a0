using System;
using System.IO;

// The user last signed in through the update server, kept for this session only (it is what the offline login
// accepts, so nothing outside a server sign-in may set it): Update records the name, IsValidKey asks for it, Refresh
// forgets it.
public static class SettingsStore
{
	private static string user = "";

	public static void Update(string name)
	{
		user = name ?? "";
	}

	public static bool IsValidKey(string name)
	{
		return user.Length != 0 && string.Compare(user, name, true) == 0;
	}

	public static string GetValue(string name)
	{
		return IsValidKey(name) ? user : name;
	}

	public static bool IsKeyEmpty()
	{
		return user.Length == 0;
	}

	public static void Refresh()
	{
		user = "";
	}

	public static string StorageDirectory()
	{
		return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), AppStrings.HostLabel);
	}

	public static string StorageFilePath()
	{
		return Path.Combine(StorageDirectory(), "user");
	}
}
