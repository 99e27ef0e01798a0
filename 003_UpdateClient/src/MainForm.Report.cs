using System;
using System.Windows.Forms;

// The PC report's own members: the Tools item that runs it, the log command its confirmation sends, and the folder
// choice of its Refresh item.
public partial class MainForm : Form
{
    // the user's rights, the proxies and the clock, into the log tab
    private void ShowPcReport(object sender, EventArgs e)
    {
        SelectTab(activeTab);
        CollectReport();
        CheckProxy();
        ReportTimeZone();
    }

    // a command to the log's listeners (LogLevel.b: clear the log)
    private static void PublishProgress(LogLevel command)
    {
        RaiseMessage(new LogEntry(command));
    }

    // a folder chosen from the data folder on; the choice goes to the log
    private void BrowseForFolder()
    {
        using (FolderBrowserDialog dialog = new FolderBrowserDialog())
        {
            dialog.SelectedPath = GetAppDataPath();
            if (dialog.ShowDialog() == DialogResult.OK)
                LogInfo(logPrefix + dialog.SelectedPath);
        }
    }
}
