using System;
using Microsoft.Win32;

public class AppFlags
{
	private ItemHandler handler;

	private VcRedistVersion version;

	private bool installed;

	private string label;

	private int level;

	public AppFlags()
	{
		version = VcRedistVersion.None;
		label = "";
	}

	public bool TryAttachHandler(ItemHandler handler)
	{
		if (handler == null)
		{
			return false;
		}
		this.handler = handler;
		version = handler.GetRedistVersion();
		return true;
	}

	public VcRedistVersion GetRedistVersion()
	{
		return version;
	}

	public bool IsRuntimeInstalled()
	{
		return installed;
	}

	public void Initialize()
	{
		installed = false;
		label = "";
		level = 0;
		if (handler == null)
		{
			return;
		}
		if (handler.GetValueChecks() != null)
		{
			foreach (RegistryCheck check in handler.GetValueChecks())
			{
				string text = Read(check);
				if (!string.IsNullOrEmpty(text))
				{
					label = text;
					installed = true;
					break;
				}
			}
		}
		if (handler.GetKeyChecks() != null)
		{
			foreach (RegistryCheck check in handler.GetKeyChecks())
			{
				if (!string.IsNullOrEmpty(Read(check)))
				{
					level |= check.GetCheckFlags();
				}
			}
		}
	}

	public void Refresh()
	{
		EventBus.WriteMessage(new object[] { EventBus.age + version.GetDisplayName() + " " + version.GetYear() + ": " + (installed ? label : "-") + " (" + level + ")" });
	}

	private static string Read(RegistryCheck check)
	{
		RegistryKey key = null;
		try
		{
			RegistryKey baseKey = check.GetHive();
			if (check.GetRegistryView() == RegistryView.Registry32 || check.GetRegistryView() == RegistryView.Registry64)
			{
				if (check.GetHive() == Registry.LocalMachine)
				{
					baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, check.GetRegistryView());
				}
				if (check.GetHive() == Registry.CurrentUser)
				{
					baseKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, check.GetRegistryView());
				}
			}
			key = baseKey.OpenSubKey(check.GetKeyPath());
			if (key == null)
			{
				return null;
			}
			return check.GetValueName() == null ? key.Name : Convert.ToString(key.GetValue(check.GetValueName()));
		}
		catch
		{
			return null;
		}
		finally
		{
			if (key != null)
			{
				key.Close();
			}
		}
	}

	// Set while a deployment runs: the runtime entries are not refreshed then.
	public static bool ad = true;

	// The runtime's name for the prerequisite messages.
	public static string GetDescription(VcRedistVersion version)
	{
		return "Microsoft Visual C++ " + version.GetYear() + " Redistributable (" + (version.IsX64() ? "x64" : "x86") + ")";
	}

	// Where a VC++ runtime is downloaded from.
	public static string GetDownloadUrl(VcRedistVersion version)
	{
		return "https://learn.microsoft.com/cpp/windows/latest-supported-vc-redist#" + version;
	}
}
