public static class AppInfo
{
	// the addresses AppStrings opens (DefaultProtocolMode, DefaultAccessMode); they are not recoverable
	public static readonly string ai = "";

	public static readonly string aj = "";
}
