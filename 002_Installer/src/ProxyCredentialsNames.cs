using System.Collections.Generic;

// The names of the default proxy's credential choices, as the settings show and store them.
public class ProxyCredentialsNames : UtilityCommon.PropertyGrid.IEnumDictionary
{
	public object GetDefault()
	{
		return ProxyCredentialsMode.Default;
	}

	public object CreateDictionary()
	{
		Dictionary<ProxyCredentialsMode, string> names = new Dictionary<ProxyCredentialsMode, string>();
		names.Add(ProxyCredentialsMode.Default, "Default");
		names.Add(ProxyCredentialsMode.None, "None");
		names.Add(ProxyCredentialsMode.Network, "Network");
		names.Add(ProxyCredentialsMode.System, "System");
		return names;
	}
}
