/*
 * Runs preflight checks on a path and, once they pass, carries out the steps that remove it.
 * RunOperation opens the path as a ConfigChecker and passes it through lock, polarity,
 * access-level, validation and elevation checks, plus optional prompts. Only when every check
 * passes does it hand the checker back through result with Tier.Second. OpenDocument takes an item
 * and a path, writes entries, imports recursively, deletes the file and clears the cached state,
 * returning Tier.Seventh only if every step succeeded.
 */
using System;
using System.Collections;
using System.IO.Compression;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Management;
using System.Text;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Security.Permissions;
using System.Runtime.CompilerServices;
public abstract partial class DeploymentTask
{

	private Tier RunOperation(string path, string displayName, bool confirm, bool silent, ref ConfigChecker result)
	{
		// Cleared first so that every early return leaves result null; only the final success path
		// assigns it.
		result = null;
		Reset();
		ReportInfo(Logger.Decode("", 9) + path);
		Reset();
		if (TryNotify(path))
		{
			WarnAbout(Logger.Decode("", 9));
			return Tier.Third;
		}
		if (!ValidatePath(path, Logger.Decode("", 9), Phase.Second))
		{
			return Tier.Third;
		}
		// The prompt appears only when confirmation is requested and the run is not silent;
		// Button2 (Cancel) is the default, and cancelling returns Tier.First rather than the
		// failure value Tier.Third.
		if (confirm && !silent)
		{
			string caption = Logger.Decode("", 9);
			DialogResult answer = MessageBox.Show(string.Format(Logger.Decode("", 9), displayName), caption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
			OnRefreshed();
			if (answer == DialogResult.Cancel)
			{
				ReportInfo(Logger.Decode("", 9));
				return Tier.First;
			}
		}
		if (!EnsureDirectory(""))
		{
			return Tier.Third;
		}
		// The fallback name is used only in warning text; displayName itself is replaced below by
		// the checker's title.
		string name = displayName;
		if (string.IsNullOrEmpty(name))
		{
			name = path;
		}
		ConfigChecker checker = PageCache2.OpenPage(path, false, true);
		if (checker == null)
		{
			WarnAbout(Logger.Decode("", 9) + name);
			return Tier.Third;
		}
		displayName = checker.GetTitle();
		if (checker.IsLocked())
		{
			WarnAbout(Logger.Decode("", 9) + name + Logger.Decode("", 9));
			return Tier.Third;
		}
		if (checker.GetPolarity() == Polarity.Second)
		{
			WarnAbout(Logger.Decode("", 9));
			ReportDebug(Logger.Decode("", 9));
			return Tier.Third;
		}
		ReportInfo(Logger.Decode("", 9));
		// Admin is passed as the fallback argument when the declared required level is parsed.
		AccessLevel required = AccessText.ParseAccessLevel(checker.GetRequiredLevel(), AccessLevel.Admin);
		if (!AccessControl2.HasAccess(required))
		{
			StringBuilder message = new StringBuilder();
			// Both branches format the same two values, the level name and the title, and differ
			// only in the format string.
			if (required == AccessLevel.Admin)
			{
				message.AppendFormat(Logger.Decode("", 9), AccessText.GetAccessLevelName(required), checker.GetTitle());
			}
			else
			{
				message.AppendFormat(Logger.Decode("", 9), AccessText.GetAccessLevelName(required), checker.GetTitle());
			}
			Report(null, message.ToString());
			if (!silent)
			{
				string caption = Logger.Decode("", 9);
				MessageBox.Show(message.ToString(), caption, MessageBoxButtons.OK);
				OnRefreshed();
			}
			return Tier.Third;
		}
		if (!checker.IsLoaded() || !checker.Validate(false, true, null))
		{
			WarnAbout(Logger.Decode("", 9));
			return Tier.Third;
		}
		ReportInfo(Logger.Decode("", 9));
		// The level derived from the built actions is checked separately from the declared level
		// above, so both must be satisfied.
		AccountInfo account = BuildActions(checker, Visibility.Second);
		ReportInfo(Logger.Decode("", 9) + AccessText.GetAccessLevelName(account.GetAccessLevel()));
		if (!account.MayProceed())
		{
			WarnAbout(Logger.Decode("", 9));
			return Tier.Third;
		}
		if (!AccessControl2.HasAccess(account.GetAccessLevel()))
		{
			Report(null, Logger.Decode("", 9) + AccessText.GetAccessLevelName(account.GetAccessLevel()) + Logger.Decode("", 9));
			return Tier.Third;
		}
		// An Admin level also requires the process itself to be running as administrator.
		if (account.GetAccessLevel() == AccessLevel.Admin)
		{
			if (!AppKeys.IsRunningAsAdministrator())
			{
				Report(null, Logger.Decode("", 9));
				ReportDebug(Logger.Decode("", 9));
				return Tier.Third;
			}
			ReportInfo(Logger.Decode("", 9));
		}
		else
		{
			ReportInfo(Logger.Decode("", 9));
		}
		if (CheckItemRoot(checker))
		{
			return Tier.Third;
		}
		// Silent runs skip the overwrite confirmation; declining it counts as a cancel
		// (Tier.First), not a failure.
		if (!silent && !ConfirmOverwrite(checker))
		{
			return Tier.First;
		}
		result = checker;
		return Tier.Second;
	}

	private Tier OpenDocument(string path, ConfigChecker item)
	{
		NotifyError(Logger.Decode("", 10) + path + Logger.Decode("", 10));
		ReportInfo(Logger.Decode("", 10) + path);
		bool imported = false;
		// When not admin, each failure below returns at once; as admin, the steps continue and a
		// failure is reported only at the end through imported.
		bool restricted = !AccessControl2.GetIsAdmin();
		// A failed member entry stops only restricted runs, with Tier.Fourth.
		if (!CreateMemberEntry(item, Logger.Decode("", 10)).Success && restricted)
		{
			ReportInfo(Logger.Decode("", 10));
			return Tier.Fourth;
		}
		imported = ImportRecursive(item, restricted);
		if (!imported && restricted)
		{
			ReportWarning(Logger.Decode("", 10));
			return Tier.Sixth;
		}
		CreateFieldEntry(item, Logger.Decode("", 10));
		CleanupOldShortcut(item);
		// A failed delete marks the run as not imported instead of throwing.
		try
		{
			ReportInfo(Logger.Decode("", 10));
			PageCache2.DeleteFile(path);
		}
		catch (Exception ex)
		{
			WarnAbout(Logger.Decode("", 10) + ex.Message);
			imported = false;
			if (restricted)
			{
				ReportWarning(Logger.Decode("", 10));
				return Tier.Sixth;
			}
		}
		// Unpinned items must still have a row for the path in the current state; a found row
		// triggers a reset, and a missing one counts as a failure.
		if (!item.IsPinned())
		{
			if (PageCacheStore.GetCurrentState().FindRow(path) != null)
			{
				PageCacheStore.ResetCurrentState();
			}
			else
			{
				WarnAbout(Logger.Decode("", 10));
				imported = false;
				if (restricted)
				{
					ReportWarning(Logger.Decode("", 10));
					return Tier.Sixth;
				}
			}
		}
		// Any step that cleared imported ends here with Tier.Sixth; otherwise the result is
		// Tier.Seventh.
		if (!imported)
		{
			ReportWarning(Logger.Decode("", 10));
			return Tier.Sixth;
		}
		ReportInfo(Logger.Decode("", 10));
		return Tier.Seventh;
	}

}
