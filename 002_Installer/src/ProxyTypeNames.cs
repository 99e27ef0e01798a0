using System.Collections.Generic;

// The names of the proxy types, as the settings show and store them.
public class ProxyTypeNames : UtilityCommon.PropertyGrid.IEnumDictionary
{
	public object GetDefault()
	{
		return ProxyType.Default;
	}

	public object CreateDictionary()
	{
		Dictionary<ProxyType, string> names = new Dictionary<ProxyType, string>();
		names.Add(ProxyType.Default, "Default");
		names.Add(ProxyType.Specified, "Specified");
		names.Add(ProxyType.None, "None");
		return names;
	}
}
