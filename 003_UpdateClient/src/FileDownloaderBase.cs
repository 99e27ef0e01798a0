using System;
using System.Diagnostics;

// The base of the update file downloaders (HTTP, WCF pages): the server context, the trace source, the shared
// switches and log, the remote path of a file, and the download and close steps each transport fills in.
public abstract class FileDownloaderBase
{
	// verbose log, error log, trace on failure, size and hash check after a download
	public static bool VerboseLog = false;
	public static bool LogErrors = true;
	public static bool TracingEnabled = false;
	public static bool i = true;

	// log line prefixes: the step and the error
	public static string LineIndent = "  ";
	public static string ErrorLinePrefix = "  ! ";

	public static event EventHandler<LimitChangedArgs> ProgressChanged;

	// trace source started, progress handler attached, the source (update group) of the download
	protected bool traceStarted;
	protected bool progressHandlerAttached;
	protected string downloadSource;

	private string name;
	private string description;
	private string setting;
	private ClientContext context;
	private HostListSource trace;
	private LogLevel level = LogLevel.d;

	public abstract bool DownloadFile(string localFile, string remoteFile, int fileSize, string checksum);

	protected abstract void CloseConnection();

	protected void SetDownloaderName(string value)
	{
		name = value;
	}

	protected void SetDownloaderDescription(string value)
	{
		description = value;
	}

	public void SetLogPrefix(string value)
	{
		setting = value;
	}

	public string GetLogPrefix()
	{
		return setting;
	}

	protected void SetServerContext(ClientContext value)
	{
		context = value;
	}

	public ClientContext GetServerContext()
	{
		return context;
	}

	protected void SetTraceSource(HostListSource value)
	{
		trace = value;
	}

	public HostListSource GetTraceSource()
	{
		return trace;
	}

	protected void SetLogLevel(LogLevel value)
	{
		level = value;
	}

	// the remote path of a file: the server's folders joined with '/'
	public static string CombineRemotePath(string root, string folder, string subFolder, string fileName)
	{
		string path = "";
		foreach (string part in new string[] { root, folder, subFolder, fileName })
		{
			if (!string.IsNullOrEmpty(part))
			{
				path = path.TrimEnd('/') + "/" + part.Trim('/');
			}
		}
		return path;
	}

	public static bool ParseBoolOrDefault(string text, bool fallback)
	{
		bool value;
		return bool.TryParse(text, out value) ? value : fallback;
	}

	public static void FlushTrace()
	{
		Trace.Flush();
	}

	public static void WriteTraceLine(string message)
	{
		Trace.WriteLine(message);
	}

	public static void WriteTraceError(string message)
	{
		Trace.WriteLine(ErrorLinePrefix + message);
	}

	public static void OnTraceError(object sender, string message)
	{
		WriteTraceError(message);
	}

	public static void RaiseProgressChanged(LimitChangedArgs args)
	{
		EventHandler<LimitChangedArgs> handler = ProgressChanged;
		if (handler != null)
		{
			handler(null, args);
		}
	}
}
