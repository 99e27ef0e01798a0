using System;
using System.IO;

// The installed packages: each one's description is kept as <name>.xml in one folder.
public static class PageCache2
{
	private static string basePath;

	public static void Initialize()
	{
		basePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Installer", "Packages");
	}

	public static string GetBasePath()
	{
		if (basePath == null)
		{
			Initialize();
		}
		return basePath;
	}

	public static string GetFilePath(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return null;
		}
		return Path.Combine(GetBasePath(), Path.GetFileNameWithoutExtension(name) + ".xml");
	}

	public static void DeleteFile(string name)
	{
		string path = GetFilePath(name);
		if (File.Exists(path))
		{
			File.Delete(path);
		}
	}

	// The kept description of an installed package, with the folder it went to; null when none is kept.
	public static ConfigChecker OpenPage(string name, bool quiet, bool withTarget)
	{
		string path = GetFilePath(name);
		if (path == null || !File.Exists(path))
		{
			if (!quiet)
			{
				PatchNode.ReportDebug(PatchNode.InfoPrefix + path);
			}
			return null;
		}
		ConfigChecker page = ConfigChecker.Load(path);
		if (withTarget)
		{
			page.TryRegister(page.PresetPath());
		}
		page.source = page.GetSource();
		return page;
	}
}
