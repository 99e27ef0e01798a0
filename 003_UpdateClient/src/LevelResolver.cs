// the steps of ProxySettings.ClampValue, in milliseconds (the proxy timeout is kept in milliseconds)
public static class LevelResolver
{
	// minutes
	public static int MinutesToMilliseconds(int value)
	{
		return value * 60000;
	}

	// seconds
	public static int SecondsToMilliseconds(int value)
	{
		return value * 1000;
	}
}
