using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

public partial class MainForm : Form
{
	// the controls InitializeComponent (Installer/FormMain.cs) makes and frmMain.cs does not declare
	private MenuStrip NavMenu;
	private TableLayoutPanel tablePanelMain;
	private GroupBox groupBxStatus;
	private ToolStripMenuItem mnuFile;
	private ToolStripMenuItem mnuCreateShortcuts;
	private ToolStripMenuItem mnuRemoveShortcuts;
	private ToolStripSeparator mmuSep2;
	private ToolStripMenuItem mnuSaveLogMsgs;
	private ToolStripSeparator mnuClearLog;
	private ToolStripMenuItem mnuExit;
	private ToolStripMenuItem mnuActions;
	private ToolStripMenuItem mnuStart;
	private ToolStripMenuItem mnuOpen;
	private ToolStripSeparator mnuSep6;
	private ToolStripMenuItem mnuVcr2005X86;
	private ToolStripMenuItem mnuVcr2005X64;
	private ToolStripSeparator mnuSep8;
	private ToolStripMenuItem mnuVcr2010X86;
	private ToolStripMenuItem mnuVcr2010X64;
	private ToolStripSeparator mnuSep9;
	private ToolStripMenuItem mnuVcr2012X86;
	private ToolStripMenuItem mnuVcr2012X64;
	private ToolStripSeparator mnuSep10;
	private ToolStripMenuItem mnuVcrSecond;
	private ToolStripMenuItem mnuVcrThird;
	private ToolStripSeparator mnuSep11;
	private ToolStripMenuItem mnuVersionCheck;
	private ToolStripMenuItem mnuSettings;
	private ToolStripMenuItem mnuAbout;
	private ToolStripSeparator mnuSep12;
	private ToolStripMenuItem mnuReport;
	private ToolStripMenuItem mnuHelpTopics;
	private ToolStripMenuItem mnuAssignPermissions;
	private ToolStripMenuItem mnuIISAppPool;
	private ToolStripSeparator mnuSep5;
	private ToolStripMenuItem mnuAppEncryption;
	private ToolStripMenuItem mnuWrkEncyption;
	private ToolStripMenuItem mnuInstallAgent;
	private ToolStripMenuItem mnuUninstallService;
	private ToolStripSeparator mnuSep7;
	private ToolStripMenuItem mnuRemoveIIISite;

	// the space around the log tree, kept when the window is resized
	private static Size treeMargin;

	static MainForm()
	{
		SyncLock = new object();
	}

	public MainForm()
	{
		InitializeComponent();
		WireEvents();
		Initialize();
	}

	public static string GetTitle()
	{
		return StateFlags.PrimaryLabel;
	}

	public static Version GetProductVersion()
	{
		return typeof(MainForm).Assembly.GetName().Version;
	}

	// an unattended run: no window unless asked for, messages only in the log, the exit code tells the result;
	// without a package it runs the session (Locked) on the target folder
	public static bool IsElevated
	{
		get { return isElevated; }
	}

	// the folder a silent run without a package works on
	public static string Title
	{
		get { return title; }
	}

	// Installer.exe [package] [/user:NAME] [/target:FOLDER] [/silent] [/report]
	public static void ReadArguments(string[] args)
	{
		foreach (string arg in args)
		{
			string lower = arg.ToLowerInvariant();
			if (lower.StartsWith("/user:"))
			{
				UserName = arg.Substring(6);
			}
			else if (lower.StartsWith("/target:"))
			{
				title = arg.Substring(8);
			}
			else if (lower == "/silent")
			{
				IsSaved(true);
				Locked = true;
				MessageDialog.SuppressDialogs = true;
			}
			else if (lower == "/report")
			{
				Loaded = true;
			}
			else
			{
				FilePath = arg;
			}
		}
	}

	// the log tree hears the Logger, the form, the deployments and the licensing client, the window their messages;
	// the session starts
	private void RunStartup()
	{
		TreeController.ConfigureTree(navigationTree);
		Logger.AddLogHandler(new Logger.LogHandler(TreeController.OnItemRequested));
		AddErrorHandler(new CacheRecord(TreeController.OnItemRequested));
		DeploymentTask.AddChanging(new DeploymentTask.Handler(TreeController.OnItemRequested));
		DeploymentTask.AddChanged(new DeploymentTask.Handler(TreeController.OnItemRequested));
		ServiceClientBase.AddHandler(new ServiceClientBase.StateHandler(TreeController.OnItemRequested));
		DeploymentTask.Loaded += new NameHolder(HandleError);
		treeMargin = ClientSize - navigationTree.Size;
		AccessControl2.Initialize();
		Logger.Initialize();
	}

	// the prerequisites found on this machine: VC++ runtimes, .NET Framework versions, installed products
	private void GatherAndWriteReport()
	{
		NodeTree runtimes = new NodeTree();
		runtimes.Initialize();
		runtimes.Refresh();
		ArrayList machines = new ArrayList();
		foreach (DotNetVersion version in Enum.GetValues(typeof(DotNetVersion)))
		{
			DotNetFrameworkInfo info = new DotNetFrameworkInfo();
			info.UpdateFramework(version);
			machines.Add(info);
		}
		machines.Add(new InstalledSoftwareScanner());
		foreach (EventBus machine in machines)
		{
			try
			{
				machine.Initialize();
				machine.Refresh();
			}
			catch (Exception ex)
			{
				ReportError(LogPrefix + ex.Message);
			}
		}
	}

	private void WriteSystemReport()
	{
		ReportStatus();
		LogSystemInfo();
	}

	private void LogSystemInfo()
	{
		ComputerName = Environment.MachineName;
		LoggedOnUser = Environment.UserName;
		DomainValue = Environment.UserDomainName;
		ReportInfo(GetTitle() + " " + GetProductVersion());
		ReportInfo("Computer: " + ComputerName);
		ReportInfo("User: " + DomainValue + "\\" + LoggedOnUser + " (" + AccessControl2.GetRoleName() + ")");
		ReportInfo("System: " + Environment.OSVersion + (Environment.Is64BitOperatingSystem ? " 64-bit" : " 32-bit"));
		ReportInfo("Runtime: " + Environment.Version);
		ReportInfo("Program: " + Application.ExecutablePath);
		ReportInfo("Data folder: " + GetDataFolder());
	}

	// the start-up report goes to the data folder
	private void FinishStartup()
	{
		EnsureDataFolder(true, null);
	}

	public static string GetDataFolder()
	{
		return Path.Combine(PathResolver.GetFolderByKind(PathResolver.FolderKind.CommonDocuments), GetTitle());
	}

	private static string LogFileName
	{
		get { return GetTitle() + ".log"; }
	}

	// makes the data folder; with saveLog, writes the log so far into it (under the name given, or the log's own)
	private static void EnsureDataFolder(bool saveLog, string name)
	{
		try
		{
			string folder = GetDataFolder();
			if (!Directory.Exists(folder))
			{
				Directory.CreateDirectory(folder);
			}
			if (saveLog)
			{
				TreeController.SaveTree(Path.Combine(folder, string.IsNullOrEmpty(name) ? LogFileName : name), false);
			}
		}
		catch (Exception ex)
		{
			ReportError(ErrorPrefix + ex.Message);
		}
	}

	// the log of a run for the user it ran for, in the folder given; open shows the folder
	private static void PrepareFolder(string user, string folder, bool append, bool open)
	{
		try
		{
			Directory.CreateDirectory(folder);
			string path = Path.Combine(folder, (string.IsNullOrEmpty(user) ? Environment.UserName : user) + ".log");
			TreeController.SaveTree(path, append);
			if (open)
			{
				Process.Start(folder);
			}
		}
		catch (Exception ex)
		{
			ReportError(ErrorPrefix + ex.Message);
		}
	}

	// files in the page cache that are not a kept package description (<name>.xml): left by a run that did not finish
	private static bool HasPageFileMatches()
	{
		string folder = PageCache2.GetBasePath();
		if (!Directory.Exists(folder))
		{
			return false;
		}
		foreach (string file in Directory.GetFiles(folder))
		{
			if (!file.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}
		}
		return false;
	}

	// the unattended session of the packages named (Pages, then Cache) on the target folder
	private FlagPair AcquireResult(ConnectionSettings settings)
	{
		return Logger.RunSession(Title, Pages ?? new ArrayList(), Cache ?? new ArrayList(), settings == ConnectionSettings.Busy);
	}

	private void LoadSplashImage()
	{
		try
		{
			Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
		}
		catch
		{
		}
	}

	// on closing: the form's log listeners go, once
	private void RunWithLock()
	{
		lock (SyncLock)
		{
			if (isCompleted)
			{
				return;
			}
			isCompleted = true;
			Logger.RemoveLogHandler(new Logger.LogHandler(TreeController.OnItemRequested));
			RemoveErrorHandler(new CacheRecord(TreeController.OnItemRequested));
			DeploymentTask.RemoveChanging(new DeploymentTask.Handler(TreeController.OnItemRequested));
			DeploymentTask.RemoveChanged(new DeploymentTask.Handler(TreeController.OnItemRequested));
			ServiceClientBase.RemoveHandler(new ServiceClientBase.StateHandler(TreeController.OnItemRequested));
			DeploymentTask.Loaded -= new NameHolder(HandleError);
		}
	}

	// compares a value of the machine's registry with the one expected and tells the result
	private void CheckRegistryAndNotify(string registryKey, string valueName, string displayName, string subtitle, long expected)
	{
		object value = null;
		try
		{
			using (RegistryKey key = Registry.LocalMachine.OpenSubKey(registryKey))
			{
				if (key != null)
				{
					value = key.GetValue(valueName);
				}
			}
		}
		catch (Exception ex)
		{
			ReportError(ErrorPrefix + ex.Message);
		}
		string text = displayName + ": " + (value ?? "-") + " (" + expected + ")";
		if (value != null && Convert.ToInt64(value) == expected)
		{
			ReportInfo(text);
		}
		else
		{
			ReportWarning(text);
		}
		MessageDialog.ShowMessage(text, subtitle);
	}
}
