// The signed-in user's account (the login sets it).
public static class AppConfig
{
	private static string userName = "";
	private static string password = "";
	private static bool rememberMe;

	// the user's credentials are kept for the next start
	public static bool a()
	{
		return rememberMe && userName.Length != 0;
	}

	public static void a(bool value)
	{
		rememberMe = value;
	}

	public static bool b()
	{
		return rememberMe;
	}

	public static void c()
	{
		password = "";
	}

	public static void c(string value)
	{
		password = value ?? "";
	}

	public static void d()
	{
		userName = "";
	}

	public static void d(string value)
	{
		userName = value ?? "";
	}

	public static string f()
	{
		return userName;
	}

	public static string e()
	{
		return password;
	}
}
