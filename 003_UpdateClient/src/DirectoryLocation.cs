using System.Diagnostics;
using System.IO;

// A folder named in the log: the entry the log line carries opens it (in the system's file browser) when it is due.
public class DirectoryLocation : TimedEntry
{
	private readonly string path;

	public DirectoryLocation(string path)
	{
		this.path = path;
	}

	public override bool IsExpired()
	{
		if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
			return false;
		try
		{
			Process.Start(path);
			return true;
		}
		catch
		{
			return false;
		}
	}
}
