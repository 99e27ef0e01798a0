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

	public static ChannelOptions FromSettingsNode(XmlNode node, bool useDefault)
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
	public string GetPrimaryServiceAddress() { return primary; }
	// default options: no node read yet
	public static ChannelOptions CreateDefaultOptions() { return new ChannelOptions(); }
	public string GetSecondaryAddress() { return secondary; }
	public string GetBackupAddress() { return backup; }
	public string GetFallbackAddress() { return fallback; }
	public void SetPrimaryAddress(string value) { primary = value; }
	public void SetSecondaryAddress(string value) { secondary = value; }
	public void SetBackupAddress(string value) { backup = value; }
	public void SetFallbackAddress(string value) { fallback = value; }

	public string ab() { return userName; }
	public string aa() { return password; }
	public void o(string value) { userName = value; }
	public void n(string value) { password = value; }
	public void SetCompressed(bool value) { compressed = value; }

	public bool UsesCertificate() { return certificate; }
	public string GetClientCredentialType() { return clientCredential; }
	public string GetMessageCredentialType() { return messageCredential; }
	public string GetProxyMode() { return proxyMode; }
	public string GetProxyAddress() { return proxyAddress; }
	public string GetProxyAuthentication() { return proxyAuthentication; }
	public string GetProxyUserName() { return proxyUser; }
	public string GetProxyUserPassword() { return proxyPassword; }
	public string GetProxyCredentialType() { return proxyCredential; }
	public bool UsesExpect100Continue() { return expect100; }
	public int GetMaxMessageSize() { return messageSize; }
	public void SetBufferSize(int value) { messageSize = value; }
	public TimeSpan GetReceiveTimeout() { return receiveTimeout; }
	public TimeSpan GetSendTimeout() { return sendTimeout; }
	public TimeSpan GetCloseTimeout() { return closeTimeout; }
	public TimeSpan GetOpenTimeout() { return openTimeout; }

	// the options as one line of the log (the passwords left out)
	public string DescribeForLog() { return "primary=" + primary + " secondary=" + secondary + " user=" + userName + " proxy=" + proxyMode + " " + proxyAddress + " expect100=" + expect100; }
}
