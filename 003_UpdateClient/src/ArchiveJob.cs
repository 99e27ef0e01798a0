/*
 * Abstract base for jobs that open, check and save ContentChecker items, with factories that
 * return a new PageLoader or DirectoryImporter. TryOpen validates the path and platform, loads the
 * document through ConfigFile and keeps it only if its XML check passes, logging a warning and
 * returning null otherwise. Run clears the stored status and flags, runs the install step and maps
 * its ConnectionState2 to a Result. Only for state c does it hand Item to the three-argument Run
 * overload and report failures. Every path ends by logging the finish time and elapsed time.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Text;

public abstract partial class ArchiveJob
{
	public static readonly bool IsDebugMode;

	public static bool IsMuted = false;
	/// <summary>
	/// These start as null, but the constructor gives every instance its own fresh empty list.
	/// </summary>
	public ArrayList Entries = null;
	public ArrayList Pending = null;

	private bool isClosed = false;
	protected Channel2 Transport = Channel2.Unknown;
	public ContentChecker CurrentItem = null;
	public ContentChecker Item = null;
	public string Label = null;

	private static readonly string TraceLabel;
	protected static readonly string BaseAddress;
	public static readonly string DefaultName;
	public static readonly string DefaultPath;
	public static readonly string DefaultKey;
	public static readonly string FatalLabel;
	public static readonly string BaseUrl;

	private string title = null;
	private string description = null;
	private bool isBusy = false;
	private bool isRunning = false;
	private bool isCanceled = false;
	private ErrorCode2? lastStatus = null;
	private static readonly string KeyNameFormat;
	private static readonly string BackupSuffix;
	private static readonly string BaseName;
	private static readonly string ExcludePattern;
	private static readonly string DesktopFolderName;
	private static readonly char[] InvalidPathChars;
	private static readonly Version MinimumOsVersion;
	private static EventHandler StateChanged = null;
	private static Configuration2 defaultProvider = null;
	private static ConfigStore2 configStore = null;
	private static Formatter2 Appender = null;
	private static Handler Written = null;
	private static Handler Flushed = null;

	/// <summary>
	/// The attribute keeps this field out of runtime serialization of the job.
	/// </summary>
	[NonSerialized]
	internal string cacheKey = null;

	public bool ShowProgress = true;

	/// <summary>
	/// Subclasses supply loading, saving and the save check.
	/// </summary>
	public abstract ContentChecker LoadEntry(string path);

	public abstract void Save(ContentChecker item);

	protected abstract bool CanSave(ContentChecker item);

	private void SetTitle(string value)
	{
		title = value;
	}

	private void SetDescription(string value)
	{
		description = value;
	}

	public bool GetBusy()
	{
		return isBusy;
	}

	private void SetBusy(bool value)
	{
		isBusy = value;
	}

	protected ArchiveJob()
	{
		CurrentItem = null;
		Item = null;
		Label = null;
		SetTitle(null);
		SetDescription(null);
		SetBusy(false);
		Entries = new ArrayList();
		Pending = new ArrayList();
		isRunning = false;
		isCanceled = false;
	}

	/// <summary>
	/// Each call builds a new job, so callers never share one instance's lists or flags.
	/// </summary>
	public static ArchiveJob CreateDefault()
	{
		return new PageLoader();
	}

	public static ArchiveJob CreateAlternate()
	{
		return new DirectoryImporter();
	}

	[DebuggerHidden]
	protected ContentChecker TryOpen(string path)
	{
		ContentChecker result = null;
		StringBuilder stringBuilder = null;
		LogInfo(Localizer.b("", 0) + path + Localizer.b("", 0));
		if (!ValidateInput(path, Localizer.b("", 0), Argument.Quiet))
		{
			return null;
		}
		if (!IsPlatformSupported(Argument.Quiet))
		{
			return null;
		}
		try
		{
			result = ConfigFile.LoadDocument(path, true, false);
		}
		catch (Exception ex)
		{
			LogWarning(Localizer.b("", 0) + ex.Message);
			return null;
		}
		if (result == null)
		{
			LogWarning(Localizer.b("", 0));
			return null;
		}
		// WriteXmlNodes fills the builder. When it returns false, the builder's text becomes the
		// warning that is logged.
		stringBuilder = new StringBuilder();
		if (result.WriteXmlNodes(stringBuilder, ""))
		{
			return result;
		}
		LogWarning(stringBuilder.ToString());
		return null;
	}

	[DebuggerHidden]
	public Result Run(string path, string source, string target, bool overwrite, bool backup, bool raiseErrors, bool busy, CompletionCallback callback)
	{
		// The status is cleared first, so a code left from an earlier run is not reported by this
		// run's failure branch.
		SetStatus(null);
		isRunning = false;
		isCanceled = false;
		Result result = Result.d;
		SetBusy(busy);
		DateTime started = DateTime.Now;
		string message = string.Format(Localizer.b("", 13), path);
		LogInfo(message);
		LogDebug(message);
		ConnectionState2 state = RunInstallStep(path, source, target, overwrite, backup);
		ProgressTracker.RefreshProgressBar();
		if (state == ConnectionState2.f)
		{
			result = Result.h;
			LogDebug(Localizer.b("", 13));
		}
		else if (state == ConnectionState2.l)
		{
			result = Result.b;
		}
		else if (state == ConnectionState2.c)
		{
			LogDebug(Localizer.b("", 13));
			RaisePageLoaded(path, true);
			OperationResult operationResult = Run(Item, false, callback);
			RaisePageLoaded(path, false);
			ProgressTracker.RefreshProgressBar();
			// Any inner result other than h counts as a failure. The detail text is chosen by the
			// result value, and it stays empty for values not listed.
			if (operationResult.a != Result.h)
			{
				string detail = "";
				if (operationResult.a == default(Result))
				{
					detail = Localizer.b("", 13);
				}
				else if (operationResult.a == Result.c)
				{
					detail = Localizer.b("", 13);
				}
				else if (operationResult.a == Result.d)
				{
					detail = Localizer.b("", 13);
				}
				else if (operationResult.a == Result.e)
				{
					detail = Localizer.b("", 13);
				}
				else if (operationResult.a == Result.f)
				{
					detail = Localizer.b("", 13);
				}
				else if (operationResult.a == Result.g)
				{
					detail = Localizer.b("", 13);
				}
				LogWarning(Localizer.b("", 13));
				LogWarning(Localizer.b("", 13) + detail);
				if (operationResult.a == Result.e)
				{
					LogWarning(Localizer.b("", 13));
				}
				LogTrace(Localizer.b("", 13));
				LogTrace(Localizer.b("", 13) + AppConstants.SecondaryKey);
				LogDebug(string.Format(Localizer.b("", 13), Item.Name()));
				// A non-null callback takes precedence: it is marked failed and no error event is
				// raised, even when raiseErrors is true.
				if (callback != null)
				{
					callback.SetRunFailed(true);
				}
				else if (raiseErrors)
				{
					RaiseError(new ErrorEventArgs(AppStrings.HostLabel, FatalLabel + Localizer.b("", 13) + detail));
				}
				RaiseMessage(ErrorCode2.jo, true);
			}
			result = operationResult.a;
		}
		else
		{
			result = Result.d;
			LogDebug(Localizer.b("", 13));
			if (callback != null)
			{
				callback.SetRunFailed(true);
			}
			else if (raiseErrors)
			{
				RaiseError(new ErrorEventArgs(AppStrings.HostLabel, FatalLabel + Localizer.b("", 13)));
			}
			// ji is sent unless a status was stored during this run, in which case that stored
			// code is logged and sent instead.
			ErrorCode2 code = ErrorCode2.ji;
			if (GetStatus().HasValue)
			{
				code = GetStatus().Value;
				LogWarning(Localizer.b("", 13) + ConfigStrings.FormatErrorCode(GetStatus().Value));
				WriteDefault();
			}
			ProcessRequest(code);
		}
		ProgressTracker.RefreshProgressBar();
		DateTime finished = DateTime.Now;
		TimeSpan elapsed = finished.Subtract(started);
		WriteDefault();
		LogInfo(Localizer.b("", 13));
		LogInfo(Localizer.b("", 13) + finished.ToString(TraceLabel));
		// These are TimeSpan components, not totals. For 75 seconds elapsed, Minutes is 1 and
		// Seconds is 15.
		if (elapsed.Minutes > 0)
		{
			LogInfo(string.Format(Localizer.b("", 13), Localizer.b("", 13), elapsed.Minutes, elapsed.Seconds));
		}
		else
		{
			int seconds = elapsed.Seconds;
			// A run under one second has Seconds of 0, for example 400 ms, so the log reports 1
			// second instead.
			if (seconds == 0)
			{
				seconds = 1;
			}
			LogInfo(string.Format(Localizer.b("", 13), Localizer.b("", 13), seconds));
		}
		WriteDefault();
		return result;
	}

	/// <summary>
	/// Null until a status is stored. Run resets it to null at its start.
	/// </summary>
	public ErrorCode2? GetStatus()
	{
		return lastStatus;
	}

	private void SetStatus(ErrorCode2? value)
	{
		lastStatus = value;
	}
}
