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

	public static ProxyResolver a(XmlNode node, bool useDefault)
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
	public void b()
	{
		if (timeout <= 0)
		{
			timeout = 60;
		}
	}

	public void a()
	{
		if (!string.IsNullOrEmpty(proxyHost) && (proxyPort <= 0 || proxyPort > 65535))
		{
			throw new Exception("proxy port " + proxyPort);
		}
	}

	public bool f()
	{
		return keepAlive;
	}

	public int g()
	{
		return timeout;
	}

	public string h()
	{
		return proxyPassword;
	}

	public string i()
	{
		return proxyUser;
	}

	public int j()
	{
		return proxyPort;
	}

	public string k()
	{
		return proxyHost;
	}

	public HttpClient.HttpProxyType m()
	{
		return proxyType;
	}

	// the settings as one line of the log (the password left out)
	public string c()
	{
		return "timeout=" + timeout + " keepAlive=" + keepAlive + " proxy=" + proxyType + " " + proxyHost + ":" + proxyPort + " user=" + proxyUser;
	}
}
