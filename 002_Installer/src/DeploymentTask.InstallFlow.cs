/*
 * Runs one deployment as a chain of gated checks, then the main work, then follow-up steps, and
 * reports the outcome through the CurrentMode of the returned ModeHolder. The gates run in order:
 * network availability (for two contexts only), config validation, access level, root entry, host
 * state, saving the setting and target validation. Any gate that fails returns at once. The main
 * work runs inside a try block, and t() runs on every exit from it. Problems gathered there are
 * shown to the user, who may cancel. The later steps only change CurrentMode and never return
 * early. The isComplete and isBusy fields and PathResolver.CreateFlag are state shared with other
 * members.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows.Forms;

public abstract partial class DeploymentTask
{
	[DebuggerHidden]
	private ModeHolder RunDeployment(ConfigChecker config, bool flag, DualCounter counter)
	{
		// The same key is passed to every Logger.Decode call in this method.
		int key = 19;
		// CollectEntries fills this list; 20 is only its starting capacity.
		ArrayList problems = new ArrayList(20);
		ModeHolder result = new ModeHolder();
		// Reset first so that every early return leaves isComplete false; it is set true only near
		// the end.
		isComplete = false;

		// Only the Second and Third contexts require a network; other contexts skip this check.
		if (Context == Corner.Second || Context == Corner.Third)
		{
			if (!NetworkInterface.GetIsNetworkAvailable())
			{
				WarnAbout(Logger.Decode("", key));
				result.CurrentMode = ExecutionResult.c;
				return result;
			}
		}

		LogInfoLine(Logger.Decode("", key));
		// CreateFlag is raised just for the Validate call and cleared straight after it.
		PathResolver.CreateFlag = true;
		bool valid = config.Validate(true, true, new bool?(IsVerbose));
		PathResolver.CreateFlag = false;
		if (!valid)
		{
			result.CurrentMode = ExecutionResult.d;
			return result;
		}

		LogInfoLine(Logger.Decode("", key));
		// The account is checked in this order: MayProceed, then HasAccess, then the elevation
		// test, which applies only to the Admin level.
		AccountInfo account = BuildActions(config, Visibility.First);
		LogInfoLine(Logger.Decode("", key) + AccessText.GetAccessLevelName(account.GetAccessLevel()));
		if (!account.MayProceed())
		{
			WarnAbout(Logger.Decode("", key));
			result.CurrentMode = ExecutionResult.d;
			return result;
		}
		if (!AccessControl2.HasAccess(account.GetAccessLevel()))
		{
			Report(null, Logger.Decode("", key) + AccessText.GetAccessLevelName(account.GetAccessLevel()) + Logger.Decode("", key));
			result.CurrentMode = ExecutionResult.c;
			return result;
		}
		if (account.GetAccessLevel() == AccessLevel.Admin)
		{
			if (!AppKeys.IsRunningAsAdministrator())
			{
				Report(null, Logger.Decode("", key));
				ReportDebug(Logger.Decode("", key));
				result.CurrentMode = ExecutionResult.c;
				return result;
			}
			LogInfoLine(Logger.Decode("", key));
		}
		else
		{
			LogInfoLine(Logger.Decode("", key));
		}

		// A failed root entry is not fatal, because OK continues. Cancel, which is also the dialog
		// default, raises 32502 and stops.
		if (!CreateRootEntry(config, "").a)
		{
			if (MessageDialog.ShowMessageForResult(Logger.Decode("", key), ResourceStrings.ErrorText, MessageBoxButtons.OKCancel, DialogResult.Cancel) != DialogResult.OK)
			{
				RaiseFailed(ErrorCode2.Code32502);
				result.CurrentMode = ExecutionResult.d;
				return result;
			}
		}

		// Two host states abort the run; every other state goes on.
		if (Current.HostCheckEnabled())
		{
			HostInfo host = Resolve(Current, true);
			if (host.GetHostState() == HostInfo.md.c)
			{
				WarnAbout(Logger.Decode("", key) + Current.sections() + Logger.Decode("", key));
				result.CurrentMode = ExecutionResult.d;
				return result;
			}
			if (host.GetHostState() == HostInfo.md.a)
			{
				WarnAbout(Logger.Decode("", key) + Current.sections() + Logger.Decode("", key));
				result.CurrentMode = ExecutionResult.d;
				return result;
			}
		}

		if (!RegistrySettings.TrySaveSetting(config))
		{
			result.CurrentMode = ExecutionResult.d;
			return result;
		}
		LogInfoLine(Logger.Decode("", key));
		// EnsureDirectory still runs before returning when the target is rejected.
		if (!ValidateTarget(config))
		{
			EnsureDirectory(config);
			result.CurrentMode = ExecutionResult.d;
			return result;
		}

		try
		{
			if (!Localizer(config))
			{
				result.CurrentMode = ExecutionResult.d;
				return result;
			}
			if (IsDebugMode)
			{
				ValidateEntry(config);
			}
			LogInfoLine(Logger.Decode("", key));
			VerifyEntries(config);
			ProcessChildren(config);
			result.CurrentMode = ExecutionResult.h;
			// CollectEntries adds to problems and may set isBusy through the ref argument, which
			// is read at the very end.
			CollectEntries(config, Items, Entries, problems, ref isBusy);
			EnsureDirectory(config);
			CompleteProgressBar();
			result.CurrentMode = ExecutionResult.h;
		}
		catch (Exception ex)
		{
			// This path clears CreateFlag and skips the problem dialog and all later steps. A
			// successful VisitEvents replaces e with f.
			LogExceptionDebug(ex);
			result.CurrentMode = ExecutionResult.e;
			WarnAbout(Logger.Decode("", key) + ex.Message);
			PathResolver.CreateFlag = false;
			if (VisitEvents(config))
			{
				result.CurrentMode = ExecutionResult.f;
			}
			return result;
		}
		finally
		{
			t();
		}

		// Null or empty entries are counted but not listed. For example, three entries with one
		// empty give the plural text formatted with 3, followed by two listed lines.
		if (problems.Count > 0)
		{
			int problemCount = problems.Count;
			StringBuilder message = new StringBuilder();
			message.AppendLine(Logger.Decode("", key));
			if (problemCount == 1)
			{
				message.AppendLine(Logger.Decode("", key));
			}
			else
			{
				message.AppendFormat(Logger.Decode("", key), problems.Count);
				message.AppendLine();
			}
			message.AppendLine();
			foreach (string problem in problems)
			{
				if (!string.IsNullOrEmpty(problem))
				{
					message.AppendFormat(Logger.Decode("", key), Logger.Decode("", key), problem);
					message.AppendLine();
				}
			}
			message.AppendLine();
			if (problemCount == 1)
			{
				message.AppendFormat(Logger.Decode("", key));
			}
			else
			{
				message.AppendFormat(Logger.Decode("", key));
			}
			message.AppendLine();
			message.AppendFormat(Logger.Decode("", key));
			// Cancel, which is also the default, aborts with code 32504. OK carries on despite the
			// problems.
			if (MessageDialog.ShowMessageForResult(message.ToString(), Logger.Decode("", key), MessageBoxButtons.OKCancel, DialogResult.Cancel) == DialogResult.Cancel)
			{
				result.CurrentMode = ExecutionResult.e;
				WarnAbout(string.Format(Logger.Decode("", key), problemCount));
				PathResolver.CreateFlag = false;
				RaiseFailed(ErrorCode2.Code32504);
				if (VisitEvents(config))
				{
					result.CurrentMode = ExecutionResult.f;
				}
				return result;
			}
		}

		// From here on, failures only set CurrentMode to g, except that the type-entry prompt can
		// set d or h.
		CacheOptions summary = BuildSummary(config);
		if (!summary.isEnabled)
		{
			result.CurrentMode = ExecutionResult.g;
		}
		if (summary.retryCount > 0)
		{
			if (counter != null)
			{
				counter.IncrementFirst(true);
			}
			else
			{
				MessageDialog.ShowMessageWithIcon(ExtensionName, ResourceStrings.ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}
		if (!VisitMembers(config))
		{
			result.CurrentMode = ExecutionResult.g;
		}
		if (!VisitProperties(config))
		{
			result.CurrentMode = ExecutionResult.g;
		}
		// Choosing OK sets h and overwrites any g set above. So if VisitMembers fails but the user
		// then picks OK here, IncrementSecond is skipped.
		if (!CreateTypeEntry(config, "").a)
		{
			if (MessageDialog.ShowMessageForResult(Logger.Decode("", key), ResourceStrings.ErrorText, MessageBoxButtons.OKCancel, DialogResult.Cancel) != DialogResult.OK)
			{
				result.CurrentMode = ExecutionResult.d;
				RaiseFailed(ErrorCode2.Code32503);
			}
			else
			{
				result.CurrentMode = ExecutionResult.h;
			}
		}
		if (result.CurrentMode != ExecutionResult.h && counter != null)
		{
			counter.IncrementSecond(true);
		}

		if (config.@as() && !Logger2.IsEnabled())
		{
			Logger2.Run();
		}

		ArrayList paths = new ArrayList();
		// This branch runs only when common paths are needed, CollectPaths returns false and at
		// least one path was gathered.
		if (config.NeedsCommonPaths() && !FileSystemPaths.CollectPaths(paths) && paths.Count > 0)
		{
			Reset();
			LogInfoLine(Logger.Decode("", key));
			foreach (string path in paths)
			{
				LogInfoLine(Logger.Decode("", key) + path);
			}
			Reset();
			LogInfoLine(Logger.Decode("", key));
			int processed = FileSystemPaths.ProcessItems();
			if (processed > 0)
			{
				WarnAbout(string.Format(Logger.Decode("", key), Logger.Decode("", key), processed));
			}
			else
			{
				LogInfoLine(Logger.Decode("", key));
			}
		}

		// The config is marked installed and persisted whenever this point is reached, even when
		// CurrentMode is g or d.
		config.MarkInstalled(true);
		config.Persist();
		// isComplete is set when any one of the four counts is positive.
		if (config.GetCacheCount() > 0 || config.GetEnvironmentCount() > 0 || config.GetRegistryCount() > 0 || config.ShortcutCount() > 0)
		{
			isComplete = true;
		}
		// Visit runs only at stage 0, whereas the shortcut and ValidateItem run for Polarity.First
		// at any stage.
		if (config.ModePolarity() == Polarity.First && config.GetStage() == 0)
		{
			Visit(config);
		}
		if (config.ModePolarity() == Polarity.First)
		{
			InstallShortcut(config);
			ValidateItem(config);
		}
		// isBusy may have been set by CollectEntries during the main work.
		if (isBusy && !isFailed)
		{
			MessageDialog.ShowMessage(RootPath, ResourceStrings.ErrorText);
		}
		return result;
	}
}
