/*
 * Holds the main form's menu and button handlers. The proxy handler reads an XML template from
 * resources and copies the proxy settings held at PathKey in ActiveConfig. It lets the user edit
 * them in a PropertyEditorForm and writes them back only when they differ, then repopulates the
 * configuration and shuts the session down. The connection test loads a page and parses it into
 * XmlSettings, then shows success or a formatted error code in a message box. The other handlers
 * switch to the active tab before running a diagnostics object, open links, show dialogs or exit
 * the application.
 */
#region
using System;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using XmlProperty;
#endregion

public partial class MainForm : System.Windows.Forms.Form
{
    #region Proxy Settings
    private void EditProxySettings(object sender, EventArgs e)
    {
        NotifyEmptyInfo();
        LogInfo(Localizer.b("", 2));

        // Without an active configuration there is no node at PathKey to read or write, so the
        // handler logs and stops before loading the template.
        if (ActiveConfig == null)
        {
            LogError(logPrefix + Localizer.b("", 2));
            return;
        }

        try
        {
            string template = UpdateClient.Properties.Resources.Ftps_Proxy_settings;
            XmlDocument templateDocument = new XmlDocument();
            templateDocument.LoadXml(template);
            XmlElement templateRoot = templateDocument.DocumentElement;

            // The clone is kept for the later equality check and diff, and editing a copy means a
            // cancelled dialog leaves ActiveConfig's node as it was.
            ProxyConfig original = ProxyConfig.FromXmlNode(ActiveConfig.FindNode(PathKey)).Clone();
            original.RefreshState();

            XmlConfigNode configNode = XmlConfigNode.FromNode(original.SettingsNode());
            // The editor receives the element that configNode returns, which is why configNode,
            // not ActiveConfig, is reloaded and read after the dialog closes.
            XmlElement settingsElement = (XmlElement)(object)configNode.GetEditedNode();

            PropertyEditorForm editor = new PropertyEditorForm(templateRoot, settingsElement);
            editor.centerToScreen();
            if (((Form)editor).ShowDialog() != DialogResult.OK)
            {
                LogInfo(logPrefix + Localizer.b("", 2));
                return;
            }

            // LoadNode and TransformValues run before FromXmlNode so that the parsed ProxyConfig
            // reflects what the dialog left in the node.
            configNode.LoadNode();
            configNode.TransformValues();
            ProxyConfig edited = ProxyConfig.FromXmlNode(configNode.GetEditedNode());

            // Unchanged settings end here, so confirming the dialog without edits neither rewrites
            // the configuration nor ends the session.
            if (ProxyConfig.AreEqual(original, edited))
            {
                LogInfo(logPrefix + Localizer.b("", 2));
                return;
            }

            LogInfo(logPrefix + Localizer.b("", 2));
            LogInfo(ProxyConfig.DiffReport(original, edited, WarningPrefix));
            NotifyEmptyInfo();
            edited.GetText();
            // Order matters here: the edited values go into the live node first, Populate runs
            // next, and only then are the connection settings re-read from that node and logged
            // before the session is shut down.
            edited.CopyTo(ActiveConfig.FindNode(PathKey));
            ActiveConfig.Populate();
            LogInfo(ConnectionSettings.FromSettingsNode(ActiveConfig.FindNode(PathKey), true).ToLogLine());
            this.ShutdownSession();
        }
        catch (Exception ex)
        {
            // Any failure is logged as two lines, the second ending with the exception message; if
            // it happens after CopyTo, the node at PathKey already holds the edited values.
            LogError(logPrefix + Localizer.b("", 2));
            LogError(logPrefix + Localizer.b("", 2) + ex.Message);
        }
    }
    #endregion

    #region Connection Test
    private void RunConnectionTest(object sender, EventArgs e)
    {
        string caption = Localizer.b("", 14);
        string failurePrefix = Localizer.b("", 14);
        // Every branch below assigns message before the box is shown, and succeeded becomes true
        // only in the branch where ReadKind returns the default ErrorCode2; it alone picks the
        // icon.
        string detail = null;
        string message = null;
        bool succeeded = false;

        try
        {
            string pageName = null;
            // pageName is filled through the ref argument and is later shortened by
            // TruncateAtMarker for the success text.
            string page = PageLoader2.LoadPage(ref pageName);

            if (string.IsNullOrEmpty(page))
            {
                detail = Localizer.b("", 14);
                message = failurePrefix + detail;
                LogError(logPrefix + detail);
            }
            else
            {
                XmlSettings settings = XmlSettings.FromXml(page);
                if (settings == null)
                {
                    detail = Localizer.b("", 14);
                    LogError(logPrefix + detail);
                    message = failurePrefix + detail;
                }
                else
                {
                    ErrorCode2 result = settings.ReadKind();
                    // The default ErrorCode2 value counts as success; any other value is formatted
                    // and reported as a failure.
                    if (result == default(ErrorCode2))
                    {
                        StringBuilder builder = new StringBuilder();
                        builder.AppendLine(Localizer.b("", 14));
                        builder.AppendLine("");
                        builder.AppendLine(Localizer.b("", 14) + TruncateAtMarker(pageName));
                        message = builder.ToString();
                        LogInfo(message);
                        succeeded = true;
                    }
                    else
                    {
                        detail = ConfigStrings.FormatErrorCode(result);
                        LogError(logPrefix + detail);
                        // The failure prefix is added only when the formatted text lacks it, so it
                        // never appears twice.
                        message = detail.Contains(failurePrefix) ? detail : failurePrefix + detail;

                        // Proxy-related codes get one more localized line, written through
                        // LogDetail and appended to the message.
                        if (ConfigStrings.IsProxyError(result))
                        {
                            detail = Localizer.b("", 14);
                            LogDetail(logPrefix + detail);
                            message = message + Localizer.b("", 14) + detail;
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // An exception from loading or parsing replaces any message built so far with the
            // prefix and the exception text.
            message = failurePrefix + ex.Message;
            LogError(logPrefix + ex.Message);
        }

        MessageBox.Show(message, caption, MessageBoxButtons.OK,
            succeeded ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
    }

    /// <summary>
    /// Returns the text before the first case-insensitive occurrence of a marker. Null comes back
    /// as null. A marker that is absent (index -1) or at the very start (index 0) leaves the text
    /// whole. For example, a marker found at index 10 yields the first 10 characters.
    /// </summary>
    private static string TruncateAtMarker(string text)
    {
        string result = text;
        if (result == null)
            return result;

        int index = result.IndexOf(Localizer.b("", 3), StringComparison.InvariantCultureIgnoreCase);
        if (index <= 0)
            return result;

        result = result.Substring(0, index);
        return result;
    }
    #endregion

    #region Help Links
    private void OpenHelpLink(object sender, EventArgs e)
    {
        LinkNoticeDialog.TryOpenUrl(AppStrings.HostLabel);
    }

    private void OpenSupportPage(object sender, EventArgs e)
    {
        LinkNoticeDialog.TryOpenUrl(AppStrings.TimeoutLabel);
    }

    private void OpenDocumentation(object sender, EventArgs e)
    {
        LinkNoticeDialog.TryOpenUrl(AppStrings.RetryLabel);
    }
    #endregion

    #region Diagnostics
    private void TestFirstHost(object sender, EventArgs e)
    {
        // Each diagnostics handler first switches to activeTab and then calls one method on a
        // newly created object, so nothing is kept between clicks.
        this.SelectTab(this.activeTab);
        DiagnosticsRunner runner = new DiagnosticsRunner();
        runner.RunDiagnostics();
    }

    private void TestSecondHost(object sender, EventArgs e)
    {
        this.SelectTab(this.activeTab);
        DiagnosticsRunner runner = new DiagnosticsRunner();
        runner.RunChecks();
    }

    private void CheckFirstServer(object sender, EventArgs e)
    {
        this.SelectTab(this.activeTab);
        NetworkDiagnostics diagnostics = new NetworkDiagnostics();
        diagnostics.Run();
    }

    private void CheckSecondServer(object sender, EventArgs e)
    {
        this.SelectTab(this.activeTab);
        NetworkDiagnostics diagnostics = new NetworkDiagnostics();
        diagnostics.Initialize();
    }

    private void CheckFirstAccount(object sender, EventArgs e)
    {
        this.SelectTab(this.activeTab);
        ConnectivityChecker checker = new ConnectivityChecker();
        checker.RunNetworkDiagnostics();
    }

    private void CheckSecondAccount(object sender, EventArgs e)
    {
        this.SelectTab(this.activeTab);
        ConnectivityChecker checker = new ConnectivityChecker();
        checker.ValidateRequirements();
    }
    #endregion

    #region Menu Actions
    private void ResetDefaults(object sender, EventArgs e)
    {
        this.CheckConnection();
    }

    private void ValidateInputs(object sender, EventArgs e)
    {
    }

    private void ShowAdvancedOptions(object sender, EventArgs e)
    {
        this.ShowOptionsDialog();
    }

    private void ShowAbout(object sender, EventArgs e)
    {
        MessageBox.Show(Localizer.b("", 15) + AppConstants.SecondaryKey, Localizer.b("", 15));
    }

    private void ApplyAndClose(object sender, EventArgs e)
    {
        ClearRegistryEntries(true);
    }

    private void SaveSettings2(object sender, EventArgs e)
    {
        this.OpenUserGuide();
    }

    private void CancelChanges(object sender, EventArgs e)
    {
        this.OpenLicenseFile();
    }

    /// <summary>
    /// Any exception from creating or showing AboutForm2 is swallowed, so a failing dialog leaves
    /// the form running without a message.
    /// </summary>
    private void ShowOptionsDialog()
    {
        try
        {
            AboutForm2 dialog = new AboutForm2();
            dialog.ShowDialog();
        }
        catch (Exception) { }
    }
    #endregion

    #region Close
    private void ExitApplication2(object sender, EventArgs e)
    {
        string target = AppStrings.DefaultAccessMode;
        // The target is shown in a message box before it is opened. Update repaints the form
        // before Application.Exit ends the message loop.
        MessageBox.Show(Localizer.b("", 6) + target);
        LinkNoticeDialog.OpenUrl(target);
        this.Update();
        Application.Exit();
    }
    #endregion

    #region Proxy Probe
    private void ProbeProxy(string address)
    {
        try
        {
            // RecordFailure runs only while hasFailed is false, and any exception it throws is
            // logged as info instead of propagating to the caller.
            if (!hasFailed)
            {
                this.RecordFailure(Localizer.b("", 11));
            }
        }
        catch (Exception ex)
        {
            LogInfo(Localizer.b("", 11) + ex.Message);
        }
    }
    #endregion
}
