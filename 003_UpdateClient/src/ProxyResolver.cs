using System;
using System.Xml;
using SocketTools;

// The HTTP transfer's settings from its node of the settings file: timeout, keep-alive and the proxy.
public class ProxyResolver
{
	private int timeout;
	private bool keepAlive;
	private HttpClient.HttpProxyType proxyType;
	private string proxyHost;
	private int proxyPort;
	private string proxyUser;
	private string proxyPassword;

	public static ProxyResolver FromSettingsNode(XmlNode node, bool useDefault)
	{
		if (node == null)
		{
			return useDefault ? new ProxyResolver() : null;
		}
		ProxyResolver settings = new ProxyResolver();
		settings.timeout = Convert.ToInt32(Attribute(node, "timeout") ?? "0");
		settings.keepAlive = Attribute(node, "keepAlive") == "true";
		settings.proxyType = (HttpClient.HttpProxyType)Enum.Parse(typeof(HttpClient.HttpProxyType), Attribute(node, "proxyType") ?? "None", true);
		settings.proxyHost = Attribute(node, "proxyHost");
		settings.proxyPort = Convert.ToInt32(Attribute(node, "proxyPort") ?? "0");
		settings.proxyUser = Attribute(node, "proxyUser");
		settings.proxyPassword = Attribute(node, "proxyPassword");
		return settings;
	}

	internal static string Attribute(XmlNode node, string name)
	{
		XmlAttribute attribute = node.Attributes[name];
		return attribute == null ? null : attribute.Value;
	}

	// a timeout left out is 60 seconds
	public void ApplyDefaultTimeout()
	{
		if (timeout <= 0)
		{
			timeout = 60;
		}
	}

	public void ValidateProxyPort()
	{
		if (!string.IsNullOrEmpty(proxyHost) && (proxyPort <= 0 || proxyPort > 65535))
		{
			throw new Exception("proxy port " + proxyPort);
		}
	}

	public bool GetKeepAlive()
	{
		return keepAlive;
	}

	public int GetTimeout()
	{
		return timeout;
	}

	public string GetConfiguredProxyPassword()
	{
		return proxyPassword;
	}

	public string GetConfiguredProxyUser()
	{
		return proxyUser;
	}

	public int GetProxyPort()
	{
		return proxyPort;
	}

	public string GetProxyHost()
	{
		return proxyHost;
	}

	public HttpClient.HttpProxyType GetProxyType()
	{
		return proxyType;
	}

	// the settings as one line of the log (the password left out)
	public string ToLogLine()
	{
		return "timeout=" + timeout + " keepAlive=" + keepAlive + " proxy=" + proxyType + " " + proxyHost + ":" + proxyPort + " user=" + proxyUser;
	}
}
