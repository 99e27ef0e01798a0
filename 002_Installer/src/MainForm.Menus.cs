using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

// the menu jobs that InitializeComponent wires and no piece defines
public partial class MainForm : Form
{
	// File: the shortcuts of the package, made or removed in its folder
	private void OnShowClick(object sender, EventArgs e)
	{
		RunShortcuts(true);
	}

	private void OnResetClick(object sender, EventArgs e)
	{
		RunShortcuts(false);
	}

	private void RunShortcuts(bool create)
	{
		if (!HasPath)
		{
			ReportWarning("No package");
			return;
		}
		XmlDocument document = new XmlDocument();
		document.Load(FilePath);
		string folder = Path.GetDirectoryName(Path.GetFullPath(FilePath));
		foreach (ShortcutItem shortcut in ShortcutItem.FromXmlNodes(document.GetElementsByTagName("Shortcut")))
		{
			bool done = shortcut.ReportInfo(folder) && (create ? shortcut.ReportTrace("") : shortcut.IsNodeMissing());
			ReportInfo((create ? "Create shortcut " : "Remove shortcut ") + shortcut.Target() + (done ? "" : ": failed"));
		}
	}

	// File › Save Log Msgs: the log tree is added to the log file of the data folder
	private void OnReportClick2(object sender, EventArgs e)
	{
		EnsureDataFolder(false, null);
		string path = Path.Combine(GetDataFolder(), LogFileName);
		TreeController.SaveTree(path, true);
		ReportInfo("Log saved: " + path);
	}

	private void OnExitClick(object sender, EventArgs e)
	{
		Close();
	}

	// Actions: the prerequisites are looked for again and reported
	private void OnRefreshClick(object sender, EventArgs e)
	{
		CompatibilityGate.Initialize();
		GatherAndWriteReport();
		HandleRefresh(sender, e);
	}

	// Edit: the package of the command line (or one chosen) is deployed, into the target folder if one was given
	private void OnStartClick(object sender, EventArgs e)
	{
		if (!HasPath)
		{
			OnOpenClick(sender, e);
			return;
		}
		string fullPath = Path.GetFullPath(FilePath);
		string folder = Path.GetDirectoryName(fullPath);
		DeploymentTask task = DeploymentTask.CreateDefault();
		try
		{
			task.Current = task.FindNode(fullPath);
		}
		catch (Exception ex)
		{
			ReportError(ErrorPrefix + ex.Message);
			return;
		}
		ExecutionResult result = task.Execute(Path.GetFileNameWithoutExtension(FilePath), folder, Title, false, false, true, true, null);
		ReportInfo(FilePath + ": " + result);
	}

	// View: a package is chosen, then deployed
	private void OnOpenClick(object sender, EventArgs e)
	{
		using (OpenFileDialog dialog = new OpenFileDialog())
		{
			dialog.Filter = "Package (*.xml)|*.xml|All files (*.*)|*.*";
			if (dialog.ShowDialog(this) != DialogResult.OK)
			{
				return;
			}
			FilePath = dialog.FileName;
		}
		OnStartClick(sender, e);
	}

	// Tools: the later VC++ runtimes, as CheckVcr2005X86Click does for 2005
	private void OnVcr2012X86Click(object sender, EventArgs e)
	{
		CheckRedist(VcRedistVersion.eVCR2012x86up4);
	}

	private void OnVcr2012X64Click(object sender, EventArgs e)
	{
		CheckRedist(VcRedistVersion.eVCR2012x64up4);
	}

	private void OnVcrSecondClick(object sender, EventArgs e)
	{
		CheckRedist(VcRedistVersion.VcRedist2022x86);
	}

	private void OnVcrThirdClick(object sender, EventArgs e)
	{
		CheckRedist(VcRedistVersion.VcRedist2022x64);
	}

	private void CheckRedist(VcRedistVersion version)
	{
		try
		{
			if (CompatibilityGate.IsEntryValid(version))
			{
				ReportInfo(AppFlags.GetDescription(version) + en.CancelMsgBoxDetails);
				MessageDialog.ShowMessage(AppFlags.GetDescription(version) + en.CancelMsgBoxDetails, en.InstallMsgBoxWindowTitleNDP);
				return;
			}
			if (new BrowserLauncher(en.InstallMsgBoxText + AppFlags.GetDescription(version) + Environment.NewLine + en.InstallMsgBoxCheckHelp, AppFlags.GetDownloadUrl(version)).OpenInBrowser())
			{
				ReportInfo(en.LogTextDownload + AppFlags.GetDescription(version));
			}
			CompatibilityGate.Initialize();
		}
		catch (Exception ex)
		{
			ReportError(en.LogTextDownload + AppFlags.GetDescription(version) + en.ExceptionPrompt + ex.Message);
		}
	}

	// Tools: the version the VersionChecker finds (registry and command)
	private void OnVersionCheckClick(object sender, EventArgs e)
	{
		VersionChecker checker = new VersionChecker();
		checker.Initialize();
		string text = VersionChecker.Title + ": " + (string.IsNullOrEmpty(checker.DetectedVersion) ? "-" : checker.DetectedVersion);
		ReportInfo(text);
		MessageDialog.ShowMessage(text, GetTitle());
	}

	// Help: the server and proxy settings, edited in a property grid; OK keeps the changes
	private void OnSettingsClick(object sender, EventArgs e)
	{
		ProxySettings settings = (ProxySettings)ClientContext.Settings.Clone();
		using (Form dialog = new Form())
		{
			PropertyGrid grid = new PropertyGrid();
			grid.Dock = DockStyle.Fill;
			grid.SelectedObject = settings;
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.Dock = DockStyle.Bottom;
			dialog.Text = GetTitle();
			dialog.Size = new System.Drawing.Size(480, 420);
			dialog.Controls.Add(grid);
			dialog.Controls.Add(ok);
			dialog.AcceptButton = ok;
			if (dialog.ShowDialog(this) != DialogResult.OK)
			{
				return;
			}
		}
		string report = settings.BuildReport(ClientContext.Settings, GetTitle());
		ClientContext.Settings.Copy(settings);
		ReportInfo(report);
	}

	private void OnAboutClick(object sender, EventArgs e)
	{
		using (AboutDialog dialog = new AboutDialog())
		{
			dialog.ShowDialog(this);
		}
	}

	// Help: the recent errors of the event log (ErrorReporter)
	private void OnReportClick(object sender, EventArgs e)
	{
		ReportStatus();
		try
		{
			foreach (object entry in ErrorReporter.CollectErrors())
			{
				ReportInfo(Convert.ToString(entry));
			}
		}
		catch (Exception ex)
		{
			ReportError(ErrorPrefix + ex.Message);
		}
	}

	// Help: how to start the program
	private void OnHelpClick(object sender, EventArgs e)
	{
		MessageDialog.ShowMessage("Installer.exe [package] [/user:NAME] [/target:FOLDER] [/silent] [/report]" + Environment.NewLine + Environment.NewLine
			+ "package: deploy the package description and report the result" + Environment.NewLine
			+ "/silent: no window, the exit code gives the result" + Environment.NewLine
			+ "/report: write the system report to " + GetDataFolder() + " and exit", GetTitle());
	}

	// Config: full control on the data folders
	private void OnSkipClick(object sender, EventArgs e)
	{
		OnGrantFolderAccessClick(sender, e);
	}

	// Config: IIS through its own tool (appcmd, Windows with IIS only)
	private static string AppCmd
	{
		get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "inetsrv", "appcmd.exe"); }
	}

	private void OnAppPoolClick(object sender, EventArgs e)
	{
		if (RunTool(AppCmd, "add apppool /name:\"" + GetTitle() + "\" /managedRuntimeVersion:v4.0 /managedPipelineMode:Integrated") == 0)
		{
			RunTool(AppCmd, "set apppool \"" + GetTitle() + "\" /processModel.identityType:ApplicationPoolIdentity");
		}
	}

	private void OnFormShown(object sender, EventArgs e)
	{
		RunTool(AppCmd, "delete site \"" + GetTitle() + "\"");
	}

	// Config: the application's configuration encrypted under the default key container, or under the
	// process's own container
	private void OnAppEncryptionClick(object sender, EventArgs e)
	{
		RunKeyJob(KeyStorage.DefaultContainerName);
	}

	private void OnWorkerEncryptionClick(object sender, EventArgs e)
	{
		RunKeyJob(KeyStorage.GetNamedKeyContainerName(System.Diagnostics.Process.GetCurrentProcess().ProcessName));
	}

	private void RunKeyJob(string container)
	{
		try
		{
			ReportInfo((KeyStorage.SaveKeyFile(container) ? "Configuration encrypted: " : "Configuration not encrypted: ") + container + " " + KeyStorage.GetResolvedFilePath(container));
		}
		catch (Exception ex)
		{
			ReportError(ErrorPrefix + ex.Message);
		}
	}

	// Config: the services beside the program (*Service.exe), installed or removed with .NET's InstallUtil
	private void OnInstallClick(object sender, EventArgs e)
	{
		RunServices("");
	}

	private void OnRepairClick(object sender, EventArgs e)
	{
		RunServices("/u ");
	}

	private void RunServices(string option)
	{
		string tool = Path.Combine(System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory(), "InstallUtil.exe");
		foreach (string service in Directory.GetFiles(Path.GetDirectoryName(Application.ExecutablePath), "*Service.exe"))
		{
			RunTool(tool, option + "\"" + service + "\"");
		}
	}

	// runs a tool of the host and logs its command line and exit code
	private int? RunTool(string fileName, string arguments)
	{
		ReportInfo(fileName + " " + arguments);
		ProcessRunner runner = new ProcessRunner();
		runner.Run(fileName, arguments, true, 60000, LogPrefix);
		ReportInfo("Exit code: " + (runner.GetExitCode().HasValue ? runner.GetExitCode().Value.ToString() : "-"));
		return runner.GetExitCode();
	}
}
