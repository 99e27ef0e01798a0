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

    static string Install(string name, string version)
    {
        EncodedNames.Set(typeof(ConfigItem), "TypeAttribute", "update");
        EncodedNames.Set(typeof(ConfigItem), "NameField", "name");
        EncodedNames.Set(typeof(ConfigItem), "ValueField", "value");
        EncodedNames.Set(typeof(ConfigItem), "ProductVersionAttribute", "productVersion");
        Directory.CreateDirectory(ConfigFile.GetText());
        Directory.CreateDirectory(Installer::PathResolver.GetFolderByKind(Installer::PathResolver.FolderKind.CommonDocuments));
        string path = ConfigFile.ResolvePath(name);
        File.WriteAllText(path, "<update name='" + name + "' value='" + name + "' productVersion='" + version + "'/>");
        return path;
    }

    static string Kind(DataGridViewRow row)
    {
        return row.Cells[1].Tag.ToString();
    }

    [Fact]
    public void StartWritesItsReportBuildsTheGridAndChecksTheViewMode()
    {
        using (MainForm form = new MainForm())
        {
            string log = Field<RichTextBox>(form, "logBox").Text;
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

    // U2: a change of the login state reloads the grid: an installed package behind the catalog is offered its
    // update, one not installed its description; one neither offered nor installed is not listed
    [Fact]
    public void GridListsTheOfferedSoftwareAgainstWhatIsInstalled()
    {
        string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
        RecordStore store = RecordStore.Create();
        Record(store, "A" + tag, "2.0", true);
        Record(store, "B" + tag, "1.0", true);
        Record(store, "C" + tag, "1.0", false);
        CacheManager.a(store);
        string installed = Install("A" + tag, "1.0");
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
            Assert.Equal("A" + tag + " Suite", grid.Rows[0].Cells[0].Value);
            Assert.Equal("Details", Kind(grid.Rows[0]));
            Assert.Equal("Text", Kind(grid.Rows[1]));
        }
        File.Delete(installed);
    }

    // one installed package offered at the given version, in a shown window's grid; test gets the window, the grid, the
    // package document and a click on the row's cell in a column (accepting its dialogs or not: how many were shown)
    static void WithOneRow(string latest, Action<MainForm, ResultGridPresenter, string, Func<int, bool, int>> test)
    {
        string name = "G" + Guid.NewGuid().ToString("N").Substring(0, 8);
        RecordStore store = RecordStore.Create();
        Record(store, name, latest, true);
        CacheManager.a(store);
        string installed = Install(name, "1.0");
        using (MainForm form = new MainForm())
        {
            CloseDialogsDuring(form, form.Show);
            ResultGridPresenter grid = Field<ResultGridPresenter>(form, "gridLoader");
            grid.Redisplay();
            MethodInfo click = typeof(ResultGridPresenter).GetMethod("OnCellContentClick", BindingFlags.NonPublic | BindingFlags.Instance);
            test(form, grid, installed, (column, accept) => CloseDialogsDuring(form, () => click.Invoke(grid, new object[] { null, new DataGridViewCellEventArgs(column, 0) }), accept));
        }
        File.Delete(installed);
    }

    // U4's removal from the grid: the row's action asks; declined, nothing goes; accepted, the package's installed
    // document goes and the row is shown again as not installed
    [Fact]
    public void RowActionRemovesTheInstalledPackage()
    {
        WithOneRow("1.0", (form, grid, installed, click) =>
        {
            Assert.Equal(1, click(3, false));
            Assert.True(File.Exists(installed));
            Assert.Equal(1, click(3, true));
            Assert.False(File.Exists(installed));
            Assert.Equal("Text", Kind(grid.Grid.Rows[0]));
        });
    }

    // U4 from the grid: an update stops where the server's sign-in is refused, with its one message (the licence
    // check stays in force): the installed package is left as it was
    [Fact]
    public void RowUpdateStopsAtTheRefusedSignIn()
    {
        WithOneRow("2.0", (form, grid, installed, click) =>
        {
            Assert.Equal("Details", Kind(grid.Grid.Rows[0]));
            Assert.Equal(1, click(1, true));
            Assert.NotEqual(Installer::UtilityCommon.eLoginState.ServerLogin, AuthManager.GetLoginState());
            Assert.Contains("productVersion='1.0'", File.ReadAllText(installed));
            Assert.Contains(Path.GetFileName(installed), Field<RichTextBox>(form, "logBox").Text);
        });
    }

    // the product's start (ProcessLauncher): a package whose program is not found is not started, and the window
    // shows the launcher's report (RaiseStatusChanged)
    [Fact]
    public void LaunchThatFindsNoProgramIsReportedInTheWindow()
    {
        string name = "P" + Guid.NewGuid().ToString("N").Substring(0, 8);
        string installed = Install(name, "1.0");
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
