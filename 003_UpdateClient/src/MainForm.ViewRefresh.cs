/*
 * Validates startup folders, refreshes the view and builds the window title for the main form.
 * CheckPrerequisites and EnsureWorkingDirectory each resolve a folder path and return false after
 * showing a message box when it is unusable. Those boxes frame the path or the chain of exception
 * messages. RefreshView updates the instance and runs the startup check, and can call StopWorker
 * with XmlStore tracing on. It then runs an archive job under a wait cursor. UpdateTitle moves
 * itself to the UI thread and sets Text from BuildTitle, which joins a cached prefix with network
 * and login descriptions.
 */
using System;
using System.IO;
using System.Net.NetworkInformation;
using System.Windows.Forms;

public partial class MainForm : System.Windows.Forms.Form
{
    /// <summary>
    /// Returns true only when the documents folder resolves, is non-empty, contains no invalid path
    /// characters and exists; every failing check shows its own framed message and returns false.
    /// </summary>
    private static bool CheckPrerequisites()
    {
        // パス
        string uncFilepath = null;


        // 設定ファイル1行目
        string firstLine = "---------- start of contents of file LoginConfig.xml 1 ----------";
        string lastLine = "----------- end of contents of file LoginConfig.xml 3 -----------" + Environment.NewLine + Environment.NewLine;
        string nl = Environment.NewLine;
        string title = "verifyLoginConfig";
        try
        {
            uncFilepath = FolderLocator.ResolveFolderKind(FolderLocator.FolderKind.Documents);
        }
        catch (Exception ex)
        {
            string work = firstLine + nl + nl;
            // Walks the exception and its inner exceptions, putting each message on its own line
            // and stopping at the first null message; an outer "A" with an inner "B" yields "A",
            // newline, "B", newline.
            while (ex != null)
            {
                if (ex.Message != null)
                {
                    work += ex.Message;
                    // A newline is added only when the message lacks one, so messages that already
                    // end with one are not double-spaced.
                    if (!work.EndsWith(nl))
                    {
                        work += nl;
                    }
                }
                else
                {
                    break;
                }
                ex = ex.InnerException;
            }
            work += nl + lastLine;
            MessageBox.Show(work, title, MessageBoxButtons.OK);
            return false;
        }

        if (string.IsNullOrEmpty(uncFilepath))
        {
            string message = firstLine + "null or empty" + nl + nl + lastLine;
            MessageBox.Show(message, title, MessageBoxButtons.OK);
            return false;
        }

        // IndexOfAny returns -1 when no invalid character is present, so any index of zero or more
        // rejects the path.
        if (uncFilepath.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
        {
            string message = firstLine + nl + nl + uncFilepath + nl + nl + lastLine;
            MessageBox.Show(message, title, MessageBoxButtons.OK);
            return false;
        }

        // The folder is only checked here, never created.
        if (!Directory.Exists(uncFilepath))
        {
            string message = firstLine + nl + nl + uncFilepath + nl + nl + lastLine;
            MessageBox.Show(message, title, MessageBoxButtons.OK);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Unlike CheckPrerequisites, this creates the configured directory when it is missing; an
    /// exception from reading the path or creating the directory leads to a message box and false.
    /// </summary>
    private static bool EnsureWorkingDirectory()
    {
        // パス
        string configDirPath;

        // 設定ファイル1行目
        string firstLine = "Contents of file 0 is";
        string nl = Environment.NewLine;
        string title = "verifyLoginConfig";

        try
        {
            configDirPath = ConfigFile.GetText();

            if (!Directory.Exists(configDirPath))
            {
                Directory.CreateDirectory(configDirPath);
            }
        }
        catch (Exception ex)
        {
            string work = firstLine + nl + nl;
            work = work + ConfigFile.GetText() + nl + nl;
            work = work + firstLine + nl + nl;
            while (ex != null)
            {
                if (ex.Message != null)
                {
                    work += ex.Message;
                    if (!work.EndsWith(nl))
                    {
                        work += nl;
                    }
                }
                else
                {
                    break;
                }
                ex = ex.InnerException;
            }
            work += nl;
            MessageBox.Show(work, title, MessageBoxButtons.OK);
            return false;
        }

        return true;
    }

    private void StopWorker()
    {
        // Does nothing when gridLoader is null, as does StartWorker.
        if (gridLoader != null)
        {
            gridLoader.Redisplay();
        }
    }

    private void StartWorker()
    {
        if (gridLoader != null)
        {
            gridLoader.Reload();
        }
    }

    private void RefreshView()
    {
        GetInstance().Update();
        AuthManager.RunStartupCheck();

        // Runs only above five seconds, so 5.0 skips and 5.1 enters; tracing is switched on just
        // for the StopWorker call.
        if (ResultGridPresenter.ElapsedSeconds > 5D)
        {
            XmlStore.TraceEnabled = true;
            this.StopWorker();
            XmlStore.TraceEnabled = false;
        }

        // A null or empty page title ends the refresh before the wait cursor or archive job.
        if (string.IsNullOrEmpty(GetPageTitle()))
        {
            return;
        }

        try
        {
            // The finally block restores the default cursor even when Refresh or Run throws.
            Cursor.Current = Cursors.WaitCursor;
            GetInstance().Refresh();
            LogInfo(GetPageTitle());
            GetPageTitle();
            string label = null;
            bool verbose = ViewModes.IsVerbose();
            ArchiveJob.CreateDefault().Run(GetPageTitle(), GetPageTitle(), label, verbose, false, false, true, null);
        }
        catch (Exception ex)
        {
            // Errors are logged and not rethrown, so callers carry on after a failed refresh.
            LogError("");
            LogError(ex.Message);
        }
        finally
        {
            Cursor.Current = Cursors.Default;
        }
    }

    private string BuildTitle()
    {
        // The prefix is built once and cached: host label, "    V", product version and six
        // spaces, e.g. "Host    V1.2.3      " for version 1.2.3.
        if (string.IsNullOrEmpty(exportFileName))
        {
            exportFileName = AppStrings.HostLabel + "    V" +
                             System.Windows.Forms.Application.ProductVersion +
                             "      ";
        }

        ActionKind networkState = NetworkMonitor.GetState();
        UtilityCommon.eLoginState loginState = AuthManager.GetLoginState();
        string title = null;

        // Only the Connected and default network states set a title; any other network or login
        // combination returns null. Connected with LocalLogin, and default with ServerLogin, leave
        // out the network description.
        if (networkState == ActionKind.Connected)
        {
            if (loginState == default(UtilityCommon.eLoginState))
            {
                title = exportFileName + NetworkMonitor.DescribeState(networkState) + AuthManager.DescribeLoginState(loginState);
            }
            else if (loginState == UtilityCommon.eLoginState.LocalLogin)
            {
                title = exportFileName + AuthManager.DescribeLoginState(loginState);
            }
            else if (loginState == UtilityCommon.eLoginState.ServerLogin)
            {
                title = exportFileName + NetworkMonitor.DescribeState(networkState) + AuthManager.DescribeLoginState(loginState);
            }
        }
        else if (networkState == default(ActionKind))
        {
            if (loginState == default(UtilityCommon.eLoginState))
            {
                title = exportFileName + NetworkMonitor.DescribeState(networkState) + AuthManager.DescribeLoginState(loginState);
            }
            else if (loginState == UtilityCommon.eLoginState.LocalLogin)
            {
                title = exportFileName + NetworkMonitor.DescribeState(networkState) + AuthManager.DescribeLoginState(loginState);
            }
            else if (loginState == UtilityCommon.eLoginState.ServerLogin)
            {
                title = exportFileName + AuthManager.DescribeLoginState(loginState);
            }
        }

        return title;
    }

    private void UpdateTitle()
    {
        // Off the UI thread, the method queues itself with BeginInvoke and blocks on EndInvoke
        // until the UI thread has run it.
        if (this.InvokeRequired)
        {
            IAsyncResult result = this.BeginInvoke(new PrivateValueHolder(this.UpdateTitle));
            this.EndInvoke(result);
            return;
        }

        // Exceptions from BuildTitle or Update are swallowed, leaving the previous title shown.
        try
        {
            this.Text = this.BuildTitle();
            this.Update();
        }
        catch
        {
        }
    }

    private void OnTabShortcut(object sender, System.Windows.Forms.KeyEventArgs e)
    {
        try
        {
            Keys key = e.KeyCode;
            // Only Alt alone with 1 to 3 matches; subtracting D1 maps 1, 2 and 3 to tab indexes 0,
            // 1 and 2, and a missing tab's exception is swallowed.
            if (key >= Keys.D1 && key <= Keys.D3 && e.Modifiers == Keys.Alt)
            {
                this.mainTabs.SelectTab((int)e.KeyCode - (int)Keys.D1);
            }
        }
        catch (Exception)
        {
        }
    }

    private void CheckConnection()
    {
        LogInfo("");
        string protocolMode = AppStrings.DefaultProtocolMode;
        try
        {
            // Throwing here routes an unavailable network into the same log-and-message path as
            // other failures.
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                throw new Exception("");
            }

            // An expired result is only logged; no other action follows.
            if (new BrowseUrlAction("", protocolMode).IsExpired())
            {
                LogInfo(protocolMode);
            }
        }
        catch (Exception ex)
        {
            LogError(protocolMode);
            LogError(ex.Message);
            MessageBox.Show(protocolMode + ex.Message, "", MessageBoxButtons.OK);
        }
    }
}
