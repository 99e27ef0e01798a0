// The signed-in user's account (the login sets it).
public static class AppConfig
{
	private static string userName = "";
	private static string password = "";

	public static string f()
	{
		return userName;
	}

	public static string e()
	{
		return password;
	}
}
