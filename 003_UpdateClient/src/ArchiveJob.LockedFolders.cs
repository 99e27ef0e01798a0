using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using SHDocVw;

public abstract partial class ArchiveJob
{

	private static ArrayList KeepExistingDirectories(ArrayList Input)
	{
		ArrayList arrayList = new ArrayList();
		if (Input == null || Input.Count <= 0)
		{
			return arrayList;
		}
		foreach (string text in Input)
		{
			if (string.IsNullOrEmpty(text))
			{
				continue;
			}
			try
			{
				if (Directory.Exists(text))
				{
					arrayList.Add(text);
				}
			}
			catch
			{
			}
		}
		return arrayList;
	}

	private static ArrayList FilterByKeyword(ArrayList InputPath)
	{
		if (InputPath == null)
		{
			return InputPath;
		}
		if (InputPath.Count == 1)
		{
			return InputPath;
		}
		InputPath.Sort();
		try
		{
			for (int i = 0; i < InputPath.Count; i++)
			{
				string text = ((string)InputPath[i]).ToLowerInvariant();
				int next = i + 1;
				while (next < InputPath.Count && ((string)InputPath[next]).ToLowerInvariant().Contains(text))
				{
					InputPath.RemoveAt(next);
				}
			}
		}
		catch
		{
		}
		return InputPath;
	}

	private static ArrayList CollectExplorerPaths(ArrayList InputPath)
	{
		ArrayList arrayList = new ArrayList();
		if (InputPath == null || InputPath.Count == 0)
		{
			return arrayList;
		}
		ShellWindows shellWindows = null;
		try
		{
			shellWindows = new ShellWindowsClass();
		}
		catch
		{
		}
		DateTime value = DateTime.Now;
		ArrayList runningDirectories = GetRunningProcessDirectories();
		foreach (string path in InputPath)
		{
			string text = path;
			if (string.IsNullOrEmpty(text))
			{
				continue;
			}
			text = text.ToLower();
			if (runningDirectories.Contains(text))
			{
				arrayList.Add(text);
			}
			CollectExplorerPaths(shellWindows, text, arrayList);
		}
		TimeSpan timeSpan = DateTime.Now.Subtract(value);
		LogInfo(string.Format(Localizer.Assemble("7268756E6E6E46906C5", 9), Localizer.Assemble("745F60755F604A5D6F630", 9), timeSpan.TotalSeconds));
		return arrayList;
	}

	private static ArrayList GetRunningProcessDirectories()
	{
		ArrayList arrayList = new ArrayList(1000);
		try
		{
			Process[] processes = System.Diagnostics.Process.GetProcesses();
			if (processes != null)
			{
				bool flag;
				for (int i = 0; i < processes.Length; i++)
				{
					Process process = processes[i];
					flag = true;
					try
					{
						if (process.MainModule != null && !string.IsNullOrEmpty(process.MainModule.FileName))
						{
							string text = Path.GetDirectoryName(process.MainModule.FileName);
							if (!string.IsNullOrEmpty(text))
							{
								text = text.ToLower();
								if (IsExcludedDirectory(text) && !arrayList.Contains(text))
								{
									arrayList.Add(text);
								}
							}
						}
					}
					catch (InvalidOperationException)
					{
						flag = false;
					}
					catch (Win32Exception ex)
					{
						if (ex.ErrorCode == -2147467259)
						{
							flag = false;
						}
					}
					try
					{
						if (!flag || process.Modules == null || process.Modules.Count <= 0)
						{
							continue;
						}
						string lastDirectory = null;
						foreach (ProcessModule processModule in process.Modules)
						{
							if (processModule == null)
							{
								continue;
							}
							try
							{
								string fileName = processModule.FileName;
								if (string.IsNullOrEmpty(fileName))
								{
									continue;
								}
								string text2 = Path.GetDirectoryName(fileName);
								if (string.IsNullOrEmpty(text2))
								{
									continue;
								}
								text2 = text2.ToLower();
								if (!IsExcludedDirectory(text2))
								{
									continue;
								}
								if (string.Compare(text2, lastDirectory, true) == 0)
								{
									continue;
								}
								if (!arrayList.Contains(text2))
								{
									arrayList.Add(text2);
								}
								lastDirectory = text2;
							}
							catch
							{
							}
						}
					}
					catch
					{
					}
				}
			}
		}
		catch
		{
		}
		arrayList.Sort();
		return arrayList;
	}

	private static bool IsExcludedDirectory(string Path)
	{
		if (string.IsNullOrEmpty(Path))
		{
			return false;
		}
		if (Path.Contains(Localizer.Assemble("", 6)))
		{
			return false;
		}
		if (Path.Contains(Localizer.Assemble("", 6)))
		{
			return false;
		}
		if (Path.Contains(Localizer.Assemble("", 6)))
		{
			return false;
		}
		if (Path.Contains(Localizer.Assemble("", 6)))
		{
			return false;
		}
		if (Path.Contains(Localizer.Assemble("", 6)))
		{
			return false;
		}
		if (Path.Contains(Localizer.Assemble("", 6)))
		{
			return false;
		}
		if (Path.Contains(Localizer.Assemble("", 6)))
		{
			return false;
		}
		return true;
	}
}
