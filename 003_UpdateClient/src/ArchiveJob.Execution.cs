/*
 * Runs one install pass for a content item through a fixed chain of checks: network availability
 * for two transports, item state resolution, the user's account, role and elevation, licence
 * level, install folder and directories. After those checks it processes the item's directory
 * entries, reports any failed entries, then finalises and persists the item. Checks before
 * processing return at once with a result code in field a. Checks after processing only lower the
 * code to Result.g and let the run continue. The fields isClosed, isRunning and isCanceled carry
 * state through the run, and isRunning is passed by reference into ProcessDirectory and read at
 * the end.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows.Forms;

public abstract partial class ArchiveJob
{
    #region Private_Methods

    /// <summary>
    /// DebuggerHidden makes the debugger step over this method, so breakpoints inside it are not
    /// hit.
    /// </summary>
    [DebuggerHidden]
    private OperationResult Run(ContentChecker a_item, bool a_bOption, CompletionCallback a_callback)
    {
        // ProcessDirectory fills this list with the names of entries it failed on. Twenty is only
        // the starting capacity.
        var failedItems = new ArrayList(20);
        var result      = new OperationResult();
        // Reset on every run. It is set true near the end only when any of the item's four counts
        // is above zero.
        isClosed        = false;

        // A network connection is needed for these transports
        if (Transport == Channel2.b || Transport == Channel2.c)
        {
            // Transports other than these two skip the network check entirely.
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                LogWarning(Localizer.b("", 11));
                result.a = Result.c;
                return result;
            }
        }

        LogInfo(Localizer.b("", 11));
        // CreateFlag is switched on only for the ResolveState call and is cleared straight after,
        // whether or not resolution succeeds.
        PathResolver.CreateFlag = true;
        bool resolved = a_item.ResolveState(true, true, IsMuted);
        PathResolver.CreateFlag = false;
        if (!resolved)
        {
            result.a = Result.d;
            return result;
        }

        // Check the rights of the logged in user
        LogInfo(Localizer.b("", 11));
        // The account drives three checks in order: enabled, role access, then elevation for
        // admins.
        UserAccount user = BuildResult(a_item, AccessMode.a);
        LogInfo(Localizer.b("", 11) + UserRoleNames.GetRoleName(user.GetUserType()));

        if (!user.GetEnabled())
        {
            LogWarning(Localizer.b("", 11));
            result.a = Result.d;
            return result;
        }

        if (!AccessControl2.HasAccess(user.GetUserType()))
        {
            LogSourced(null, Localizer.b("", 11) + UserRoleNames.GetRoleName(user.GetUserType()) + Localizer.b("", 11));
            result.a = Result.c;
            return result;
        }

        // Non-admin users pass straight through. Admins continue only when the process runs
        // elevated; otherwise the run stops with Result.c.
        if (user.GetUserType() != UtilityCommon.eUserType.Admin)
        {
            LogInfo(Localizer.b("", 11));
        }
        else if (ConfigGate.IsRunningElevated())
        {
            LogInfo(Localizer.b("", 11));
        }
        else
        {
            LogSourced(null, Localizer.b("", 11));
            LogTrace(Localizer.b("", 11));
            result.a = Result.c;
            return result;
        }

        // A failed CreateRoot is not fatal by itself. OK lets the run continue, while Cancel,
        // which is also the default button, reports error jk and stops.
        if (!CreateRoot(a_item, "").a
            && MessageDialog.ShowMessageForResult(Localizer.b("", 11), AppStrings.HostLabel, MessageBoxButtons.OKCancel, DialogResult.Cancel) != DialogResult.OK)
        {
            ProcessRequest(ErrorCode2.jk);
            result.a = Result.d;
            return result;
        }

        // Check the licence level
        if (Item.d())
        {
            // The role is loaded only when Item.d() is true. Premium and Standard both stop the
            // run with the same code, and any other level continues.
            RoleAssignment role = LoadResources(Item, true);
            if (role.GetRole() == RoleAssignment.AccessLevel.Premium)
            {
                LogWarning(Localizer.b("", 11) + Item.Name() + Localizer.b("", 11));
                result.a = Result.d;
                return result;
            }

            if (role.GetRole() == RoleAssignment.AccessLevel.Standard)
            {
                LogWarning(Localizer.b("", 11) + Item.Name() + Localizer.b("", 11));
                result.a = Result.d;
                return result;
            }
        }

        if (!ConfigReader.IsInstallFolderReady(a_item))
        {
            result.a = Result.d;
            return result;
        }

        LogInfo(Localizer.b("", 11));
        if (!EnsureDirectories(a_item))
        {
            // The directory is removed before returning, so a partly created layout is not left
            // behind.
            DeleteDirectory(a_item);
            result.a = Result.d;
            return result;
        }

        // Any exception from the save check through processing sets Result.e, or Result.f when
        // ValidateNode then accepts the item. The finally block masks secrets on every exit,
        // including the early CanSave return.
        try
        {
            if (!CanSave(a_item))
            {
                result.a = Result.d;
                return result;
            }

            if (IsDebugMode)
            {
                // In debug mode existing files are cleared before the entries are validated and
                // scanned.
                DeleteFiles(a_item);
            }

            LogInfo(Localizer.b("", 11));
            ValidateEntries(a_item);
            ScanDirectory(a_item);
            result.a = Result.h;
            ProcessDirectory(a_item, Entries, Pending, failedItems, ref isRunning);
            DeleteDirectory(a_item);
        }
        catch (Exception ex)
        {
            LogAndHandleError(ex);
            result.a = Result.e;
            LogWarning(Localizer.b("", 11) + ex.Message);
            PathResolver.CreateFlag = false;
            if (ValidateNode(a_item))
            {
                result.a = Result.f;
            }
            return result;
        }
        finally
        {
            MaskSecretsAfterProcessing();
        }

        // Reached only when processing finished without an exception.
        ResetProgressBar();
        result.a = Result.h;

        // Tell the user about the items that failed and ask whether to go on
        if (failedItems.Count > 0)
        {
            // The wording switches between singular and plural on the count. Empty names are
            // skipped in the list but still counted: with three entries of which one is empty, the
            // message says three but lists two.
            int failedCount = failedItems.Count;
            var message = new StringBuilder();
            message.AppendLine(Localizer.b("", 11));

            if (failedCount != 1)
            {
                message.AppendFormat(Localizer.b("", 11), failedItems.Count);
                message.AppendLine();
            }
            else
            {
                message.AppendLine(Localizer.b("", 11));
            }

            message.AppendLine();
            foreach (string failed in failedItems)
            {
                if (!string.IsNullOrEmpty(failed))
                {
                    message.AppendFormat(Localizer.b("", 11), Localizer.b("", 11), failed);
                    message.AppendLine();
                }
            }
            message.AppendLine();

            if (failedCount != 1)
            {
                message.AppendFormat(Localizer.b("", 11));
            }
            else
            {
                message.AppendFormat(Localizer.b("", 11));
            }

            message.AppendLine();
            message.AppendFormat(Localizer.b("", 11));

            // Cancel, the default button, aborts with Result.e or Result.f, logs the count and
            // reports error jm. OK carries on with the remaining steps.
            if (MessageDialog.ShowMessageForResult(message.ToString(), Localizer.b("", 11), MessageBoxButtons.OKCancel, DialogResult.Cancel) == DialogResult.Cancel)
            {
                result.a = Result.e;
                LogWarning(string.Format(Localizer.b("", 11), failedCount));
                PathResolver.CreateFlag = false;
                ProcessRequest(ErrorCode2.jm);
                if (ValidateNode(a_item))
                {
                    result.a = Result.f;
                }
                return result;
            }
        }

        LookupResult lookup = Collect(a_item);
        // Collect, CheckChildren and CheckAttributes failures each mark Result.g without stopping
        // the run.
        if (!lookup.a)
        {
            result.a = Result.g;
        }

        if (lookup.b > 0)
        {
            // With a callback, the restart request is handed to the caller. Without one, a warning
            // dialog is shown instead.
            if (a_callback == null)
            {
                MessageDialog.ShowMessageWithIcon(DefaultName, AppStrings.HostLabel, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                a_callback.SetRestartRequested(true);
            }
        }

        if (!CheckChildren(a_item))
        {
            result.a = Result.g;
        }

        if (!CheckAttributes(a_item))
        {
            result.a = Result.g;
        }

        if (!CreateItem(a_item, "").a)
        {
            // OK resets the result to Result.h, overriding any earlier Result.g. Cancel sets
            // Result.d and reports error jl.
            if (MessageDialog.ShowMessageForResult(Localizer.b("", 11), AppStrings.HostLabel, MessageBoxButtons.OKCancel, DialogResult.Cancel) != DialogResult.OK)
            {
                result.a = Result.d;
                ProcessRequest(ErrorCode2.jl);
            }
            else
            {
                result.a = Result.h;
            }
        }

        // Any code other than Result.h, including Result.g, is passed to the callback as a failed
        // run.
        if (result.a != Result.h && a_callback != null)
        {
            a_callback.SetRunFailed(true);
        }

        if (a_item.IsActive() && !ChangeNotifier.IsReady())
        {
            ChangeNotifier.CountMatches();
        }

        // Report problems found in the file setup
        var problems = new ArrayList();
        // Problems are logged only when ReadBool is true, CollectPaths returns false and the list
        // is non-empty. ProcessItems' count then decides between a warning and an info line.
        if (a_item.ReadBool() && !FileSystemPaths.CollectPaths(problems) && problems.Count > 0)
        {
            WriteDefault();
            LogInfo(Localizer.b("", 11));
            foreach (string problem in problems)
            {
                LogInfo(Localizer.b("", 11) + problem);
            }

            WriteDefault();
            LogInfo(Localizer.b("", 11));
            int checkCount = FileSystemPaths.ProcessItems();
            if (checkCount > 0)
            {
                LogWarning(string.Format(Localizer.b("", 11), Localizer.b("", 11), checkCount));
            }
            else
            {
                LogInfo(Localizer.b("", 11));
            }
        }

        // Every run that gets this far is marked installed and persisted, including runs ending
        // with Result.g or Result.d.
        a_item.MarkInstalled(true);
        a_item.Persist();

        if (a_item.SelectItems() > 0 || a_item.ChildCount() > 0 || a_item.ItemCount() > 0 || a_item.SelectNodes2() > 0)
        {
            isClosed = true;
        }

        // With the platform Disabled, Save runs only when the post-install action is NoAction.
        // InstallItem and RunStep then run whatever the post-install action is.
        if (a_item.ReadPlatform() == ConnectionState.Disabled && a_item.PostInstall() == UtilityCommon.ePostInstall.NoAction)
        {
            Save(a_item);
        }

        if (a_item.ReadPlatform() == ConnectionState.Disabled)
        {
            InstallItem(a_item);
            RunStep(a_item);
        }

        // The closing message appears only if isRunning is still true after ProcessDirectory and
        // the run was not cancelled.
        if (isRunning && !isCanceled)
        {
            MessageDialog.ShowMessage(DefaultPath, AppStrings.HostLabel);
        }

        return result;
    }

    #endregion
}
