using System;

// the three AppContext switches that decide the TLS versions and strong crypto of .NET's network stack:
// ReadSwitches records their state in SystemInfo, DisableSwitches turns them off (null = all three)
public static class SwitchConfig
{
	public static readonly string[] Names = new string[]
	{
		"Switch.System.Net.DontEnableSchUseStrongCrypto",
		"Switch.System.Net.DontEnableSystemDefaultTlsVersions",
		"Switch.System.ServiceModel.DisableUsingServicePointManagerSecurityProtocols"
	};

	public static void ReadSwitches(string[] names)
	{
		names = names ?? Names;
		string[] values = new string[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			bool enabled;
			values[i] = AppContext.TryGetSwitch(names[i], out enabled) ? enabled.ToString() : "";
		}
		SystemInfo.Set(names, values);
	}

	public static void DisableSwitches(string[] names)
	{
		foreach (string name in names ?? Names)
		{
			AppContext.SetSwitch(name, false);
		}
	}
}
