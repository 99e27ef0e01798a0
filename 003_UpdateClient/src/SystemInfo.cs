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

	public static string d()
	{
		return names[0];
	}

	public static string c()
	{
		return values[0];
	}

	public static string b()
	{
		return names[1];
	}

	public static string a()
	{
		return values[1];
	}

	public static string f()
	{
		return names[2];
	}

	public static string e()
	{
		return values[2];
	}
}
