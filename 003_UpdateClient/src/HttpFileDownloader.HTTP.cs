/*
 * Downloads one file over HTTP or HTTPS from a configured server into a local path, first
 * validating the server and proxy settings, then building and connecting a client on demand, and
 * optionally checking the result's size and hash. The instance DownloadFile runs Validate and
 * prepares the local directory, removing any old copy. It then calls EnsureConnected
 * (CreateClient, ConfigureTrace, OpenConnection), AttachProgressHandler and KeepAlive before the
 * transfer. The static DownloadFile wraps one instance and closes its connection in a finally
 * block. lastActivity is static, so every instance shares the keep-alive timer.
 */
using System;
using System.IO;
using System.Net;
using SocketTools;

public class HttpFileDownloader : FileDownloaderBase
{
	/// <summary>
	/// Compared with the client's last error in DownloadFile's catch block; a match makes the
	/// method return false instead of rethrowing.
	/// </summary>
	private const int NotFoundErrorCode = 12275;

	/// <summary>
	/// Supplies timeout, keep-alive and proxy settings to CreateClient. It is set only by the
	/// two-argument constructor, and ValidateProxy throws when it is null, so an instance from the
	/// parameterless constructor fails validation.
	/// </summary>
	private ProxyResolver proxyResolver;

	/// <summary>
	/// Created lazily by EnsureConnected and set back to null by CloseConnection, so a closed
	/// downloader builds a fresh client on its next use.
	/// </summary>
	private HttpClient httpClient;

	private static readonly string ProtocolName;

	private static readonly string ProtocolDescription;

	/// <summary>
	/// Together with HttpsPrefix, stripped from the host before Connect, and prepended in
	/// ValidateServer to form a parseable Uri.
	/// </summary>
	private static readonly string HttpPrefix;

	private static readonly string HttpsPrefix;

	[NonSerialized]
	internal string cachedFile;
	private static readonly string TraceFilePath;

	/// <summary>
	/// Static and shared across instances; KeepAlive measures idle time against it, and
	/// ResetKeepAlive updates it after a successful transfer or probe.
	/// </summary>
	private static DateTime lastActivity;

	public HttpFileDownloader()
	{
		base.SetDownloaderName(ProtocolName);
		base.SetDownloaderDescription(ProtocolDescription);
		proxyResolver = null;
		httpClient = null;
	}

	public HttpFileDownloader(ClientContext config, ProxyResolver authConfig)
	{
		base.SetDownloaderName(ProtocolName);
		base.SetDownloaderDescription(ProtocolDescription);
		SetServerContext(config);
		proxyResolver = authConfig;
		httpClient = null;
	}

	/// <summary>
	/// Returns true when GetFile reports success and the local file exists. When
	/// FileDownloaderBase.i is set, the size and checksum must also match. A negative fileSize
	/// skips the size check, and a null or empty checksum skips the hash check. A failed check
	/// returns false and leaves the file in place.
	/// </summary>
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
			// Any failure here is rethrown as a new exception that keeps only the original
			// message.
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
			// Deleting an old copy first means the File.Exists check after the transfer reflects
			// only this download.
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
		// The remote path is built from the server context's root, folder and subfolder plus the
		// requested name.
		text = FileDownloaderBase.CombineRemotePath(base.GetServerContext().GetRoot(), base.GetServerContext().GetFolder(), base.GetServerContext().GetSubFolder(), remoteFile);
		try
		{
			EnsureConnected(enableTrace: true);
			AttachProgressHandler();
			// May send a size probe first if at least five minutes have passed since the last
			// recorded activity.
			KeepAlive(text);
			if (FileDownloaderBase.VerboseLog)
			{
				FileDownloaderBase.WriteTraceLine(FileDownloaderBase.LineIndent + Localizer.b("", 11) + text);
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
			// The checksum comparison is case-sensitive, because string.Compare is called with
			// ignoreCase false.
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
			// The partial file is removed before tracing and connection cleanup, and errors from
			// the delete are swallowed.
			DeleteFile(localFile);
			if (FileDownloaderBase.TracingEnabled)
			{
				if (base.GetTraceSource() != null)
				{
					base.GetTraceSource().fullTrace = true;
					((TraceSettings)base.GetTraceSource()).LoadConfigFile(TraceFilePath);
					base.GetTraceSource().ApplyTraceLevel();
					base.GetTraceSource().AddTraceLine(FileDownloaderBase.LineIndent + Localizer.b("", 11));
				}
			}
			if (httpClient != null)
			{
				// Read before CloseConnection, which sets httpClient to null.
				HttpClient.ErrorCode lastError = httpClient.LastError;
				_ = httpClient.IsConnected;
				CloseConnection();
				if ((int)lastError == NotFoundErrorCode)
				{
					return false;
				}
			}
			// A bare throw keeps the original exception and stack for the caller.
			throw;
		}
		finally
		{
			// Runs on every exit, including the early false returns and rethrows.
			if (base.GetTraceSource() != null)
			{
				base.GetTraceSource().StopTrace();
			}
		}
	}

	/// <summary>
	/// Creates one downloader per call and closes its connection in finally, even when DownloadFile
	/// throws; setting is passed to SetLogPrefix.
	/// </summary>
	public static bool DownloadFile(ClientContext config, ProxyResolver authConfig, string localFile, string remoteFile, int fileSize, string checksum, string setting)
	{
		bool result = false;
		HttpFileDownloader downloader = null;
		try
		{
			downloader = new HttpFileDownloader(config, authConfig);
			downloader.SetLogPrefix(setting);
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

	/// <summary>
	/// Errors from Disconnect and Uninitialize are swallowed so this can run inside finally blocks.
	/// Nulling the field makes repeated calls do nothing.
	/// </summary>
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

	/// <summary>
	/// The order matters: ConfigureTrace sets trace properties on the client, so the client must
	/// exist first, and OpenConnection returns early when already connected.
	/// </summary>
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
		if (FileDownloaderBase.VerboseLog)
		{
			FileDownloaderBase.WriteTraceLine(FileDownloaderBase.LineIndent + Localizer.b("", 18));
		}
		httpClient = new HttpClient();
		httpClient.Initialize(ClientInfo.a);
		// The scheme is parsed here as a boolean defaulting to true, but OpenConnection overwrites
		// Secure through IsSecureScheme before connecting.
		httpClient.Secure = FileDownloaderBase.ParseBoolOrDefault(base.GetServerContext().GetScheme(), true);
		httpClient.Timeout = proxyResolver.GetTimeout();
		httpClient.KeepAlive = proxyResolver.GetKeepAlive();
		httpClient.ThrowError = true;
		// Proxy fields are cleared first so that, without a configured proxy host, the client
		// connects directly.
		httpClient.ProxyHost = "";
		httpClient.ProxyPort = 0;
		httpClient.ProxyUser = "";
		httpClient.ProxyPassword = "";
		if (!string.IsNullOrEmpty(proxyResolver.GetProxyHost()))
		{
			if (FileDownloaderBase.VerboseLog)
			{
				FileDownloaderBase.WriteTraceLine(FileDownloaderBase.LineIndent + Localizer.b("", 18));
			}
			httpClient.ProxyType = proxyResolver.GetProxyType();
			httpClient.ProxyHost = proxyResolver.GetProxyHost();
			httpClient.ProxyPort = proxyResolver.GetProxyPort();
			// A null proxy user or password is passed on as an empty string.
			httpClient.ProxyUser = GetProxyUser(proxyResolver.GetConfiguredProxyUser());
			httpClient.ProxyPassword = GetProxyPassword(proxyResolver.GetConfiguredProxyPassword());
		}
		// Tracing starts off; ConfigureTrace turns it on when enabled.
		base.SetTraceSource((HostListSource)null);
		httpClient.Trace = false;
		httpClient.TraceFile = "";
	}

	private void OpenConnection()
	{
		if (httpClient.IsConnected)
		{
			if (FileDownloaderBase.VerboseLog)
			{
				FileDownloaderBase.WriteTraceLine(FileDownloaderBase.LineIndent + Localizer.b("", 13));
			}
			return;
		}
		if (FileDownloaderBase.VerboseLog)
		{
			FileDownloaderBase.WriteTraceLine(FileDownloaderBase.LineIndent + Localizer.b("", 13));
		}
		try
		{
			// Credentials are set only when the context names an account user.
			if (!string.IsNullOrEmpty(base.GetServerContext().GetAccountUser()))
			{
				httpClient.UserName = base.GetServerContext().GetAccountUser();
				httpClient.Password = base.GetServerContext().GetAccountPassword();
			}
			httpClient.Secure = IsSecureScheme(base.GetServerContext().GetScheme());
			string hostName = base.GetServerContext().GetHost();
			// The host may carry a scheme prefix, which ValidateServer accepts, so the prefix is
			// stripped before the bare name goes to Connect.
			if (hostName.StartsWith(HttpPrefix))
			{
				hostName = hostName.Substring(HttpPrefix.Length);
			}
			else if (hostName.StartsWith(HttpsPrefix))
			{
				hostName = hostName.Substring(HttpsPrefix.Length);
			}
			if (!httpClient.Connect(hostName, base.GetServerContext().GetPort()))
			{
				// A false return from Connect becomes an exception, whose message comes from the
				// error table when LastError is nonzero.
				throw new Exception((httpClient.LastError != 0) ? ErrorMessages.GetErrorMessage(httpClient.LastError) : Localizer.b("", 13));
			}
		}
		catch (HttpClientException ex)
		{
			if (FileDownloaderBase.TracingEnabled)
			{
				if (base.GetTraceSource() != null)
				{
					base.GetTraceSource().fullTrace = true;
					((TraceSettings)base.GetTraceSource()).LoadConfigFile(TraceFilePath);
					base.GetTraceSource().ApplyTraceLevel();
					base.GetTraceSource().AddTraceLine(FileDownloaderBase.LineIndent + Localizer.b("", 13) + ex.Message);
				}
			}
			if (FileDownloaderBase.LogErrors)
			{
				FileDownloaderBase.WriteTraceError(Localizer.b("", 13));
				for (Exception ex2 = ex; ex2 != null; ex2 = ex2.InnerException)
				{
					if (!string.IsNullOrEmpty(ex2.Message))
					{
						FileDownloaderBase.WriteTraceError(FileDownloaderBase.LineIndent + ex2.Message);
					}
				}
			}
			throw;
		}
		catch (Exception ex3)
		{
			if (FileDownloaderBase.TracingEnabled)
			{
				if (base.GetTraceSource() != null)
				{
					base.GetTraceSource().fullTrace = true;
					((TraceSettings)base.GetTraceSource()).LoadConfigFile(TraceFilePath);
					base.GetTraceSource().ApplyTraceLevel();
					base.GetTraceSource().AddTraceLine(FileDownloaderBase.LineIndent + Localizer.b("", 13) + ex3.Message);
				}
			}
			if (FileDownloaderBase.LogErrors)
			{
				FileDownloaderBase.WriteTraceError(Localizer.b("", 13));
				for (Exception innerException = ex3; innerException != null; innerException = innerException.InnerException)
				{
					if (!string.IsNullOrEmpty(innerException.Message))
					{
						FileDownloaderBase.WriteTraceError(FileDownloaderBase.LineIndent + innerException.Message);
					}
				}
			}
			throw;
		}
	}

	/// <summary>
	/// On the first enabled call, this deletes any old trace file, creates and starts a
	/// TraceSettings source, and points the client's trace at TraceFilePath. Later calls only
	/// reapply the trace level. A failed delete is reported through OnTraceError, not thrown.
	/// </summary>
	private void ConfigureTrace(bool enableTrace)
	{
		if (!FileDownloaderBase.TracingEnabled || !enableTrace)
		{
			return;
		}
		if (traceStarted)
		{
			base.GetTraceSource().fullTrace = true;
			base.GetTraceSource().ApplyTraceLevel();
			return;
		}
		FileDownloaderBase.WriteTraceLine(FileDownloaderBase.LineIndent + Localizer.b("", 14));
		try
		{
			if (!string.IsNullOrEmpty(TraceFilePath) && File.Exists(TraceFilePath))
			{
				File.Delete(TraceFilePath);
			}
		}
		catch (Exception ex)
		{
			FileDownloaderBase.OnTraceError(null, FileDownloaderBase.ErrorLinePrefix + Localizer.b("", 14) + ex.Message);
		}
		SetTraceSource(new TraceSettings());
		base.GetTraceSource().StartTrace();
		base.GetTraceSource().fullTrace = true;
		base.GetTraceSource().ApplyTraceLevel();
		httpClient.Trace = true;
		httpClient.TraceFlags = ((TraceSettings)base.GetTraceSource()).Options;
		httpClient.TraceFile = TraceFilePath;
		traceStarted = true;
	}

	/// <summary>
	/// The progressHandlerAttached flag stops HandleProgress being subscribed twice, which would
	/// report each progress event twice.
	/// </summary>
	private void AttachProgressHandler()
	{
		if (httpClient == null || progressHandlerAttached)
		{
			return;
		}
		httpClient.OnProgress += HandleProgress;
		progressHandlerAttached = true;
	}

	/// <summary>
	/// Case-insensitive match of the scheme against localized names; returns true when any
	/// comparison matches.
	/// </summary>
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

	/// <summary>
	/// Best-effort delete whose own errors are swallowed, so the caller's original exception is the
	/// one that propagates.
	/// </summary>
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
		if (base.GetServerContext() == null)
		{
			throw new Exception(Localizer.b("", 9));
		}
		if (string.IsNullOrEmpty(base.GetServerContext().GetHost()))
		{
			throw new Exception(Localizer.b("", 9));
		}
		try
		{
			IPAddress address;
			if (IPAddress.TryParse(base.GetServerContext().GetHost(), out address))
			{
				string text = base.GetServerContext().GetHost();
				if (!text.StartsWith(HttpPrefix) && !text.StartsWith(HttpsPrefix))
				{
					if (base.GetServerContext().GetPort() == 80)
					{
						text = HttpPrefix + text;
					}
					else
					{
						text = HttpsPrefix + text;
					}
				}
				// The Uri is built only so invalid input throws; the object is discarded.
				new Uri(text);
			}
			else
			{
				string text2 = base.GetServerContext().GetHost();
				if (!text2.StartsWith(HttpPrefix) && !text2.StartsWith(HttpsPrefix))
				{
					text2 = HttpsPrefix + text2;
				}
				new Uri(text2);
			}
		}
		catch (Exception ex)
		{
			// The Uri error is kept as the inner exception.
			throw new Exception(Localizer.b("", 9), ex);
		}
		if (string.IsNullOrEmpty(base.GetServerContext().GetTransferKind()))
		{
			throw new Exception(Localizer.b("", 9));
		}
		if (string.Compare(base.GetServerContext().GetTransferKind(), LookupKeys.LookupKey3, ignoreCase: true) != 0 && string.Compare(base.GetServerContext().GetTransferKind(), LookupKeys.LookupKey4, ignoreCase: true) != 0)
		{
			throw new Exception(Localizer.b("", 9) + base.GetServerContext().GetTransferKind() + Localizer.b("", 9));
		}
		if (string.IsNullOrEmpty(base.GetServerContext().GetScheme()))
		{
			throw new Exception(Localizer.b("", 9));
		}
		if (string.Compare(base.GetServerContext().GetScheme(), Localizer.b("", 9), ignoreCase: true) != 0 && string.Compare(base.GetServerContext().GetScheme(), Localizer.b("", 9), ignoreCase: true) != 0 && string.Compare(base.GetServerContext().GetScheme(), LookupKeys.LookupKey3, ignoreCase: true) != 0 && string.Compare(base.GetServerContext().GetScheme(), LookupKeys.LookupKey4, ignoreCase: true) != 0)
		{
			throw new Exception(Localizer.b("", 9));
		}
		if (base.GetServerContext().GetPort() < 21)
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
		proxyResolver.ValidateProxyPort();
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
		// Example: six idle minutes trigger a GetFileSize probe, and success resets the timer; at
		// four minutes nothing is sent. Probe failures are ignored, so the download still
		// proceeds.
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
			// Forwards the copied bytes, total bytes and percent, with 0 as the first value.
			FileDownloaderBase.RaiseProgressChanged(LimitChangedArgs.Create(0L, e.BytesCopied, e.BytesTotal, e.Percent));
		}
	}

	static HttpFileDownloader()
	{
		ProtocolName = Localizer.b("", 16);
		ProtocolDescription = Localizer.b("", 16);
		HttpPrefix = Localizer.b("", 16);
		HttpsPrefix = Localizer.b("", 16);
		// The trace file sits in the user's Personal folder and is deleted when ConfigureTrace
		// first starts tracing.
		TraceFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Localizer.b("", 16));
		// This starting value lies well in the past, so the first KeepAlive call in a process
		// sends a probe.
		lastActivity = new DateTime(2017, 1, 1);
	}
}
