// Stands in for the proxy settings enums of the commercial ComponentPro Ultimate libraries (namespace
// ComponentPro.Net; no package is served). The numbers of the first eight proxy types are those of the product's
// own table (ProxySettings.FtpProxyTypes); the other names follow.
namespace ComponentPro.Net
{
	public enum FtpProxyType
	{
		Socks4,
		Socks5,
		Socks4A,
		NoProxy,
		User,
		Custom,
		Http11,
		Http10,
		None,
		Socks4a,
		HttpConnect,
		FtpSite,
		FtpUser,
		FtpOpen,
		FtpDoubleLogin
	}

	public enum ProxyHttpConnectAuthMethod
	{
		Basic,
		Digest,
		Ntlm
	}
}
