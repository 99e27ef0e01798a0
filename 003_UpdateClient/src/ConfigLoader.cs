using System;
using System.Collections;
using Microsoft.Win32;

// the TLS cipher-suite order configured for SCHANNEL: ReadEntries(false) reads the group policy (a comma-separated
// list), ReadEntries(true) the local configuration (a multi-string); an empty list when it is not set
public class ConfigLoader
{
	private const string PolicyKey = @"SOFTWARE\Policies\Microsoft\Cryptography\Configuration\SSL\00010002";

	private const string LocalKey = @"SYSTEM\CurrentControlSet\Control\Cryptography\Configuration\Local\SSL\00010002";

	public ArrayList ReadEntries(bool local)
	{
		ArrayList names = new ArrayList();
		try
		{
			using (RegistryKey key = Registry.LocalMachine.OpenSubKey(local ? LocalKey : PolicyKey))
			{
				object value = key != null ? key.GetValue("Functions") : null;
				string[] items = value as string[];
				if (items == null && value is string)
				{
					items = ((string)value).Split(',');
				}
				if (items != null)
				{
					foreach (string item in items)
					{
						if (!string.IsNullOrEmpty(item) && !names.Contains(item.Trim()))
						{
							names.Add(item.Trim());
						}
					}
				}
			}
		}
		catch (Exception)
		{
		}
		return names;
	}
}
