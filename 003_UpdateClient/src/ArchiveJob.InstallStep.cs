using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows.Forms;

public abstract partial class ArchiveJob
{
    [DebuggerStepThrough]
    private ConnectionState2 RunInstallStep(string path, string title, string arguments, bool confirm, bool reinstall)
    {
        string displayName = string.IsNullOrEmpty(title) ? path : title;
        this.WriteDefault();
        this.LogConditional(Localizer.Get("", 13) + displayName, true);
        this.WriteDefault();

        if (this.TryEmit(path))
        {
            LogWarning(Localizer.Get("", 13));
            return ConnectionState2.Aborted;
        }
        if (!ValidateInput(path, Localizer.Get("119D43AA736CF84A5673827F203F651F4BD57F1721E0E473F7A3A0667F349A1D596F7F128DFD04BBE0DEC27B2551EF8E", 13), Argument.Quiet))
        {
            return ConnectionState2.Aborted;
        }
        if (!IsPlatformSupported(Argument.Quiet))
        {
            return ConnectionState2.Aborted;
        }
        if (this.Transport == Channel2.Online || this.Transport == Channel2.Mirror)
        {
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                LogWarning(Localizer.Get("", 13));
                return ConnectionState2.Aborted;
            }
        }
        if (confirm)
        {
            string caption = Localizer.Get("", 13);
            DialogResult answer = MessageDialog.ShowMessageWithDefault(string.Format(Localizer.Get("4B2EBABE575DED034A017F6DD36DA93FD37D3150A36EED77C0788FC6298445E1B23B3C17ECAE6E6D110E3FEB569FC2CC", 13), displayName), caption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, DialogResult.OK);
            this.OnInitialized();
            if (answer == DialogResult.Cancel)
            {
                LogInfo(Localizer.Get("", 13));
                return ConnectionState2.Canceled;
            }
        }
        if (!ValidatePath(""))
        {
            return ConnectionState2.Loaded;
        }

        this.CurrentItem = this.TryOpen(path);
        if (this.Item == null)
        {
            this.Item = this.LoadEntry(path);
        }
        if (this.Item == null)
        {
            return ConnectionState2.Aborted;
        }
        this.Item.SetArguments(arguments);
        if (!this.Item.IsEnabled())
        {
            LogWarning(Localizer.Get("", 13));
            return ConnectionState2.Aborted;
        }
        if (this.CheckRequirement(this.Item, Localizer.Get("", 13)) != 0)
        {
            return ConnectionState2.Aborted;
        }
        if (!this.PrepareItem(this.Item, Localizer.Get("", 13)))
        {
            return ConnectionState2.Aborted;
        }

        DiagnosticLog.Initialized = true;
        DiagnosticLog.Mode = BuildSettings.Minimal;
        FrameworkScanner.IsEnabled = false;
        VcRedistDetector2.IsEnabled = false;
        VcRedistDetector.VerboseLogging = false;
        InstalledProgramScanner.IsScanEnabled = false;
        int passedCount = 0;
        bool hasWarnings = false;

        if (((ConfigItem)this.Item).OptionCount() > 0)
        {
            DiagnosticLog.Open((string)null);
            this.WriteDefault();
            this.LogConditional(Localizer.Get("", 13), true);
            this.WriteDefault();
            if (DiagnosticLog.Hints == null || DiagnosticLog.Hints.Count == 0)
            {
                LogInfo(Localizer.Get("", 13));
            }
            else
            {
                foreach (string hint in DiagnosticLog.Hints)
                {
                    LogInfo(Localizer.Get("", 13) + hint);
                }
            }

            this.WriteDefault();
            LogInfo(Localizer.Get("", 13));
            this.WriteDefault();
            FileNode[] files = this.Item.Files();
            for (int index = 0; index < files.Length; index++)
            {
                FileNode file = files[index];
                try
                {
                    StringBuilder details = new StringBuilder();
                    if (!file.TryAppend(details, Localizer.Get("", 13)))
                    {
                        LogInfo(string.Format(Localizer.Get("", 13), Localizer.Get("", 13), ConfigValueMapper.ToDisplayName(file.RedistVersion()), file.MinimumVersion()));
                        LogWarning(details.ToString());
                        hasWarnings = true;
                    }
                    else if (file.HasInstallPath())
                    {
                        if (!file.IsReady())
                        {
                            LogInfo(string.Format(Localizer.Get("", 13), Localizer.Get("", 13), ConfigValueMapper.ToDisplayName(file.RedistVersion()), file.MinimumVersion()));
                        }
                        else if (!file.IsEmpty())
                        {
                            LogWarning("");
                        }
                        else
                        {
                            LogInfo(string.Format(Localizer.Get("", 13), Localizer.Get("", 13), ConfigValueMapper.ToDisplayName(file.RedistVersion()), file.MinimumVersion()));
                            passedCount++;
                        }
                    }
                    else if (file.IsPathMatch())
                    {
                        string label = Localizer.Get("", 13);
                        if (!file.IsReady())
                        {
                            LogInfo(string.Format(Localizer.Get("", 13), Localizer.Get("", 13), label, file.MinimumVersion()));
                        }
                        else if (!file.IsEmpty())
                        {
                            string message = string.Format(Localizer.Get("", 13), new object[] { Localizer.Get("", 13), label, file.MinimumVersion(), ((PrerequisiteCheck)file).IsEmpty() });
                            if (file.IsValueSet())
                            {
                                LogWarning(message);
                                hasWarnings = true;
                            }
                            else
                            {
                                this.LogError(message);
                            }
                        }
                        else
                        {
                            LogInfo(string.Format(Localizer.Get("", 13), Localizer.Get("", 13), label, file.MinimumVersion()));
                            passedCount++;
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogWarning(Localizer.Get("", 13) + ex.Message);
                }
            }

            if (hasWarnings && MessageDialog.ShowMessageForResult(Localizer.Get("", 13), AppStrings.HostLabel, MessageBoxButtons.OKCancel, DialogResult.Cancel) != DialogResult.OK)
            {
                this.ProcessRequest(ErrorCode2.FileCheckCanceled);
                return ConnectionState2.Aborted;
            }
        }

        if (((ConfigItem)this.Item).OptionCount() > 0 && passedCount > 0)
        {
            this.WriteDefault();
            LogInfo(Localizer.Get("", 13));
            this.WriteDefault();
            this.LogDebug(Localizer.Get("", 13));
            if (!this.Validate(this.Item) && MessageDialog.ShowMessageForResult(Localizer.Get("", 13), AppStrings.HostLabel, MessageBoxButtons.OKCancel, DialogResult.Cancel) != DialogResult.OK)
            {
                this.ProcessRequest(ErrorCode2.ValidationCanceled);
                return ConnectionState2.Aborted;
            }
            if (this.isRunning)
            {
                MessageDialog.ShowMessage(DefaultPath, AppStrings.HostLabel);
                this.isCanceled = true;
            }
            VersionUtil.Refresh();
        }

        this.WriteDefault();
        LogInfo(Localizer.Get("", 13));
        ArrayList redistVersions = this.Item.EntryCount();
        UtilityCommon.eNetVersion netVersion = this.Item.SelectEntries();
        Version osVersion = this.Item.SelectLinks();
        Version componentVersion = this.Item.LinkCount();
        bool needsDiagnostics = false;
        if (redistVersions != null && redistVersions.Count > 0)
        {
            needsDiagnostics = true;
        }
        if (netVersion != default(UtilityCommon.eNetVersion))
        {
            needsDiagnostics = true;
        }
        if (osVersion != null)
        {
            needsDiagnostics = true;
        }
        if (componentVersion != null && componentVersion.CompareTo(new Version(0, 0, 0, 0)) > 0)
        {
            needsDiagnostics = true;
        }
        if (needsDiagnostics)
        {
            this.WriteDefault();
            DiagnosticLog.Configure(Localizer.Get("", 13), false, false, true, false, false, false, false, false);
        }

        if (redistVersions != null && redistVersions.Count > 0)
        {
            this.WriteDefault();
            foreach (UtilityCommon.eVCRedistVersion redist in redistVersions)
            {
                if (redist == default(UtilityCommon.eVCRedistVersion))
                {
                    continue;
                }
                LogInfo(string.Format(Localizer.Get("", 13), Localizer.Get("", 13), ConfigValueMapper.ToDisplayName(redist)));
                if (VersionUtil.IsInstalled(redist))
                {
                    continue;
                }
                VersionUtil.Refresh();
                LogWarning(Localizer.Get("", 13));
                StringBuilder redistUrl = new StringBuilder();
                redistUrl.AppendFormat(Localizer.Get("", 13) + ConfigValueMapper.ToDisplayName(redist) + Localizer.Get("", 13));
                if (this.Transport == default(Channel2) && IsMuted)
                {
                    this.SetStatus(ErrorCode2.VcRedistMissing);
                    return ConnectionState2.Failed;
                }
                if (new BrowseUrlAction(redistUrl.ToString(), VcRedistDetector.GetInstallPath(redist)).IsExpired())
                {
                    this.WriteDefault();
                    LogTrace(Localizer.Get("", 13));
                    return ConnectionState2.Redirected;
                }
                return ConnectionState2.Aborted;
            }
        }

        if (netVersion != default(UtilityCommon.eNetVersion))
        {
            this.WriteDefault();
            LogInfo(string.Format(Localizer.Get("", 13), Localizer.Get("", 13), ConfigValueMapper.GetNetVersionName(netVersion)));
            if (!VersionUtil.IsInstalled(netVersion))
            {
                VersionUtil.Refresh();
                LogWarning(Localizer.Get("", 13));
                if (this.Transport == default(Channel2) && IsMuted)
                {
                    this.SetStatus(ErrorCode2.NetFrameworkMissing);
                    return ConnectionState2.Failed;
                }
                StringBuilder netUrl = new StringBuilder();
                netUrl.AppendFormat(Localizer.Get("", 13) + ConfigValueMapper.GetNetVersionName(netVersion) + Localizer.Get("", 13));
                if (!new BrowseUrlAction(netUrl.ToString(), ArgumentBuilder.GetInstallPath(netVersion)).IsExpired())
                {
                    return ConnectionState2.Aborted;
                }
                this.WriteDefault();
                LogTrace(Localizer.Get("", 13));
                return ConnectionState2.Redirected;
            }
        }

        if (osVersion != null)
        {
            this.WriteDefault();
            LogInfo(string.Format(Localizer.Get("", 13), Localizer.Get("", 13), osVersion));
            if (!VersionUtil.IsSupported(osVersion))
            {
                VersionUtil.Refresh();
                LogWarning(Localizer.Get("", 13));
                if (this.Transport == default(Channel2) && IsMuted)
                {
                    this.SetStatus(ErrorCode2.OsVersionUnsupported);
                    return ConnectionState2.Failed;
                }
                MessageDialog.ShowMessage(string.Format(Localizer.Get("", 13), osVersion), AppStrings.HostLabel);
                return ConnectionState2.Redirected;
            }
        }

        if (componentVersion != null)
        {
            this.WriteDefault();
            LogInfo(string.Format(Localizer.Get("", 13), Localizer.Get("", 13), componentVersion));
            if (!VersionUtil.IsInstalled(componentVersion))
            {
                VersionUtil.Refresh();
                LogWarning(Localizer.Get("", 13));
                if (this.Transport == default(Channel2) && IsMuted)
                {
                    this.SetStatus(ErrorCode2.ComponentMissing);
                    return ConnectionState2.Failed;
                }
                MessageDialog.ShowMessage(string.Format(Localizer.Get("", 13), componentVersion), AppStrings.HostLabel);
                return ConnectionState2.Redirected;
            }
        }

        if (!string.IsNullOrEmpty(this.Item.Culture()))
        {
            if (this.Item.IsActive())
            {
                LogInfo(string.Format(Localizer.Get("", 13), Localizer.Get("", 13)));
            }
            else if (this.Item.IsCurrent())
            {
                LogInfo(string.Format(Localizer.Get("", 13), Localizer.Get("", 13)));
            }
            else
            {
                LogInfo(string.Format(Localizer.Get("", 13), Localizer.Get("", 13), this.Item.Culture()));
            }
        }

        AccessControl2.Initialize();
        LogInfo(Localizer.Get("", 13));
        UtilityCommon.eUserType role = UserRoleNames.ParseRole(this.Item.ReadArchitecture(), UtilityCommon.eUserType.Admin);
        if (!AccessControl2.HasAccess(role))
        {
            StringBuilder accessMessage = new StringBuilder();
            if (role == UtilityCommon.eUserType.Admin)
            {
                accessMessage.AppendFormat(Localizer.Get("", 13), UserRoleNames.GetRoleName(role), this.Item.Value());
            }
            else
            {
                accessMessage.AppendFormat(Localizer.Get("", 13), UserRoleNames.GetRoleName(role), this.Item.Value());
            }
            this.LogSourced(null, accessMessage.ToString());
            this.ProcessRequest(ErrorCode2.AccessDenied);
            string caption = AppStrings.HostLabel;
            MessageDialog.ShowMessageWithButtons(accessMessage.ToString().Trim(), caption, MessageBoxButtons.OK);
            this.OnInitialized();
            return ConnectionState2.Aborted;
        }

        if ((this.Item != null && ((ConfigItem)this.Item).EntryCount() > 0) || (this.CurrentItem != null && ((ConfigItem)this.CurrentItem).EntryCount() > 0))
        {
            if (!IsWshAvailable())
            {
                LogWarning(Localizer.Get("", 13) + GetShellError());
                return ConnectionState2.Aborted;
            }
        }

        LogInfo(Localizer.Get("", 13));
        ItemCollector collector = new ItemCollector();
        if (reinstall)
        {
            collector = this.Item.Diff(null, BuildContext.Update);
        }
        else
        {
            collector = this.Item.Diff((ConfigItem)this.CurrentItem, BuildContext.Update);
        }
        if (collector.Level < 0)
        {
            LogWarning(Localizer.Get("", 13));
            LogWarning(Localizer.Get("", 13) + this.CurrentItem.Command());
            LogWarning(Localizer.Get("", 13) + this.Item.Command());
            return ConnectionState2.Done;
        }

        if (this.Item.ReadPlatform() == ConnectionState.Disabled)
        {
            ConnectionState2 documentResult = this.ProcessDocument(this.Item);
            if (documentResult != ConnectionState2.Success)
            {
                return documentResult;
            }
        }
        if (IsMuted && !this.Item.HasContent())
        {
            return ConnectionState2.Aborted;
        }

        bool disabled = this.Item.ReadPlatform() == ConnectionState.Disabled;
        EmitResult result = EmitResult.None;
        if (collector.Level != 0 || collector.HasUpdates())
        {
            if (collector.HasPending)
            {
                LogInfo(Localizer.Get("", 13));
            }
            else if (this.Item.ReadPlatform() == ConnectionState.Disabled)
            {
                LogInfo(Localizer.Get("", 13));
            }
            else if (reinstall)
            {
                LogInfo(Localizer.Get("", 13));
            }
            else
            {
                LogInfo(Localizer.Get("", 13));
            }
        }
        else
        {
            result = this.Emit(this.Item, "", false, true, disabled, reinstall, collector);
            if (result == EmitResult.Failed)
            {
                this.LogSourced(null, Localizer.Get("", 13));
                return ConnectionState2.Aborted;
            }
            if (result == EmitResult.Succeeded)
            {
                LogInfo(Localizer.Get("", 13));
                if (this.Item.ReadPlatform() == default(ConnectionState) && this.Item.PostInstall() == UtilityCommon.ePostInstall.NoAction)
                {
                    this.Save(this.Item);
                }
                if (this.Item.ReadPlatform() != default(ConnectionState))
                {
                    return ConnectionState2.Done;
                }
                this.InstallItem(this.Item);
                if (this.Item.IsActive() && !ChangeNotifier.IsReady())
                {
                    this.WriteDefault();
                    ChangeNotifier.CountMatches();
                }
                ArrayList problems = new ArrayList();
                if (this.Item.ReadBool() && !FileSystemPaths.CollectPaths(problems) && problems.Count > 0)
                {
                    this.WriteDefault();
                    LogInfo(Localizer.Get("", 13));
                    foreach (string problem in problems)
                    {
                        LogInfo(Localizer.Get("", 13) + problem);
                    }
                    this.WriteDefault();
                    LogInfo(Localizer.Get("", 13));
                    int checkCount = FileSystemPaths.ProcessItems();
                    if (checkCount > 0)
                    {
                        LogWarning(string.Format(Localizer.Get("", 13), Localizer.Get("", 13), checkCount));
                    }
                    else
                    {
                        LogInfo(Localizer.Get("", 13));
                    }
                }
                this.RunStep(this.Item);
                return ConnectionState2.Done;
            }
            if (result == EmitResult.Deferred)
            {
                if (this.Item.ReadPlatform() == ConnectionState.Disabled)
                {
                    LogInfo(Localizer.Get("", 13));
                }
                else
                {
                    LogInfo(Localizer.Get("", 13));
                }
            }
        }

        if (result == default(EmitResult))
        {
            result = this.Emit(this.Item, "", true, true, disabled, reinstall, collector);
            if (result == EmitResult.Failed)
            {
                this.LogSourced(null, Localizer.Get("", 13));
                return ConnectionState2.Aborted;
            }
        }

        LogInfo(Localizer.Get("", 13));
        collector.ResetLists();
        if (!this.Item.IsStandalone())
        {
            RoleAssignment roles = LoadResources(this.Item, true);
            if (roles.GetRole() == RoleAssignment.AccessLevel.Premium)
            {
                return ConnectionState2.Loaded;
            }
            if (roles.GetRole() == default(RoleAssignment.AccessLevel))
            {
                LogWarning(Localizer.Get("F22D66193E29994710338B98266E0E6A695C3F189417B111E43618E3B32C2688DC7A505E56201177C78048C79B41539A", 13) + this.Item.Name() + Localizer.Get("B7D489C330C9F5AC86C040DD47DFEBACEC3082543980C877FCAC748BFF091BA8", 13));
                return ConnectionState2.Loaded;
            }
        }

        try
        {
            FileInfo fileInfo = new FileInfo(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), Localizer.Get("", 13), Localizer.Get("", 13)));
            if (fileInfo.Exists)
            {
                _ = fileInfo.Length;
            }
        }
        catch
        {
        }
        return ConnectionState2.Success;
    }
}
