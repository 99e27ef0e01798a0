using UtilityCommon;

// one .NET Framework version: set it, detect it from the registry (Installer's DotNetFrameworkInfo), report it
public class ArgumentBuilder
{
	private readonly DotNetFrameworkInfo info = new DotNetFrameworkInfo();

	public void SetNetVersion(eNetVersion version)
	{
		info.UpdateFramework((DotNetVersion)version);
	}

	public void DetectFramework()
	{
		info.Initialize();
	}

	public bool IsFrameworkInstalled()
	{
		return info.GetIsEnabled();
	}

	public eNetVersion GetNetVersionKey()
	{
		return GetNetVersion();
	}

	public eNetVersion GetNetVersion()
	{
		return (eNetVersion)info.GetFramework();
	}

	public void ReportVersion()
	{
		info.Refresh();
	}

	// the download page of a .NET Framework version
	public static string GetInstallPath(eNetVersion version)
	{
		return AppInfo.NetFrameworkDownloadUrl;
	}
}
