using System;
using System.Xml;

// The FTP transfer's settings from its node of the settings file: timeout, passive mode and TLS.
public class ConnectionSettings
{
	public int Timeout;
	public bool Passive = true;
	public bool Secure;

	public static ConnectionSettings FromSettingsNode(XmlNode node, bool useDefault)
	{
		if (node == null)
		{
			return useDefault ? new ConnectionSettings() : null;
		}
		ConnectionSettings settings = new ConnectionSettings();
		settings.Timeout = Convert.ToInt32(ProxyResolver.Attribute(node, "timeout") ?? "0");
		settings.Passive = ProxyResolver.Attribute(node, "passive") != "false";
		settings.Secure = ProxyResolver.Attribute(node, "secure") == "true";
		return settings;
	}

	// a timeout left out is 60 seconds
	public void ApplyDefaultTimeout()
	{
		if (Timeout <= 0)
		{
			Timeout = 60;
		}
	}

	// the settings as one line of the log
	public string ToLogLine()
	{
		return "timeout=" + Timeout + " passive=" + Passive + " secure=" + Secure;
	}
}
