using System;
using System.IO;
using Microsoft.Win32;

// The install job's side of the record: whether a configuration can go to its folder (c), and the install folder
// written where b() reads it (Apply).
public static partial class ConfigReader
{
	// nothing to copy, or the install folder is known and there
	public static bool IsInstallFolderReady(ContentChecker item)
	{
		if (item.Filter().Length == 0 || (!string.IsNullOrEmpty(item.InstallFolder()) && Directory.Exists(item.InstallFolder())))
		{
			return true;
		}
		ConfigNode.LogAtLevelG(item.Name() + ": " + item.InstallFolder());
		return false;
	}

	// records the install folder as the value Prefix() of the registry key Caption()
	public static bool Apply(ContentChecker item)
	{
		try
		{
			if (item == null || string.IsNullOrEmpty(item.Caption()) || string.IsNullOrEmpty(item.Prefix()))
			{
				return true;
			}
			RegistryView view = item.ReadRegistryView();
			RegistryKey root = RegistrySetting.ParseRootKey(item.Caption(), view);
			if (root == null)
			{
				return false;
			}
			using (RegistryKey key = root.CreateSubKey(RegistrySetting.StripRootKey(item.Caption(), view)))
			{
				key.SetValue(item.Prefix(), item.InstallFolder() ?? "");
			}
			return true;
		}
		catch (Exception ex)
		{
			ConfigNode.LogAtLevelG(ex.Message);
			return false;
		}
	}
}
