// the switches SwitchConfig.ReadSwitches last read: d()/c() the first name and state, b()/a() the second,
// f()/e() the third (a state is "" when the switch is not set)
public static class SystemInfo
{
	private static string[] names = new string[3];

	private static string[] values = new string[3];

	internal static void Set(string[] readNames, string[] readValues)
	{
		names = new string[3];
		values = new string[3];
		for (int i = 0; i < 3 && i < readNames.Length; i++)
		{
			names[i] = readNames[i];
			values[i] = readValues[i];
		}
	}

	public static string GetFirstSwitchName()
	{
		return names[0];
	}

	public static string GetFirstSwitchState()
	{
		return values[0];
	}

	public static string GetSecondSwitchName()
	{
		return names[1];
	}

	public static string GetSecondSwitchState()
	{
		return values[1];
	}

	public static string GetThirdSwitchName()
	{
		return names[2];
	}

	public static string GetThirdSwitchState()
	{
		return values[2];
	}
}
