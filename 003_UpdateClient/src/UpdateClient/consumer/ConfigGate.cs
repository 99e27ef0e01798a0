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
}
