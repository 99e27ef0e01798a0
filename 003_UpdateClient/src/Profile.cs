using System;
using System.Reflection;

// the installed version of this program: a required version is met when it is not newer
public class Profile
{
	public static bool avm;

	private Version installed;

	public void LoadInstalledVersion()
	{
		Assembly assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
		installed = assembly.GetName().Version;
	}

	public bool IsVersionMet(Version version)
	{
		return installed != null && version != null && installed.CompareTo(version) >= 0;
	}
}
