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

    // runs the test on the window and the configuration its start loaded (ActiveConfig), with the given node first in
    // it: 003's lookup of a settings node by encoded names finds none, so the node's key is pointed at it
    private static void WithConfiguration(string key, string node, Action<MainForm> test)
    {
        using (MainForm form = new MainForm())
        {
            CloseDialogsDuring(form, form.Show);
            XmlElement root = MainForm.ActiveConfig.GetDocument().DocumentElement;
            XmlDocumentFragment fragment = root.OwnerDocument.CreateDocumentFragment();
            fragment.InnerXml = node;
            root.InsertBefore(fragment, root.FirstChild);
            Installer::FieldDescriptor field = new Installer::FieldDescriptor(key, 16, false, null);
            ConfigStore3.Configure(ConfigStore3.BasePath, null, ConfigStore3.FileName, null, new Installer::FieldDescriptor[] { field });
            field.Node = root.FirstChild;
            test(form);
        }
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

    [Fact]
    public void ViewModeSwitchLogsAndKeepsTheMenuChecksInStep()
    {
        using (MainForm form = new MainForm())
        {
            CloseDialogsDuring(form, form.Show);
            ToolStripMenuItem x64 = Item(form, "View", "x86-x64"), all = Item(form, "View", "All");
            Click(form, "View", "All");
            Assert.Contains("switched to All view, reloading...", Log(form));
            bool isX64 = MainForm.ViewModes.GetViewMode() == Installer::UtilityCommon.eViewMode.x64;
            Assert.Equal(isX64, x64.Checked);
            Assert.Equal(!isX64, all.Checked);
            Click(form, "View", "x86-x64");
            Assert.Contains("switched to X86-x64 view, reloading...", Log(form));
            Assert.True(x64.Checked);
            Assert.False(all.Checked);
        }
    }

    // the sign-in's own log lines reach the log tab; with nobody signed in, the title names the program and signing
    // out neither reloads nor reminds
    [Fact]
    public void SignInStaysRefusedAndSignOutLeavesNobodySignedIn()
    {
        using (MainForm form = new MainForm())
        {
            CloseDialogsDuring(form, form.Show);
            Assert.Contains(Application.ProductVersion, form.Text);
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

    // a cancelled edit leaves the settings as they were; an accepted one writes the editor's values on the node
    [Fact]
    public void ApplicationSettingsAreEditedOnTheirNode()
    {
        WithConfiguration("AppSettings", "<AppSettings/>", form =>
        {
            string before = MainForm.ActiveConfig.GetDocument().OuterXml;
            Assert.Equal(1, Click(form, "Tools", "Application settings"));
            Assert.Contains(" - unknown error", Log(form));
            Assert.Equal(before, MainForm.ActiveConfig.GetDocument().OuterXml);
            ClickAndAccept(form, "Tools", "Application settings", open => { });
            Assert.Equal("true", ((XmlElement)MainForm.ActiveConfig.GetDocument().DocumentElement.FirstChild).GetAttribute("UseProxy"));
        });
    }

    [Fact]
    public void WcfSettingsChangedInTheEditorAreWrittenToTheirNode()
    {
        WithConfiguration("WcfSettings", "<paramlist name=\"WcfSettings\"><param name=\"ServerUrl1\" value=\"http://127.0.0.1:8001/\" /></paramlist>", form =>
        {
            ClickAndAccept(form, "Tools", "WCF settings", open => { });
            Assert.Contains(" - policy is not modified", Log(form));
            ClickAndAccept(form, "Tools", "WCF settings", open =>
            {
                Installer::ProxySettings edited = (Installer::ProxySettings)((PropertyGrid)open.Controls[0]).SelectedObject;
                Assert.Equal("http://127.0.0.1:8001/", edited.ServerUrl1);
                edited.ServerUrl2 = "http://127.0.0.1:8002/";
            });
            Assert.Contains(" - configuration has been modified", Log(form));
            XmlNode node = MainForm.ActiveConfig.GetDocument().DocumentElement.FirstChild;
            Assert.Equal("http://127.0.0.1:8002/", ((XmlElement)node.SelectSingleNode("param[@name='ServerUrl2']")).GetAttribute("value"));
            Assert.NotNull(MainForm.ActiveProfile);
        });
    }
}
