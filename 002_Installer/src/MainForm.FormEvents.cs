/*
 * Runs the installer window's startup and shutdown events and decides the process exit code.
 * Initialize subscribes ProcessStatus to several status sources, and ProcessStatus keeps the
 * latest code in CachedCount. HandleShown calls RunStartup, writes reports, and checks and creates
 * directories. It then takes one of three branches: load FilePath when HasPath is set, stop on
 * page-file matches, or acquire a result while Locked. Several branches copy CachedCount into
 * Environment.ExitCode and then close the form. WireEvents connects the resize, shown and closing
 * handlers.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

public partial class MainForm : Form
{
    /// <summary>
    /// Has no body, so timer ticks routed here do nothing.
    /// </summary>
    private void HandleTick(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// IsClosing works as a run-once flag here: the first call subscribes ProcessStatus to four
    /// sources and sets it, so a repeat call adds no duplicate handlers.
    /// </summary>
    private void Initialize()
    {
        if (IsClosing)
        {
            return;
        }
        DeploymentTask.Failed += new NoteHolder(ProcessStatus);
        Bootstrap.AddStatusHandler(new NoteHolder(ProcessStatus));
        Logger.AddStatusHandler(new NoteHolder(ProcessStatus));
        AddNotifyHandler(new NoteHolder(ProcessStatus));
        IsClosing = true;
    }

    /// <summary>
    /// A non-error event always overwrites CachedCount. An error event only fills it when it is
    /// empty or zero, so the first nonzero error code survives later errors. For example, error 5
    /// then error 7 leaves 5, but a later non-error event with code 0 replaces it with 0.
    /// </summary>
    private void ProcessStatus(object sender, StatusEventArgs e)
    {
        if (e == null)
        {
            return;
        }
        if (!e.IsError())
        {
            CachedCount = new Nullable<int>((int)e.GetCode());
            return;
        }
        if (!CachedCount.HasValue || CachedCount.Value == 0)
        {
            CachedCount = new Nullable<int>((int)e.GetCode());
        }
    }

    /// <summary>
    /// Must run before the form is shown, or HandleShown never starts the startup sequence.
    /// </summary>
    private void WireEvents()
    {
        this.SizeChanged += new EventHandler(this.HandleSizeChanged);
        Shown += new EventHandler(this.HandleShown);
        FormClosing += new FormClosingEventHandler(this.HandleFormClosing);
    }

    private void ResetState()
    {
    }

    /// <summary>
    /// The branches run in a fixed order. Several of them return early, so later checks only run
    /// when earlier ones let startup continue.
    /// </summary>
    private void HandleShown(object sender, EventArgs e)
    {
        bool titleFolderExists = false;
        Tier tier = default(Tier);
        ErrorCode2 errorCode = default(ErrorCode2);
        string errorText = default(string);
        int key = 13;

        // An unconfirmed run keeps the window hidden and fully transparent during startup, just as
        // OnLoad only loads the splash image when Confirmed.
        if (!Confirmed)
        {
            Visible = false;
            Opacity = 0.0;
        }

        try
        {
            RunStartup();
        }
        catch (Exception ex)
        {
            Locked = false;
            ReportStatus();
            ReportError(Logger.Decode("\x1e28263d36287b<646s\x1b6b2q36", key));
            ReportError(LogPrefix + ex.Message);
            // A non-elevated run only shows a message box and then carries on with the rest of
            // startup. An elevated run records exit code 31019 and stops here.
            if (!IsElevated)
            {
                MessageBox.Show(Logger.Decode("\x18292e2a227864653929753a2b273772616421762974252738,\x3c2b733e366e2c2e302078203a3f6d", key) + ex.Message, ResourceStrings.ErrorText, MessageBoxButtons.OK);
            }
            else
            {
                CachedCount = new Nullable<int>(31019);
                ReportError(string.Format(Logger.Decode("\x505c204114df64f29ab53fa7282f2f", key), LogPrefix, CachedCount.Value));
                Environment.ExitCode = CachedCount.Value;
                MessageDialog.ShowMessageWithButtons(Logger.Decode("\x3137337e3d2a1478260a381f7c2c1a06782d730a7b3c256a723b693d3169200074313b2d3a1d71706a\x2020246b<60691f6d3f342b7a67227b2c75312c7922332a3576791f7317", key), ResourceStrings.ErrorText, MessageBoxButtons.OK);
                EnsureDataFolder(false, null);
                // A null ActiveFlag counts as true, so only an explicit false keeps the form open.
                if (!ActiveFlag.HasValue || ActiveFlag.Value)
                {
                    Close();
                }
                return;
            }
        }
        ReportStatus();
        ReportMessage(Logger.Decode("\x4d30703e5b7b4b6b42692e5c2d6d673a426a3565\x2059686936432d6d604336674569607f4962635769634e6e3b6042205741735d5e611c4f3557762f526e2b582b31714963224736", key), true);
        this.GatherAndWriteReport();
        WriteSystemReport();
        this.CollectDiagnostics();
        this.FinishStartup();

        // When Loaded is set after FinishStartup, the form closes at once and carries any cached
        // code out as the exit code.
        if (Loaded)
        {
            if (CachedCount.HasValue)
            {
                Environment.ExitCode = CachedCount.Value;
            }
            Close();
            return;
        }

        // An elevated run without a file path needs the Title folder to exist. CachedCount is
        // cleared first, so the code becomes 32507 unless a nonzero code is stored before the
        // check.
        if (IsElevated && !HasPath)
        {
            CachedCount = default(Nullable<int>);
            titleFolderExists = false;
            // Any exception from the folder check is swallowed, so an unreadable path counts as
            // missing.
            try
            {
                if (!string.IsNullOrEmpty(Title) && Directory.Exists(Title))
                {
                    titleFolderExists = true;
                }
            }
            catch
            {
            }
            if (!titleFolderExists)
            {
                ReportStatus();
                ReportError(Logger.Decode("\x204d<B`d\x2<vf6do\x2\x53e5U`b\x2n\x2:] .vm[p`L1;+9b;$i4\x2e\x2:@|v2zM+9b;$i4\x2e\x29\x60", key));
                ReportError(LogPrefix + Logger.Decode("", key));
                if (!CachedCount.HasValue || CachedCount.Value == 0)
                {
                    CachedCount = new Nullable<int>(32507);
                }
                ReportError(string.Format(Logger.Decode("", key), LogPrefix, CachedCount.Value));
                Environment.ExitCode = CachedCount.Value;
                MessageDialog.ShowMessageWithButtons(Logger.Decode("", key), ResourceStrings.ErrorText, MessageBoxButtons.OK);
                EnsureDataFolder(false, null);
                if (!ActiveFlag.HasValue || ActiveFlag.Value)
                {
                    PrepareFolder(UserName, GetDataFolder(), false, false);
                    Close();
                }
                return;
            }
        }

        // CheckDirectories must pass before PageCache2 is initialized and the directories are
        // created. Either failure throws AbortCopyException, which this handler does not catch.
        if (!CheckDirectories())
        {
            throw new AbortCopyException();
        }
        PageCache2.Initialize();
        if (!CreateDirectories())
        {
            throw new AbortCopyException();
        }

        // With a path, any load result other than Seventh or Second sets exit code 32511. This
        // branch always returns, skipping the page-file and lock steps.
        if (HasPath)
        {
            tier = DeploymentTask.CreateDefault().Load(FilePath, true, IsElevated);
            if (tier != Tier.Seventh && tier != Tier.Second)
            {
                CachedCount = new Nullable<int>(32511);
                Environment.ExitCode = CachedCount.Value;
            }
            if (IsElevated)
            {
                PrepareFolder(UserName, GetDataFolder(), false, false);
                Close();
            }
            return;
        }

        // HasPath is false by this point, so only the page-file match decides. Clearing Locked
        // makes the later Locked check return for non-elevated runs that stay open.
        if (HasPageFileMatches() && !HasPath)
        {
            errorCode = ErrorCode2.Code32601;
            Locked = false;
            errorText = PathSettings.DescribeCode(errorCode);
            ReportStatus();
            ReportError(errorText);
            ReportStatus();
            if (!IsElevated)
            {
                StringBuilder message = new StringBuilder();
                message.AppendLine(errorText);
                message.AppendLine();
                message.AppendFormat(Logger.Decode("", key), new object[0]);
                message.AppendLine();
                message.AppendFormat(Logger.Decode("", key), PathSettings.DecodeString(errorCode));
                MessageDialog.ShowMessageWithButtons(message.ToString(), ResourceStrings.WarningText, MessageBoxButtons.OK);
            }
            EnsureDataFolder(true, Logger.Decode("\x34133671761a", key));
            CachedCount = new Nullable<int>((int)errorCode);
            ReportStatus();
            ReportInfo(string.Format(Logger.Decode("", key), LogPrefix, CachedCount.Value));
            Environment.ExitCode = CachedCount.Value;
            PrepareFolder(UserName, GetDataFolder(), false, false);
            if (IsElevated)
            {
                Close();
            }
        }

        // Only a run that is still Locked goes on to acquire a result.
        if (!Locked)
        {
            return;
        }

        // A secondary flag sets 32506 only when no code is cached yet. Without that flag, a Busy
        // state shows a notice instead.
        FlagPair result = this.AcquireResult(ConnectionSettings.Busy);
        if (result.GetSecondary())
        {
            EnsureDataFolder(true, Logger.Decode("\x341335761a", key));
            if (!CachedCount.HasValue)
            {
                CachedCount = new Nullable<int>(32506);
            }
        }
        if (!result.GetSecondary() && Busy)
        {
            ReportStatus();
            ReportInfo(Logger.Decode("\x4447404247227b22405e51\x224e676245637454605b686d5e566e7363665331476468\x264a3e372b2a22312b2c752a21797b2c22202e1d2422751e1d1f69", key));
            MessageDialog.ShowMessageWithButtons(Logger.Decode("", key), ResourceStrings.ErrorText, MessageBoxButtons.OK);
        }
        if (CachedCount.HasValue)
        {
            ReportStatus();
            ReportInfo(string.Format(Logger.Decode("", key), LogPrefix, CachedCount.Value));
            Environment.ExitCode = CachedCount.Value;
        }
        // The folder is prepared whether or not a code was cached, before the optional close.
        PrepareFolder(UserName, GetDataFolder(), false, false);
        if (!ActiveFlag.HasValue || ActiveFlag.Value)
        {
            Close();
        }
    }

    /// <summary>
    /// The splash image is loaded before base.OnLoad raises the Load event.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
        if (Confirmed)
        {
            this.LoadSplashImage();
        }
        base.OnLoad(e);
    }

    private void HandleSizeChanged(object sender, EventArgs e)
    {
        // Subtracting Size values works per dimension. For example, an 800x600 client area minus a
        // 20x40 margin gives a 780x560 tree.
        navigationTree.Size = ClientSize - treeMargin;
        navigationTree.Update();
    }

    private void HandleFormClosing(object sender, FormClosingEventArgs e)
    {
        // Never sets e.Cancel, so closing always goes ahead after RunWithLock.
        RunWithLock();
    }

    /// <summary>
    /// Shows the event value with its name as the caption. If the dialog throws, the value goes to
    /// the error log instead.
    /// </summary>
    private void HandleError(object sender, PageEventArgs e)
    {
        try
        {
            MessageDialog.ShowMessageWithButtons(e.GetValue(), e.GetName(), MessageBoxButtons.OK);
        }
        catch
        {
            ReportError(Logger.Decode("\x244c363364233b3077376c322464243d373737333a3930", 0));
            ReportError(LogPrefix + e.GetValue());
        }
    }

    private void HandleRefresh(object sender, EventArgs e)
    {
        // Control.Refresh invalidates the form and repaints it at once.
        this.Refresh();
    }

    /// <summary>
    /// Static with an empty body, so subscribing it to log entries has no effect.
    /// </summary>
    public static void HandleAppShutdown(object sender, LogEntry e)
    {
    }
}
