public static class AppInfo
{
	public static readonly string t = "4.8 Full";
}
