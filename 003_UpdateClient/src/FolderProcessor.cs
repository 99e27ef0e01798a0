/*
 * Lets the user pick a folder (or uses basePath), checks that it is acceptable, then walks it
 * depth-first to extract archives or copy matching file sets into numbered subfolders of a fresh,
 * timestamped temp directory. Each subfolder is then run through an ArchiveJob, and the outcomes
 * are combined into one InitializeView. ExecuteRun drives a fixed order: SelectFolder, CheckFolder
 * and PrepareFolder, then Process, with Cleanup removing the temp directory at the end. Several
 * static fields (selectedFolder, folderCounter, forceOverwrite, basePath) carry over between runs.
 * All logging goes out as LogEntry objects to listeners registered through AddListener.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;


public class FolderProcessor
{
	// Fields
	private static string timestampFormat;

	/// <summary>
	/// Static, so the folder dialog reopens on the last chosen folder in later runs; SelectFolder
	/// overwrites it with basePath whenever basePath is set.
	/// </summary>
	private static string selectedFolder;

	private string workingDirectory;

	/// <summary>
	/// Static and never reset, so output subfolder numbers keep rising across runs within the
	/// process.
	/// </summary>
	private static int folderCounter;

	private string outputDirectory;

	/// <summary>
	/// Assigned by every ExecuteRun call and later read by ImportDirectory, unless disableChecks
	/// overrides it.
	/// </summary>
	public static bool forceOverwrite;

	public bool IsActive;

	/// <summary>
	/// Set only by CheckFolder; when true, CollectFolder deletes source files once they have been
	/// taken.
	/// </summary>
	private bool deleteSourceFiles;

	/// <summary>
	/// When non-empty, SelectFolder uses it directly and shows no dialog.
	/// </summary>
	public static string basePath;

	public static bool promptEnabled;

	/// <summary>
	/// When true, ImportDirectory runs jobs with overwrite and verification both off, whatever
	/// forceOverwrite says.
	/// </summary>
	public static bool disableChecks;

	public static bool showProgress;

	/// <summary>
	/// RaiseError does nothing while this is null.
	/// </summary>
	private static ConfigStore2 errorHandler;

	private static string errorPrefix;

	private static string okPrefix;

	private static string warningPrefix;

	/// <summary>
	/// Multicast delegate that AddListener and RemoveListener update without locks; RaiseLogEntry
	/// invokes it.
	/// </summary>
	private static LogListener listeners;

	// Nested Types
	public delegate void LogListener(object sender, LogEntry entry);


	// Properties
	public string WorkingDirectory
	{
		get {
		    return this.workingDirectory;
		}
		private set {
		    this.workingDirectory = value;
		}
	}

	public string OutputDirectory
	{
		get {
		    return this.outputDirectory;
		}
		private set {
		    this.outputDirectory = value;
		}
	}


	// Constructors
	public FolderProcessor()
	{
		this.WorkingDirectory = null;
		this.OutputDirectory = null;
		// Defaults to true; ExecuteRun replaces it with its isActive argument right after
		// construction.
		this.IsActive = true;
		this.deleteSourceFiles = false;
	}

	static FolderProcessor()
	{
		FolderProcessor.timestampFormat = "yyyyMMdd_HHmmss_ffff";
		FolderProcessor.selectedFolder = null;
		FolderProcessor.folderCounter = 0;
		FolderProcessor.forceOverwrite = false;
		FolderProcessor.basePath = null;
		FolderProcessor.promptEnabled = true;
		FolderProcessor.disableChecks = false;
		FolderProcessor.showProgress = true;
		FolderProcessor.errorPrefix = "Update ERROR: ";
		FolderProcessor.okPrefix = "Update OK: ";
		FolderProcessor.warningPrefix = "Update WARNING - ";
	}


	// Methods
	public static void LogBasePath()
	{
		LogSeparator();
		LogStatus(Localizer.b("MW|g$|!ff", 11), true);
		LogSeparator();
		// The heading is always written; the path line follows only when basePath is set.
		if (!string.IsNullOrEmpty(FolderProcessor.basePath))
		{
			LogInfo(Localizer.b("MW|g$|!ff", 11) + FolderProcessor.basePath);
		}
	}

	/// <summary>
	/// Builds a new processor for each call. If any preparation step returns false, Process is
	/// skipped and the default InitializeView is returned. Any exception marks the result failed,
	/// and Cleanup runs in the finally block even when preparation stopped partway.
	/// </summary>
	public static InitializeView ExecuteRun(string sourcePath, bool isActive, bool overwrite, bool retryNone, bool logSummary, ArrayList excludedNames, ArrayList excludedPaths, CompletionCallback callback)
	{
		LogSeparator();
		LogStatus(Localizer.b("MW|g$|!ff", 12), true);
		LogSeparator();
		InitializeView result = new InitializeView();
		FolderProcessor processor = null;
		try
		{
			processor = new FolderProcessor();
			processor.IsActive = isActive;
			FolderProcessor.forceOverwrite = overwrite;
			// The order matters. CheckFolder reads the selectedFolder that SelectFolder sets, and
			// PrepareFolder relies on the deleteSourceFiles flag that CheckFolder decides.
			if (processor.SelectFolder() && processor.CheckFolder() && processor.PrepareFolder())
			{
				result = processor.Process(sourcePath, excludedNames, excludedPaths, retryNone, callback);
			}
		}
		catch (Exception ex)
		{
			result.MarkFailed();
			LogError(null, FolderProcessor.errorPrefix + Localizer.b("MW|g$|!ff", 12));
			LogError(null, FolderProcessor.errorPrefix + Localizer.b("MW|g$|!ff", 12) + ex.Message);
		}
		finally
		{
			// processor stays null only if the constructor itself threw, in which case there is
			// nothing to clean up.
			if (processor != null)
			{
				processor.Cleanup();
			}
		}
		if (logSummary)
		{
			LogSeparator();
			LogInfo(Localizer.b("MW|g$|!ff", 12));
		}
		LogSeparator();
		return result;
	}

	/// <summary>
	/// Builds the directory under the system temp path from a localized prefix plus the timestamp.
	/// A directory already there under that name is deleted first so the run starts empty. Returns
	/// false and logs the error on any exception, which makes PrepareFolder stop.
	/// </summary>
	private bool CreateWorkingDirectory()
	{
		bool result = false;
		try
		{
			DateTime now = DateTime.Now;
			string name = Localizer.b("MW|g$|!ff", 17) + now.ToString(FolderProcessor.timestampFormat);
			string path = Path.Combine(Path.GetTempPath(), name);
			LogInfo(Localizer.b("MW|g$|!ff", 17) + path);
			if (Directory.Exists(path))
			{
				DirectoryHelper.DeleteDirectory(path, true);
			}
			DirectoryHelper.EnsureDirectory(path);
			this.WorkingDirectory = path;
			LogInfo(FolderProcessor.errorPrefix + Localizer.b("MW|g$|!ff", 17));
			result = true;
		}
		catch (Exception ex)
		{
			LogError(FolderProcessor.errorPrefix + Localizer.b("MW|g$|!ff", 17) + ex.Message);
		}
		return result;
	}

	private void CreateOutputDirectory()
	{
		// The counter is incremented before use, so the first folder gets suffix 1 and a third
		// call gets suffix 3.
		FolderProcessor.folderCounter++;
		string path = Path.Combine(this.WorkingDirectory, Localizer.b("MW|g$|!ff", 1) + FolderProcessor.folderCounter.ToString());
		if (Directory.Exists(path))
		{
			DirectoryHelper.DeleteDirectory(path, true);
		}
		DirectoryHelper.EnsureDirectory(path);
		// CollectFolder writes into whatever OutputDirectory holds after this call, so it must run
		// before each extraction or copy.
		this.OutputDirectory = path;
	}

	/// <summary>
	/// basePath has priority; otherwise a dialog opens on the last selection, or on the Personal
	/// folder the first time. Cancelling or a dialog exception returns false, which ends ExecuteRun
	/// without processing.
	/// </summary>
	private bool SelectFolder()
	{
		string path = null;
		if (!string.IsNullOrEmpty(FolderProcessor.basePath))
		{
			FolderProcessor.selectedFolder = FolderProcessor.basePath;
			return true;
		}
		if (string.IsNullOrEmpty(FolderProcessor.selectedFolder))
		{
			FolderProcessor.selectedFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
		}
		path = FolderProcessor.selectedFolder;
		try
		{
			FolderBrowserDialog dialog = new FolderBrowserDialog();
			dialog.Description = Localizer.b("MW|g$|!ff", 7);
			dialog.ShowNewFolderButton = true;
			dialog.SelectedPath = path;
			if (dialog.ShowDialog() != DialogResult.OK)
			{
				LogWarning(FolderProcessor.errorPrefix + Localizer.b("MW|g$|!ff", 7));
				return false;
			}
			path = dialog.SelectedPath;
		}
		catch (Exception ex)
		{
			LogError(null, FolderProcessor.errorPrefix + Localizer.b("MW|g$|!ff", 7));
			LogError(null, FolderProcessor.errorPrefix + Localizer.b("MW|g$|!ff", 7) + ex.Message);
			return false;
		}
		// After trimming, a path that is empty or whitespace-only falls back to the Personal
		// folder rather than failing.
		if (path != null)
		{
			path = path.Trim();
		}
		if (string.IsNullOrEmpty(path))
		{
			path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
		}
		FolderProcessor.selectedFolder = path;
		return true;
	}

	/// <summary>
	/// Rejects an empty path, a missing directory, a blank or root path, and one that matches a
	/// special folder. Each rejection shows a message, raises InvalidFolder and returns false.
	/// </summary>
	private bool CheckFolder()
	{
		string message = null;
		if (string.IsNullOrEmpty(FolderProcessor.selectedFolder))
		{
			message = Localizer.b("MW|g$|!ff", 0);
			LogError(FolderProcessor.errorPrefix + message);
			MessageDialog.ShowMessage(message, AppStrings.HostLabel);
			RaiseError(ErrorCode2.InvalidFolder);
			return false;
		}
		if (!Directory.Exists(FolderProcessor.selectedFolder))
		{
			LogError(FolderProcessor.errorPrefix + Localizer.b("MW|g$|!ff", 0));
			LogError(FolderProcessor.errorPrefix + Localizer.b("MW|g$|!ff", 0) + FolderProcessor.selectedFolder);
			message = Localizer.b("MW|g$|!ff", 0) + FolderProcessor.selectedFolder;
			MessageDialog.ShowMessage(message, AppStrings.HostLabel);
			RaiseError(ErrorCode2.InvalidFolder);
			return false;
		}
		if (PathResolver.IsBlankOrRoot(FolderProcessor.selectedFolder))
		{
			StringBuilder builder = new StringBuilder();
			builder.AppendLine(Localizer.b("MW|g$|!ff", 0));
			builder.AppendLine();
			builder.AppendFormat(Localizer.b("MW|g$|!ff", 0), FolderProcessor.selectedFolder);
			builder.AppendLine();
			builder.AppendLine();
			builder.AppendLine(Localizer.b("MW|g$|!ff", 0));
			MessageDialog.ShowMessageWithButtons(builder.ToString(), AppStrings.HostLabel, MessageBoxButtons.OK);
			RaiseError(ErrorCode2.InvalidFolder);
			LogError(FolderProcessor.errorPrefix + Localizer.b("MW|g$|!ff", 0));
			LogError(FolderProcessor.errorPrefix + Localizer.b("MW|g$|!ff", 0) + FolderProcessor.selectedFolder);
			return false;
		}
		if (PathResolver.MatchesSpecialFolder(FolderProcessor.selectedFolder))
		{
			StringBuilder builder = new StringBuilder();
			builder.AppendLine(Localizer.b("MW|g$|!ff", 0));
			builder.AppendLine();
			builder.AppendFormat(Localizer.b("MW|g$|!ff", 0), FolderProcessor.selectedFolder);
			builder.AppendLine();
			builder.AppendLine();
			builder.AppendLine(Localizer.b("MW|g$|!ff", 0));
			MessageDialog.ShowMessageWithButtons(builder.ToString(), AppStrings.HostLabel, MessageBoxButtons.OK);
			RaiseError(ErrorCode2.InvalidFolder);
			LogError(FolderProcessor.errorPrefix + Localizer.b("MW|g$|!ff", 0));
			LogError(FolderProcessor.errorPrefix + Localizer.b("MW|g$|!ff", 0) + FolderProcessor.selectedFolder);
			return false;
		}
		// Stays false when IsActive is off, so source files are then never deleted.
		this.deleteSourceFiles = false;
		if (this.IsActive)
		{
			DirectoryAccessHelper access = new DirectoryAccessHelper(FolderProcessor.selectedFolder);
			if (access.IsLocalPath())
			{
				LogInfo(FolderProcessor.errorPrefix + Localizer.b("MW|g$|!ff", 0));
			}
			else if (access.IsNetworkPath())
			{
				LogInfo(FolderProcessor.errorPrefix + Localizer.b("MW|g$|!ff", 0));
			}
			else if (access.IsInDriveList())
			{
				LogInfo(FolderProcessor.errorPrefix + Localizer.b("MW|g$|!ff", 0));
			}
			else
			{
				LogInfo(FolderProcessor.errorPrefix + Localizer.b("MW|g$|!ff", 0));
				this.deleteSourceFiles = true;
			}
		}
		// Before any deletion the user must confirm, and Cancel aborts the whole run.
		if (this.deleteSourceFiles)
		{
			StringBuilder builder = new StringBuilder();
			builder.AppendLine(Localizer.b("MW|g$|!ff", 0));
			builder.AppendLine();
			builder.AppendFormat(Localizer.b("MW|g$|!ff", 0), FolderProcessor.selectedFolder);
			builder.AppendLine();
			builder.AppendLine();
			builder.AppendLine(Localizer.b("MW|g$|!ff", 0));
			builder.AppendLine(Localizer.b("MW|g$|!ff", 0));
			if (MessageDialog.ShowMessageForResult(builder.ToString(), AppStrings.HostLabel, MessageBoxButtons.OKCancel, DialogResult.OK) == DialogResult.Cancel)
			{
				LogInfo(FolderProcessor.errorPrefix + Localizer.b("MW|g$|!ff", 0));
				return false;
			}
		}
		return true;
	}

	private bool PrepareFolder()
	{
		// Collection runs only after the working directory exists, because CreateOutputDirectory
		// builds paths inside it.
		if (!this.CreateWorkingDirectory())
		{
			return false;
		}
		string[] folders = new string[] { FolderProcessor.selectedFolder };
		// The result of collecting is ignored. If nothing was collected, Process simply finds an
		// empty working directory.
		this.CollectFolder(folders[0], true);
		return true;
	}

	/// <summary>
	/// Recurses into subdirectories before handling the current folder, so deeper folders get lower
	/// output numbers and are emptied before their parent. The branch taken depends on
	/// FilteredFileNameCount: zero means each filtered file is checked and extracted on its own,
	/// one means a matched set is copied together, and more is logged as an error. Always returns
	/// true.
	/// </summary>
	private bool CollectFolder(string path, bool isRoot)
	{
		DirectoryScanner scanner = new DirectoryScanner(path);
		bool taken = false;
		string[] directories = scanner.Directories();
		for (int i = 0; i < directories.Length; i++)
		{
			string directory = directories[i];
			this.CollectFolder(directory, false);
		}
		LogSeparator();
		LogInfo(Localizer.b("MW|g$|!ff", 19) + path);
		if (!scanner.IsScanned())
		{
			LogError(null, FolderProcessor.errorPrefix + Localizer.b("MW|g$|!ff", 19));
		}
		else if (scanner.FileCount() == 0)
		{
			LogError(null, FolderProcessor.errorPrefix + Localizer.b("MW|g$|!ff", 19));
		}
		else if (scanner.FilteredFileNameCount() == 0)
		{
			if (scanner.FilteredFileCount() == 0)
			{
				LogError(null, FolderProcessor.errorPrefix + Localizer.b("MW|g$|!ff", 19));
			}
			else
			{
				string[] files = scanner.FilteredFiles();
				for (int i = 0; i < files.Length; i++)
				{
					string file = files[i];
					LogInfo(FolderProcessor.errorPrefix + Localizer.b("MW|g$|!ff", 19) + file);
					ZipNameIndex index = new ZipNameIndex(file);
					// A file that is not fully matched is skipped and leaves taken unchanged, so
					// it alone cannot trigger source deletion.
					if (!index.IsFullyMatched())
					{
						LogError(null, FolderProcessor.okPrefix + Localizer.b("MW|g$|!ff", 19));
						continue;
					}
					LogInfo(FolderProcessor.okPrefix + Localizer.b("MW|g$|!ff", 19));
					// Logging the file time is best effort; any failure reading it is ignored.
					try
					{
						FileInfo info = new FileInfo(file);
						DateTime lastWrite = info.LastWriteTime;
						LogInfo(FolderProcessor.okPrefix + Localizer.b("MW|g$|!ff", 19) + lastWrite.ToString(Localizer.b("MW|g$|!ff", 19)));
					}
					catch
					{
					}
					// Each archive gets its own new folder, so two archives in one directory land
					// in, for example, suffixes 4 and 5.
					this.CreateOutputDirectory();
					ZipExtractor zip = new ZipExtractor();
					zip.ExtractZip(file, this.OutputDirectory, (string)null);
					taken = true;
				}
			}
		}
		else if (scanner.FilteredFileNameCount() == 1)
		{
			if (scanner.FilteredFileCount() == 0)
			{
				LogError(null, FolderProcessor.errorPrefix + Localizer.b("MW|g$|!ff", 19));
			}
			else
			{
				int unmatchedCount = 0;
				string[] files = scanner.FilteredFiles();
				for (int i = 0; i < files.Length; i++)
				{
					ZipNameIndex index = new ZipNameIndex(files[i]);
					if (index.IsUnmatched())
					{
						unmatchedCount++;
					}
				}
				bool complete = true;
				// Every filtered file must be unmatched. For example, with 3 filtered files of
				// which 2 are unmatched, the counts differ and nothing is copied.
				if (scanner.FilteredFileCount() != unmatchedCount)
				{
					complete = false;
					LogError(null, FolderProcessor.errorPrefix + Localizer.b("MW|g$|!ff", 19));
				}
				if (complete)
				{
					LogInfo(FolderProcessor.errorPrefix + Localizer.b("MW|g$|!ff", 19));
					this.CreateOutputDirectory();
					// Starts from the copy of the single named file, then ANDs in each
					// filtered-file copy. The non-short-circuit &= still attempts every copy, but
					// one failure leaves taken false and keeps the sources.
					taken = CopyFile(scanner.FilteredFileNames()[0], this.OutputDirectory);
					files = scanner.FilteredFiles();
					for (int i = 0; i < files.Length; i++)
					{
						taken &= CopyFile(files[i], this.OutputDirectory);
					}
				}
			}
		}
		else if (scanner.FilteredFileNameCount() > 1)
		{
			string nameCount = scanner.FilteredFileNameCount().ToString();
			string fileCount = scanner.FilteredFileCount().ToString();
			LogError(null, FolderProcessor.errorPrefix + Localizer.b("MW|g$|!ff", 19) + nameCount + Localizer.b("MW|g$|!ff", 19) + fileCount + Localizer.b("MW|g$|!ff", 19));
		}
		// Files are deleted when something was taken or the folder had no files at all. The root
		// folder loses its files but is never removed itself.
		if (this.deleteSourceFiles && (taken || scanner.FileCount() == 0))
		{
			DeleteFiles(path);
			LogInfo(FolderProcessor.errorPrefix + Localizer.b("MW|g$|!ff", 19) + path);
			if (!isRoot)
			{
				DeleteEmptyDirectory(path);
			}
		}
		return true;
	}

	/// <summary>
	/// Imports each top-level subfolder of the working directory in turn. succeeded and failed are
	/// ORed across folders, so both can end up true. Each folder is deleted after its import. With
	/// no folders, the result is (false, false).
	/// </summary>
	private InitializeView Process(string sourcePath, ArrayList excludedNames, ArrayList excludedPaths, bool retryNone, CompletionCallback callback)
	{
		bool succeeded = false;
		bool failed = false;
		LogSeparator();
		LogInfo(Localizer.b("CE~g/d~7d", 5));
		string[] directories = Directory.GetDirectories(this.WorkingDirectory);
		if (StringArrayOps.IsEmptyArray(directories))
		{
			LogSeparator();
			LogInfo(FolderProcessor.errorPrefix + Localizer.b("CE~g/d~7d", 5));
			return new InitializeView(succeeded, failed);
		}
		for (int i = 0; i < directories.Length; i++)
		{
			string directory = directories[i];
			Result result = this.ImportDirectory(directory, sourcePath, excludedNames, excludedPaths, retryNone, callback);
			if (global::o.IsSuccess(result))
			{
				succeeded = true;
			}
			if (global::o.IsFailure(result))
			{
				failed = true;
			}
			if (Directory.Exists(directory))
			{
				LogInfo(FolderProcessor.okPrefix + Localizer.b("CE~g/d~7d", 5));
				DirectoryHelper.DeleteDirectory(directory, true);
				LogInfo(FolderProcessor.warningPrefix + Localizer.b("CE~g/d~7d", 5));
			}
		}
		return new InitializeView(succeeded, failed);
	}

	/// <summary>
	/// A first ArchiveJob loads the entry from the folder; a null entry marks the callback's run as
	/// failed and returns the initial result. A second job is then configured and run. Exceptions
	/// are logged, and the result keeps its initial value.
	/// </summary>
	private Result ImportDirectory(string directory, string sourcePath, ArrayList excludedNames, ArrayList excludedPaths, bool retryNone, CompletionCallback callback)
	{
		Result result = Result.d;
		try
		{
			LogSeparator();
			LogInfo(FolderProcessor.errorPrefix + Localizer.b("CE~g/d~7d", 17) + directory);
			ArchiveJob loader = ArchiveJob.CreateAlternate();
			loader.Label = directory;
			ContentChecker entry = loader.LoadEntry((string)null);
			if (entry == null)
			{
				if (callback != null)
				{
					callback.SetRunFailed(true);
				}
				return result;
			}
			string name = entry.Name();
			string value = entry.Value();
			try
			{
				// The wait cursor is put back in the finally block, even when Run throws.
				Cursor.Current = Cursors.WaitCursor;
				ArchiveJob job = ArchiveJob.CreateAlternate();
				job.Item = entry;
				job.Label = directory;
				job.Entries = excludedNames;
				job.Pending = excludedPaths;
				bool overwrite = FolderProcessor.forceOverwrite;
				bool verify = true;
				bool silent = false;
				// disableChecks wins over forceOverwrite: with it set, overwrite is off even if
				// forceOverwrite is true.
				if (FolderProcessor.disableChecks)
				{
					overwrite = false;
					verify = false;
				}
				job.ShowProgress = FolderProcessor.showProgress;
				result = job.Run(name, value, sourcePath, overwrite, retryNone, verify, silent, callback);
			}
			catch (Exception ex)
			{
				LogError(Localizer.b("CE~g/d~7d", 17) + ex.Message);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}
		catch (Exception ex)
		{
			LogError(FolderProcessor.okPrefix + ex.Message);
		}
		return result;
	}

	/// <summary>
	/// Exceptions are only logged here, so a failed delete cannot escape the finally block in
	/// ExecuteRun.
	/// </summary>
	private void Cleanup()
	{
		try
		{
			if (!string.IsNullOrEmpty(this.WorkingDirectory) && Directory.Exists(this.WorkingDirectory))
			{
				LogSeparator();
				LogInfo(Localizer.b("rn`u&4)", 15));
				DirectoryHelper.DeleteDirectory(this.WorkingDirectory, true);
				LogInfo(FolderProcessor.errorPrefix + Localizer.b("rn`u&4)", 15));
			}
		}
		catch (Exception ex)
		{
			LogError(FolderProcessor.errorPrefix + ex.Message);
		}
	}

	/// <summary>
	/// Returns false for an empty argument, a missing source file or target directory, or any
	/// exception.
	/// </summary>
	private static bool CopyFile(string file, string directory)
	{
		try
		{
			if (string.IsNullOrEmpty(file) || string.IsNullOrEmpty(directory))
			{
				return false;
			}
			if (!File.Exists(file) || !Directory.Exists(directory))
			{
				return false;
			}
			FileInfo info = new FileInfo(file);
			string target = Path.Combine(directory, info.Name);
			// A file of the same name in the target directory is replaced.
			File.Copy(file, target, true);
			return true;
		}
		catch (Exception ex)
		{
			LogError(null, FolderProcessor.errorPrefix + ex.Message);
			return false;
		}
	}

	/// <summary>
	/// Removes only files directly in the directory, not its subfolders. It stops silently at the
	/// first failure, leaving any later files in place.
	/// </summary>
	private static void DeleteFiles(string directory)
	{
		try
		{
			if (string.IsNullOrEmpty(directory) || !Directory.Exists(directory))
			{
				return;
			}
			string[] files = Directory.GetFiles(directory);
			for (int i = 0; i < files.Length; i++)
			{
				File.Delete(files[i]);
			}
		}
		catch
		{
		}
	}

	private static void DeleteEmptyDirectory(string directory)
	{
		if (string.IsNullOrEmpty(directory) || !Directory.Exists(directory))
		{
			return;
		}
		// Searches recursively and deletes the directory only when the search finds no entries at
		// all.
		string[] entries = Directory.GetFileSystemEntries(directory, Localizer.b("MW|g$|!ff", 1), SearchOption.AllDirectories);
		if (entries == null || entries.Length == 0)
		{
			DirectoryHelper.DeleteDirectory(directory, true);
		}
	}

	private static void RaiseError(ErrorCode2 code)
	{
		try
		{
			// Exceptions from the handler are swallowed so a failing subscriber does not disturb
			// the folder checks.
			ConfigStore2 handler = FolderProcessor.errorHandler;
			if (handler != null)
			{
				handler.Invoke(null, new SelectionEventArgs(code));
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Combines the new listener with a snapshot and publishes it with compare-exchange, retrying
	/// whenever another thread changed the field in between, so concurrent adds are not lost.
	/// </summary>
	public static void AddListener(LogListener listener)
	{
		LogListener current = FolderProcessor.listeners;
		LogListener previous;
		do
		{
			previous = current;
			LogListener combined = (LogListener)Delegate.Combine(previous, listener);
			current = Interlocked.CompareExchange<LogListener>(ref FolderProcessor.listeners, combined, previous);
		}
		while ((object)current != (object)previous);
	}

	/// <summary>
	/// Same retry loop as AddListener, using Delegate.Remove; removing a listener that was never
	/// added leaves the chain unchanged.
	/// </summary>
	public static void RemoveListener(LogListener listener)
	{
		LogListener current = FolderProcessor.listeners;
		LogListener previous;
		do
		{
			previous = current;
			LogListener remaining = (LogListener)Delegate.Remove(previous, listener);
			current = Interlocked.CompareExchange<LogListener>(ref FolderProcessor.listeners, remaining, previous);
		}
		while ((object)current != (object)previous);
	}

	private static void RaiseLogEntry(LogEntry entry)
	{
		try
		{
			// The field is read once into a local, so a concurrent removal cannot null it between
			// the check and the call. An exception from one listener stops the rest of the chain
			// and is swallowed.
			LogListener handler = FolderProcessor.listeners;
			if (handler != null && entry != null)
			{
				handler.Invoke(null, entry);
			}
		}
		catch
		{
		}
	}

	private static void WriteEntry(LogEntry entry)
	{
		FolderProcessor.RaiseLogEntry(entry);
	}

	private static void LogSeparator()
	{
		// Every separator is an Info entry carrying the same localized text.
		FolderProcessor.WriteEntry(new LogEntry(LogLevel2.Info, Localizer.b("{K~g$|!ff", 18)));
	}

	private static void LogInfo(string message)
	{
		FolderProcessor.WriteEntry(new LogEntry(LogLevel2.Info, message));
	}

	private static void LogStatus(string message, bool highlight)
	{
		FolderProcessor.WriteEntry(new LogEntry(LogLevel2.Info, message, highlight));
	}

	/// <summary>
	/// Same as the single-argument overload, but also passes a source object into the LogEntry.
	/// </summary>
	private static void LogError(object source, string message)
	{
		FolderProcessor.WriteEntry(new LogEntry(source, LogLevel2.Error, message));
	}

	private static void LogError(string message)
	{
		FolderProcessor.WriteEntry(new LogEntry(LogLevel2.Error, message));
	}

	private static void LogWarning(string message)
	{
		FolderProcessor.WriteEntry(new LogEntry(LogLevel2.Warning, message));
	}
}
