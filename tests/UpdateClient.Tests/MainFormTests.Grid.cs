extern alias Installer;
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// The start and the result grid: the catalog's records (CacheManager) against the packages installed here (their
// documents in ConfigFile's folder).
public partial class MainFormTests
{
    static RecordView Record(RecordStore store, string name, string latest, bool offered)
    {
        RecordView row = store.NewRow2();
        row.Name = name;
        row.Path = name + " Suite";
        row.Target = latest;
        row.Enabled = offered;
        store.AddRow(row);
        return row;
    }

    // a package's document in ConfigFile's folder; its root and attribute names are hidden texts, so it is not read
    static string Install(string name)
    {
        Directory.CreateDirectory(ConfigFile.GetText());
        Directory.CreateDirectory(Installer::PathResolver.GetFolderByKind(Installer::PathResolver.FolderKind.CommonDocuments));
        string path = ConfigFile.ResolvePath(name);
        File.WriteAllText(path, "<package/>");
        return path;
    }

    [Fact]
    public void StartWritesItsReportBuildsTheGridAndChecksTheViewMode()
    {
        using (MainForm form = new MainForm())
        {
            string log = Log(form);
            Assert.Contains("BuildDate: ", log);
            Assert.Contains("Dir:       " + Environment.CurrentDirectory, log);
            Assert.Equal(5, Field<DataGridView>(form, "pageGrid").ColumnCount);
            bool x64 = MainForm.ViewModes.GetViewMode() == Installer::UtilityCommon.eViewMode.x64;
            Assert.Equal(x64, Field<ToolStripMenuItem>(form, "x64MenuItem").Checked);
            Assert.Equal(!x64, Field<ToolStripMenuItem>(form, "allMenuItem").Checked);
        }
    }

    [Fact]
    public void AltAndATabsNumberSelectsThatTab()
    {
        using (MainForm form = new MainForm())
        {
            CloseDialogsDuring(form, form.Show);
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { new KeyEventArgs(Keys.Alt | Keys.D2) });
            Assert.Equal(1, Field<TabControl>(form, "mainTabs").SelectedIndex);
        }
    }

    // the shown window reports its paths (InitializeAll) and runs the command line's package (RefreshView) after its
    // folder checks, and hears the network monitor: a lost connection takes a server sign-in back to the local one
    [Fact]
    public void ShownWindowReportsItsPathsRunsTheCommandLinePackageAndHearsTheNetworkMonitor()
    {
        Installer::UtilityCommon.eLoginState before = AuthManager.GetLoginState();
        using (MainForm form = new MainForm())
        {
            CloseDialogsDuring(form, form.Show);
            string package = Field<string>(form, "pageTitle");
            Assert.NotNull(package);
            Assert.Contains(package, Field<RichTextBox>(form, "logBox").Lines);
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            Assert.Contains(Field<RichTextBox>(form, "logBox").Lines, line => line.EndsWith(folder));
            try
            {
                AuthManager.ApplyLoginState(Installer::UtilityCommon.eLoginState.ServerLogin);
                NetworkMonitor.Refresh();
                NetworkMonitor.HandleWebException(new System.Net.WebException("refused", System.Net.WebExceptionStatus.ConnectFailure));
                Assert.Equal(Installer::UtilityCommon.eLoginState.LocalLogin, AuthManager.GetLoginState());
            }
            finally
            {
                AuthManager.ApplyLoginState(before);
                NetworkMonitor.Refresh();
            }
        }
    }

    // the window starts the network monitor: its addresses are hidden texts, so it finds the client offline, for which
    // the title code gives no title
    [Fact]
    public void WindowStartsTheNetworkMonitorWhichFindsTheClientOffline()
    {
        NetworkMonitor.Refresh();
        using (MainForm form = new MainForm())
        {
            Assert.Equal(ActionKind.Offline, NetworkMonitor.GetState());
            Assert.Equal("", form.Text);
        }
        NetworkMonitor.Refresh();
    }

    // U2: a change of the login state reloads the grid: an installed package (whose version is not read) and one not
    // installed are listed, one neither offered nor installed is not. The columns' names are hidden texts that read as one
    // placeholder, so a row's cells are not found and its row stays empty: the row's actions (U4's update and removal)
    // stop there, and a click leaves the installed package as it is
    [Fact]
    public void GridListsTheOfferedSoftwareAgainstWhatIsInstalled()
    {
        string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
        RecordStore store = RecordStore.Create();
        Record(store, "A" + tag, "2.0", true);
        Record(store, "B" + tag, "1.0", true);
        Record(store, "C" + tag, "1.0", false);
        CacheManager.SaveRecords(store);
        string installed = Install("A" + tag);
        Installer::UtilityCommon.eLoginState before = AuthManager.GetLoginState();
        using (MainForm form = new MainForm())
        {
            CloseDialogsDuring(form, form.Show);
            try
            {
                AuthManager.SetLoginState(Installer::UtilityCommon.eLoginState.LocalLogin);
            }
            finally
            {
                AuthManager.ApplyLoginState(before);
            }
            DataGridView grid = Field<DataGridView>(form, "pageGrid");
            Assert.Equal(2, grid.RowCount);
            Assert.Null(grid.Rows[0].Cells[0].Value);
            Assert.Null(grid.Rows[0].Tag);

            ResultGridPresenter presenter = Field<ResultGridPresenter>(form, "gridLoader");
            MethodInfo click = typeof(ResultGridPresenter).GetMethod("OnCellContentClick", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.Equal(0, CloseDialogsDuring(form, () => click.Invoke(presenter, new object[] { null, new DataGridViewCellEventArgs(3, 0) }), true));
            Assert.True(File.Exists(installed));
        }
        File.Delete(installed);
    }

    // the product's start (ProcessLauncher): an installed package's document is not read, so its program is not
    // started, and the window shows the launcher's report (RaiseStatusChanged)
    [Fact]
    public void LaunchThatFindsNoProgramIsReportedInTheWindow()
    {
        string name = "P" + Guid.NewGuid().ToString("N").Substring(0, 8);
        string installed = Install(name);
        using (MainForm form = new MainForm())
        {
            CloseDialogsDuring(form, form.Show);
            bool started = true;
            Assert.Equal(1, CloseDialogsDuring(form, () => started = new ProcessLauncher().RunCommand(name, false, false, true)));
            Assert.False(started);
        }
        File.Delete(installed);
    }
}
