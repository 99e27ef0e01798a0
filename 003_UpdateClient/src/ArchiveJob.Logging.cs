using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;

public abstract partial class ArchiveJob
{
	// the window's log tab listens to the jobs' lines
	public static void AddLogListener(Handler listener)
	{
		Written += listener;
	}

	// log lines go to the listeners of Written; record marks (WriteRecord) to those of Flushed
	private static void Publish(LogEntry entry)
	{
		try
		{
			Handler handler = Written;
			if (handler != null)
			{
				handler(null, entry);
			}
		}
		catch
		{
		}
	}

	public static void LogInfo(string text)
	{
		Publish(new LogEntry(LogLevel2.Info, text));
	}

	public static void LogWarning(string text)
	{
		Publish(new LogEntry(LogLevel2.Warning, text));
	}

	protected void LogError(string text)
	{
		Publish(new LogEntry(LogLevel2.Error, text));
	}

	protected void LogDebug(string text)
	{
		Publish(new LogEntry(LogLevel2.Debug, text));
	}

	protected static void LogTrace(string text)
	{
		Publish(new LogEntry(LogLevel2.Notice, text));
	}

	protected void LogConditional(string text, bool emphasised)
	{
		Publish(new LogEntry(LogLevel2.Info, text, emphasised));
	}

	protected void LogSourced(object source, string text)
	{
		Publish(new LogEntry(source, LogLevel2.Error, text));
	}

	// a separator line
	protected void WriteDefault()
	{
		LogInfo(Localizer.b("", 13));
	}

	protected void WriteRecord(LogLevel level)
	{
		try
		{
			Handler handler = Flushed;
			if (handler != null)
			{
				handler(null, new LogEntry(level));
			}
		}
		catch
		{
		}
	}

	protected void ProcessRequest(ErrorCode2 code)
	{
		ConfigStore2 handler = configStore;
		if (handler != null)
		{
			handler.Invoke(null, new SelectionEventArgs(code));
		}
	}

	protected void RaiseMessage(ErrorCode2 code, bool report)
	{
		if (report)
		{
			LogWarning(ConfigStrings.FormatErrorCode(code));
		}
		ProcessRequest(code);
	}

	protected void RaiseError(ErrorEventArgs args)
	{
		Configuration2 handler = defaultProvider;
		if (handler != null)
		{
			handler(this, args);
		}
	}

	// tells the listeners that a package starts (true) or ends (false) loading
	protected void RaisePageLoaded(string name, bool loading)
	{
		try
		{
			Formatter2 handler = Appender;
			if (handler != null)
			{
				handler(this, new PageEntry(name, loading ? Priority.Second : Priority.Fourth));
			}
		}
		catch
		{
		}
	}

	// asks the listeners whether the package is held back (a listener sets Enabled)
	protected bool TryEmit(string name)
	{
		bool result = false;
		try
		{
			Formatter2 handler = Appender;
			if (handler != null)
			{
				PageEntry entry = new PageEntry(name, Priority.Fourth);
				handler(this, entry);
				result = entry.Enabled;
			}
		}
		catch
		{
		}
		return result;
	}

	protected void OnInitialized()
	{
		EventHandler handler = StateChanged;
		if (handler != null)
		{
			handler(this, EventArgs.Empty);
		}
	}

	protected virtual void Start(string name)
	{
	}

	protected virtual void HandleError(Exception ex)
	{
	}

	protected virtual void MaskSecrets()
	{
	}

	private void LogAndHandleError(Exception ex)
	{
		LogDebug(ex.ToString());
		HandleError(ex);
	}

	private void MaskSecretsAfterProcessing()
	{
		MaskSecrets();
	}

	private void ResetProgressBar()
	{
		ProgressTracker.RefreshProgressBar();
	}

	public static string VersionToString(Version version)
	{
		return version == null ? "" : version.ToString();
	}

	private static string NormalizeText(string text)
	{
		return text.Replace("\r\n", "\n").Replace('\r', '\n').Trim();
	}

	private static string GetPlatformVersion()
	{
		return Environment.OSVersion.VersionString;
	}

	// the number of faults in the package's description
	protected int CheckRequirement(ContentChecker item, string prefix)
	{
		StringBuilder output = new StringBuilder();
		if (item.WriteXmlNodes(output, prefix))
		{
			return 0;
		}
		LogWarning(output.ToString());
		return 1;
	}

	// the package's description must be complete
	protected bool PrepareItem(ContentChecker item, string prefix)
	{
		if (item.HasValidEntries())
		{
			return true;
		}
		LogWarning(prefix + item.Name());
		return false;
	}

	// the last step of an install (as the Installer's InstallPackage/CheckPackage): the program's folder is there
	// (unless it runs from its own copy), the package is named, the shared documents folder exists; then the
	// install folder is recorded
	private bool TrySync(ContentChecker content)
	{
		try
		{
			if (!IsExcludedPath() && !System.IO.Directory.Exists(GetAppDirectory()))
			{
				LogWarning(GetAppDirectory());
				return false;
			}
			if (content == null || string.IsNullOrEmpty(content.Name()))
			{
				LogWarning(Localizer.b("", 13));
				return false;
			}
			if (!System.IO.Directory.Exists(GetSharedDocumentsPath()))
			{
				System.IO.Directory.CreateDirectory(GetSharedDocumentsPath());
			}
			return true;
		}
		catch (Exception ex)
		{
			LogWarning(ex.Message);
			return false;
		}
	}

	private bool Prepare(ContentChecker content)
	{
		return ConfigReader.Apply(content);
	}

	// (ConfirmOverwrite) the package's folders that are open in a window or hold a running program
	private static ArrayList CollectEntries(ContentChecker content)
	{
		ArrayList paths = CollectPaths(content, false);
		if (paths == null)
		{
			return null;
		}
		return RemoveDuplicates(CollectExplorerPaths(FilterByKeyword(KeepExistingDirectories(paths))));
	}

	// The removal run of an installed package (the result grid's action): the package's installed document undoes its
	// files, shortcuts, settings and registry entries (ImportFiles). f: removed; g: nothing is installed under that name;
	// b: the user said no; d: a step failed.
	public ProcessResult Process(string name, string title, bool confirm, bool silent)
	{
		LogInfo(name);
		ContentChecker item = ConfigFile.LoadDocument(name, false, false);
		if (item == null)
		{
			return ProcessResult.g;
		}
		if (confirm && MessageDialog.ShowMessageForResult(title, AppStrings.HostLabel, MessageBoxButtons.OKCancel, DialogResult.Cancel) != DialogResult.OK)
		{
			return ProcessResult.b;
		}
		return ImportFiles(item, !silent) ? ProcessResult.f : ProcessResult.d;
	}

	// forgets an installed package: its document goes from ConfigFile's folder
	public void RemoveEntry(ContentChecker item)
	{
		if (item != null)
		{
			ConfigFile.DeleteFile(item.Name());
		}
	}
}
