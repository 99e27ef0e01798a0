using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// the test host under Mono crashes now and then when test classes run side by side: they run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// I1, I3-I14: the main window's start and each menu job, through the form's own menu items. The shared
// documents folder ("" under Mono) comes from %PUBLIC%\Documents, a temporary folder here.
[Collection("Log")]
public class MainFormTests
{
    private static readonly string Public = Path.Combine(Path.GetTempPath(), "installer-tests-public-" + Guid.NewGuid().ToString("N"));

    static MainFormTests()
    {
        Directory.CreateDirectory(Path.Combine(Public, "Documents"));
        Environment.SetEnvironmentVariable("PUBLIC", Public);
    }

    private static void SetStatic(string name, object value, Type type = null)
    {
        (type ?? typeof(MainForm)).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
    }

    private static T Field<T>(Form form, string name)
    {
        return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
    }

    // the window as it starts: the start-up report runs, then the menu item is clicked; returns the form's log lines
    private static List<string> Run(string item, string[] args = null, Action<MainForm> check = null)
    {
        SetStatic("filePath", null);
        SetStatic("isElevated", false);
        SetStatic("isLoaded", false);
        SetStatic("isLocked", false);
        MainForm.ReadArguments(args ?? new string[0]);
        List<string> lines = new List<string>();
        CacheRecord record = (sender, entry) => lines.Add(entry.EntryText());
        MainForm.AddErrorHandler(record);
        // the log tree controller takes the first tree it is given: each window here brings its own
        SetStatic("attached", false, typeof(TreeController));
        try
        {
            using (MainForm form = new MainForm())
            {
                form.Show();
                Application.DoEvents();
                if (item != null)
                {
                    Field<ToolStripMenuItem>(form, item).PerformClick();
                }
                if (check != null)
                {
                    check(form);
                }
                form.Close();
            }
        }
        finally
        {
            MainForm.RemoveErrorHandler(record);
            SetStatic("attached", false, typeof(TreeController));
            lastExitCode = Environment.ExitCode;
            Environment.ExitCode = 0;
            MessageDialog.SuppressDialogs = false;
        }
        return lines;
    }

    // a modal window (a dialog or message box) opened by the action is handed to answer, which closes it
    private static Form Answer(Action action, Action<Form> answer)
    {
        Form seen = null;
        Timer timer = new Timer();
        timer.Interval = 300;
        timer.Tick += (sender, e) =>
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (form.Modal && seen == null)
                {
                    seen = form;
                    timer.Stop();
                    answer(form);
                }
            }
        };
        timer.Start();
        try
        {
            action();
        }
        finally
        {
            timer.Stop();
        }
        return seen;
    }

    private static int lastExitCode;

    private static string DataFolder
    {
        get { return Path.Combine(Public, "Documents", MainForm.GetTitle()); }
    }

    [Fact]
    public void StartupReportsTheSystemIntoTheLogTreeAndTheDataFolder()
    {
        List<string> lines = Run(null, null, form =>
        {
            Assert.True(((Form)form).Visible);
            Assert.Contains(Field<TreeView>(form, "navigationTree").Nodes.Cast<TreeNode>(), node => node.Text == "Computer: " + Environment.MachineName);
        });
        Assert.Contains("Data folder: " + DataFolder, lines);
        Assert.Contains("Computer: " + Environment.MachineName, File.ReadAllLines(Path.Combine(DataFolder, "Installer.log")));
    }

    [Fact]
    public void ReportSwitchWritesTheReportAndCloses()
    {
        Run(null, new[] { "/report" }, form => Assert.False(((Form)form).Visible));
        Assert.True(File.Exists(Path.Combine(DataFolder, "Installer.log")));
    }

    [Fact]
    public void PackageOnTheCommandLineIsLoadedFromThePageCacheAndItsFailureIsTheExitCode()
    {
        string name = "installer-tests-" + Guid.NewGuid().ToString("N");
        Directory.CreateDirectory(PageCache2.GetBasePath());
        File.Copy(Path.Combine("Data", "package.xml"), PageCache2.GetFilePath(name));
        try
        {
            Run(null, new[] { name, "/silent" }, form => Assert.False(((Form)form).Visible));
            Assert.Equal(32511, lastExitCode);
        }
        finally
        {
            MessageDialog.SuppressDialogs = false;
            PageCache2.DeleteFile(name);
        }
    }

    // a shortcut's attribute names are hidden texts: the package's shortcut finds no target, so it can't be
    // prepared and nothing is removed
    [Fact]
    public void RemoveShortcutsReportsAShortcutThatCantBePrepared()
    {
        string folder = Path.Combine(Path.GetTempPath(), "installer-tests-shortcuts-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        string package = Path.Combine(folder, "package.xml");
        File.WriteAllText(package, "<Package><Shortcut /></Package>");
        File.WriteAllText(Path.Combine(folder, "Galvilia.lnk"), "TargetPath=C:\\Product\\Galvilia.exe");
        try
        {
            List<string> lines = Run("mnuRemoveShortcuts", new[] { package });
            Assert.Contains("Remove shortcut : failed", lines);
            Assert.True(File.Exists(Path.Combine(folder, "Galvilia.lnk")));
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void SaveLogMsgsAddsTheLogTreeToTheLogFile()
    {
        string log = Path.Combine(DataFolder, "Installer.log");
        Assert.Contains("Log saved: " + log, Run("mnuSaveLogMsgs"));
        Assert.Equal(2, File.ReadAllLines(log).Count(line => line == "Computer: " + Environment.MachineName));
    }

    [Fact]
    public void ExitClosesTheWindow()
    {
        Run("mnuExit", null, form => Assert.True(form.IsDisposed || !((Form)form).Visible));
    }

    [Fact]
    public void RefreshReportsThePrerequisitesAgain()
    {
        int reports = 0;
        Run("fileMenuItem2", null, form => reports = Field<TreeView>(form, "navigationTree").Nodes.Cast<TreeNode>().Count(node => node.Text.Contains("GALVILIA")));
        Assert.True(reports >= 2);
    }

    [Fact]
    public void MissingRuntimeAsksToOpenItsDownloadPage()
    {
        Form asked = null;
        Run(null, null, form => asked = Answer(() => Field<ToolStripMenuItem>(form, "mnuVcr2012X64").PerformClick(), dialog => dialog.Close()));
        Assert.NotNull(asked);
        Assert.Equal(ResourceStrings.ErrorText, asked.Text);
    }

    [Fact]
    public void MissingFrameworkAsksToOpenItsDownloadPage()
    {
        Form asked = null;
        Run(null, null, form => asked = Answer(() => Field<ToolStripMenuItem>(form, "ShutdownHelper").PerformClick(), dialog => dialog.Close()));
        Assert.NotNull(asked);
        Assert.Equal(ResourceStrings.ErrorText, asked.Text);
    }

    [Fact]
    public void VersionCheckReportsTheVersionFound()
    {
        MessageDialog.SuppressDialogs = true;
        try
        {
            Assert.Contains(VersionChecker.Title + ": -", Run("mnuVersionCheck"));
        }
        finally
        {
            MessageDialog.SuppressDialogs = false;
        }
    }

    [Fact]
    public void SettingsKeepTheServerAddressEnteredOnOk()
    {
        string before = ClientContext.Settings.ServerUrl1;
        try
        {
            List<string> lines = Run(null, null, form => Answer(() => Field<ToolStripMenuItem>(form, "mnuSettings").PerformClick(), dialog =>
            {
                PropertyGrid grid = dialog.Controls.OfType<PropertyGrid>().Single();
                ((ProxySettings)grid.SelectedObject).ServerUrl1 = "http://localhost:8731/";
                dialog.DialogResult = DialogResult.OK;
            }));
            Assert.Equal("http://localhost:8731/", ClientContext.Settings.ServerUrl1);
            // the change report: one line for the one setting changed (the title and an encoded separator)
            Assert.Contains(MainForm.GetTitle() + Environment.NewLine, lines);
        }
        finally
        {
            ClientContext.Settings.ServerUrl1 = before;
        }
    }

    [Fact]
    public void AboutShowsTheAboutDialog()
    {
        Form shown = null;
        Run(null, null, form => shown = Answer(() => Field<ToolStripMenuItem>(form, "mnuAbout").PerformClick(), dialog => dialog.Close()));
        Assert.IsType<AboutDialog>(shown);
    }

    [Fact]
    public void HelpShowsHowToStartTheProgram()
    {
        Form shown = null;
        Run(null, null, form => shown = Answer(() => Field<ToolStripMenuItem>(form, "mnuHelpTopics").PerformClick(), dialog => dialog.Close()));
        Assert.Equal(MainForm.GetTitle(), shown.Text);
    }

    [Fact]
    public void ReportCollectsTheRecentErrorsUntilTheEncodedEventSourceStopsIt()
    {
        Assert.Contains(Run("mnuReport"), line => line.Contains("startIndex"));
    }

    [Fact]
    public void AppPoolAndSiteGoThroughIisAppcmd()
    {
        List<string> pool = Run("mnuIISAppPool");
        Assert.Contains(pool, line => line.EndsWith("appcmd.exe add apppool /name:\"Installer\" /managedRuntimeVersion:v4.0 /managedPipelineMode:Integrated"));
        Assert.Contains(pool, line => line.StartsWith("Exit code: "));
        Assert.Contains(Run("mnuRemoveIIISite"), line => line.EndsWith("appcmd.exe delete site \"Installer\""));
    }

    [Fact]
    public void ConfigurationEncryptionUsesTheKeyContainers()
    {
        // the key is saved; the element to encrypt has an encoded name that the configuration file does not hold
        Assert.Contains(Run("mnuAppEncryption"), line => line.StartsWith("Configuration not encrypted: " + KeyStorage.DefaultContainerName));
        Assert.Contains(Run("mnuWrkEncyption"), line => line.StartsWith("Configuration not encrypted: "));
    }

    [Fact]
    public void ServicesBesideTheProgramGoThroughInstallUtil()
    {
        string service = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "ZzTestService.exe");
        File.WriteAllText(service, "");
        try
        {
            Assert.Contains(Run("mnuInstallAgent"), line => line.EndsWith("InstallUtil.exe \"" + service + "\""));
            Assert.Contains(Run("mnuUninstallService"), line => line.EndsWith("InstallUtil.exe /u \"" + service + "\""));
        }
        finally
        {
            File.Delete(service);
        }
    }

    [Fact]
    public void StartDeploysThePackageOfTheCommandLine()
    {
        string folder = Path.Combine(Path.GetTempPath(), "installer-tests-start-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        string package = Path.Combine(folder, "galvilia.xml");
        File.Copy(Path.Combine("Data", "package.xml"), package);
        try
        {
            MessageDialog.SuppressDialogs = false;
            Form shown = null;
            List<string> tree = null;
            List<string> lines = Run(null, new[] { package }, form =>
            {
                shown = Answer(() => Field<ToolStripMenuItem>(form, "mnuStart").PerformClick(), dialog => dialog.Close());
                tree = Field<TreeView>(form, "navigationTree").Nodes.Cast<TreeNode>().Select(node => node.Text).ToList();
            });
            // the package chosen is read (not looked for by its bare name) and fails the package check, whose entry
            // and item checks read encoded attribute names (ConvertMasterFile); the deployment's lines reach the log
            // tree, its failure message (encoded, empty) a message box of the window
            Assert.Contains(package + ": " + ExecutionResult.Failed, lines);
            Assert.Contains(folder, tree);
            Assert.DoesNotContain(PatchNode.ErrorPrefix + "galvilia", tree);
            Assert.NotNull(shown);
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    // a file that is no package is reported in the log (why it could not be read), and nothing is deployed
    [Fact]
    public void StartReportsAFileThatIsNoPackage()
    {
        string package = Path.Combine(Path.GetTempPath(), "installer-tests-" + Guid.NewGuid().ToString("N") + ".txt");
        File.WriteAllText(package, "not a package");
        string reason = Assert.Throws<System.Xml.XmlException>(() => new System.Xml.XmlDocument().Load(package)).Message;
        try
        {
            List<string> lines = Run("mnuStart", new[] { package });
            Assert.Contains(lines, line => line.EndsWith(reason));
            Assert.DoesNotContain(lines, line => line.StartsWith(package + ": "));
        }
        finally
        {
            File.Delete(package);
        }
    }

    [Fact]
    public void SessionDeploysNothingWithoutTheLicensingServersAnswer()
    {
        string name = "installer-tests-" + Guid.NewGuid().ToString("N");
        Directory.CreateDirectory(PageCache2.GetBasePath());
        File.Copy(Path.Combine("Data", "package.xml"), PageCache2.GetFilePath(name));
        List<ErrorCode2> codes = new List<ErrorCode2>();
        Bootstrap.AddStatusHandler((sender, e) => codes.Add(e.GetCode()));
        // no server listens there: the session is refused (here already where the client's address step meets
        // its encoded placeholder, before the server is asked)
        string before = ClientContext.Settings.ServerUrl1;
        ClientContext.Settings.ServerUrl1 = "net.tcp://127.0.0.1:9/PingService";
        try
        {
            FlagPair result = Logger.RunSession("", new System.Collections.ArrayList { name }, new System.Collections.ArrayList(), true);
            Assert.False(result.GetPrimary() || result.GetSecondary());
            Assert.Contains(ErrorCode2.Code21017, codes);
            Assert.True(File.Exists(PageCache2.GetFilePath(name)));
        }
        finally
        {
            ClientContext.Settings.ServerUrl1 = before;
            PageCache2.DeleteFile(name);
        }
    }

    // the licensing client's lines reach the log tree: the session's client reports why it could not be built
    [Fact]
    public void LicensingClientLinesReachTheLogTree()
    {
        List<string> tree = null;
        List<string> reported = new List<string>();
        ServiceClientBase.StateHandler handler = (sender, entry) => reported.Add(entry.EntryText());
        ServiceClientBase.AddHandler(handler);
        try
        {
            Run(null, null, form =>
            {
                Logger.RunSession("", new System.Collections.ArrayList(), new System.Collections.ArrayList(), true);
                tree = Field<TreeView>(form, "navigationTree").Nodes.Cast<TreeNode>().Select(node => node.Text).ToList();
            });
        }
        finally
        {
            ServiceClientBase.RemoveHandler(handler);
        }
        List<string> lines = reported.SelectMany(entry => entry.Split('\n')).Select(line => line.Trim()).Where(line => line.Length > 0).ToList();
        Assert.NotEmpty(lines);
        Assert.All(lines, line => Assert.Contains(tree, node => node.Trim() == line));
    }

    [Fact]
    public void SilentRunOnATargetFolderRunsTheSessionAndCloses()
    {
        List<ErrorCode2> codes = new List<ErrorCode2>();
        Bootstrap.AddStatusHandler((sender, e) => codes.Add(e.GetCode()));
        Run(null, new[] { "/silent", "/target:" + Public }, form => Assert.True(form.IsDisposed || !((Form)form).Visible));
        Assert.NotEmpty(codes);
        Assert.True(File.Exists(Path.Combine(DataFolder, Environment.UserName + ".log")));
    }

    [Fact]
    public void SilentRunWithoutAnExistingTargetFolderExitsWith32507()
    {
        Run(null, new[] { "/silent", "/target:" + Path.Combine(Public, "missing") }, form => Assert.True(form.IsDisposed || !((Form)form).Visible));
        Assert.Equal(32507, lastExitCode);
    }

    [Fact]
    public void FileLeftInThePageCacheIsReportedAsCode32601AndTheWindowStays()
    {
        Directory.CreateDirectory(PageCache2.GetBasePath());
        string left = Path.Combine(PageCache2.GetBasePath(), "installer-tests-" + Guid.NewGuid().ToString("N") + ".tmp");
        File.WriteAllText(left, "");
        MessageDialog.SuppressDialogs = true;
        try
        {
            Run(null, null, form => Assert.True(((Form)form).Visible));
            Assert.Equal((int)ErrorCode2.Code32601, lastExitCode);
        }
        finally
        {
            MessageDialog.SuppressDialogs = false;
            File.Delete(left);
        }
    }

    [Fact]
    public void OpenAsksForThePackageAndDeploysNothingOnCancel()
    {
        Form shown = null;
        List<string> lines = Run(null, null, form => shown = Answer(() => Field<ToolStripMenuItem>(form, "mnuOpen").PerformClick(), dialog => dialog.Close()));
        Assert.NotNull(shown);
        Assert.DoesNotContain(lines, line => line.EndsWith(": " + ExecutionResult.Failed));
    }
}
