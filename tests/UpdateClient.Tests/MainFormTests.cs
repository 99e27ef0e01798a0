extern alias Installer;
using System;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

// the test host under Mono crashes now and then when test classes run side by side: they run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The main window and its menu jobs: each test clicks the window's own menu item, which reaches the handler (in the
// "Log" collection: the runtime checks read the registry the prerequisite tests change).
[Collection("Log")]
public partial class MainFormTests
{
    static MainFormTests()
    {
        TestRegistry.Use();
    }

    private static T Field<T>(Form form, string name)
    {
        return (T)typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
    }

    private static ToolStripMenuItem Item(MainForm form, string menu, string text)
    {
        foreach (ToolStripMenuItem top in form.MainMenuStrip.Items)
        {
            if (top.Text.Replace("&", "") == menu)
            {
                foreach (ToolStripItem item in top.DropDownItems)
                {
                    if (item.Text == text)
                        return (ToolStripMenuItem)item;
                }
            }
        }
        throw new ArgumentException(menu + " > " + text);
    }

    // clicks the item while a timer closes the message boxes its handler opens; returns how many were shown
    private static int Click(MainForm form, string menu, string text)
    {
        return CloseDialogsDuring(form, Item(form, menu, text).PerformClick);
    }

    // (accept: the dialogs are answered with their default button instead)
    private static int CloseDialogsDuring(MainForm form, Action action, bool accept = false)
    {
        int shown = 0;
        Timer timer = new Timer() { Interval = 200 };
        timer.Tick += delegate
        {
            foreach (Form open in Application.OpenForms)
            {
                if (open != form)
                {
                    shown++;
                    if (accept && open.AcceptButton != null)
                        open.AcceptButton.PerformClick();
                    else
                        open.Close();
                    return;
                }
            }
        };
        timer.Start();
        action();
        timer.Stop();
        timer.Dispose();
        Application.DoEvents();
        return shown;
    }

    [Fact]
    public void InstalledRuntimeIsReportedAndAMissingOneOffersItsDownload()
    {
        string entry = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{updateclient-tests-mainform-vc2005}";
        using (MainForm form = new MainForm())
        {
            CloseDialogsDuring(form, form.Show);
            Installer::MessageDialog.SuppressDialogs = true;
            try
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(entry))
                {
                    key.SetValue("DisplayName", "Microsoft Visual C++ 2005 Redistributable (x64)");
                    key.SetValue("DisplayVersion", "8.0.61000");
                }
                DiagnosticLog.Reset();
                Assert.Equal(1, Click(form, "Prerequisites", "VC++ 2005 SP1 x64"));
                Assert.DoesNotContain(VcRedistDetector.GetDisplayName(Installer::UtilityCommon.eVCRedistVersion.eVCR2005x64sp1), Log(form));
                Registry.LocalMachine.DeleteSubKeyTree(entry, false);
                DiagnosticLog.Reset();
                Assert.Equal(0, Click(form, "Prerequisites", "VC++ 2005 SP1 x64"));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(entry, false);
                DiagnosticLog.Reset();
                Installer::MessageDialog.SuppressDialogs = false;
            }
            Assert.Contains(VcRedistDetector.GetDisplayName(Installer::UtilityCommon.eVCRedistVersion.eVCR2005x64sp1), Log(form));
        }
    }

    [Fact]
    public void EnvironmentReportGoesToTheLogTab()
    {
        using (MainForm form = new MainForm())
        {
            CloseDialogsDuring(form, form.Show);
            Assert.Equal(0, Click(form, "Tools", "Environment report"));
            Assert.Same(Field<TabPage>(form, "activeTab"), Field<TabControl>(form, "mainTabs").SelectedTab);
            string log = Log(form);
            Assert.Contains("Computer domain OS: " + Environment.UserDomainName, log);
            Assert.Contains("System Language: ", log);
        }
    }
}
