using System;
using System.IO;
using System.Threading;

public static class DirectoryCopier
{
    public delegate void CopyCompletedHandler(object sender, LogEntry entry);

	private static CopyCompletedHandler completedHandler;

    public static void CopyFiles(string sourcePath, string targetPath)
	{
		DirectoryInfo sourceDir = new DirectoryInfo(sourcePath);

		FileInfo[] files = sourceDir.GetFiles();
		int i = 0;
		while (i < files.Length)
		{
			FileInfo fileInfo = files[i];
			string orig = Path.Combine(sourcePath, fileInfo.Name);
			string target = Path.Combine(targetPath, fileInfo.Name);
		
			File.Copy(orig, target, true);
			i++;
		}
	}

	public static void CopyDirectory(string sourcePath, string targetPath, string logPrefix)
	{
		CopyDirectoryTree(sourcePath, targetPath, true, logPrefix);
	}

    public static void CopyDirectoryFlat(string sourcePath, string targetPath, bool logCopies)
	{
		CopyDirectoryTree(sourcePath, targetPath, logCopies, "");
	}

    public static void CopyDirectoryTree(string sourcePath, string targetPath, bool logCopies, string logPrefix)
	{
		DirectoryInfo sourceDir = new DirectoryInfo(sourcePath);
		DirectoryInfo targetDir = new DirectoryInfo(targetPath);
		CopyDirectoryTree(sourceDir, targetDir, logCopies, logPrefix);
	}

    private static void CopyDirectoryTree(DirectoryInfo sourceDir, DirectoryInfo targetDir, bool logCopies, string logPrefix)
	{
		if (!Directory.Exists(targetDir.FullName))
			Directory.CreateDirectory(targetDir.FullName);

		FileInfo[] files = sourceDir.GetFiles();
		int i = 0;
		while (i < files.Length)
		{
			FileInfo file = files[i];
			string source = file.FullName;
			string target = Path.Combine(targetDir.FullName, file.Name);
			if (logCopies)
				Log(logPrefix + Localizer.b("", 0) + target);
			if (!file.Exists)
				throw new Exception(Localizer.b("", 0) + source);
			bool needsCopy = true;
			FileInfo existing = new FileInfo(target);
			if (existing != null && existing.Exists && file.Length == existing.Length && file.LastWriteTime == existing.LastWriteTime)
				needsCopy = false;
			if (needsCopy)
				file.CopyTo(target, true);
			i++;
		}
		DirectoryInfo[] subDirs = sourceDir.GetDirectories();
		int j = 0;
		while (j < subDirs.Length)
		{
			DirectoryInfo subDir = subDirs[j];
			DirectoryInfo targetSubDir = targetDir.CreateSubdirectory(subDir.Name);
			CopyDirectoryTree(subDir, targetSubDir, logCopies, logPrefix);
			j++;
		}
	}

	private static void Log(string message)
	{
		Log(new LogEntry(LogLevel2.a, message));
	}

	public static void AddCompletedHandler(CopyCompletedHandler handler)
	{
		CopyCompletedHandler current;
		CopyCompletedHandler observed = completedHandler;
		do
		{
			current = observed;
			CopyCompletedHandler combined = (CopyCompletedHandler)Delegate.Combine(current, handler);
			observed = Interlocked.CompareExchange(ref completedHandler, combined, current);
		}
		while (observed != current);
	}

	public static void RemoveCompletedHandler(CopyCompletedHandler handler)
	{
		CopyCompletedHandler current;
		CopyCompletedHandler observed = completedHandler;
		do
		{
			current = observed;
			CopyCompletedHandler reduced = (CopyCompletedHandler)Delegate.Remove(current, handler);
			observed = Interlocked.CompareExchange(ref completedHandler, reduced, current);
		}
		while (observed != current);
	}
	
	private static void Log(LogEntry entry)
	{
		RaiseCompleted(entry);
	}
	
	private static void RaiseCompleted(LogEntry entry)
	{
		try
		{
			CopyCompletedHandler handler = completedHandler;
			if (handler != null && entry != null)
			{
				handler(null, entry);
			}
		}
		catch
		{
		}
	}
}
