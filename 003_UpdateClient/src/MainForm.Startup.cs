/*
 * Runs the main form's startup sequence. It wires up sign-in and network handlers, loads
 * configuration and decides whether to exit early, prepares the log box and result grid, and picks
 * a page title from the command line. Showing the form raises the Shown handler registered at the
 * end of RunStartup; OnShown wraps that in handlers for assembly-load failures, which can lead to
 * a Visual C++ runtime check. Separate helpers keep the x64/all view-mode menu items in step with
 * the current view mode.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

public partial class MainForm : Form
{
    private void RunStartup()
    {
        AccessControl2.Initialize();
        InitializeSession();
        hasPendingNames = false;
        NotifyEmptyInfo();
        AppStrings.CurrentLabel = GetVersionText();
        // All handlers are registered before NetworkMonitor.Start is called.
        AuthManager.AddLoginStateHandler(new AuthManager.LoginStateHandlerList(HandleMenuAction));
        NetworkMonitor.AddStateListener(HandleLoginState);
        NetworkMonitor.AddNetworkListener(StartProgress);
        NetworkMonitor.Start();

        this.Text = BuildTitle();

        try
        {
            NotifyEmptyInfo();
            LogInfo(Localizer.GetString("", 4));
            LoadConfiguration();
            bool aborted = false;

            // Using a proxy marks startup as aborted, but either ConfigGate.IsConfigured or
            // AppConstants.IsLoaded clears the flag. For example, a proxy with no configuration
            // and nothing loaded stays aborted, and the app exits only if ConfigGate.IsExitAllowed
            // also returns true.
            if (!ViewModes.IsUseProxy())
            {
                LogInfo(logPrefix + Localizer.GetString("", 4));
            }
            else
            {
                LogInfo(logPrefix + Localizer.GetString("", 4));
                aborted = true;
            }

            if (ConfigGate.IsConfigured())
            {
                LogInfo(logPrefix + Localizer.GetString("", 4));
                aborted = false;
            }
            else
            {
                LogInfo(logPrefix + Localizer.GetString("", 4));
            }

            if (AppConstants.IsLoaded)
            {
                LogInfo(logPrefix + Localizer.GetString("", 4));
                aborted = false;
            }

            if (aborted && ConfigGate.IsExitAllowed())
            {
                Application.Exit();
                // Throwing skips the rest of RunStartup after Application.Exit has been requested.
                throw new OperationCanceledException();
            }
        }
        catch (OperationCanceledException Ex)
        {
            // Rethrown here so the cancellation leaves RunStartup instead of being logged as a
            // warning by the general handler below.
            throw Ex;
        }
        catch (Exception Ex)
        {
            LogError(WarningPrefix + Ex.Message);
        }

        SystemInfo.Text = Localizer.GetString("", 4);
        activeTab.Text = Localizer.GetString("", 4);

        gridLoader = new ResultGridPresenter(pageGrid);
        gridLoader.Initialize();
        logBox.AllowDrop = false;
        logBox.AutoWordSelection = true;
        logBox.ShowSelectionMargin = true;
        logBox.ScrollBars = RichTextBoxScrollBars.ForcedVertical;

        // ビルド日付の取得
        DateTime wkBuildDate = File.GetLastWriteTime(Process.GetCurrentProcess().MainModule.FileName);

        // ここからログに残していく
        NotifyEmptyInfo();
        // The invariant culture keeps the date text and abbreviated day name the same whatever the
        // user's locale.
        LogInfo("BuildDate: " + wkBuildDate.ToString("yyyy-MM-dd(ddd) HH:mm:ss", DateTimeFormatInfo.InvariantInfo));
        LogInfo("Execute :  " + DateTime.Now.ToString("yyyy-MM-dd(ddd) HH:mm:ss", DateTimeFormatInfo.InvariantInfo));
        LogInfo("Dir:       " + Environment.CurrentDirectory);

        ProgressTracker.BindProgressBar(loadProgress);

        int argIndex = -1;
        string[] sbArg = Environment.GetCommandLineArgs();
        if (sbArg.Length != 0)
        {
            LogInfo(Localizer.GetString("", 4));

            int Counter = 0;
            // Element 0 is the program path from GetCommandLineArgs, so it is logged but never
            // chosen. The first later argument without ConfigGate.ArgumentMarker becomes the page
            // title. For arguments [exe, one with the marker, "Page"], argIndex ends as 2.
            foreach (string Arg in sbArg)
            {
                LogInfo(logPrefix + Arg);
                if (argIndex == -1 && Counter > 0 && !Arg.Contains(ConfigGate.ArgumentMarker))
                {
                    argIndex = Counter;
                }

                Counter += 1;
            }
        }

        if (argIndex == -1)
        {
            SetPageTitle(null);
            LogInfo(Localizer.GetString("", 4));
        }
        else
        {
            SetPageTitle(sbArg[argIndex].Trim());
            LogInfo(Localizer.GetString("", 4) + GetPageTitle());
        }

        FocusPreviousInstance();
        // InitializeAll and RefreshView run only when both checks pass, and EnsureWorkingDirectory
        // is skipped once CheckPrerequisites returns false.
        Shown += delegate { if (CheckPrerequisites() && EnsureWorkingDirectory()) { InitializeAll(); RefreshView(); } };
        FormClosing += new FormClosingEventHandler(OnFormClosing2);
        FormClosed += new FormClosedEventHandler(OnFormClosed);
    }

    private void InitializeViewModeMenu()
    {
        // On a 32-bit OS both menu items are disabled, "all" is shown checked, and the mode is
        // forced to x86.
        if (!Environment.Is64BitOperatingSystem)
        {
            // 32-bit OS の環境
            x64MenuItem.Enabled = false;
            allMenuItem.Enabled = false;
            allMenuItem.Checked = true;
            ViewModes.SetViewMode(UtilityCommon.eViewMode.x86);
            return;
        }

        // 64-bit OS の環境
        x64MenuItem.Checked = false;
        allMenuItem.Checked = false;

        // Exactly one item ends up checked: x64 only for x64 mode, "all" for any other mode.
        if (ViewModes.GetViewMode() == UtilityCommon.eViewMode.x64)
        {
            x64MenuItem.Checked = true;
        }
        else
        {
            allMenuItem.Checked = true;
        }
    }

    private void RestoreViewModeMenu()
    {
        // Unlike InitializeViewModeMenu, the 32-bit path here only forces x86 and leaves the menu
        // items as they are.
        if (!Environment.Is64BitOperatingSystem)
        {
            // 32-bit OS の環境
            ViewModes.SetViewMode(UtilityCommon.eViewMode.x86);
            return;
        }

        // 64-bit OS の環境
        switch (ViewModes.GetViewMode())
        {
            case UtilityCommon.eViewMode.x64:
                x64MenuItem.Checked = true;
                allMenuItem.Checked = false;
                break;

            default:
                x64MenuItem.Checked = false;
                allMenuItem.Checked = true;
                break;
        }
    }

    protected override void WndProc(ref Message m)
    {
        // Only a message equal to SingleInstanceMessage starts the heartbeat, and every message
        // still reaches base.WndProc.
        if (m.Msg == SingleInstanceMessage)
        {
            AuthManager.StartHeartbeat();
        }
        base.WndProc(ref m);
    }

    private void ConfigureWindow(object sender, EventArgs e)
    {
        // Any failure while hiding the picture, setting the minimum size or loading the icon is
        // silently ignored.
        try
        {
            this.resultsPicture.Hide();

            this.MinimumSize = new Size(576, 432);

            // Formのアイコンを指定
            this.Icon = UpdateClient.Properties.Resources.belveliaIcon;
        }
        catch (Exception)
        {
        }
    }

    protected override void OnShown(EventArgs ea)
    {
        try
        {
            // base.OnShown raises the Shown event, so failures from the handler added in
            // RunStartup are caught by the handlers below.
            base.OnShown(ea);
            ClearRegistryEntries(false);
        }
        catch (System.IO.FileLoadException err)
        {
            string Mess;
            MessageBox.Show(Localizer.GetString("", 12) + err.Message, AppStrings.HostLabel);
            Mess = err.FileName;
            if (string.IsNullOrEmpty(Mess) == false)
            {
                // The file name is lowercased before both localized substrings are tested, and a
                // match leads to the Visual C++ runtime check.
                Mess = Mess.ToLower();
                if ((Mess.Contains(Localizer.GetString("", 12)) || Mess.Contains(Localizer.GetString("", 12))))
                {
                    CheckVcRedist();
                }
            }
        }
        catch (System.IO.FileNotFoundException ex1)
        {
            string Mess;
            MessageBox.Show(Localizer.GetString("", 12) + ex1.Message, AppStrings.HostLabel);
            Mess = ex1.FileName;
            if (string.IsNullOrEmpty(Mess) == false)
            {
                Mess = Mess.ToLower();
                if ((Mess.Contains(Localizer.GetString("", 12)) || Mess.Contains(Localizer.GetString("", 12))))
                {
                    CheckVcRedist();
                }
            }
        }
        catch (Exception Ex)
        {
            NotifyEmptyInfo();
            LogInfo(ExceptionFormatter.Describe(Ex, Localizer.GetString("", 12)));
            // Exceptions other than load failures are logged with a description and then passed
            // on.
            throw Ex;
        }
    }

    private static void CheckVcRedist()
    {
        try
        {
            // These detector settings are switched off before the version checks run.
            FrameworkScanner.IsEnabled = false;
            VcRedistDetector2.IsEnabled = false;
            VcRedistDetector.VerboseLogging = false;

            // The x86 runtime is always checked, and a shortfall is logged as an error. The x64
            // runtime is checked only on a 64-bit OS, and a shortfall there is logged as a
            // warning. Either shortfall also shows a message box naming the runtime and the
            // four-part minimum version.
            if (!VersionUtil.IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2022x86, AppStrings.MinimumVersion))
            {
                string Mess = string.Format(Localizer.GetString("", 1)
                , VcRedistDetector.GetDisplayName(UtilityCommon.eVCRedistVersion.eVCR2022x86)
                , AppStrings.MinimumVersion.ToString(4));
                NotifyEmptyInfo();
                LogError(Mess);
                MessageBox.Show(Mess, AppStrings.HostLabel);
            }

            if (Environment.Is64BitOperatingSystem)
            {
                if (!VersionUtil.IsInstalled(UtilityCommon.eVCRedistVersion.eVCR2022x64, AppStrings.MinimumVersion))
                {
                    string Mess;
                    Mess = string.Format(Localizer.GetString("", 1)
                    , VcRedistDetector.GetDisplayName(UtilityCommon.eVCRedistVersion.eVCR2022x64)
                    , AppStrings.MinimumVersion.ToString(4));
                    NotifyEmptyInfo();
                    LogWarning(Mess);
                    MessageBox.Show(Mess, AppStrings.HostLabel);
                }
            }
        }
        catch
        {
        }
    }
}
