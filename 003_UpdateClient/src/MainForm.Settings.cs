using System.Windows.Forms;

// The settings editors' own members: the keys of the application and WCF settings nodes of the loaded
// configuration (the proxy node's is PathKey), and the WCF channel options read after an edit.
public partial class MainForm : Form
{
    private static readonly string AppSettingsKey = "AppSettings";
    private static readonly string WcfSettingsKey = "WcfSettings";
    public static ChannelOptions ActiveProfile;
}
