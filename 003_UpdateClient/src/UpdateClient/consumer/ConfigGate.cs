// Whether this process runs with the administrator's rights (Installer's AppKeys.c).
public static class ConfigGate
{
	public static bool c()
	{
		return AppKeys.c();
	}

	// an elevated process starts the product through the task scheduler, at the user's level
	public static bool IsActive()
	{
		return c();
	}

	// the program runs elevated
	public static bool IsConfigured()
	{
		return c();
	}

	// with User Account Control on, a start that needs the administrator's rights ends, to be started elevated
	public static bool IsExitAllowed()
	{
		try
		{
			object value = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Policies\System", "EnableLUA", 0);
			return value is int && (int)value != 0;
		}
		catch
		{
			return false;
		}
	}

	// a command-line argument holding it is a switch, not the package to run
	public static readonly string ArgumentMarker = "/";
}
