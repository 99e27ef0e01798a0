using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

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
        EncodedNames.Set(typeof(ShortcutEntry), "TargetAttribute", "file");
        EncodedNames.Set(typeof(ShortcutEntry), "LocationAttribute", "location");
        EncodedNames.Set(typeof(ShortcutEntry), "WorkingDirectoryAttribute", "folder");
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
        MainForm.ReadArguments(args ?? new string[0]);
        List<string> lines = new List<string>();
        CacheRecord record = (sender, entry) => lines.Add(entry.d());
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
}
