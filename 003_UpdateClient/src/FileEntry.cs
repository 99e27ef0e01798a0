using System;
using ComponentPro.Net;

// one proxy rule of CertificateReportHandler: its name, proxy type, address (as a URI or host and port),
// protocol keyword, domain, user name and password
public class FileEntry
{
	private readonly string name;

	private readonly FtpProxyType type;

	private readonly Uri uri;

	private readonly string host;

	private readonly int port;

	private readonly string keyword;

	private readonly string domain;

	private readonly string user;

	private readonly string password;

	public FileEntry(string name, FtpProxyType type, Uri uri, string host, int port, string keyword, string domain, string user, string password)
	{
		this.name = name;
		this.type = type;
		this.uri = uri;
		this.host = host;
		this.port = port;
		this.keyword = keyword;
		this.domain = domain;
		this.user = user;
		this.password = password;
	}

	public string GetRuleName()
	{
		return this.name;
	}

	public FtpProxyType GetProxyType()
	{
		return this.type;
	}

	public Uri GetProxyUri()
	{
		return this.uri;
	}

	public string GetProxyHost()
	{
		return this.host;
	}

	public int GetProxyPort()
	{
		return this.port;
	}

	public string GetProtocolKeyword()
	{
		return this.keyword;
	}

	public string GetKeyword()
	{
		return this.keyword;
	}

	public string GetProxyDomain()
	{
		return this.domain;
	}

	public string GetRuleUser()
	{
		return this.user;
	}

	public string GetRulePassword()
	{
		return this.password;
	}
}
