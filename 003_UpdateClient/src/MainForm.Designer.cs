using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

// The designer part: the controls and menus the MainForm pieces use, and the menu items wired to their handlers.
public partial class MainForm : Form
{
    private IContainer components = null;
    private MenuStrip mainMenu;
    private ToolStripMenuItem x64MenuItem;
    private ToolStripMenuItem allMenuItem;
    private TabControl mainTabs;
    private TabPage SystemInfo;
    private TabPage activeTab;
    private TreeView navTree;
    private RichTextBox logBox;
    private DataGridView pageGrid;
    private ProgressBar loadProgress;
    private PictureBox resultsPicture;

    public MainForm()
    {
        InitializeComponent();
        instance = this;
        FilterModeB += new LogHandler(OnLogEntry);
        RunStartup();
        InitializeViewModeMenu();
        Load += new EventHandler(ConfigureWindow);
    }

    private void InitializeComponent()
    {
        components = new Container();
        mainMenu = new MenuStrip();
        mainTabs = new TabControl();
        SystemInfo = new TabPage();
        activeTab = new TabPage();
        navTree = new TreeView();
        logBox = new RichTextBox();
        pageGrid = new DataGridView();
        loadProgress = new ProgressBar();
        resultsPicture = new PictureBox();
        SuspendLayout();

        ToolStripMenuItem fileMenu = AddMenu("&File");
        AddItem(fileMenu, "Open data folder", OpenDataFolder);
        AddItem(fileMenu, "E&xit", ExitApplication2);
        AddItem(fileMenu, "Log in", ResetConfiguration);
        AddItem(fileMenu, "Log out", SaveChanges);
        AddItem(fileMenu, "Close", ExitApplication);

        ToolStripMenuItem viewMenu = AddMenu("&View");
        x64MenuItem = AddItem(viewMenu, "x86-x64", SelectX64View);
        allMenuItem = AddItem(viewMenu, "All", SelectAllView);
        AddItem(viewMenu, "Refresh details", LoadSettings);
        AddItem(viewMenu, "Refresh counts", SaveSettings);
        AddItem(viewMenu, "Start-up run", ApplyDefaults);

        ToolStripMenuItem prerequisitesMenu = AddMenu("&Prerequisites");
        AddItem(prerequisitesMenu, ".NET Framework 4.8", CheckDotNetRequirement);
        AddItem(prerequisitesMenu, "VC++ 2005 SP1 x86", CheckVcRedist2005x86);
        AddItem(prerequisitesMenu, "VC++ 2005 SP1 x64", CheckVcRedist2005x64);
        AddItem(prerequisitesMenu, "VC++ 2010 SP1 x86", CheckVcRedist2010X86Sp1);
        AddItem(prerequisitesMenu, "VC++ 2010 SP1 x64", CheckVcRedist2010X64Sp1);
        AddItem(prerequisitesMenu, "VC++ 2012 Update 4 x86", CheckVcRedist2012X86Update4);
        AddItem(prerequisitesMenu, "VC++ 2012 Update 4 x64", CheckVcRedist2012X64Update4);
        AddItem(prerequisitesMenu, "VC++ 2022 x86", CheckVcRedist2022X86);
        AddItem(prerequisitesMenu, "VC++ 2022 x64", CheckVcRedist2022X64);

        ToolStripMenuItem toolsMenu = AddMenu("&Tools");
        AddItem(toolsMenu, "Environment report", ShowEnvironmentReport);
        AddItem(toolsMenu, "Proxy settings", EditProxySettings);
        AddItem(toolsMenu, "Connection test", RunConnectionTest);
        AddItem(toolsMenu, "Network check", ResetDefaults);
        AddItem(toolsMenu, "Check for updates", ApplyAndClose);
        AddItem(toolsMenu, "Host test 1", TestFirstHost);
        AddItem(toolsMenu, "Host test 2", TestSecondHost);
        AddItem(toolsMenu, "Server check 1", CheckFirstServer);
        AddItem(toolsMenu, "Server check 2", CheckSecondServer);
        AddItem(toolsMenu, "Network adapters", CheckFirstAccount);
        AddItem(toolsMenu, "Network availability", CheckSecondAccount);
        AddItem(toolsMenu, "Application settings", EditAppSettings);
        AddItem(toolsMenu, "WCF settings", EditWcfSettings);
        AddItem(toolsMenu, "HTTPS proxy settings", EditProxySettings2);
        AddItem(toolsMenu, "PC report", ShowPcReport);
        AddItem(toolsMenu, "Clear log", OnConfirmClick);
        AddItem(toolsMenu, "Data folder", OnEnableClick);
        AddItem(toolsMenu, "Browse folder", OnRefreshClick);

        ToolStripMenuItem helpMenu = AddMenu("&Help");
        AddItem(helpMenu, "Help", OpenHelpLink);
        AddItem(helpMenu, "Support", OpenSupportPage);
        AddItem(helpMenu, "Documentation", OpenDocumentation);
        AddItem(helpMenu, "User guide", SaveSettings2);
        AddItem(helpMenu, "Licence", CancelChanges);
        AddItem(helpMenu, "Options", ShowAdvancedOptions);
        AddItem(helpMenu, "About", ShowAbout);
        AddItem(helpMenu, "About box", ShowAboutBox);

        pageGrid.Dock = DockStyle.Fill;
        pageGrid.AllowUserToAddRows = false;
        pageGrid.ReadOnly = true;
        resultsPicture.Dock = DockStyle.Bottom;
        SystemInfo.Controls.Add(pageGrid);
        SystemInfo.Controls.Add(resultsPicture);
        SystemInfo.Text = "Software";
        logBox.Dock = DockStyle.Fill;
        logBox.ReadOnly = true;
        navTree.Dock = DockStyle.Left;
        activeTab.Controls.Add(logBox);
        activeTab.Controls.Add(navTree);
        activeTab.Text = "Log";
        mainTabs.Dock = DockStyle.Fill;
        mainTabs.TabPages.Add(SystemInfo);
        mainTabs.TabPages.Add(activeTab);
        loadProgress.Dock = DockStyle.Bottom;

        ClientSize = new Size(800, 560);
        Controls.Add(mainTabs);
        Controls.Add(loadProgress);
        Controls.Add(mainMenu);
        MainMenuStrip = mainMenu;
        Text = "UpdateClient";
        KeyPreview = true;
        KeyDown += new KeyEventHandler(OnTabShortcut);
        mainTabs.Selected += new TabControlEventHandler(HandleTabChanged);
        ResumeLayout(false);
        PerformLayout();
    }

    // the report routines of the environment (frameworks, process, system) into the log tab
    private void ShowEnvironmentReport(object sender, EventArgs e)
    {
        SelectTab(activeTab);
        ReadFrameworkVersions();
        LogProcessDetails();
        LogEnvironmentDetails();
    }

    private ToolStripMenuItem AddMenu(string text)
    {
        ToolStripMenuItem menu = new ToolStripMenuItem(text);
        mainMenu.Items.Add(menu);
        return menu;
    }

    private static ToolStripMenuItem AddItem(ToolStripMenuItem menu, string text, EventHandler handler)
    {
        ToolStripMenuItem item = new ToolStripMenuItem(text);
        if (handler != null)
            item.Click += handler;
        menu.DropDownItems.Add(item);
        return item;
    }
}
