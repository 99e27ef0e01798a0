public static class AppInfo
{
	public static readonly string Net48FullName = "4.8 Full";
}
