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

	public bool a(ItemHandler handler)
	{
		if (handler == null)
		{
			return false;
		}
		this.handler = handler;
		version = handler.c();
		return true;
	}

	public VcRedistVersion i()
	{
		return version;
	}

	public bool c()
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
		if (handler.b() != null)
		{
			foreach (RegistryCheck check in handler.b())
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
		if (handler.a() != null)
		{
			foreach (RegistryCheck check in handler.a())
			{
				if (!string.IsNullOrEmpty(Read(check)))
				{
					level |= check.e();
				}
			}
		}
	}

	public void Refresh()
	{
		EventBus.a(new object[] { EventBus.age + version.GetDisplayName() + " " + version.GetYear() + ": " + (installed ? label : "-") + " (" + level + ")" });
	}

	private static string Read(RegistryCheck check)
	{
		RegistryKey key = null;
		try
		{
			RegistryKey baseKey = check.d();
			if (check.c() == RegistryView.Registry32 || check.c() == RegistryView.Registry64)
			{
				if (check.d() == Registry.LocalMachine)
				{
					baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, check.c());
				}
				if (check.d() == Registry.CurrentUser)
				{
					baseKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, check.c());
				}
			}
			key = baseKey.OpenSubKey(check.b());
			if (key == null)
			{
				return null;
			}
			return check.a() == null ? key.Name : Convert.ToString(key.GetValue(check.a()));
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
	public static string a(VcRedistVersion version)
	{
		return "https://learn.microsoft.com/cpp/windows/latest-supported-vc-redist#" + version;
	}
}
