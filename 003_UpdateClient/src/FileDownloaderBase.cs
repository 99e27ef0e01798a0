using System;
using System.Diagnostics;

// The base of the update file downloaders (HTTP, WCF pages): the server context, the trace source, the shared
// switches and log, the remote path of a file, and the download and close steps each transport fills in.
public abstract class FileDownloaderBase
{
	// verbose log, error log, trace on failure, size and hash check after a download
	public static bool f = false;
	public static bool g = true;
	public static bool h = false;
	public static bool i = true;

	// log line prefixes: the step and the error
	public static string s = "  ";
	public static string t = "  ! ";

	public static event EventHandler<LimitChangedArgs> ProgressChanged;

	// trace source started, progress handler attached, the source (update group) of the download
	protected bool k;
	protected bool q;
	protected string p;

	private string name;
	private string description;
	private string setting;
	private ClientContext context;
	private HostListSource trace;
	private LogLevel level = LogLevel.d;

	public abstract bool DownloadFile(string localFile, string remoteFile, int fileSize, string checksum);

	protected abstract void CloseConnection();

	protected void d(string value)
	{
		name = value;
	}

	protected void c(string value)
	{
		description = value;
	}

	public void e(string value)
	{
		setting = value;
	}

	public string e()
	{
		return setting;
	}

	protected void a(ClientContext value)
	{
		context = value;
	}

	public ClientContext d()
	{
		return context;
	}

	protected void a(HostListSource value)
	{
		trace = value;
	}

	public HostListSource c()
	{
		return trace;
	}

	protected void a(LogLevel value)
	{
		level = value;
	}

	// the remote path of a file: the server's folders joined with '/'
	public static string a(string root, string folder, string subFolder, string fileName)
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

	public static bool a(string text, bool fallback)
	{
		bool value;
		return bool.TryParse(text, out value) ? value : fallback;
	}

	public static void a()
	{
		Trace.Flush();
	}

	public static void b(string message)
	{
		Trace.WriteLine(message);
	}

	public static void a(string message)
	{
		Trace.WriteLine(t + message);
	}

	public static void a(object sender, string message)
	{
		a(message);
	}

	public static void a(LimitChangedArgs args)
	{
		EventHandler<LimitChangedArgs> handler = ProgressChanged;
		if (handler != null)
		{
			handler(null, args);
		}
	}
}
