using System.IO;

// The program's folders by kind: the shared documents, the update descriptions' folder under them (ConfigFile), the
// user's storage under the local application data (SettingsStore), the cache in it and the sources beside the
// descriptions.
public static class FolderLocator
{
	public enum FolderKind
	{
		Documents,
		Data,
		AppData,
		Cache,
		Sources
	}

	public static string ResolveFolderKind(FolderKind kind)
	{
		switch (kind)
		{
			case FolderKind.Documents:
				return PathResolver.GetFolderByKind(PathResolver.FolderKind.CommonDocuments);
			case FolderKind.Data:
				return ConfigFile.GetText();
			case FolderKind.AppData:
				return SettingsStore.StorageDirectory();
			case FolderKind.Cache:
				return Path.Combine(SettingsStore.StorageDirectory(), "Cache");
			default:
				return Path.Combine(ConfigFile.GetText(), "Sources");
		}
	}
}
