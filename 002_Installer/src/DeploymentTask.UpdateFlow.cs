/*
 * Runs a staged update of a package from a source location and returns an ExportResult that tells
 * the caller which stage ended the run. The stages run in a fixed order. First come the guards:
 * notification, path, OS, network and an optional confirmation. Then the configuration is loaded
 * into Root and Current, requirement settings are checked, and prerequisites, access level and
 * shell support are verified. Finally Current is compared with Root, one or two Diff passes run,
 * and the changes are committed. Any stage can return early, and ExportResult.Cancelled comes back
 * only from the end of the last stage. Along the way the method sets static state on
 * EnvironmentPaths, NodeTree, AppFlags, InstalledSoftwareScanner and CompatibilityGate, and sets
 * the instance fields Root and Current.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows.Forms;

public abstract partial class DeploymentTask
{
    /// <summary>
    /// When overrideSource is non-empty it changes only the name shown in messages; every check and
    /// load still uses source. options becomes Current's install path. askConfirmation adds an
    /// OK/Cancel prompt. forceFull compares against no package instead of Root.
    /// </summary>
    [DebuggerStepThrough]
    private ExportResult RunUpdateFlow(string source, string overrideSource, string options, bool askConfirmation, bool forceFull)
    {
        // Every message in this method is fetched through Logger.Decode with this same key.
        const int textKey = 2;

        // For example, source "A" with a null overrideSource gives "A", while overrideSource "B"
        // gives "B".
        string target = string.IsNullOrEmpty(overrideSource) ? source : overrideSource;
        Reset();
        Publish(Logger.Decode("", textKey) + target, true);
        Reset();

        // A true result from TryNotify stops the update before any path or OS check runs.
        if (TryNotify(source))
        {
            WarnAbout(Logger.Decode("", textKey));
            return ExportResult.i;
        }

        if (!ValidatePath(source, Logger.Decode("", textKey), Phase.Second))
        {
            return ExportResult.i;
        }

        if (!IsSupportedOs(Phase.Second))
        {
            return ExportResult.i;
        }

        #region NETWORK

        // Network availability is checked only in the Corner.Second and Corner.Third contexts; in
        // any other context the flow continues offline. GetIsNetworkAvailable reports whether any
        // network connection is available.
        if ((Context == Corner.Second || Context == Corner.Third) && !NetworkInterface.GetIsNetworkAvailable())
        {
            WarnAbout(Logger.Decode("", textKey));
            return ExportResult.i;
        }

        #endregion

        #region CONFIRMATION

        if (askConfirmation)
        {
            string title = Logger.Decode("", textKey);
            // Button2 of an OKCancel box is Cancel, so pressing Enter by reflex does not start the
            // update.
            DialogResult answer = MessageDialog.ShowMessageWithDefault(string.Format(Logger.Decode("", textKey), target), title,
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, DialogResult.OK);
            OnRefreshed();

            // Only Cancel skips the run; any other answer carries on to loading.
            if (answer == DialogResult.Cancel)
            {
                LogInfoLine(Logger.Decode("", textKey));
                return ExportResult.Skipped;
            }
        }

        #endregion

        #region LOAD CONFIGURATION

        // This guard returns ExportResult.g, unlike the ExportResult.i used by the guards above.
        if (!EnsureDirectory(""))
        {
            return ExportResult.g;
        }

        this.Root = LoadItem(source);

        // A Current set by an earlier step is kept; FindNode is used only when none is set, and a
        // failed lookup ends the run.
        if (this.Current == null)
        {
            this.Current = FindNode(source);
        }

        if (this.Current == null)
        {
            return ExportResult.i;
        }

        // The install path is applied before any of the checks below read Current.
        this.Current.SetInstallPath(options);

        if (!this.Current.IsPackageEnabled())
        {
            WarnAbout(Logger.Decode("", textKey));
            return ExportResult.i;
        }

        // Any nonzero error count aborts the run, even when CheckDescriptionComplete would pass.
        if (CountDescriptionErrors(this.Current, Logger.Decode("", textKey)) != 0)
        {
            return ExportResult.i;
        }

        if (!CheckDescriptionComplete(this.Current, Logger.Decode("", textKey)))
        {
            return ExportResult.i;
        }

        // These static flags are set once the description checks pass, and this method never
        // restores them, including on the early returns below.
        EnvironmentPaths.Active = true;
        EnvironmentPaths.Mode = Source2.Second;
        ActionRouter.e = false;
        NodeTree.Enabled = false;
        AppFlags.ad = false;
        InstalledSoftwareScanner.IsReady = false;

        #endregion

        #region SETTINGS

        // issueCount counts only settings that take an IsNodeMissing branch. hasWarnings is set by
        // a failed TryWrite or a required, mismatched setting. Exceptions set neither.
        int issueCount = 0;
        bool hasWarnings = false;

        if (((BaseConfigNode)this.Current).RequirementCount() > 0)
        {
            EnvironmentPaths.Report(null);
            Reset();
            Publish(Logger.Decode("", textKey), true);
            Reset();

            // A null or empty list logs a single line; otherwise each entry gets its own line.
            if (EnvironmentPaths.get_quinaryList() == null || EnvironmentPaths.get_quinaryList().Count == 0)
            {
                LogInfoLine(Logger.Decode("", textKey));
            }
            else
            {
                foreach (string entry in EnvironmentPaths.get_quinaryList())
                {
                    LogInfoLine(Logger.Decode("", textKey) + entry);
                }
            }

            Reset();
            LogInfoLine(Logger.Decode("", textKey));
            Reset();

            // Each setting is classified in order: TryWrite failure, then IsNameDefault, then
            // MatchesName. A setting matching none of these produces no output.
            XmlSettingNode2[] settings = this.Current.GetRequirements();

            for (int index = 0; index < settings.Length; index++)
            {
                XmlSettingNode2 setting = settings[index];

                // An exception from one setting is logged as a warning and the loop moves on to
                // the next setting.
                try
                {
                    StringBuilder details = new StringBuilder();

                    // details collects the text TryWrite produced and becomes the body of the
                    // warning when the write fails.
                    if (!setting.TryWrite(details, Logger.Decode("", textKey)))
                    {
                        LogInfoLine(string.Format(Logger.Decode("", textKey), Logger.Decode("", textKey),
                            EnumTextExtensions.ToVersionName(setting.Flags()), setting.MinVersion()));
                        WarnAbout(details.ToString());
                        hasWarnings = true;
                    }
                    else if (setting.IsNameDefault())
                    {
                        // With no update only an info line is written. With an update and the node
                        // present a warning is raised. With an update and the node missing the
                        // setting counts as an issue.
                        if (!setting.HasUpdate())
                        {
                            LogInfoLine(string.Format(Logger.Decode("", textKey), Logger.Decode("", textKey),
                                EnumTextExtensions.ToVersionName(setting.Flags()), setting.MinVersion()));
                        }
                        else if (!setting.IsNodeMissing())
                        {
                            WarnAbout("");
                        }
                        else
                        {
                            LogInfoLine(string.Format(Logger.Decode("", textKey), Logger.Decode("", textKey),
                                EnumTextExtensions.ToVersionName(setting.Flags()), setting.MinVersion()));
                            issueCount++;
                        }
                    }
                    else if (setting.MatchesName())
                    {
                        string itemName = Logger.Decode("", textKey);

                        if (!setting.HasUpdate())
                        {
                            LogInfoLine(string.Format(Logger.Decode("", textKey), Logger.Decode("", textKey), itemName, setting.MinVersion()));
                        }
                        else if (!setting.IsNodeMissing())
                        {
                            string message = string.Format(Logger.Decode("", textKey),
                                Logger.Decode("", textKey), itemName, setting.MinVersion(), ((UpdateItem)setting).IsNodeMissing());

                            // Only required settings block the run through hasWarnings; optional
                            // ones are only reported.
                            if (setting.IsRequired())
                            {
                                WarnAbout(message);
                                hasWarnings = true;
                            }
                            else
                            {
                                ReportWarning(message);
                            }
                        }
                        else
                        {
                            LogInfoLine(string.Format(Logger.Decode("", textKey), Logger.Decode("", textKey), itemName, setting.MinVersion()));
                            issueCount++;
                        }
                    }
                }
                catch (Exception e)
                {
                    WarnAbout(Logger.Decode("", textKey) + e.Message);
                }
            }

            // The prompt appears once, after all settings are examined; any answer other than OK
            // raises Code32510 and aborts.
            if (hasWarnings &&
                MessageDialog.ShowMessageForResult(Logger.Decode("", textKey), ResourceStrings.ErrorText,
                    MessageBoxButtons.OKCancel, DialogResult.Cancel) != DialogResult.OK)
            {
                RaiseFailed(ErrorCode2.Code32510);
                return ExportResult.i;
            }
        }

        // issueCount can only be nonzero when the settings block above ran, so this section
        // follows it.
        if (((BaseConfigNode)this.Current).RequirementCount() > 0 && issueCount > 0)
        {
            Reset();
            LogInfoLine(Logger.Decode("", textKey));
            Reset();
            NotifyError(Logger.Decode("", textKey));

            // The confirmation prompt appears only when VisitMethods returns false; declining it
            // raises Code32509.
            if (!VisitMethods(this.Current) &&
                MessageDialog.ShowMessageForResult(Logger.Decode("", textKey), ResourceStrings.ErrorText,
                    MessageBoxButtons.OKCancel, DialogResult.Cancel) != DialogResult.OK)
            {
                RaiseFailed(ErrorCode2.Code32509);
                return ExportResult.i;
            }

            // When isBusy is set, a dialog is shown and isFailed is set, but the flow still
            // continues.
            if (isBusy)
            {
                MessageDialog.ShowMessage(RootPath, ResourceStrings.ErrorText);
                isFailed = true;
            }

            CompatibilityGate.Initialize();
        }

        #endregion

        #region PREREQUISITES

        Reset();
        LogInfoLine(Logger.Decode("", textKey));

        // The four prerequisites are read once, and each is checked below in a fixed order:
        // redistributables, framework, OS version, then build.
        ArrayList redistList = this.Current.RequiredVcRedists();
        DotNetVersion framework = this.Current.RequiredDotNetVersion();
        Version requiredVersion = this.Current.RequiredOsVersion();
        Version targetVersion = this.Current.HighestRequiredBuild();
        // The Emit header is written once when at least one prerequisite is present. For example,
        // an empty list, a default framework, a null OS version and a zero build emit nothing.
        bool needsPrerequisites = false;

        if (redistList != null && redistList.Count > 0)
        {
            needsPrerequisites = true;
        }

        if (framework != default(DotNetVersion))
        {
            needsPrerequisites = true;
        }

        if (requiredVersion != null)
        {
            needsPrerequisites = true;
        }

        if (targetVersion != null && targetVersion.CompareTo(new Version(0, 0, 0, 0)) > 0)
        {
            needsPrerequisites = true;
        }

        if (needsPrerequisites)
        {
            Reset();
            EnvironmentPaths.Emit(Logger.Decode("", textKey), false, false, true, false, false, false, false, false);
        }

        if (redistList != null && redistList.Count > 0)
        {
            Reset();

            // The foreach unboxes each ArrayList entry as VcRedistVersion, and default entries are
            // skipped.
            foreach (VcRedistVersion redist in redistList)
            {
                if (redist == default(VcRedistVersion))
                {
                    continue;
                }

                LogInfoLine(string.Format(Logger.Decode("", textKey), Logger.Decode("", textKey), EnumTextExtensions.ToVersionName(redist)));

                // The first redistributable that fails IsEntryValid ends the method, so at most
                // one missing redistributable is handled per run.
                if (CompatibilityGate.IsEntryValid(redist))
                {
                    continue;
                }

                CompatibilityGate.Initialize();
                WarnAbout(Logger.Decode("", textKey));

                StringBuilder redistLink = new StringBuilder();
                redistLink.AppendFormat(Logger.Decode("", textKey) + EnumTextExtensions.ToVersionName(redist) + Logger.Decode("", textKey));

                // In the default Corner with IsVerbose set, no browser is opened; Code32512 is
                // reported and Error is returned.
                if (Context == default(Corner) && IsVerbose)
                {
                    Status(ErrorCode2.Code32512);
                    return ExportResult.Error;
                }

                // A failed browser launch returns ExportResult.i; a successful one logs and
                // returns ExportResult.k.
                if (!new BrowserLauncher(redistLink.ToString(), AppFlags.GetDownloadUrl(redist)).OpenInBrowser())
                {
                    return ExportResult.i;
                }

                Reset();
                ReportDebug(Logger.Decode("", textKey));
                return ExportResult.k;
            }
        }

        if (framework != default(DotNetVersion))
        {
            Reset();
            LogInfoLine(string.Format(Logger.Decode("", textKey), Logger.Decode("", textKey), EnumTextExtensions.ToDisplayName(framework)));

            // This is the same sequence as for redistributables, with Code32513, and the link
            // target comes from DotNetFrameworkInfo.ToVersionName.
            if (!CompatibilityGate.IsPermitted(framework))
            {
                CompatibilityGate.Initialize();
                WarnAbout(Logger.Decode("", textKey));

                if (Context == default(Corner) && IsVerbose)
                {
                    Status(ErrorCode2.Code32513);
                    return ExportResult.Error;
                }

                StringBuilder frameworkLink = new StringBuilder();
                frameworkLink.AppendFormat(Logger.Decode("", textKey) + EnumTextExtensions.ToDisplayName(framework) + Logger.Decode("", textKey));

                if (!new BrowserLauncher(frameworkLink.ToString(), DotNetFrameworkInfo.ToVersionName(framework)).OpenInBrowser())
                {
                    return ExportResult.i;
                }

                Reset();
                ReportDebug(Logger.Decode("", textKey));
                return ExportResult.k;
            }
        }

        if (requiredVersion != null)
        {
            Reset();
            LogInfoLine(string.Format(Logger.Decode("", textKey), Logger.Decode("", textKey), requiredVersion));

            // An OS version below the requirement opens no browser: a dialog is shown and
            // ExportResult.k is returned, or Code32514 and Error in verbose default-Corner mode.
            if (!CompatibilityGate.IsVersionSupported(requiredVersion))
            {
                CompatibilityGate.Initialize();
                WarnAbout(Logger.Decode("", textKey));

                if (Context == default(Corner) && IsVerbose)
                {
                    Status(ErrorCode2.Code32514);
                    return ExportResult.Error;
                }

                MessageDialog.ShowMessage(string.Format(Logger.Decode("", textKey), requiredVersion), ResourceStrings.ErrorText);
                return ExportResult.k;
            }
        }

        // Only null is tested here, so a zero build that did not set needsPrerequisites is still
        // passed to IsVersionCurrent.
        if (targetVersion != null)
        {
            Reset();
            LogInfoLine(string.Format(Logger.Decode("", textKey), Logger.Decode("", textKey), targetVersion));

            if (!CompatibilityGate.IsVersionCurrent(targetVersion))
            {
                CompatibilityGate.Initialize();
                WarnAbout(Logger.Decode("", textKey));

                if (Context == default(Corner) && IsVerbose)
                {
                    Status(ErrorCode2.Code32515);
                    return ExportResult.Error;
                }

                MessageDialog.ShowMessage(string.Format(Logger.Decode("", textKey), targetVersion), ResourceStrings.ErrorText);
                return ExportResult.k;
            }
        }

        // This step only writes log lines. @as() is tested first, then UsesLogService, and
        // otherwise the log name itself is printed.
        if (!string.IsNullOrEmpty(this.Current.PackageLogName()))
        {
            if (this.Current.@as())
            {
                LogInfoLine(string.Format(Logger.Decode("", textKey), Logger.Decode("", textKey)));
            }
            else if (this.Current.UsesLogService())
            {
                LogInfoLine(string.Format(Logger.Decode("", textKey), Logger.Decode("", textKey)));
            }
            else
            {
                LogInfoLine(string.Format(Logger.Decode("", textKey), Logger.Decode("", textKey), this.Current.PackageLogName()));
            }
        }

        #endregion

        #region ACCESS

        // AccessControl2 is initialized before HasAccess is queried.
        AccessControl2.Initialize();
        LogInfoLine(Logger.Decode("", textKey));
        AccessLevel accessLevel = AccessText.ParseAccessLevel(this.Current.RequiredAccessText(), AccessLevel.Admin);

        if (!AccessControl2.HasAccess(accessLevel))
        {
            StringBuilder accessMessage = new StringBuilder();

            if (accessLevel != AccessLevel.Admin)
            {
                accessMessage.AppendFormat(Logger.Decode("", textKey), AccessText.GetAccessLevelName(accessLevel), this.Current.a2());
            }
            else
            {
                accessMessage.AppendFormat(Logger.Decode("", textKey), AccessText.GetAccessLevelName(accessLevel), this.Current.a2());
            }

            // A denied level is reported, raises Code31019 and shows the trimmed message before
            // aborting.
            Report(null, accessMessage.ToString());
            RaiseFailed(ErrorCode2.Code31019);
            string caption = ResourceStrings.ErrorText;
            MessageDialog.ShowMessageWithButtons(accessMessage.ToString().Trim(), caption, MessageBoxButtons.OK);
            OnRefreshed();
            return ExportResult.i;
        }

        // The shell check runs when either Current or Root defines shortcuts, and each is
        // null-tested first.
        if ((this.Current != null && ((BaseConfigNode)this.Current).ShortcutCount() > 0) ||
            (this.Root != null && ((BaseConfigNode)this.Root).ShortcutCount() > 0))
        {
            if (!CanCreateShell())
            {
                WarnAbout(Logger.Decode("", textKey) + ProbeShellError());
                return ExportResult.i;
            }
        }

        #endregion

        #region CHANGES

        LogInfoLine(Logger.Decode("", textKey));

        // With forceFull set the comparison gets null instead of Root, so Root's contents are not
        // the baseline.
        ChangeSet changes = forceFull
            ? this.Current.CompareWithPackage((BaseConfigNode)null, CompareMode.b)
            : this.Current.CompareWithPackage((BaseConfigNode)this.Root, CompareMode.b);

        // A negative Revision aborts with ExportResult.f after logging both package versions.
        if (changes.Revision < 0)
        {
            WarnAbout(Logger.Decode("", textKey));
            WarnAbout(Logger.Decode("", textKey) + this.Root.PackageVersion());
            WarnAbout(Logger.Decode("", textKey) + this.Current.PackageVersion());
            return ExportResult.f;
        }

        // Polarity.Second packages are handed to ExportSelection. Any result other than Cancelled
        // is final, and Cancelled lets the flow continue.
        if (this.Current.ModePolarity() == Polarity.Second)
        {
            ExportResult exportResult = ExportSelection(this.Current);

            if (exportResult != ExportResult.Cancelled)
            {
                return exportResult;
            }
        }

        // In verbose mode only silent packages may proceed past this point.
        if (IsVerbose && !this.Current.IsSilent())
        {
            return ExportResult.i;
        }

        bool isSecondary = this.Current.ModePolarity() == Polarity.Second;
        // diffResult stays Alignment.First when the pending-changes branch is taken. The test
        // against default(Alignment) below decides whether the second Diff pass runs.
        Alignment diffResult = Alignment.First;

        // When changes already exist, only a line naming the case is logged and the first Diff
        // pass is skipped.
        if (changes.Revision != 0 || changes.HasPending())
        {
            if (changes.IsLocked)
            {
                LogInfoLine(Logger.Decode("", textKey));
            }
            else if (this.Current.ModePolarity() == Polarity.Second)
            {
                LogInfoLine(Logger.Decode("", textKey));
            }
            else if (forceFull)
            {
                LogInfoLine(Logger.Decode("", textKey));
            }
            else
            {
                LogInfoLine(Logger.Decode("", textKey));
            }
        }
        else
        {
            // The first pass uses false as its third argument and the second pass below uses true.
            // Second aborts, Fourth finishes here, and Third only logs.
            diffResult = Diff(this.Current, "", false, true, isSecondary, forceFull, changes);

            if (diffResult == Alignment.Second)
            {
                Report(null, Logger.Decode("", textKey));
                return ExportResult.i;
            }

            if (diffResult == Alignment.Fourth)
            {
                LogInfoLine(Logger.Decode("", textKey));

                // Visit runs only for a default-polarity package at stage 0.
                if (this.Current.ModePolarity() == default(Polarity) && this.Current.GetStage() == 0)
                {
                    Visit(this.Current);
                }

                // A package with non-default polarity returns ExportResult.f before its shortcut
                // is installed.
                if (this.Current.ModePolarity() != default(Polarity))
                {
                    return ExportResult.f;
                }

                InstallShortcut(this.Current);

                // Logger2 is started only when @as() is true and it is not already enabled.
                if (this.Current.@as() && !Logger2.IsEnabled())
                {
                    Reset();
                    Logger2.Run();
                }

                ArrayList paths = new ArrayList();

                // The paths are listed and processed only when the package needs common paths,
                // CollectPaths returns false, and the list still holds entries.
                if (this.Current.NeedsCommonPaths() && !FileSystemPaths.CollectPaths(paths) && paths.Count > 0)
                {
                    Reset();
                    LogInfoLine(Logger.Decode("", textKey));

                    foreach (string path in paths)
                    {
                        LogInfoLine(Logger.Decode("", textKey) + path);
                    }

                    Reset();
                    LogInfoLine(Logger.Decode("", textKey));
                    int processedCount = FileSystemPaths.ProcessItems();

                    // A positive processed count is raised as a warning that includes the count;
                    // zero logs an info line.
                    if (processedCount > 0)
                    {
                        WarnAbout(string.Format(Logger.Decode("", textKey), Logger.Decode("", textKey), processedCount));
                    }
                    else
                    {
                        LogInfoLine(Logger.Decode("", textKey));
                    }
                }

                ValidateItem(this.Current);
                return ExportResult.f;
            }

            if (diffResult == Alignment.Third)
            {
                if (this.Current.ModePolarity() == Polarity.Second)
                {
                    LogInfoLine(Logger.Decode("", textKey));
                }
                else
                {
                    LogInfoLine(Logger.Decode("", textKey));
                }
            }
        }

        if (diffResult == default(Alignment))
        {
            // The second Diff pass runs only when diffResult still equals default(Alignment).
            diffResult = Diff(this.Current, "", true, true, isSecondary, forceFull, changes);

            if (diffResult == Alignment.Second)
            {
                Report(null, Logger.Decode("", textKey));
                return ExportResult.i;
            }
        }

        LogInfoLine(Logger.Decode("", textKey));
        // CommitAll runs before the host check, so a host failure below returns ExportResult.g
        // after the changes are already committed.
        changes.CommitAll();

        // Host resolution happens only when HostCheckEnabled returns false.
        if (!this.Current.HostCheckEnabled())
        {
            HostInfo host = Resolve(this.Current, true);

            // State md.c returns ExportResult.g without a warning. The default state warns, naming
            // a3(), and also returns ExportResult.g. Other states fall through.
            if (host.GetHostState() == HostInfo.md.c)
            {
                return ExportResult.g;
            }

            if (host.GetHostState() == default(HostInfo.md))
            {
                WarnAbout(Logger.Decode("", textKey) + this.Current.a3() + Logger.Decode("", textKey));
                return ExportResult.g;
            }
        }

        // This is the end of the full flow, and the value is the same one that lets the flow
        // continue when it comes back from ExportSelection above.
        return ExportResult.Cancelled;

        #endregion
    }
}
