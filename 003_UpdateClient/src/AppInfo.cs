public static class AppInfo
{
	// the addresses AppStrings opens (DefaultProtocolMode, DefaultAccessMode); they are not recoverable
	public static readonly string ai = "";

	public static readonly string aj = "";

	// the download pages of the VC++ redistributables (VcRedistDetector.GetInstallPath); they are not recoverable
	public static readonly string VcRedist2005X86Sp1DownloadUrl = "";

	public static readonly string VcRedist2005X64Sp1DownloadUrl = "";

	public static readonly string VcRedist2008X86Sp1DownloadUrl = "";

	public static readonly string VcRedist2008X64Sp1DownloadUrl = "";

	public static readonly string VcRedist2010X86DownloadUrl = "";

	public static readonly string VcRedist2010X86Sp1DownloadUrl = "";

	public static readonly string VcRedist2010X64Sp1DownloadUrl = "";

	public static readonly string VcRedist2012X86Up4DownloadUrl = "";

	public static readonly string VcRedist2012X64Up4DownloadUrl = "";

	// the .NET Framework download page (ArgumentBuilder.GetInstallPath); not recoverable
	public static readonly string NetFrameworkDownloadUrl = "";

	public static readonly string VcRedist2015X86DownloadUrl = "";

	public static readonly string VcRedist2015X64DownloadUrl = "";

	public static readonly string VcRedist2017X86DownloadUrl = "";

	public static readonly string VcRedist2017X64DownloadUrl = "";

	public static readonly string VcRedist2019X86DownloadUrl = "";

	public static readonly string VcRedist2019X64DownloadUrl = "";

	public static readonly string VcRedist2022X86DownloadUrl = "";

	public static readonly string VcRedist2022X64DownloadUrl = "";
}
