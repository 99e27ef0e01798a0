using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using Microsoft.Win32;
using System.ServiceProcess;
using System.Security.Principal;

public partial class MainForm : System.Windows.Forms.Form
{
    private void InitializeComponent()
    {
        this.NavMenu = new System.Windows.Forms.MenuStrip();
        this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuCreateShortcuts = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuRemoveShortcuts = new System.Windows.Forms.ToolStripMenuItem();
        this.mmuSep2 = new System.Windows.Forms.ToolStripSeparator();
        this.mnuSaveLogMsgs = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuClearLog = new System.Windows.Forms.ToolStripSeparator();
        this.mnuExit = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuActions = new System.Windows.Forms.ToolStripMenuItem();
        this.fileMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
        this.editMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuStart = new System.Windows.Forms.ToolStripMenuItem();
        this.viewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuOpen = new System.Windows.Forms.ToolStripMenuItem();
        this.toolsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.ShutdownHelper = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuSep6 = new System.Windows.Forms.ToolStripSeparator();
        this.mnuVcr2005X86 = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuVcr2005X64 = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuSep8 = new System.Windows.Forms.ToolStripSeparator();
        this.mnuVcr2010X86 = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuVcr2010X64 = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuSep9 = new System.Windows.Forms.ToolStripSeparator();
        this.mnuVcr2012X86 = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuVcr2012X64 = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuSep10 = new System.Windows.Forms.ToolStripSeparator();
        this.mnuVcrSecond = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuVcrThird = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuSep11 = new System.Windows.Forms.ToolStripSeparator();
        this.mnuVersionCheck = new System.Windows.Forms.ToolStripMenuItem();
        this.helpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuSettings = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuAbout = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuSep12 = new System.Windows.Forms.ToolStripSeparator();
        this.mnuReport = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuHelpTopics = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuAssignPermissions = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuIISAppPool = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuSep5 = new System.Windows.Forms.ToolStripSeparator();
        this.mnuAppEncryption = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuWrkEncyption = new System.Windows.Forms.ToolStripMenuItem();
        this.menuSeparator = new System.Windows.Forms.ToolStripSeparator();
        this.mnuInstallAgent = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuUninstallService = new System.Windows.Forms.ToolStripMenuItem();
        this.fileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuSep7 = new System.Windows.Forms.ToolStripSeparator();
        this.mnuRemoveIIISite = new System.Windows.Forms.ToolStripMenuItem();
        this.tablePanelMain = new System.Windows.Forms.TableLayoutPanel();
        this.groupBxStatus = new System.Windows.Forms.GroupBox();
        this.progressBar = new System.Windows.Forms.ProgressBar();
        this.navigationTree = new System.Windows.Forms.TreeView();
        this.NavMenu.SuspendLayout();
        this.tablePanelMain.SuspendLayout();
        this.groupBxStatus.SuspendLayout();
        this.SuspendLayout();
        // 
        // NavMenu
        // 
        this.NavMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
        this.NavMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.mnuFile,
        this.mnuActions,
        this.editMenuItem,
        this.viewMenuItem,
        this.toolsMenuItem,
        this.helpMenuItem});
        this.NavMenu.Location = new System.Drawing.Point(0, 0);
        this.NavMenu.Name = "NavMenu";
        this.NavMenu.Size = new System.Drawing.Size(527, 24);
        this.NavMenu.TabIndex = 1;
        this.NavMenu.Text = "menuMain";
        // 
        // mnuFile
        // 
        this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.mnuCreateShortcuts,
        this.mnuRemoveShortcuts,
        this.mmuSep2,
        this.mnuSaveLogMsgs,
        this.mnuClearLog,
        this.mnuExit});
        this.mnuFile.Name = "mnuFile";
        this.mnuFile.Size = new System.Drawing.Size(37, 20);
        this.mnuFile.Text = "&File";
        // 
        // mnuCreateShortcuts
        // 
        this.mnuCreateShortcuts.Name = "mnuCreateShortcuts";
        this.mnuCreateShortcuts.Size = new System.Drawing.Size(177, 22);
        this.mnuCreateShortcuts.Text = "Create Shortcuts";
        this.mnuCreateShortcuts.Click += new System.EventHandler(this.OnShowClick);
        // 
        // mnuRemoveShortcuts
        // 
        this.mnuRemoveShortcuts.Name = "mnuRemoveShortcuts";
        this.mnuRemoveShortcuts.Size = new System.Drawing.Size(177, 22);
        this.mnuRemoveShortcuts.Text = "Remove Shortcuts";
        this.mnuRemoveShortcuts.Click += new System.EventHandler(this.OnResetClick);
        // 
        // mmuSep2
        // 
        this.mmuSep2.Name = "mmuSep2";
        this.mmuSep2.Size = new System.Drawing.Size(174, 6);
        // 
        // mnuSaveLogMsgs
        // 
        this.mnuSaveLogMsgs.Name = "mnuSaveLogMsgs";
        this.mnuSaveLogMsgs.Size = new System.Drawing.Size(177, 22);
        this.mnuSaveLogMsgs.Text = "Save Log Msgs";
        this.mnuSaveLogMsgs.Click += new System.EventHandler(this.OnReportClick2);
        // 
        // mnuClearLog
        // 
        this.mnuClearLog.Name = "mnuClearLog";
        this.mnuClearLog.Size = new System.Drawing.Size(174, 6);
        // 
        // mnuExit
        // 
        this.mnuExit.Name = "mnuExit";
        this.mnuExit.Size = new System.Drawing.Size(177, 22);
        this.mnuExit.Text = "E&xit";
        this.mnuExit.Click += new System.EventHandler(this.OnExitClick);
        // 
        // mnuActions
        // 
        this.mnuActions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.fileMenuItem2});
        this.mnuActions.Name = "mnuActions";
        this.mnuActions.Size = new System.Drawing.Size(68, 20);
        this.mnuActions.Text = "";
        // 
        // fileMenuItem2
        // 
        this.fileMenuItem2.Name = "fileMenuItem2";
        this.fileMenuItem2.Size = new System.Drawing.Size(177, 22);
        this.fileMenuItem2.Text = "";
        this.fileMenuItem2.Click += new System.EventHandler(this.OnRefreshClick);
        // 
        // editMenuItem
        // 
        this.editMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.mnuStart});
        this.editMenuItem.Name = "editMenuItem";
        this.editMenuItem.Size = new System.Drawing.Size(61, 20);
        this.editMenuItem.Text = "";
        // 
        // mnuStart
        // 
        this.mnuStart.Name = "mnuStart";
        this.mnuStart.Size = new System.Drawing.Size(125, 22);
        this.mnuStart.Text = "";
        this.mnuStart.Click += new System.EventHandler(this.OnStartClick);
        // 
        // viewMenuItem
        // 
        this.viewMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.mnuOpen});
        this.viewMenuItem.Name = "viewMenuItem";
        this.viewMenuItem.Size = new System.Drawing.Size(80, 20);
        this.viewMenuItem.Text = "";
        // 
        // mnuOpen
        // 
        this.mnuOpen.Name = "mnuOpen";
        this.mnuOpen.Size = new System.Drawing.Size(262, 22);
        this.mnuOpen.Text = "";
        this.mnuOpen.Click += new System.EventHandler(this.OnOpenClick);
        // 
        // toolsMenuItem
        // 
        this.toolsMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.ShutdownHelper,
        this.mnuSep6,
        this.mnuVcr2005X86,
        this.mnuVcr2005X64,
        this.mnuSep8,
        this.mnuVcr2010X86,
        this.mnuVcr2010X64,
        this.mnuSep9,
        this.mnuVcr2012X86,
        this.mnuVcr2012X64,
        this.mnuSep10,
        this.mnuVcrSecond,
        this.mnuVcrThird,
        this.mnuSep11,
        this.mnuVersionCheck});
        this.toolsMenuItem.Name = "toolsMenuItem";
        this.toolsMenuItem.Size = new System.Drawing.Size(86, 20);
        this.toolsMenuItem.Text = "";
        // 
        // ShutdownHelper
        // 
        this.ShutdownHelper.Name = "ShutdownHelper";
        this.ShutdownHelper.Size = new System.Drawing.Size(338, 22);
        this.ShutdownHelper.Text = "";
        this.ShutdownHelper.Click += new System.EventHandler(this.CheckNet48Click);
        // 
        // mnuSep6
        // 
        this.mnuSep6.Name = "mnuSep6";
        this.mnuSep6.Size = new System.Drawing.Size(335, 6);
        // 
        // mnuVcr2005X86
        // 
        this.mnuVcr2005X86.Name = "mnuVcr2005X86";
        this.mnuVcr2005X86.Size = new System.Drawing.Size(338, 22);
        this.mnuVcr2005X86.Text = "";
        this.mnuVcr2005X86.Click += new System.EventHandler(this.CheckVcr2005X86Click);
        // 
        // mnuVcr2005X64
        // 
        this.mnuVcr2005X64.Name = "mnuVcr2005X64";
        this.mnuVcr2005X64.Size = new System.Drawing.Size(338, 22);
        this.mnuVcr2005X64.Text = "";
        this.mnuVcr2005X64.Click += new System.EventHandler(this.CheckVcr2005X64Click);
        // 
        // mnuSep8
        // 
        this.mnuSep8.Name = "mnuSep8";
        this.mnuSep8.Size = new System.Drawing.Size(335, 6);
        // 
        // mnuVcr2010X86
        // 
        this.mnuVcr2010X86.Name = "mnuVcr2010X86";
        this.mnuVcr2010X86.Size = new System.Drawing.Size(338, 22);
        this.mnuVcr2010X86.Text = "";
        this.mnuVcr2010X86.Click += new System.EventHandler(this.CheckVcr2010X86Click);
        // 
        // mnuVcr2010X64
        // 
        this.mnuVcr2010X64.Name = "mnuVcr2010X64";
        this.mnuVcr2010X64.Size = new System.Drawing.Size(338, 22);
        this.mnuVcr2010X64.Text = "";
        this.mnuVcr2010X64.Click += new System.EventHandler(this.CheckVcr2010X64Click);
        // 
        // mnuSep9
        // 
        this.mnuSep9.Name = "mnuSep9";
        this.mnuSep9.Size = new System.Drawing.Size(335, 6);
        // 
        // mnuVcr2012X86
        // 
        this.mnuVcr2012X86.Name = "mnuVcr2012X86";
        this.mnuVcr2012X86.Size = new System.Drawing.Size(338, 22);
        this.mnuVcr2012X86.Text = "";
        this.mnuVcr2012X86.Click += new System.EventHandler(this.OnVcr2012X86Click);
        // 
        // mnuVcr2012X64
        // 
        this.mnuVcr2012X64.Name = "mnuVcr2012X64";
        this.mnuVcr2012X64.Size = new System.Drawing.Size(338, 22);
        this.mnuVcr2012X64.Text = "";
        this.mnuVcr2012X64.Click += new System.EventHandler(this.OnVcr2012X64Click);
        // 
        // mnuSep10
        // 
        this.mnuSep10.Name = "mnuSep10";
        this.mnuSep10.Size = new System.Drawing.Size(335, 6);
        // 
        // mnuVcrSecond
        // 
        this.mnuVcrSecond.Name = "mnuVcrSecond";
        this.mnuVcrSecond.Size = new System.Drawing.Size(338, 22);
        this.mnuVcrSecond.Text = "";
        this.mnuVcrSecond.Click += new System.EventHandler(this.OnVcrSecondClick);
        // 
        // mnuVcrThird
        // 
        this.mnuVcrThird.Name = "mnuVcrThird";
        this.mnuVcrThird.Size = new System.Drawing.Size(338, 22);
        this.mnuVcrThird.Text = "";
        this.mnuVcrThird.Click += new System.EventHandler(this.OnVcrThirdClick);
        // 
        // mnuSep11
        // 
        this.mnuSep11.Name = "mnuSep11";
        this.mnuSep11.Size = new System.Drawing.Size(335, 6);
        // 
        // mnuVersionCheck
        // 
        this.mnuVersionCheck.Name = "mnuVersionCheck";
        this.mnuVersionCheck.Size = new System.Drawing.Size(338, 22);
        this.mnuVersionCheck.Text = "";
        this.mnuVersionCheck.Click += new System.EventHandler(this.OnVersionCheckClick);
        // 
        // helpMenuItem
        // 
        this.helpMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.mnuSettings,
        this.mnuAbout,
        this.mnuSep12,
        this.mnuReport,
        this.mnuHelpTopics,
        this.mnuAssignPermissions});
        this.helpMenuItem.Name = "mnuHelp";
        this.helpMenuItem.Size = new System.Drawing.Size(44, 20);
        this.helpMenuItem.Text = "&Help";
        // 
        // mnuSettings
        // 
        this.mnuSettings.Name = "mnuSettings";
        this.mnuSettings.Size = new System.Drawing.Size(178, 22);
        this.mnuSettings.Text = "";
        this.mnuSettings.Click += new System.EventHandler(this.OnSettingsClick);
        // 
        // mnuAbout
        // 
        this.mnuAbout.Name = "mnuAbout";
        this.mnuAbout.Size = new System.Drawing.Size(178, 22);
        this.mnuAbout.Text = "&About";
        this.mnuAbout.Click += new System.EventHandler(this.OnAboutClick);
        // 
        // mnuSep12
        // 
        this.mnuSep12.Name = "mnuSep12";
        this.mnuSep12.Size = new System.Drawing.Size(175, 6);
        // 
        // mnuReport
        // 
        this.mnuReport.Name = "mnuReport";
        this.mnuReport.Size = new System.Drawing.Size(178, 22);
        this.mnuReport.Text = "";
        this.mnuReport.Click += new System.EventHandler(this.OnReportClick);
        // 
        // mnuHelpTopics
        // 
        this.mnuHelpTopics.Name = "mnuHelpTopics";
        this.mnuHelpTopics.Size = new System.Drawing.Size(178, 22);
        this.mnuHelpTopics.Text = "";
        this.mnuHelpTopics.Click += new System.EventHandler(this.OnHelpClick);
        // 
        // mnuAssignPermissions
        // 
        this.mnuAssignPermissions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.mnuIISAppPool,
        this.mnuSep5,
        this.mnuAppEncryption,
        this.mnuWrkEncyption,
        this.menuSeparator,
        this.mnuInstallAgent,
        this.mnuUninstallService,
        this.fileMenuItem,
        this.mnuSep7,
        this.mnuRemoveIIISite});
        this.mnuAssignPermissions.Name = "mnuAssignPermissions";
        this.mnuAssignPermissions.Size = new System.Drawing.Size(178, 22);
        this.mnuAssignPermissions.Text = "Config";
        // 
        // mnuIISAppPool
        // 
        this.mnuIISAppPool.Name = "mnuIISAppPool";
        this.mnuIISAppPool.Size = new System.Drawing.Size(488, 22);
        this.mnuIISAppPool.Text = "Create and Config IIS App Pool";
        this.mnuIISAppPool.Click += new System.EventHandler(this.OnAppPoolClick);
        // 
        // mnuSep5
        // 
        this.mnuSep5.Name = "mnuSep5";
        this.mnuSep5.Size = new System.Drawing.Size(485, 6);
        // 
        // mnuAppEncryption
        // 
        this.mnuAppEncryption.Name = "mnuAppEncryption";
        this.mnuAppEncryption.Size = new System.Drawing.Size(488, 22);
        this.mnuAppEncryption.Text = "Enable Windows App Configuration Encryption";
        this.mnuAppEncryption.Click += new System.EventHandler(this.OnAppEncryptionClick);
        // 
        // mnuWrkEncyption
        // 
        this.mnuWrkEncyption.Name = "mnuWrkEncyption";
        this.mnuWrkEncyption.Size = new System.Drawing.Size(488, 22);
        this.mnuWrkEncyption.Text = "Enabled Windows Process Configuration Encryption";
        this.mnuWrkEncyption.Click += new System.EventHandler(this.OnWorkerEncryptionClick);
        // 
        // menuSeparator
        // 
        this.menuSeparator.Name = "menuSeparator";
        this.menuSeparator.Size = new System.Drawing.Size(485, 6);
        // 
        // mnuInstallAgent
        // 
        this.mnuInstallAgent.Name = "mnuInstallAgent";
        this.mnuInstallAgent.Size = new System.Drawing.Size(488, 22);
        this.mnuInstallAgent.Text = "Install Service(s)";
        this.mnuInstallAgent.Click += new System.EventHandler(this.OnInstallClick);
        // 
        // mnuUninstallService
        // 
        this.mnuUninstallService.Name = "mnuUninstallService";
        this.mnuUninstallService.Size = new System.Drawing.Size(488, 22);
        this.mnuUninstallService.Text = "Uninstall Service(s)";
        this.mnuUninstallService.Click += new System.EventHandler(this.OnRepairClick);
        // 
        // fileMenuItem
        // 
        this.fileMenuItem.Name = "fileMenuItem";
        this.fileMenuItem.Size = new System.Drawing.Size(488, 22);
        this.fileMenuItem.Text = "";
        this.fileMenuItem.Click += new System.EventHandler(this.OnSkipClick);
        // 
        // mnuSep7
        // 
        this.mnuSep7.Name = "mnuSep7";
        this.mnuSep7.Size = new System.Drawing.Size(485, 6);
        // 
        // mnuRemoveIIISite
        // 
        this.mnuRemoveIIISite.Name = "mnuRemoveIIISite";
        this.mnuRemoveIIISite.Size = new System.Drawing.Size(488, 22);
        this.mnuRemoveIIISite.Text = "Remove IIS Site";
        this.mnuRemoveIIISite.Click += new System.EventHandler(this.OnFormShown);
        // 
        // tablePanelMain
        // 
        this.tablePanelMain.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right;
        this.tablePanelMain.ColumnCount = 1;
        this.tablePanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.tablePanelMain.Controls.Add(this.groupBxStatus, 0, 1);
        this.tablePanelMain.Controls.Add(this.navigationTree, 0, 0);
        this.tablePanelMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
        this.tablePanelMain.Location = new System.Drawing.Point(12, 27);
        this.tablePanelMain.Name = "tablePanelMain";
        this.tablePanelMain.RowCount = 2;
        this.tablePanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.tablePanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 47F));
        this.tablePanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        this.tablePanelMain.Size = new System.Drawing.Size(503, 347);
        this.tablePanelMain.TabIndex = 7;
        // 
        // groupBxStatus
        // 
        this.groupBxStatus.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right;
        this.groupBxStatus.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        this.groupBxStatus.Controls.Add(this.progressBar);
        this.groupBxStatus.Location = new System.Drawing.Point(3, 303);
        this.groupBxStatus.Name = "groupBxStatus";
        this.groupBxStatus.Size = new System.Drawing.Size(497, 41);
        this.groupBxStatus.TabIndex = 0;
        this.groupBxStatus.TabStop = false;
        this.groupBxStatus.Text = "Activity Status";
        // 
        // progressBar
        // 
        this.progressBar.Dock = System.Windows.Forms.DockStyle.Fill;
        this.progressBar.Location = new System.Drawing.Point(3, 16);
        this.progressBar.Name = "m_progressBarStatus";
        this.progressBar.Size = new System.Drawing.Size(491, 22);
        this.progressBar.Step = 5;
        this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
        this.progressBar.TabIndex = 5;
        // 
        // navigationTree
        // 
        this.navigationTree.Location = new System.Drawing.Point(3, 3);
        this.navigationTree.Name = "treeviewInfo";
        this.navigationTree.Size = new System.Drawing.Size(497, 294);
        this.navigationTree.TabIndex = 1;
        // 
        // MainForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(527, 386);
        this.Controls.Add(this.tablePanelMain);
        this.Controls.Add(this.NavMenu);
        this.MainMenuStrip = this.NavMenu;
        this.Name = "FormMain";
        this.Text = "PreK12.NET Installer";
        this.NavMenu.ResumeLayout(false);
        this.NavMenu.PerformLayout();
        this.tablePanelMain.ResumeLayout(false);
        this.groupBxStatus.ResumeLayout(false);
        this.ResumeLayout(false);
        this.PerformLayout();

    }//InitializeComponent
}//class
