using UtilityCommon;

// one .NET Framework version: set it, detect it from the registry (Installer's DotNetFrameworkInfo), report it
public class ArgumentBuilder
{
	private readonly DotNetFrameworkInfo info = new DotNetFrameworkInfo();

	public void a(eNetVersion version)
	{
		info.UpdateFramework((DotNetVersion)version);
	}

	public void r()
	{
		info.Initialize();
	}

	public bool d()
	{
		return info.GetIsEnabled();
	}

	public eNetVersion c()
	{
		return h();
	}

	public eNetVersion h()
	{
		return (eNetVersion)info.GetFramework();
	}

	public void s()
	{
		info.Refresh();
	}

	// the download page of a .NET Framework version
	public static string GetInstallPath(eNetVersion version)
	{
		return AppInfo.j;
	}
}
