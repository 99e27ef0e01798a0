/*
 * Menu and editor handlers for the main form. Most report through LogInfo, LogError and
 * NotifyEmptyInfo. The view-mode handlers tick the clicked menu item, store the new mode in
 * ViewModes, and restart the worker only when the mode actually changed. The three settings
 * editors share one pattern: stop when ActiveConfig is null, take a snapshot, show a modal editor,
 * and compare the result with the snapshot. Only when they differ do they log the difference,
 * update ActiveConfig-derived state and call ShutdownSession. Exceptions inside the editors and
 * OpenDataFolder are caught and logged, not rethrown.
 */
extern alias Installer;
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using UpdateClient.Properties;

using XmlProperty;


public partial class MainForm : Form
{
    /// <summary>
    /// Resolves the app-data path, creates the folder if it is absent, then starts an external
    /// process with that path as its argument. If creating the folder fails, the handler logs and
    /// returns early. A launch that throws or whose Start returns false is logged. Once
    /// GetAppDataPath has returned, every path calls NotifyEmptyInfo once before leaving.
    /// </summary>
    private void OpenDataFolder(object A_0, EventArgs A_1)
    {
        string s;

        ProcessStartInfo a;

        s = GetAppDataPath();

        try
        {
            // A folder is created only when it is missing. An existing folder goes straight to the
            // launch.
            if (!Directory.Exists(s))
            {
                LogInfo("");
                LogInfo(string.Format("", logPrefix, s));
                try
                {
                    LogInfo(string.Format("{0}creating folder...", logPrefix));
                    // CreateDirectory also builds any missing parent folders, so a nested path
                    // needs no extra steps.
                    Directory.CreateDirectory(s);
                    LogInfo(string.Format("{0}folder has been created", WarningPrefix));
                }
                catch (Exception ef)
                {
                    LogError(string.Format("folder creation failed ({0}) - contact your support team ({1})",
                        WarningPrefix, ef.Message));
                    NotifyEmptyInfo();
                    // Returns without launching, because there is no folder to open.
                    return;
                }
            }

            a = new ProcessStartInfo("ticket", s);
            // With UseShellExecute false, the file name is run directly as an executable rather
            // than resolved through shell file associations.
            a.UseShellExecute = false;

            // Start returns false when no new process resource was started, and that case is
            // logged rather than thrown.
            if (!new Process {StartInfo = a}.Start())
                LogError(string.Format("", logPrefix));
        }
        catch (Exception e)
        {
            LogError(string.Format("{0}Attempt to launch ticket.exe failed - {1}", logPrefix, e.Message));
        }

        NotifyEmptyInfo();
    }

    // the data folder, opened as the File item opens it
    private void OpenDataFolder(bool A_0)
    {
        // Forwards to the event handler with this form as the sender. The bool argument is not
        // used.
        OpenDataFolder(this, EventArgs.Empty);
    }

    private void ExitApplication(object A_0, EventArgs A_1)
	{
		// Close raises the form's closing events, so any FormClosing handlers run before the form
		// goes away.
		Close();
	}

	private void ShowAboutBox(object A_0, EventArgs A_1)
	{
		StopWorker();
	}

	private void SelectX64View(object A_0, EventArgs A_1)
	{
        // The checkmarks are set first, and any exception they throw is swallowed so the mode
        // switch still goes ahead.
        try
        {
		    x64MenuItem.Checked = true;
		    allMenuItem.Checked = false;
		} catch {}

        LogInfo("switched to X86-x64 view, reloading...");

		// The reload is skipped when x64 is already the current mode. A repeated click therefore
		// only updates the checkmarks and writes the log line.
		switch(ViewModes.GetViewMode())
		{
		case UtilityCommon.eViewMode.x64:
			break;
		default:
            // The mode is stored before RestoreViewModeMenu and StartWorker run, so ViewModes
            // already holds the new value when they are called.
            ViewModes.SetViewMode(UtilityCommon.eViewMode.x64);
            RestoreViewModeMenu();
            StartWorker();
			break;
		}
	}
	private void SelectAllView(object A_0, EventArgs A_1)
	{
        try
        {
		    x64MenuItem.Checked = false;
		    allMenuItem.Checked = true;
		} catch {}

        LogInfo("switched to All view, reloading...");

		// Same guard as the x64 handler: only a switch from another mode triggers a reload.
		switch(ViewModes.GetViewMode())
		{
		case UtilityCommon.eViewMode.All:
			break;
		default:
            ViewModes.SetViewMode(UtilityCommon.eViewMode.All);
            RestoreViewModeMenu();
            StartWorker();
			break;
		}
	}
	private void ResetConfiguration(object A_0, EventArgs A_1)
	{
		AuthManager.RequestLogin();
	}
	private void SaveChanges(object A_0, EventArgs A_1)
	{
		// The login state is read before Logout, and any nonzero state counts as logged in.
		bool loggedIn = AuthManager.GetLoginState() != 0;
		AuthManager.Logout();
		SettingsStore.Refresh();
		// Without a prior login, the handler ends after the logout and refresh, and nothing is
		// restarted.
		if (!loggedIn) return;

		// Tracing is switched on only around the StartWorker call.
		XmlStore.TraceEnabled = true;
		StartWorker();
		XmlStore.TraceEnabled = false;

		// The dialog below appears only when compression is enabled in ViewModes.
		if (!ViewModes.IsCompress()) return;

		StringBuilder sb = new StringBuilder();
		sb.AppendLine("");
		sb.AppendLine();
		sb.AppendLine("");

		ConfirmDialog a = new ConfirmDialog();
		a.Title = "";
		a.Body = sb.ToString();
		a.IsChecked = false;
		a.CheckLabel = "";
		a.Buttons = MessageBoxButtons.OK;
		a.ApplyContent();
		// Closing the dialog any way other than OK leaves the compression setting unchanged.
		if (a.ShowDialog() != DialogResult.OK) return;

		if (a.IsChecked)
			ViewModes.SetCompress(false);
	}
	private void LoadSettings(object A_0, EventArgs A_1)
	{
		// Switches to the default tab before reloading the grid rows. SaveSettings does the same
		// but uses the sorted reload.
		ShowDefaultTab();
		gridLoader.RefreshRows();
	}
	private void SaveSettings(object A_0, EventArgs A_1)
	{
		ShowDefaultTab();
		gridLoader.RefreshRowsSorted();
	}
	private void ApplyDefaults(object A_0, EventArgs A_1)
	{
		gridLoader.RunStartupFlow();
	}
	/// <summary>
	/// Hands the live node under AppSettingsKey to a property editor built from the App_settings
	/// resource XML. It then compares ConnectionSettings3 snapshots loaded from that node before
	/// and after the dialog.
	/// </summary>
	private void EditAppSettings(object A_0, EventArgs A_1)
	{
        string s;
        UtilityCommon.eViewMode vm;
        ConnectionSettings3 cc, nc;
        XmlElement it;

        NotifyEmptyInfo();
        LogInfo("");

        if (ActiveConfig == null)
        {
            LogError(logPrefix + "cannot locate policy configuration - no policy assigned?");
            return;
        }

        try
        {
            s = Resources.App_settings;

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(s);
            XmlElement xe = doc.DocumentElement;

            // The view mode is captured here so that, at the end, the worker restarts only if the
            // edit changed the mode.
            vm = ViewModes.GetViewMode();
            // Both snapshots are loaded from the node the editor receives, so the second Load sees
            // whatever the editor changed.
            cc = ConnectionSettings3.Load(ActiveConfig.FindNode(AppSettingsKey));
            it = (XmlElement)ActiveConfig.FindNode(AppSettingsKey);
            PropertyEditorForm pef = new PropertyEditorForm(xe, it);
            pef.centerToScreen();
            if (((Form)pef).ShowDialog() != DialogResult.OK)
            {
                LogInfo(logPrefix + " - unknown error");
                return;
            }

            nc = ConnectionSettings3.Load(ActiveConfig.FindNode(AppSettingsKey));
            // An unchanged result ends here with a log line and no reload.
            if (ConnectionSettings3.AreEqual(cc, nc))
            {
                LogInfo(logPrefix);
                return;
            }

            LogInfo(" - configuration has been modified");
            LogInfo(ConnectionSettings3.Describe(cc, nc, WarningPrefix));
            NotifyEmptyInfo();
            // After a change, ActiveConfig is repopulated and ViewModes is rebuilt from its
            // document. Only then do the session shutdown and the menu restore run.
            ActiveConfig.Populate();
            ViewModes = ConnectionSettings4.SetDocument(ActiveConfig.GetDocument(), AppSettingsKey);
            LogInfo(ViewModes.GetText());
            ShutdownSession();
            RestoreViewModeMenu();
            ActiveConfig.Refresh();

            // For example, x64 before and All after restarts the worker, while x64 both times does
            // not.
            if (vm != ViewModes.GetViewMode())
                StartWorker();
        }
        catch (Exception e)
        {
            LogError(logPrefix);
            LogError(logPrefix + " - " + e.Message);
            return;
        }
    }
    /// <summary>
    /// Reads ProxySettings from the parent of the edited node and lets an item editor change a
    /// clone. On a change, it serializes the clone back into that parent, reloads the node and
    /// saves it under WcfSettingsKey.
    /// </summary>
    private void EditWcfSettings(object A_0, EventArgs A_1)
	{
        string s;
        XmlConfigNode kt0;
        XmlElement it;
        Installer::ProxySettings wcs, spc4;

        NotifyEmptyInfo();
        LogInfo("");

        if (ActiveConfig == null)
        {
            LogError(logPrefix + "cannot locate policy configuration - no policy assigned?");
            return;
        }

        try
        {
            s = WcfSettingsKey;

            kt0 = XmlConfigNode.FromNode(ActiveConfig.FindNode(s));

            it = kt0.GetEditedNode().ParentNode as XmlElement;
            wcs = new Installer::ProxySettings();
            UtilityCommon.PropertyGrid.Serializer.ReadObject(wcs, it, s);
            // The editor receives the clone, while wcs is kept for the comparison and the change
            // report.
            spc4 = (Installer::ProxySettings)wcs.Clone();

            ItemEditorForm pef = new ItemEditorForm(spc4);
            if (pef.ShowDialog() != DialogResult.OK)
            {
                LogInfo(logPrefix + " - unknown error");
                return;
            }

            if (Installer::ProxySettings.SettingsEqual(wcs, spc4))
            {
                LogInfo(logPrefix + " - policy is not modified");
                return;
            }

            LogInfo(logPrefix + " - configuration has been modified");
            LogInfo(wcs.BuildReport(spc4, logPrefix));

            UtilityCommon.PropertyGrid.Serializer.WriteObject(spc4, it, s);
            kt0.LoadNode();
            ConfigLoader3.FromNode(kt0.GetEditedNode()).SaveTo(ActiveConfig.FindNode(s));
            ShutdownSession();
            // ActiveProfile is rebuilt from the saved node after ShutdownSession, with the second
            // argument set to true.
            ActiveProfile = ChannelOptions.FromSettingsNode(ActiveConfig.FindNode(s), true);
            NotifyEmptyInfo();

            LogInfo(ActiveProfile.DescribeForLog());

            StopWorker();
        }
        catch (MissingMethodException e)
        {
            LogError(logPrefix);
            NotifyEmptyInfo();
            LogError(ExceptionFormatter.Describe(e, null));
            NotifyEmptyInfo();
            return;
        }
        catch (Exception e)
        {
            LogError(logPrefix);
            NotifyEmptyInfo();
            LogError(ExceptionFormatter.Describe(e, null));
            NotifyEmptyInfo();
            return;
        }
    }
    /// <summary>
    /// Unlike the app-settings editor, this one edits the settings node of a cloned ProxyConfig. It
    /// copies the result into ActiveConfig only when it differs from the clone.
    /// </summary>
    private void EditProxySettings2(object A_0, EventArgs A_1)
	{
        string s;
        ProxyConfig before, after;
        XmlConfigNode k;
        XmlElement xe;

        NotifyEmptyInfo();
        LogInfo("");

        if (ActiveConfig == null)
        {
            LogError(logPrefix + "cannot locate policy configuration - no policy assigned?");
            return;
        }

        try
        {
            s = Resources.Https_Proxy_settings;

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(s);

            XmlElement xe0 = doc.DocumentElement;

            before = ProxyConfig.FromXmlNode(ActiveConfig.FindNode(PathKey)).Clone();

            before.RefreshState();

            k = XmlConfigNode.FromNode(before.SettingsNode());

            xe = (XmlElement)k.GetEditedNode();

            PropertyEditorForm pef = new PropertyEditorForm(xe0, xe);

            pef.centerToScreen();
            if (((Form)pef).ShowDialog() != DialogResult.OK)
            {
                LogInfo(logPrefix + " - unknown error");
                return;
            }

            // The edited node is reloaded and its values transformed before "after" is built, so
            // the comparison uses the processed values.
            k.LoadNode();
            k.TransformValues();
            after = ProxyConfig.FromXmlNode(k.GetEditedNode());

            if (ProxyConfig.AreEqual(before, after))
            {
                LogInfo(logPrefix);
                return;
            }

            LogInfo(logPrefix);
            LogInfo(ProxyConfig.DiffReport(before, after, WarningPrefix));
            NotifyEmptyInfo();
            after.GetText();
            // The new settings are written into the node under PathKey, then ActiveConfig is
            // repopulated before the resolver line is built from that node.
            after.CopyTo(ActiveConfig.FindNode(PathKey));
            ActiveConfig.Populate();

            LogInfo(ProxyResolver.FromSettingsNode(ActiveConfig.FindNode(PathKey), true).ToLogLine());

            ShutdownSession();
        }
        catch (Exception e)
        {
            LogError(logPrefix);
            LogError(logPrefix + " - " + e.Message);
            return;
        }
    }
}
