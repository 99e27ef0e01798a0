// the steps of ProxySettings.ClampValue, in milliseconds (the proxy timeout is kept in milliseconds)
public static class LevelResolver
{
	// minutes
	public static int b(int value)
	{
		return value * 60000;
	}

	// seconds
	public static int c(int value)
	{
		return value * 1000;
	}
}
