/*
 * Undoes or cleans up an install step for a cache manifest item, using State2 as a progress
 * marker. ReportDebug deletes the base and backup directories and sets State2 to n only if both
 * deletions throw nothing. IsNodeMissing runs a chain of state checks, each restoring files from
 * the backup directory, deleting the Release() file or removing the base directory, and then
 * lowering State2 so the next check can run; it ends by setting State2 to a. GetCachedProcessPath
 * looks up a path for a process id in IndexMap.
 */
using System;
using System.IO;

public partial class CacheManager : ManifestItem
{

	/// <summary>
	/// Returns the decoded default when the process or IndexMap is null, when the id is absent, or
	/// when any exception is thrown, since the empty catch swallows it.
	/// </summary>
	private static string GetCachedProcessPath(System.Diagnostics.Process process)
	{
		string path = Logger.Decode("", 5);
		try
		{
			if (process != null && IndexMap != null)
			{
				int id = process.Id;
				if (IndexMap.ContainsKey(id))
				{
					int index = IndexMap.IndexOfKey(id);
					if (index >= 0)
					{
						path = (string)IndexMap.GetByIndex(index);
					}
				}
			}
		}
		catch
		{
		}
		return path;
	}

	public bool ReportDebug(string prefix)
	{
		bool failed;
		PatchNode.ReportFailure(prefix + this.Title());
		failed = false;
		// State2 is set to m before deleting, so it stays m unless both deletions succeed, and the
		// method then returns false.
		this.State2 = ExecutionState.m;
		try
		{
			if (!string.IsNullOrEmpty(basePath))
			{
				if (System.IO.Directory.Exists(basePath))
				{
					DirectoryHelper.DeleteDirectory(basePath, true);
				}
			}
		}
		catch (Exception ex)
		{
			// A failure on the base directory still lets the backup deletion below run; both
			// failures are logged with the path and message.
			failed = true;
			PatchNode.ReportInfo(prefix + PatchNode.InfoPrefix + Logger.Decode("", 14) + basePath);
			PatchNode.ReportInfo(prefix + PatchNode.InfoPrefix + Logger.Decode("", 14) + ex.Message);
			this.LogDirectoryListing(ex.Message, basePath, prefix + PatchNode.ErrorPrefix);
		}
		try
		{
			if (!string.IsNullOrEmpty(backupPath))
			{
				if (System.IO.Directory.Exists(backupPath))
				{
					DirectoryHelper.DeleteDirectory(backupPath, true);
				}
			}
		}
		catch (Exception ex)
		{
			failed = true;
			PatchNode.ReportInfo(prefix + PatchNode.InfoPrefix + Logger.Decode("", 14) + backupPath);
			PatchNode.ReportInfo(prefix + PatchNode.InfoPrefix + Logger.Decode("", 14) + ex.Message);
			this.LogDirectoryListing(ex.Message, backupPath, prefix + PatchNode.ErrorPrefix);
		}
		if (!failed)
		{
			this.State2 = ExecutionState.n;
		}
		return this.State2 == ExecutionState.n;
	}

	private void LogDirectoryListing(string message, string path, string prefix)
	{
		string[] files;
		string[] folders;
		// Only messages that contain the decoded marker text lead to a listing; any other message
		// returns without logging.
		if (string.IsNullOrEmpty(message) || !message.Contains(Logger.Decode("", 3)))
		{
			return;
		}
		if (string.IsNullOrEmpty(path))
		{
			return;
		}
		if (!System.IO.Directory.Exists(path))
		{
			PatchNode.ReportInfo(prefix + Logger.Decode("", 3) + path);
			return;
		}
		// Only the top level is read, and only the count and first entry of files and of
		// subfolders are logged.
		files = System.IO.Directory.GetFiles(path);
		if (files != null && files.Length != 0)
		{
			PatchNode.ReportInfo(prefix + Logger.Decode("", 3) + files.Length);
			PatchNode.ReportInfo(prefix + Logger.Decode("", 3) + files[0]);
		}
		else
		{
			PatchNode.ReportInfo(prefix + Logger.Decode("", 3));
		}
		folders = System.IO.Directory.GetDirectories(path);
		if (folders != null && folders.Length != 0)
		{
			PatchNode.ReportInfo(prefix + Logger.Decode("", 3) + folders.Length);
			PatchNode.ReportInfo(prefix + Logger.Decode("", 3) + folders[0]);
		}
		else
		{
			PatchNode.ReportInfo(prefix + Logger.Decode("", 3));
		}
	}

	public bool IsNodeMissing()
	{
		bool succeeded, backupExists, targetExists;
		FileScope scope;
		PatchNode.ReportFailure(Logger.Decode("", 14) + this.Title() + Logger.Decode("", 14));
		// There is nothing to roll back when there is no update, or when State2 is already m or
		// above, as after ReportDebug; both cases set State2 to a and report success.
		if (!((PatchNode)this).HasUpdate())
		{
			this.State2 = ExecutionState.a;
			return true;
		}
		if (this.State2 >= ExecutionState.m)
		{
			this.State2 = ExecutionState.a;
			return true;
		}
		succeeded = true;
		// Each later block runs only when State2 is at or above its threshold and then lowers
		// State2, so an item that got further through installation gets more steps undone. A
		// failing step clears succeeded, but the chain still continues.
		if (this.State2 >= ExecutionState.Ready)
		{
			try
			{
				scope = this.Reply();
				// For RootFiles and OnlyFiles, the backup holds copies of files, which are copied
				// back over Key(). A missing backup throws here and is caught below.
				if (scope == FileScope.RootFiles || scope == FileScope.OnlyFiles)
				{
					if (!System.IO.Directory.Exists(backupPath))
					{
						throw new Exception(Logger.Decode("", 14));
					}
					DirectoryCopier.CopyFiles(backupPath, this.Key());
				}
				else if (scope == FileScope.AllFiles)
				{
					if (this.Action() == InstallAction.Copy)
					{
						throw new Exception(Logger.Decode("", 14));
					}
					backupExists = System.IO.Directory.Exists(backupPath);
					targetExists = System.IO.Directory.Exists(this.Key());
					// With AllFiles, the backup replaces the target directory. When neither
					// directory exists, the method returns false at once, leaves State2 unchanged
					// and skips every later step.
					if (backupExists && targetExists)
					{
						DirectoryHelper.DeleteDirectory(this.Key(), true);
						DirectoryHelper.MoveDirectory(backupPath, this.Key());
					}
					else if (backupExists)
					{
						DirectoryHelper.MoveDirectory(backupPath, this.Key());
					}
					else if (!targetExists)
					{
						PatchNode.ReportWarning(Logger.Decode("", 14));
						return false;
					}
				}
			}
			catch (Exception ex)
			{
				succeeded = false;
				PatchNode.ReportWarning(Logger.Decode("", 14) + this.Title() + Logger.Decode("", 14) + ex.Message);
			}
			this.State2 = ExecutionState.i;
		}
		if (this.State2 >= ExecutionState.i)
		{
			this.State2 = ExecutionState.g;
		}
		if (this.State2 >= ExecutionState.g)
		{
			try
			{
				if (System.IO.File.Exists(this.Release()))
				{
					System.IO.File.Delete(this.Release());
				}
			}
			catch (Exception ex)
			{
				succeeded = false;
				PatchNode.ReportWarning(Logger.Decode("", 14) + ex.Message + Logger.Decode("", 14) + this.Release());
			}
			this.State2 = ExecutionState.Idle;
		}
		if (this.State2 >= ExecutionState.Idle)
		{
			try
			{
				scope = this.Reply();
				if (scope == FileScope.SystemFiles || scope == FileScope.AllFiles)
				{
					if (System.IO.Directory.Exists(basePath))
					{
						DirectoryHelper.DeleteDirectory(basePath, true);
					}
				}
				else if (scope == FileScope.RootFiles || scope == FileScope.OnlyFiles)
				{
					if (System.IO.Directory.Exists(basePath))
					{
						DirectoryHelper.DeleteDirectory(basePath, true);
					}
					// For file-level scopes, the backup is copied into Key() again after the base
					// directory is removed.
					if (System.IO.Directory.Exists(backupPath))
					{
						DirectoryCopier.CopyFiles(backupPath, this.Key());
					}
				}
			}
			catch (Exception ex)
			{
				succeeded = false;
				PatchNode.ReportWarning(Logger.Decode("", 14) + this.Title() + Logger.Decode("", 14) + ex.Message);
			}
			this.State2 = ExecutionState.d;
		}
		if (this.State2 >= ExecutionState.Pending)
		{
			try
			{
				if (System.IO.Directory.Exists(basePath))
				{
					DirectoryHelper.DeleteDirectory(basePath, true);
				}
			}
			catch (Exception ex)
			{
				succeeded = false;
				PatchNode.ReportWarning(Logger.Decode("", 14) + this.Title() + Logger.Decode("", 14) + ex.Message);
			}
			this.State2 = ExecutionState.c;
		}
		// Any state at or above a ends as a, whatever the earlier steps reached.
		if (this.State2 >= ExecutionState.a)
		{
			this.State2 = ExecutionState.a;
		}
		return succeeded;
	}
}
