using System.Security.Principal;

// Whether this process runs with the administrator's rights that machine-wide changes need.
public static class AppKeys
{
	// The main form keeps its settings store in a field of this type.
	public class ConfigStore
	{
	}

	public static bool IsRunningAsAdministrator()
	{
		try
		{
			return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
		}
		catch
		{
			return false;
		}
	}
}
