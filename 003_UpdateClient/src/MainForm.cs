using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;

// The MainForm's own state and its logging helpers: every line goes out as a LogEntry through FilterModeB; the
// window shows it in logBox.
public partial class MainForm : Form
{
    public static ConnectionSettings4 ViewModes = new ConnectionSettings4();
    private static MainForm instance;
    public static event LogHandler FilterModeB;
    private static readonly string logPrefix = "    ";
    private static readonly string WarningPrefix = "*** ";
    private bool hasFailed;
    private int errorCount;
    private int depthCounter;
    private bool cleanupDone;
    private int closeAttempts;
    private bool isBusy;
    private ConfigLoader2 configLoader;
    private Configuration2 profileStore;
    private ResultGridPresenter gridLoader;
    // the fixed part of the window title (BuildTitle)
    private string exportFileName;
    // the package named on the command line (RunStartup), which the refresh runs
    private string pageTitle;
    // set at each start: the names the command line gives are not yet read
    private bool hasPendingNames;
    // a second copy of the program sends it to the first (WndProc), which renews its session (WM_APP + 1)
    private const int SingleInstanceMessage = 0x8001;
    // the DWORD the start-up check writes is the one EventLogReader keeps its entry ID in
    private static readonly string registryPath = EventLogReader.registryKeyPath;
    private static readonly string registryValueName = EventLogReader.registryValueName;

    private static string GetAppDataPath()
    {
        return FolderLocator.ResolveFolderKind(FolderLocator.FolderKind.AppData);
    }

    private string GetPageTitle()
    {
        return pageTitle;
    }

    private void SetPageTitle(string value)
    {
        pageTitle = value;
    }

    private static string GetVersionText()
    {
        return Application.ProductVersion;
    }

    // the window's listeners: the log tab's tree is the log view; the parts' log and status lines go to the log tab,
    // the grid's errors and the jobs' (RaiseStatusChanged) to a message box
    private void InitializeSession()
    {
        NodeTreeManager.AttachTree(navTree);
        Logger.AddLogHandler(OnLogEntry);
        AuthManager.AddErrorHandler(OnLogEntry);
        FolderProcessor.AddListener(OnLogEntry);
        ConfigFile.AddChangeHandler(OnLogEntry);
        RecordStore.AddChangeHandler(OnLogEntry);
        ArchiveJob.AddLogListener(OnLogEntry);
        ResultGridPresenter.LogWritten += OnLogEntry;
        ResultGridPresenter.StatusWritten += OnLogEntry;
        ResultGridPresenter.ErrorRaised += ShowStatusMessage;
        AddStatusChanged(ShowStatusMessage);
    }

    // tells a copy of the program that already runs that another one was started
    private static void FocusPreviousInstance()
    {
        try
        {
            Process current = Process.GetCurrentProcess();
            foreach (Process other in Process.GetProcessesByName(current.ProcessName))
            {
                if (other.Id != current.Id && other.MainWindowHandle != IntPtr.Zero)
                    PostMessage(other.MainWindowHandle, SingleInstanceMessage, IntPtr.Zero, IntPtr.Zero);
            }
        }
        catch
        {
        }
    }

    [DllImport("user32.dll")]
    private static extern bool PostMessage(IntPtr window, int message, IntPtr wParam, IntPtr lParam);

    // the window is gone: the session ends with it
    private void OnFormClosed(object sender, FormClosedEventArgs e)
    {
        ShutdownSession();
    }

    public static MainForm GetInstance()
    {
        return instance;
    }

    private static void LogInfo(string message)
    {
        RaiseMessage(new LogEntry(LogLevel2.a, message));
    }

    private static void LogWarning(string message)
    {
        RaiseMessage(new LogEntry(LogLevel2.g, message));
    }

    private static void LogError(string message)
    {
        RaiseMessage(new LogEntry(LogLevel2.h, message));
    }

    private static void LogQuietly(string message)
    {
        RaiseMessage(new LogEntry(LogLevel2.e, message));
    }

    private static void LogInfoWithFlag(string message, bool emphasised)
    {
        RaiseMessage(new LogEntry(LogLevel2.a, message, emphasised));
    }

    // a line of the level no other helper writes (f)
    private static void LogNothing(string message)
    {
        RaiseMessage(new LogEntry(LogLevel2.f, message));
    }

    private static void NotifyEmptyInfo()
    {
        LogInfo("");
    }

    private void OnLogEntry(object sender, LogEntry entry)
    {
        if (logBox.IsDisposed)
            return;
        if (logBox.InvokeRequired)
            logBox.BeginInvoke(new LogHandler(OnLogEntry), new object[] { sender, entry });
        else
        {
            NodeTreeManager.AddItem(entry);
            if (entry.EntryCommand() == LogLevel.b)
                logBox.Clear();
            else
                logBox.AppendText(entry.EntryText() + Environment.NewLine);
        }
    }
}
