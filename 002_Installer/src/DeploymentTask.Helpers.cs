using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;

public abstract partial class DeploymentTask
{
	public static event NoteHolder Failed
	{
		add { failedHandler = (NoteHolder)Delegate.Combine(failedHandler, value); }
		remove { failedHandler = (NoteHolder)Delegate.Remove(failedHandler, value); }
	}

	public static event NameHolder Loaded
	{
		add { loadedHandler = (NameHolder)Delegate.Combine(loadedHandler, value); }
		remove { loadedHandler = (NameHolder)Delegate.Remove(loadedHandler, value); }
	}

	protected void LogInfoLine(string text)
	{
		ReportInfo(text);
	}

	protected void LogInfo(string text)
	{
		ReportInfo(text);
	}

	protected void LogMessage(string text)
	{
		ReportInfo(text);
	}

	protected void RaiseFailed(ErrorCode2 code)
	{
		RaiseFailed(code, false);
	}

	protected void RaiseFailed(ErrorCode2 code, bool report)
	{
		if (report)
		{
			WarnAbout(PathSettings.DescribeError(code));
		}
		NoteHolder handler = failedHandler;
		if (handler != null)
		{
			handler(this, new StatusEventArgs(code));
		}
	}

	protected void RaiseLoaded(PageEventArgs args)
	{
		NameHolder handler = loadedHandler;
		if (handler != null)
		{
			handler(this, args);
		}
	}

	protected void OnRefreshed()
	{
		EventHandler handler = Changed;
		if (handler != null)
		{
			handler(this, EventArgs.Empty);
		}
	}

	protected void PumpMessages()
	{
		Application.DoEvents();
	}

	// The program that the package names as its host: running or not.
	protected HostInfo Resolve(ConfigChecker config, bool report)
	{
		string host = config.sections();
		if (string.IsNullOrEmpty(host))
		{
			return new HostInfo(HostInfo.md.b);
		}
		try
		{
			bool running = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(host)).Length > 0;
			if (report && running)
			{
				ReportWarning(PatchNode.ErrorPrefix + host);
			}
			return new HostInfo(running ? HostInfo.md.a : HostInfo.md.b);
		}
		catch (Exception ex)
		{
			WarnAbout(PatchNode.ErrorPrefix + ex.Message);
			return new HostInfo(HostInfo.md.c);
		}
	}

	// The package's description must be complete.
	private bool CheckDescriptionComplete(ConfigChecker config, string prefix)
	{
		if (config.IsComplete())
		{
			return true;
		}
		WarnAbout(prefix + PatchNode.ErrorPrefix + config.a3());
		return false;
	}

	// The number of faults in the package's description.
	private int CountDescriptionErrors(ConfigChecker config, string prefix)
	{
		StringBuilder output = new StringBuilder();
		if (config.RenderContent(output, prefix))
		{
			return 0;
		}
		WarnAbout(output.ToString());
		return 1;
	}

	private void LogExceptionDebug(Exception ex)
	{
		ReportDebug(ex.ToString());
	}

	private void t()
	{
		Reset();
	}

	private void CompleteProgressBar()
	{
		ProgressBarHelper.SyncWithCurrent();
	}

	private static ArrayList Pending(ConfigChecker config)
	{
		ArrayList items = new ArrayList();
		items.AddRange(config.GetRegistrySettings());
		items.AddRange(config.GetEnvironmentSettings());
		items.AddRange(config.GetShortcuts());
		items.AddRange(config.GetCaches());
		items.AddRange(config.GetComponents());
		items.AddRange(config.GetRequirements());
		return items;
	}

	// Second: no package; Fourth: nothing to change (only when not asked for all); Third: changes to make.
	private Alignment Diff(ConfigChecker config, string prefix, bool all, bool report, bool secondary, bool forceFull, ChangeSet changes)
	{
		if (config == null)
		{
			return Alignment.Second;
		}
		int pending = 0;
		foreach (PatchNode item in Pending(config))
		{
			if (forceFull || item.HasUpdate())
			{
				pending++;
			}
		}
		if (report)
		{
			ReportInfo(prefix + pending);
		}
		if (pending == 0 && !all)
		{
			return Alignment.Fourth;
		}
		return Alignment.Third;
	}

	// Writes again every shortcut of the package that is missing or differs.
	private void InstallShortcut(ConfigChecker config)
	{
		foreach (ShortcutItem shortcut in config.GetShortcuts())
		{
			if (shortcut.ReportDebug("") != Weight.Fourth)
			{
				shortcut.ReportTrace("");
			}
		}
	}

	// Removes the shortcuts that are still there after a removal.
	private void CleanupOldShortcut(ConfigChecker config)
	{
		foreach (ShortcutItem shortcut in config.GetShortcuts())
		{
			if (shortcut.ReportDebug("") != Weight.Second)
			{
				shortcut.IsNodeMissing();
			}
		}
	}

	private static ArrayList CollectNames(ConfigChecker config, bool pendingOnly)
	{
		ArrayList names = new ArrayList();
		foreach (CacheManager cache in config.GetCaches())
		{
			if ((!pendingOnly || ((PatchNode)cache).HasUpdate()) && !string.IsNullOrEmpty(cache.Title()))
			{
				names.Add(cache.Title());
			}
		}
		return names;
	}

	private static string Sanitize(string text)
	{
		return text.Replace("\r\n", "\n").Replace('\r', '\n').Trim();
	}

	private static string WrapPattern(string text)
	{
		return "\"" + text + "\"";
	}

	private static string GetOsVersionText()
	{
		return Environment.OSVersion.VersionString;
	}
}
