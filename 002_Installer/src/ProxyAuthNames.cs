using System.Collections.Generic;

// The names of the proxy authentication methods, as the settings show and store them.
public class ProxyAuthNames : UtilityCommon.PropertyGrid.IEnumDictionary
{
	public object GetDefault()
	{
		return ProxyAuthType.Default;
	}

	public object CreateDictionary()
	{
		Dictionary<ProxyAuthType, string> names = new Dictionary<ProxyAuthType, string>();
		names.Add(ProxyAuthType.Default, "Default");
		names.Add(ProxyAuthType.None, "None");
		names.Add(ProxyAuthType.Basic, "Basic");
		names.Add(ProxyAuthType.Digest, "Digest");
		names.Add(ProxyAuthType.NTLM, "NTLM");
		names.Add(ProxyAuthType.Windows, "Windows");
		return names;
	}
}
