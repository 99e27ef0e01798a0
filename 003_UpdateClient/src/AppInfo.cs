public static class AppInfo
{
	// the addresses AppStrings opens (DefaultProtocolMode, DefaultAccessMode); they are not recoverable
	public static readonly string ai = "";

	public static readonly string aj = "";

	// the download pages of the VC++ redistributables (VcRedistDetector.GetInstallPath); they are not recoverable
	public static readonly string a = "";

	public static readonly string b = "";

	public static readonly string c = "";

	public static readonly string d = "";

	public static readonly string e = "";

	public static readonly string f = "";

	public static readonly string g = "";

	public static readonly string h = "";

	public static readonly string i = "";

	// the .NET Framework download page (ArgumentBuilder.GetInstallPath); not recoverable
	public static readonly string j = "";

	public static readonly string k = "";

	public static readonly string l = "";

	public static readonly string m = "";

	public static readonly string n = "";

	public static readonly string o = "";

	public static readonly string p = "";

	public static readonly string r = "";

	public static readonly string s = "";
}
