extern alias Installer;
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Xunit;

// The File, View, Tools and Help items of the settings, view and session jobs (SVN_2025/…/UpdateClient.cs).
public partial class MainFormTests
{
    private static string Log(MainForm form)
    {
        return Field<RichTextBox>(form, "logBox").Text;
    }

    // clicks the item while a timer changes the dialog it opens (edit) and presses its OK button
    private static void ClickAndAccept(MainForm form, string menu, string text, Action<Form> edit)
    {
        Timer timer = new Timer() { Interval = 200 };
        timer.Tick += delegate
        {
            foreach (Form open in Application.OpenForms)
            {
                if (open != form && open.AcceptButton != null)
                {
                    timer.Stop();
                    edit(open);
                    ((Button)open.AcceptButton).PerformClick();
                    return;
                }
            }
        };
        timer.Start();
        Item(form, menu, text).PerformClick();
        timer.Stop();
        timer.Dispose();
    }

    // the view modes read the configuration the start loaded; the mode's attribute name is a hidden text, so a
    // switch finds no attribute to write and the mode stays as it was
    [Fact]
    public void ViewModeSwitchLogsAndKeepsTheMenuChecksInStep()
    {
        using (MainForm form = new MainForm())
        {
            CloseDialogsDuring(form, form.Show);
            Assert.Same(MainForm.ActiveConfig.GetDocument(), typeof(XmlSettingsBase).GetField("document", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(MainForm.ViewModes));
            Installer::UtilityCommon.eViewMode before = MainForm.ViewModes.GetViewMode();
            ToolStripMenuItem x64 = Item(form, "View", "x86-x64"), all = Item(form, "View", "All");
            Click(form, "View", "All");
            Assert.Contains("switched to All view, reloading...", Log(form));
            Assert.Equal(before, MainForm.ViewModes.GetViewMode());
            bool isX64 = before == Installer::UtilityCommon.eViewMode.x64;
            Assert.Equal(isX64, x64.Checked);
            Assert.Equal(!isX64, all.Checked);
            Click(form, "View", "x86-x64");
            Assert.Contains("switched to X86-x64 view, reloading...", Log(form));
            Assert.True(x64.Checked);
            Assert.False(all.Checked);
        }
    }

    // the sign-in's own log lines reach the log tab; with nobody signed in, signing out neither reloads nor reminds
    [Fact]
    public void SignInStaysRefusedAndSignOutLeavesNobodySignedIn()
    {
        using (MainForm form = new MainForm())
        {
            CloseDialogsDuring(form, form.Show);
            string before = Log(form);
            Assert.True(Click(form, "File", "Log in") >= 1);
            Assert.NotEqual(before, Log(form));
            Assert.Equal(Installer::UtilityCommon.eLoginState.NotLoggedIn, AuthManager.GetLoginState());
            before = Log(form);
            Assert.Equal(0, Click(form, "File", "Log out"));
            Assert.Equal(Installer::UtilityCommon.eLoginState.NotLoggedIn, AuthManager.GetLoginState());
            Assert.DoesNotContain(bool.TrueString, Log(form).Substring(before.Length));
        }
    }

    [Fact]
    public void GridRefreshesShowTheSoftwareTabAndTheStartUpRunAsksForItsFolder()
    {
        using (MainForm form = new MainForm())
        {
            CloseDialogsDuring(form, form.Show);
            foreach (string text in new[] { "Refresh details", "Refresh counts" })
            {
                Field<TabControl>(form, "mainTabs").SelectedTab = Field<TabPage>(form, "activeTab");
                Assert.Equal(0, Click(form, "View", text));
                Assert.Same(Field<TabPage>(form, "SystemInfo"), Field<TabControl>(form, "mainTabs").SelectedTab);
            }
            Assert.Equal(0, Click(form, "Help", "About box"));
            Assert.Equal(1, Click(form, "View", "Start-up run"));
        }
    }

    [Fact]
    public void CloseClosesTheWindow()
    {
        MainForm form = new MainForm();
        CloseDialogsDuring(form, form.Show);
        Click(form, "File", "Close");
        Assert.True(form.IsDisposed || !form.Visible);
    }

    // the start loads the configuration file and hands its proxy node to the downloader and the proxy that node names
    // to the proxy diagnosis, in place of what they held; the node's lookup is a hidden text that finds none here, so
    // neither has a proxy
    [Fact]
    public void StartLoadsTheConfigurationAndHandsOnItsProxySettings()
    {
        Downloader.HttpNode = new XmlDocument().CreateElement("http");
        CertificateReportHandler.ProxyAddress = "127.0.0.1";
        using (MainForm form = new MainForm())
        {
            Assert.True(File.Exists(ConfigStore3.FullPath));
            Assert.Same(MainForm.ActiveConfig.FindNode("ProxySettings"), Downloader.HttpNode);
            Assert.Same(Downloader.HttpNode, Downloader.FtpNode);
            Assert.Null(CertificateReportHandler.ProxyAddress);
        }
    }

    [Fact]
    public void SettingsEditorsNeedALoadedConfiguration()
    {
        using (MainForm form = new MainForm())
        {
            CloseDialogsDuring(form, form.Show);
            MainForm.ActiveConfig = null;
            foreach (string text in new[] { "Application settings", "WCF settings", "HTTPS proxy settings" })
                Assert.Equal(0, Click(form, "Tools", text));
            Assert.Contains("cannot locate policy configuration - no policy assigned?", Log(form));
        }
    }

    // the settings nodes of the configuration the start loaded (ActiveConfig) are looked up under hidden texts and not
    // found: the application and WCF settings edits stop with an error before their editors open, and leave the
    // configuration as it was
    [Fact]
    public void SettingsEditsFindNoSettingsNodeAndStopBeforeTheirEditors()
    {
        using (MainForm form = new MainForm())
        {
            CloseDialogsDuring(form, form.Show);
            string before = MainForm.ActiveConfig.GetDocument().OuterXml;
            Assert.Equal(0, Click(form, "Tools", "Application settings"));
            Assert.Contains(" - Object reference not set to an instance of an object", Log(form));
            Assert.Equal(0, Click(form, "Tools", "WCF settings"));
            Assert.Contains(typeof(InvalidOperationException).FullName, Log(form));
            Assert.Equal(before, MainForm.ActiveConfig.GetDocument().OuterXml);
        }
    }
}
