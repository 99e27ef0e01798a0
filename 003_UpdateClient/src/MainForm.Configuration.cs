using System;
using System.IO;
using System.Windows.Forms;

// The settings, help and check jobs' own members: the loaded configuration and its proxy node's key, the update
// check (behind the server sign-in), the guide and licence files beside the program, the end of the server session.
public partial class MainForm : Form
{
    public static ConfigStore3 ActiveConfig;
    private static readonly string PathKey = "ProxySettings";

    // the configuration the start loads: LoginConfig.xml in the data folder (the file its folder checks name) with the
    // application, proxy and WCF settings nodes; the view modes read its application settings, the downloader takes the
    // proxy and WCF nodes, the proxy diagnosis the proxy that the proxy node names
    private static void LoadConfiguration()
    {
        ConfigStore3.Configure(ConfigFile.GetText(), null, "LoginConfig.xml", "<configuration />", new FieldDescriptor[] { new FieldDescriptor(AppSettingsKey, 16, true, ConnectionSettings4.TryLoadSetting), new FieldDescriptor(PathKey, 9, true, ProxyConfig.HasSetting), new FieldDescriptor(WcfSettingsKey, null, false) });
        ActiveConfig = ConfigStore3.Load(ConfigStore3.FullPath);
        ViewModes = ConnectionSettings4.SetDocument(ActiveConfig.GetDocument(), AppSettingsKey);
        Downloader.FtpNode = Downloader.HttpNode = ActiveConfig.FindNode(PathKey);
        Downloader.SecureFtpNode = ActiveConfig.FindNode(WcfSettingsKey);
        ProxyResolver proxy = ProxyResolver.FromSettingsNode(Downloader.HttpNode, true);
        CertificateReportHandler.ProxyAddress = proxy.GetProxyHost();
        CertificateReportHandler.Port = proxy.GetProxyPort();
        CertificateReportHandler.Account = proxy.GetConfiguredProxyUser();
        CertificateReportHandler.Password = proxy.GetConfiguredProxyPassword();
    }

    private static void LogVerbose(string message)
    {
        RaiseMessage(new LogEntry(LogLevel2.e, message));
    }

    // a line that carries the registered entry (EntryRegistry) it names
    private static void LogWithSender(object sender, string message)
    {
        RaiseMessage(new LogEntry(sender, LogLevel2.a, message));
    }

    private static void LogDetail(string message)
    {
        RaiseMessage(new LogEntry(LogLevel2.d, message));
    }

    // the update check, quietly at the start and on request from the menu: the update server answers only a
    // signed-in user, so without the sign-in the check ends here
    private void ClearRegistryEntries(bool requested)
    {
        if (AuthManager.GetLoginState() != UtilityCommon.eLoginState.ServerLogin)
        {
            LogWarning(logPrefix + AuthManager.GetLoginStateLabel());
            if (requested)
                MessageDialog.ShowMessage(AuthManager.GetLoginStateLabel(), Text);
        }
    }

    private void OpenUserGuide()
    {
        LinkNoticeDialog.TryOpenUrl(Path.Combine(Application.StartupPath, "UserGuide.pdf"));
    }

    private void OpenLicenseFile()
    {
        LinkNoticeDialog.TryOpenUrl(Path.Combine(Application.StartupPath, "License.txt"));
    }

    // new connection settings take effect with the next sign-in
    private void ShutdownSession()
    {
        AuthManager.Logout();
    }
}
