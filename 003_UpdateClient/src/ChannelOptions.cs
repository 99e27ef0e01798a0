using System;
using System.Text;
using System.Xml;

// The update web service's channel settings from its node of the settings file: the four service addresses, the
// account, the security and credential kinds, the proxy, the timeouts and the message size.
public class ChannelOptions
{
	private string primary, secondary, backup, fallback;
	private string userName, password;
	private string clientCredential, messageCredential, proxyMode, proxyAddress, proxyAuthentication, proxyUser, proxyPassword, proxyCredential;
	private bool certificate, expect100, compressed;
	private int messageSize = 65536;
	private TimeSpan openTimeout = TimeSpan.FromMinutes(1), closeTimeout = TimeSpan.FromMinutes(1), sendTimeout = TimeSpan.FromMinutes(1), receiveTimeout = TimeSpan.FromMinutes(10);

	public static ChannelOptions a(XmlNode node, bool useDefault)
	{
		if (node == null)
		{
			return useDefault ? new ChannelOptions() : null;
		}
		ChannelOptions options = new ChannelOptions();
		options.primary = ProxyResolver.Attribute(node, "primary");
		options.secondary = ProxyResolver.Attribute(node, "secondary");
		options.backup = ProxyResolver.Attribute(node, "backup");
		options.fallback = ProxyResolver.Attribute(node, "fallback");
		options.userName = ProxyResolver.Attribute(node, "user");
		options.password = ProxyResolver.Attribute(node, "password");
		options.clientCredential = ProxyResolver.Attribute(node, "clientCredential");
		options.messageCredential = ProxyResolver.Attribute(node, "messageCredential");
		options.proxyMode = ProxyResolver.Attribute(node, "proxyMode");
		options.proxyAddress = ProxyResolver.Attribute(node, "proxyAddress");
		options.proxyAuthentication = ProxyResolver.Attribute(node, "proxyAuthentication");
		options.proxyUser = ProxyResolver.Attribute(node, "proxyUser");
		options.proxyPassword = ProxyResolver.Attribute(node, "proxyPassword");
		options.proxyCredential = ProxyResolver.Attribute(node, "proxyCredential");
		options.certificate = ProxyResolver.Attribute(node, "certificate") == "true";
		options.expect100 = ProxyResolver.Attribute(node, "expect100") == "true";
		return options;
	}

	// the options a transfer needs: the account (checkAccount) and a service address (checkAddress)
	public static ErrorCode2 Validate(ChannelOptions options, bool checkAccount, bool checkAddress, StringBuilder errors)
	{
		if (options == null)
		{
			return ErrorCode2.MissingOptions;
		}
		if (checkAccount && (string.IsNullOrEmpty(options.userName) || string.IsNullOrEmpty(options.password)))
		{
			errors.AppendLine("account");
			return ErrorCode2.InvalidArgument;
		}
		if (checkAddress && string.IsNullOrEmpty(options.primary + options.secondary + options.backup + options.fallback))
		{
			errors.AppendLine("address");
			return ErrorCode2.NoServerAddress;
		}
		return ErrorCode2.Success;
	}

	public string GetPrimaryAddress() { return primary; }
	public string y() { return primary; }
	// default options: no node read yet
	public static ChannelOptions ad() { return new ChannelOptions(); }
	public string GetSecondaryAddress() { return secondary; }
	public string GetBackupAddress() { return backup; }
	public string GetFallbackAddress() { return fallback; }
	public void m(string value) { primary = value; }
	public void l(string value) { secondary = value; }
	public void k(string value) { backup = value; }
	public void j(string value) { fallback = value; }

	public string ab() { return userName; }
	public string aa() { return password; }
	public void o(string value) { userName = value; }
	public void n(string value) { password = value; }
	public void c(bool value) { compressed = value; }

	public bool UsesCertificate() { return certificate; }
	public string m() { return clientCredential; }
	public string n() { return messageCredential; }
	public string l() { return proxyMode; }
	public string k() { return proxyAddress; }
	public string i() { return proxyAuthentication; }
	public string h() { return proxyUser; }
	public string g() { return proxyPassword; }
	public string f() { return proxyCredential; }
	public bool t() { return expect100; }
	public int u() { return messageSize; }
	public void SetBufferSize(int value) { messageSize = value; }
	public TimeSpan p() { return receiveTimeout; }
	public TimeSpan q() { return sendTimeout; }
	public TimeSpan r() { return closeTimeout; }
	public TimeSpan s() { return openTimeout; }

	// the options as one line of the log (the passwords left out)
	public string ac() { return "primary=" + primary + " secondary=" + secondary + " user=" + userName + " proxy=" + proxyMode + " " + proxyAddress + " expect100=" + expect100; }
}
