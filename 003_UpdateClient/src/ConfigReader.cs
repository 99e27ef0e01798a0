using System;
using Microsoft.Win32;

// Reads the install folder an earlier installation recorded for a configuration: the value Prefix() of the
// registry key Caption() (as Installer's RegistrySettings.ReadSetting does for a package).
public static partial class ConfigReader
{
	public static string ReadRecordedInstallFolder(ContentChecker item)
	{
		try
		{
			if (item == null || string.IsNullOrEmpty(item.Caption()) || string.IsNullOrEmpty(item.Prefix()))
			{
				return null;
			}
			RegistryView view = item.ReadRegistryView();
			RegistryKey root = RegistrySetting.ParseRootKey(item.Caption(), view);
			if (root == null)
			{
				return null;
			}
			RegistryKey key = root.OpenSubKey(RegistrySetting.StripRootKey(item.Caption(), view));
			if (key == null)
			{
				return null;
			}
			string value = key.GetValue(item.Prefix(), "") as string;
			return string.IsNullOrEmpty(value) || value.Trim().Length == 0 ? null : value.Trim();
		}
		catch
		{
			return null;
		}
	}
}
