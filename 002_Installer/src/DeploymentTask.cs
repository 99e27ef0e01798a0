/*
 * Provides the base for deployment tasks, with Execute as the entry point for a run. Execute
 * clears the per-run state and asks RunUpdateFlow for an ExportResult. UpToDate and Skipped end
 * the run quickly, Cancelled runs RunDeployment on Current, and any other result is handled as a
 * failure. Failures are reported through the counter, a page event or RaiseFailed. The status
 * field carries an error code from the flow into that failure branch, and the elapsed time is
 * logged before returning. LoadItem opens a page for a path only after the path and OS checks
 * pass, and keeps it only if rendering it succeeds.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Text;

public abstract partial class DeploymentTask
{
	public static readonly bool IsDebugMode;

	public static bool IsVerbose;

	public ArrayList Items;

	public ArrayList Entries;

	private bool isComplete;

	protected Corner Context;

	public ConfigChecker Root;

	public ConfigChecker Current;

	public string Title;

	private static readonly string TextOne;

	protected static readonly string DefaultPrefix;

	public static readonly string ExtensionName;

	public static readonly string RootPath;

	public static readonly string SeparatorText;

	public static readonly string BasePath;

	public static readonly string BaseDirectory;

	private string label;

	private string location;

	private bool isReady;

	private bool isBusy;

	private bool isFailed;

	/// <summary>
	/// Error code recorded during a run. Execute clears it at the start and reads it only in its
	/// failure branch.
	/// </summary>
	private ErrorCode2? status;

	private static readonly string ExpectedSuffix;

	private static readonly string AlternateSuffix;

	private static readonly string DataFolderName;

	private static readonly string BasePath2;

	private static readonly string ErrorPrefix;

	private static readonly char[] InvalidFileChars;

	private static readonly Version appVersion;

	private static EventHandler Changed;

	private static NameHolder loadedHandler;

	private static NoteHolder failedHandler;

	private static TextHolder activeSession;

	private static Handler changing;

	private static Handler changed;

	/// <summary>
	/// Marked NonSerialized, so the runtime's serializer skips this key when the task is
	/// serialized.
	/// </summary>
	[NonSerialized]
	internal string CacheKey;

	public bool IsEnabled = true;

	public abstract ConfigChecker FindNode(string name);

	protected abstract bool Localizer(ConfigChecker node);

	public abstract void Visit(ConfigChecker node);

	private void Label(string value)
	{
		label = value;
	}

	private void Location(string value)
	{
		location = value;
	}

	private void IsReady(bool value)
	{
		isReady = value;
	}

	/// <summary>
	/// Leaves the task not ready, not busy, not failed and with empty Items and Entries, so callers
	/// can fill both lists straight after construction.
	/// </summary>
	protected DeploymentTask()
	{
		Root = null;
		Current = null;
		Title = null;
		Label(null);
		Location(null);
		IsReady(false);
		Items = new ArrayList();
		Entries = new ArrayList();
		isBusy = false;
		isFailed = false;
	}

	/// <summary>
	/// The default concrete task is a DirectoryTransferTask, returned typed as the base.
	/// </summary>
	public static DeploymentTask CreateDefault()
	{
		return new DirectoryTransferTask();
	}

	/// <summary>
	/// Returns null at the first failed step: path validation, an unsupported OS, an exception or a
	/// null page from PageCache2.OpenPage. The last two cases log a warning, including the
	/// exception message where there is one. A page is returned only when RenderContent reports
	/// true; otherwise the text it wrote into the builder becomes the warning.
	/// </summary>
	[DebuggerHidden]
	protected ConfigChecker LoadItem(string path)
	{
		LogMessage(Logger.Decode("", 11) + path + Logger.Decode("", 11));
		if (!ValidatePath(path, Logger.Decode("", 11), Phase.Second))
		{
			return null;
		}
		if (!IsSupportedOs(Phase.Second))
		{
			return null;
		}
		ConfigChecker checker = null;
		try
		{
			checker = PageCache2.OpenPage(path, true, false);
		}
		catch (Exception ex)
		{
			WarnAbout(Logger.Decode("", 11) + ex.Message);
			return null;
		}
		if (checker == null)
		{
			WarnAbout(Logger.Decode("", 11));
			return null;
		}
		StringBuilder stringBuilder = new StringBuilder();
		if (checker.RenderContent(stringBuilder, ""))
		{
			return checker;
		}
		WarnAbout(stringBuilder.ToString());
		return null;
	}

	/// <summary>
	/// Resets status and the busy and failed flags first, so an error code from an earlier run
	/// cannot reach this run's failure branch. The result starts as Failed until a branch replaces
	/// it.
	/// </summary>
	[DebuggerHidden]
	public ExecutionResult Execute(string name, string source, string destination, bool isUpdate, bool isForced, bool showPage, bool ready, DualCounter counter)
	{
		Status(null);
		isBusy = false;
		isFailed = false;
		ExecutionResult result = ExecutionResult.Failed;
		IsReady(ready);
		DateTime now = DateTime.Now;
		string text = string.Format(Logger.Decode("", 19), name);
		LogMessage(text);
		NotifyError(text);
		ExportResult exportResult = RunUpdateFlow(name, source, destination, isUpdate, isForced);
		ProgressBarHelper.SyncWithCurrent();
		if (exportResult == ExportResult.UpToDate)
		{
			result = ExecutionResult.Succeeded;
			NotifyError(Logger.Decode("", 19));
		}
		else if (exportResult == ExportResult.Skipped)
		{
			result = ExecutionResult.Skipped;
		}
		else if (exportResult == ExportResult.Cancelled)
		{
			NotifyError(Logger.Decode("", 19));
			// RaiseNotified with true before and false after brackets the deployment of Current,
			// so listeners see both its start and its end.
			RaiseNotified(name, true);
			ModeHolder mVar = RunDeployment(Current, false, counter);
			RaiseNotified(name, false);
			ProgressBarHelper.SyncWithCurrent();
			// Any non-Succeeded mode picks a message suffix, with an empty suffix for modes not
			// listed. Warning adds one more warning line. The failure is counted on the counter
			// when one is given, and a page event is raised only when there is no counter and
			// showPage is set.
			if (mVar.CurrentMode != ExecutionResult.Succeeded)
			{
				string text2;
				switch (mVar.CurrentMode)
				{
				case ExecutionResult.None:
					text2 = Logger.Decode("", 19);
					break;
				case ExecutionResult.Cancelled:
					text2 = Logger.Decode("", 19);
					break;
				case ExecutionResult.Failed:
					text2 = Logger.Decode("", 19);
					break;
				case ExecutionResult.Warning:
					text2 = Logger.Decode("", 19);
					break;
				case ExecutionResult.Partial:
					text2 = Logger.Decode("", 19);
					break;
				case ExecutionResult.Aborted:
					text2 = Logger.Decode("", 19);
					break;
				default:
					text2 = "";
					break;
				}
				WarnAbout(Logger.Decode("", 19));
				WarnAbout(Logger.Decode("", 19) + text2);
				if (mVar.CurrentMode == ExecutionResult.Warning)
				{
					WarnAbout(Logger.Decode("", 19));
				}
				ReportDebug(Logger.Decode("", 19));
				ReportDebug(Logger.Decode("", 19) + StateFlags.SecondaryLabel);
				NotifyError(string.Format(Logger.Decode("", 19), Current.GetSummary()));
				if (counter != null)
				{
					counter.IncrementSecond(true);
				}
				else if (showPage)
				{
					RaiseLoaded(new PageEventArgs(ResourceStrings.ErrorText, BasePath + Logger.Decode("", 19) + text2));
				}
				RaiseFailed(ErrorCode2.Code32506, true);
			}
			// Passes the deployment's own mode to the caller, so Warning or Partial is returned as
			// is rather than as Failed.
			result = mVar.CurrentMode;
		}
		else
		{
			result = ExecutionResult.Failed;
			NotifyError(Logger.Decode("", 19));
			if (counter != null)
			{
				counter.IncrementSecond(true);
			}
			else if (showPage)
			{
				RaiseLoaded(new PageEventArgs(ResourceStrings.ErrorText, BasePath + Logger.Decode("", 19)));
			}
			// Code32500 is the fallback. A status set during the flow replaces it and is described
			// in a warning before Reset runs.
			ErrorCode2 value = ErrorCode2.Code32500;
			if (Status().HasValue)
			{
				value = Status().Value;
				WarnAbout(Logger.Decode("", 19) + PathSettings.DescribeError(Status().Value));
				Reset();
			}
			RaiseFailed(value);
		}
		ProgressBarHelper.SyncWithCurrent();
		DateTime end = DateTime.Now;
		TimeSpan timeSpan = end.Subtract(now);
		Reset();
		LogMessage(Logger.Decode("", 19));
		LogMessage(Logger.Decode("", 19) + end.ToString(TextOne));
		// A run under one minute logs its seconds with a minimum of 1, so 0.4 s is logged as 1.
		// Longer runs log the minutes and seconds components of the span.
		if (timeSpan.Minutes > 0)
		{
			LogMessage(string.Format(Logger.Decode("", 19), Logger.Decode("", 19), timeSpan.Minutes, timeSpan.Seconds));
		}
		else
		{
			int num = timeSpan.Seconds;
			if (num == 0)
			{
				num = 1;
			}
			LogMessage(string.Format(Logger.Decode("", 19), Logger.Decode("", 19), num));
		}
		Reset();
		return result;
	}

	/// <summary>
	/// Null means no error code was recorded since the last Execute started.
	/// </summary>
	public ErrorCode2? Status()
	{
		return status;
	}

	private void Status(ErrorCode2? value)
	{
		status = value;
	}
}
