using System;
using System.IO;
using System.Net;
using SocketTools;

public class HttpFileDownloader : FileDownloaderBase
{
	private const int NotFoundErrorCode = 12275;

	private ProxyResolver proxyResolver;

	private HttpClient httpClient;

	private static readonly string ProtocolName;

	private static readonly string ProtocolDescription;

	private static readonly string HttpPrefix;

	private static readonly string HttpsPrefix;

	[NonSerialized]
	internal string cachedFile;
	private static readonly string TraceFilePath;

	private static DateTime lastActivity;

	public HttpFileDownloader()
	{
		base.d(ProtocolName);
		base.c(ProtocolDescription);
		proxyResolver = null;
		httpClient = null;
	}

	public HttpFileDownloader(ClientContext config, ProxyResolver authConfig)
	{
		base.d(ProtocolName);
		base.c(ProtocolDescription);
		a(config);
		proxyResolver = authConfig;
		httpClient = null;
	}

	public override bool DownloadFile(string localFile, string remoteFile, int fileSize, string checksum)
	{
		bool flag = false;
		string text = null;
		Validate();
		if (string.IsNullOrEmpty(remoteFile))
		{
			throw new Exception(Localizer.b("", 11));
		}
		if (string.IsNullOrEmpty(localFile))
		{
			throw new Exception(Localizer.b("", 11));
		}
		try
		{
			string directoryName = Path.GetDirectoryName(localFile);
			if (!Directory.Exists(directoryName))
			{
				Directory.CreateDirectory(directoryName);
			}
		}
		catch (Exception ex2)
		{
			throw new Exception(Localizer.b("", 11) + ex2.Message);
		}
		try
		{
			if (File.Exists(localFile))
			{
				File.Delete(localFile);
			}
		}
		catch (Exception ex)
		{
			throw new Exception(Localizer.b("", 11) + localFile + Localizer.b("", 11) + ex.Message);
		}
		flag = false;
		text = FileDownloaderBase.a(base.d().f(), base.d().e(), base.d().d(), remoteFile);
		try
		{
			EnsureConnected(enableTrace: true);
			AttachProgressHandler();
			KeepAlive(text);
			if (FileDownloaderBase.f)
			{
				FileDownloaderBase.b(FileDownloaderBase.s + Localizer.b("", 11) + text);
			}
			flag = httpClient.GetFile(localFile, text);
			if (!flag)
			{
				return false;
			}
			ResetKeepAlive();
			if (!File.Exists(localFile))
			{
				return false;
			}
			if (FileDownloaderBase.i)
			{
				if (fileSize >= 0)
				{
					FileInfo fileInfo = new FileInfo(localFile);
					if (fileInfo == null || (int)fileInfo.Length != fileSize)
					{
						return false;
					}
				}
				if (!string.IsNullOrEmpty(checksum) && string.Compare(checksum, HashHelper.ComputeFileHash(localFile), false) != 0)
				{
					return false;
				}
			}
			return flag;
		}
		catch
		{
			DeleteFile(localFile);
			if (FileDownloaderBase.h)
			{
				if (base.c() != null)
				{
					base.c().c = true;
					((TraceSettings)base.c()).LoadConfigFile(TraceFilePath);
					base.c().b();
					base.c().a(FileDownloaderBase.s + Localizer.b("", 11));
				}
			}
			if (httpClient != null)
			{
				HttpClient.ErrorCode lastError = httpClient.LastError;
				_ = httpClient.IsConnected;
				CloseConnection();
				if ((int)lastError == NotFoundErrorCode)
				{
					return false;
				}
			}
			throw;
		}
		finally
		{
			if (base.c() != null)
			{
				base.c().e();
			}
		}
	}

	public static bool DownloadFile(ClientContext config, ProxyResolver authConfig, string localFile, string remoteFile, int fileSize, string checksum, string setting)
	{
		bool result = false;
		HttpFileDownloader downloader = null;
		try
		{
			downloader = new HttpFileDownloader(config, authConfig);
			downloader.e(setting);
			result = downloader.DownloadFile(localFile, remoteFile, fileSize, checksum);
		}
		finally
		{
			if (downloader != null)
			{
				downloader.CloseConnection();
			}
		}
		return result;
	}

	protected override void CloseConnection()
	{
		if (httpClient != null)
		{
			try
			{
				httpClient.Disconnect();
				httpClient.Uninitialize();
			}
			catch
			{
			}
			httpClient = null;
		}
	}

	private void EnsureConnected(bool enableTrace)
	{
		if (httpClient == null)
		{
			CreateClient();
		}
		if (httpClient != null)
		{
			ConfigureTrace(enableTrace);
			OpenConnection();
		}
	}

	private void CreateClient()
	{
		httpClient = null;
		if (FileDownloaderBase.f)
		{
			FileDownloaderBase.b(FileDownloaderBase.s + Localizer.b("", 18));
		}
		httpClient = new HttpClient();
		httpClient.Initialize(ClientInfo.a);
		httpClient.Secure = FileDownloaderBase.a(base.d().j(), true);
		httpClient.Timeout = proxyResolver.g();
		httpClient.KeepAlive = proxyResolver.f();
		httpClient.ThrowError = true;
		httpClient.ProxyHost = "";
		httpClient.ProxyPort = 0;
		httpClient.ProxyUser = "";
		httpClient.ProxyPassword = "";
		if (!string.IsNullOrEmpty(proxyResolver.k()))
		{
			if (FileDownloaderBase.f)
			{
				FileDownloaderBase.b(FileDownloaderBase.s + Localizer.b("", 18));
			}
			httpClient.ProxyType = proxyResolver.m();
			httpClient.ProxyHost = proxyResolver.k();
			httpClient.ProxyPort = proxyResolver.j();
			httpClient.ProxyUser = GetProxyUser(proxyResolver.i());
			httpClient.ProxyPassword = GetProxyPassword(proxyResolver.h());
		}
		base.a((HostListSource)null);
		httpClient.Trace = false;
		httpClient.TraceFile = "";
	}

	private void OpenConnection()
	{
		if (httpClient.IsConnected)
		{
			if (FileDownloaderBase.f)
			{
				FileDownloaderBase.b(FileDownloaderBase.s + Localizer.b("", 13));
			}
			return;
		}
		if (FileDownloaderBase.f)
		{
			FileDownloaderBase.b(FileDownloaderBase.s + Localizer.b("", 13));
		}
		try
		{
			if (!string.IsNullOrEmpty(base.d().c()))
			{
				httpClient.UserName = base.d().c();
				httpClient.Password = base.d().b();
			}
			httpClient.Secure = IsSecureScheme(base.d().j());
			string hostName = base.d().h();
			if (hostName.StartsWith(HttpPrefix))
			{
				hostName = hostName.Substring(HttpPrefix.Length);
			}
			else if (hostName.StartsWith(HttpsPrefix))
			{
				hostName = hostName.Substring(HttpsPrefix.Length);
			}
			if (!httpClient.Connect(hostName, base.d().g()))
			{
				throw new Exception((httpClient.LastError != 0) ? ErrorMessages.GetErrorMessage(httpClient.LastError) : Localizer.b("", 13));
			}
		}
		catch (HttpClientException ex)
		{
			if (FileDownloaderBase.h)
			{
				if (base.c() != null)
				{
					base.c().c = true;
					((TraceSettings)base.c()).LoadConfigFile(TraceFilePath);
					base.c().b();
					base.c().a(FileDownloaderBase.s + Localizer.b("", 13) + ex.Message);
				}
			}
			if (FileDownloaderBase.g)
			{
				FileDownloaderBase.a(Localizer.b("", 13));
				for (Exception ex2 = ex; ex2 != null; ex2 = ex2.InnerException)
				{
					if (!string.IsNullOrEmpty(ex2.Message))
					{
						FileDownloaderBase.a(FileDownloaderBase.s + ex2.Message);
					}
				}
			}
			throw;
		}
		catch (Exception ex3)
		{
			if (FileDownloaderBase.h)
			{
				if (base.c() != null)
				{
					base.c().c = true;
					((TraceSettings)base.c()).LoadConfigFile(TraceFilePath);
					base.c().b();
					base.c().a(FileDownloaderBase.s + Localizer.b("", 13) + ex3.Message);
				}
			}
			if (FileDownloaderBase.g)
			{
				FileDownloaderBase.a(Localizer.b("", 13));
				for (Exception innerException = ex3; innerException != null; innerException = innerException.InnerException)
				{
					if (!string.IsNullOrEmpty(innerException.Message))
					{
						FileDownloaderBase.a(FileDownloaderBase.s + innerException.Message);
					}
				}
			}
			throw;
		}
	}

	private void ConfigureTrace(bool enableTrace)
	{
		if (!FileDownloaderBase.h || !enableTrace)
		{
			return;
		}
		if (k)
		{
			base.c().c = true;
			base.c().b();
			return;
		}
		FileDownloaderBase.b(FileDownloaderBase.s + Localizer.b("", 14));
		try
		{
			if (!string.IsNullOrEmpty(TraceFilePath) && File.Exists(TraceFilePath))
			{
				File.Delete(TraceFilePath);
			}
		}
		catch (Exception ex)
		{
			FileDownloaderBase.a(null, FileDownloaderBase.t + Localizer.b("", 14) + ex.Message);
		}
		a(new TraceSettings());
		base.c().f();
		base.c().c = true;
		base.c().b();
		httpClient.Trace = true;
		httpClient.TraceFlags = ((TraceSettings)base.c()).Options;
		httpClient.TraceFile = TraceFilePath;
		k = true;
	}

	private void AttachProgressHandler()
	{
		if (httpClient == null || q)
		{
			return;
		}
		httpClient.OnProgress += HandleProgress;
		q = true;
	}

	private static bool IsSecureScheme(string scheme)
	{
		if (string.Compare(scheme, Localizer.b("", 10), ignoreCase: true) != 0 && string.Compare(scheme, Localizer.b("", 10), ignoreCase: true) != 0 && string.Compare(scheme, Localizer.b("", 10), ignoreCase: true) != 0)
		{
			return false;
		}
		return true;
	}

	private static string GetProxyUser(string userName)
	{
		if (string.IsNullOrEmpty(userName))
		{
			return "";
		}
		return userName;
	}

	private static string GetProxyPassword(string password)
	{
		if (string.IsNullOrEmpty(password))
		{
			return "";
		}
		return password;
	}

	private static void DeleteFile(string fileName)
	{
		try
		{
			if (!string.IsNullOrEmpty(fileName))
			{
				FileInfo fileInfo = new FileInfo(fileName);
				if (fileInfo.Exists)
				{
					File.Delete(fileName);
				}
			}
		}
		catch
		{
		}
	}

	private void Validate()
	{
		ValidateServer();
		ValidateProxy();
	}

	private void ValidateServer()
	{
		if (base.d() == null)
		{
			throw new Exception(Localizer.b("", 9));
		}
		if (string.IsNullOrEmpty(base.d().h()))
		{
			throw new Exception(Localizer.b("", 9));
		}
		try
		{
			IPAddress address;
			if (IPAddress.TryParse(base.d().h(), out address))
			{
				string text = base.d().h();
				if (!text.StartsWith(HttpPrefix) && !text.StartsWith(HttpsPrefix))
				{
					if (base.d().g() == 80)
					{
						text = HttpPrefix + text;
					}
					else if (base.d().g() == 443)
					{
						text = HttpsPrefix + text;
					}
				}
				new Uri(text);
			}
			else
			{
				string text2 = base.d().h();
				if (!text2.StartsWith(HttpPrefix) && !text2.StartsWith(HttpsPrefix))
				{
					text2 = HttpsPrefix + text2;
				}
				new Uri(text2);
			}
		}
		catch (Exception ex)
		{
			throw new Exception(Localizer.b("", 9), ex);
		}
		if (string.IsNullOrEmpty(base.d().k()))
		{
			throw new Exception(Localizer.b("", 9));
		}
		if (string.Compare(base.d().k(), LookupKeys.LookupKey3, ignoreCase: true) != 0 && string.Compare(base.d().k(), LookupKeys.LookupKey4, ignoreCase: true) != 0)
		{
			throw new Exception(Localizer.b("", 9) + base.d().k() + Localizer.b("", 9));
		}
		if (string.IsNullOrEmpty(base.d().j()))
		{
			throw new Exception(Localizer.b("", 9));
		}
		if (string.Compare(base.d().j(), Localizer.b("", 9), ignoreCase: true) != 0 && string.Compare(base.d().j(), Localizer.b("", 9), ignoreCase: true) != 0 && string.Compare(base.d().j(), LookupKeys.LookupKey3, ignoreCase: true) != 0 && string.Compare(base.d().j(), LookupKeys.LookupKey4, ignoreCase: true) != 0)
		{
			throw new Exception(Localizer.b("", 9));
		}
		if (base.d().g() < 21)
		{
			throw new Exception(Localizer.b("", 9));
		}
	}

	private void ValidateProxy()
	{
		if (proxyResolver == null)
		{
			throw new Exception(Localizer.b("", 10));
		}
		proxyResolver.a();
	}

	private void ResetKeepAlive()
	{
		lastActivity = DateTime.Now;
	}

	private void KeepAlive(string url)
	{
		if (httpClient == null)
		{
			return;
		}
		TimeSpan timeSpan = DateTime.Now.Subtract(lastActivity);
		if (timeSpan.TotalMinutes >= 5.0 && !string.IsNullOrEmpty(url))
		{
			try
			{
				int fileSize = -1;
				if (httpClient.GetFileSize(url, ref fileSize))
				{
					ResetKeepAlive();
				}
			}
			catch
			{
			}
		}
	}

	private void HandleProgress(object sender, HttpClient.ProgressEventArgs e)
	{
		if (e != null)
		{
			FileDownloaderBase.a(LimitChangedArgs.Create(0L, e.BytesCopied, e.BytesTotal, e.Percent));
		}
	}

	static HttpFileDownloader()
	{
		ProtocolName = Localizer.b("", 16);
		ProtocolDescription = Localizer.b("", 16);
		HttpPrefix = Localizer.b("", 16);
		HttpsPrefix = Localizer.b("", 16);
		TraceFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Localizer.b("", 16));
		lastActivity = new DateTime(2017, 1, 1);
	}
}
