extern alias Installer;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// The PC report (MainForm.Diagnostics.cs) and its Tools items.
public partial class MainFormTests
{
    [Fact]
    public void PcReportLogsTheUserHisRightsAndTheTimeZone()
    {
        using (MainForm form = new MainForm())
        {
            CloseDialogsDuring(form, form.Show);
            Assert.Equal(0, Click(form, "Tools", "PC report"));
            string log = Log(form);
            Assert.Same(Field<TabPage>(form, "activeTab"), Field<TabControl>(form, "mainTabs").SelectedTab);
            Assert.Contains(Environment.UserName, log);
            Assert.Contains(Installer::AccessControl2.GetRoleName(), log);
            Assert.Contains(Installer::AccessControl2.IsInAdminRole().ToString(), log);
            Assert.Contains(TimeZone.CurrentTimeZone.StandardName, log);
        }
    }

    [Fact]
    public void ClearLogClearsTheLogTabOnlyWhenConfirmed()
    {
        using (MainForm form = new MainForm())
        {
            CloseDialogsDuring(form, form.Show);
            List<Installer::LogEntry> commands = new List<Installer::LogEntry>();
            MainForm.LogHandler handler = (sender, entry) => { if (entry.EntryText() == null) commands.Add(entry); };
            MainForm.FilterModeB += handler;
            try
            {
                Assert.Equal(1, Click(form, "Tools", "Clear log"));
                Assert.Empty(commands);
                Click(form, "Tools", "Environment report");
                TreeView tree = (TreeView)typeof(NodeTreeManager).GetField("tree", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                Assert.NotEqual(0, tree.Nodes.Count);
                ClickAndAccept(form, "Tools", "Clear log", open => { });
                Assert.Single(commands);
                Assert.True(commands[0].EntryCommand() == Installer::Level.Second);
                // the log tab's tree (the first window's: the log view is attached once) and its text are cleared
                Assert.Equal(0, tree.Nodes.Count);
                Assert.Equal("", Log(form));
            }
            finally
            {
                MainForm.FilterModeB -= handler;
            }
        }
    }

    [Fact]
    public void DataFolderAndBrowseItemsOpenTheDataFolder()
    {
        using (MainForm form = new MainForm())
        {
            CloseDialogsDuring(form, form.Show);
            Assert.Equal(0, Click(form, "Tools", "Data folder"));
            Assert.Contains("Attempt to launch ticket.exe failed", Log(form));
            Assert.Equal(1, Click(form, "Tools", "Browse folder"));
        }
    }
}
