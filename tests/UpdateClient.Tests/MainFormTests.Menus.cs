extern alias Installer;
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

// The settings, check and help jobs of the Tools, Help and File menus.
public partial class MainFormTests
{
    // (003's XmlHelper looks the proxy node up under hidden texts that read as the placeholder: the edit
    // stops before the editor and leaves the settings as they were)
    [Fact]
    public void ProxySettingsAreEditedOnlyInALoadedConfiguration()
    {
        using (MainForm form = new MainForm())
        {
            CloseDialogsDuring(form, form.Show);
            string before = MainForm.ActiveConfig.GetDocument().OuterXml;
            Click(form, "Tools", "Proxy settings");
            Assert.Equal(before, MainForm.ActiveConfig.GetDocument().OuterXml);
            MainForm.ActiveConfig = null;
            Assert.Equal(0, Click(form, "Tools", "Proxy settings"));
        }
    }

    [Fact]
    public void ConnectionTestAndUpdateCheckStayBehindTheServerSignIn()
    {
        using (MainForm form = new MainForm())
        {
            CloseDialogsDuring(form, form.Show);
            Assert.Equal(1, Click(form, "Tools", "Connection test"));
            Assert.Equal(1, Click(form, "Tools", "Check for updates"));
            Assert.Equal(Installer::UtilityCommon.eLoginState.NotLoggedIn, AuthManager.GetLoginState());
        }
    }

    [Fact]
    public void NetworkChecksReportToTheLog()
    {
        using (MainForm form = new MainForm())
        {
            CloseDialogsDuring(form, form.Show);
            // the diagnostics write through the log (ReportBase), which the log tab hears
            Click(form, "Tools", "Network adapters");
            Assert.Contains("127.0.0.1", Log(form));
            Click(form, "Tools", "Network availability");
            Assert.Contains("network available", Log(form));
            Assert.Equal(0, Click(form, "Tools", "Network check"));
        }
    }

    [Fact]
    public void HostAndServerChecksShowTheLogTab()
    {
        using (MainForm form = new MainForm())
        {
            CloseDialogsDuring(form, form.Show);
            Click(form, "Tools", "Host test 2");
            Assert.Same(Field<TabPage>(form, "activeTab"), Field<TabControl>(form, "mainTabs").SelectedTab);
            Click(form, "Tools", "Server check 2");
            Assert.Same(Field<TabPage>(form, "activeTab"), Field<TabControl>(form, "mainTabs").SelectedTab);
        }
    }

    [Fact]
    public void HelpLinksAndAboutOpenTheirWindows()
    {
        using (MainForm form = new MainForm())
        {
            CloseDialogsDuring(form, form.Show);
            Assert.Equal(1, Click(form, "Help", "About"));
            Assert.Equal(1, Click(form, "Help", "Options"));
        }
    }

    // report parts that Updates/…/MainForm.cs gathers in InitializeAll, which nothing in the window calls
    [Fact]
    public void ProgramPathsAndFoldersGoToTheLog()
    {
        using (MainForm form = new MainForm())
        {
            CloseDialogsDuring(form, form.Show);
            foreach (string name in new[] { "LogAppPaths", "LogSpecialFolders" })
                typeof(MainForm).GetMethod(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, null);
            string log = Log(form);
            Assert.Contains(Path.GetDirectoryName(Application.ExecutablePath), log);
            Assert.Contains(SettingsStore.StorageDirectory(), log);
            Assert.Contains(Installer::PathResolver.GetFolderByKind(Installer::PathResolver.FolderKind.CommonDocuments), log);
        }
    }
}
