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

	public string t()
	{
		return this.name;
	}

	public FtpProxyType s()
	{
		return this.type;
	}

	public Uri l()
	{
		return this.uri;
	}

	public string n()
	{
		return this.host;
	}

	public int m()
	{
		return this.port;
	}

	public string o()
	{
		return this.keyword;
	}

	public string k()
	{
		return this.keyword;
	}

	public string j()
	{
		return this.domain;
	}

	public string i()
	{
		return this.user;
	}

	public string h()
	{
		return this.password;
	}
}
