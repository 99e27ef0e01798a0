// Whether this process runs with the administrator's rights (Installer's AppKeys.c).
public static class ConfigGate
{
	public static bool IsRunningElevated()
	{
		return AppKeys.IsRunningAsAdministrator();
	}

	// an elevated process starts the product through the task scheduler, at the user's level
	public static bool IsActive()
	{
		return IsRunningElevated();
	}

	// the program runs elevated
	public static bool IsConfigured()
	{
		return IsRunningElevated();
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

	// the PC report's gates: d() whether the user account control is on, e() whether a failed check is reported with
	// its error (the verbose setting), b() the user's type and a() its name
	public static bool IsUacEnabled()
	{
		return IsExitAllowed();
	}

	public static bool IsVerboseReporting()
	{
		return MainForm.ViewModes.IsVerbose();
	}

	public static UtilityCommon.eUserType GetCurrentUserType()
	{
		return (UtilityCommon.eUserType)AccessControl2.GetCurrentLevel();
	}

	public static string GetUserTypeName(UtilityCommon.eUserType type)
	{
		return UserRoleNames.GetRoleName(type);
	}
}
