/*
 * Writes a short environment report to the log and handles the check buttons for .NET Framework
 * 4.8 and for the 2005 and 2010 VC redistributables in x86 and x64 form. Each handler first asks
 * CompatibilityGate whether its entry already passes. If it does, the handler shows a notice and
 * returns. Otherwise it builds prompt text, hands it with a download target to BrowserLauncher,
 * logs when OpenInBrowser returns true, and then calls CompatibilityGate.Initialize. Handler
 * exceptions are logged twice through ReportError and shown in a message box, while
 * CollectDiagnostics drops its exceptions silently.
 */
using System;
using System.Text;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;

public partial class MainForm : Form
{
    // Checking the system type
    private void CollectDiagnostics()
    {
        // Every step sits inside one try, so the first exception ends the report and any lines
        // already sent through ReportInfo stay as they are.
        try
        {
            // checking the environment
            ReportStatus();
            ReportMessage("Checking your environment...", true);
            ReportStatus();
            // The machine name is written with the same LogPrefix as the OS lines below, so all
            // diagnostic lines share one prefix.
            ReportInfo(string.Format("{0}System Name : {1}", LogPrefix, Environment.MachineName));
            string description = OsInfo.GetOsDescription();
            string productName = OsInfo.GetProductName();

            // The product name is added only on Windows 10 and only when it is neither null nor
            // empty; for example, a null productName on Windows 10 falls to the else branch and
            // logs the description alone.
            if (OsInfo.IsWindows10() && !string.IsNullOrEmpty(productName))
            {
                ReportInfo(LogPrefix + Logger.Decode("", 9) + description + Logger.Decode("", 9) + productName);
            }
            else
            {
                ReportInfo(LogPrefix + Logger.Decode("", 9) + description);
            }

            // WMI details are logged whichever branch ran, as the last line of the report.
            ReportInfo(LogPrefix + Logger.Decode("", 9) + OsInfo.ReadWmiOsDetails());
        }
        catch
        { }
    }

    /// <summary>
    /// The gate test here is IsPermitted, and the second BrowserLauncher argument comes from
    /// DotNetFrameworkInfo.ToVersionName, where the redistributable handlers use
    /// AppFlags.GetDownloadUrl.
    /// </summary>
    private void CheckNet48Click(object sender, EventArgs e)
    {
        DotNetVersion dotnetVersion = DotNetVersion.NET_4_8_Full;

        try
        {
            // A true result ends the handler after the notice, so neither the browser nor
            // CompatibilityGate.Initialize is reached on this path.
            if (CompatibilityGate.IsPermitted(dotnetVersion))
            {
                MessageBox.Show(en.CancelMsgBoxDetails, en.InstallMsgBoxWindowTitleNDP);
                return;
            }

            StringBuilder builder = new StringBuilder();
            // AppendFormat treats the resource text as a format string, so a brace in it is read
            // as a format item and a malformed one throws FormatException into the catch below.
            builder.AppendFormat(en.InstallMsgBoxText);
            builder.AppendLine();

            // ReportInfo runs only when OpenInBrowser returns true; a false result skips the log
            // entry but still goes on to Initialize.
            if (new BrowserLauncher(builder.ToString(), DotNetFrameworkInfo.ToVersionName(dotnetVersion))
                     .OpenInBrowser())
            {
                ReportInfo(en.LogTextDownload
                    + EnumTextExtensions.ToDisplayName(dotnetVersion));
            }

            // Initialize runs only after the prompt path completes without an exception.
            CompatibilityGate.Initialize();
        }
        catch (Exception ex)
        {
            // The download line is logged as an error first and the exception message as a second
            // error, before the user sees both in one box captioned with en.CancelMsgBoxText.
            ReportError(en.LogTextDownload + EnumTextExtensions.ToDisplayName(dotnetVersion));

            ReportError(en.ExceptionPrompt + ex.Message);

            MessageBox.Show(en.InstallMsgBoxWindowTitleNDP
                                + EnumTextExtensions.ToDisplayName(dotnetVersion)
                                + en.ExceptionPrompt + ex.Message,
                                    en.CancelMsgBoxText, MessageBoxButtons.OK);

        }
    }

    
    /// <summary>
    /// Follows the same flow as the .NET handler, with IsEntryValid as the gate, the AppFlags
    /// description prefixed to the notice, and the download target taken from
    /// AppFlags.GetDownloadUrl.
    /// </summary>
    private void CheckVcr2005X86Click(object sender, EventArgs e)
    {
        VcRedistVersion dotnetVersion = VcRedistVersion.eVCR2005x86sp1;

        try
        {
            if (CompatibilityGate.IsEntryValid(dotnetVersion))
            {
                MessageBox.Show(AppFlags.GetDescription(dotnetVersion)
                                + en.CancelMsgBoxDetails, en.InstallMsgBoxWindowTitleNDP);
                return;
            }

            StringBuilder builder = new StringBuilder();
            // The description is placed between two copies of en.InstallMsgBoxText, and the whole
            // concatenation becomes the format string, so braces in the description are parsed as
            // format items too.
            builder.AppendFormat(en.InstallMsgBoxText +
                AppFlags.GetDescription(dotnetVersion) + en.InstallMsgBoxText);
            builder.AppendLine();
            // The two AppendLine calls leave a blank line between the heading text and the help
            // lines that follow.
            builder.AppendLine();
            builder.AppendLine(en.InstallMsgBoxCheckHelp);
            builder.AppendLine(en.CheckForUpdates1);
            if (new BrowserLauncher(builder.ToString(), AppFlags.GetDownloadUrl(dotnetVersion))
                     .OpenInBrowser())
            {
                ReportInfo(en.LogTextDownload
                    + AppFlags.GetDescription(dotnetVersion));
            }

            CompatibilityGate.Initialize();
        }
        catch (Exception ex)
        {
            ReportError(en.LogTextDownload + AppFlags.GetDescription(dotnetVersion));

            ReportError(en.ExceptionPrompt + ex.Message);

            MessageBox.Show(en.InstallMsgBoxWindowTitleNDP
                                + AppFlags.GetDescription(dotnetVersion)
                                + en.ExceptionPrompt + ex.Message,
                                    en.CancelMsgBoxText, MessageBoxButtons.OK);

        }
    }

    /// <summary>
    /// Works as the 2005 x86 counterpart does; only the VcRedistVersion value passed to the gate
    /// and to AppFlags differs.
    /// </summary>
    private void CheckVcr2005X64Click(object sender, EventArgs e)
    {
        VcRedistVersion dotnetVersion = VcRedistVersion.eVCR2005x64sp1;

        try
        {
            if (CompatibilityGate.IsEntryValid(dotnetVersion))
            {
                MessageBox.Show(AppFlags.GetDescription(dotnetVersion)
                                + en.CancelMsgBoxDetails, en.InstallMsgBoxWindowTitleNDP);
                return;
            }

            StringBuilder builder = new StringBuilder();
            builder.AppendFormat(en.InstallMsgBoxText +
                AppFlags.GetDescription(dotnetVersion) + en.InstallMsgBoxText);
            builder.AppendLine();
            builder.AppendLine();
            builder.AppendLine(en.InstallMsgBoxCheckHelp);
            builder.AppendLine(en.CheckForUpdates1);
            if (new BrowserLauncher(builder.ToString(), AppFlags.GetDownloadUrl(dotnetVersion))
                     .OpenInBrowser())
            {
                ReportInfo(en.LogTextDownload
                    + AppFlags.GetDescription(dotnetVersion));
            }

            CompatibilityGate.Initialize();
        }
        catch (Exception ex)
        {
            ReportError(en.LogTextDownload + AppFlags.GetDescription(dotnetVersion));

            ReportError(en.ExceptionPrompt + ex.Message);

            MessageBox.Show(en.InstallMsgBoxWindowTitleNDP
                                + AppFlags.GetDescription(dotnetVersion)
                                + en.ExceptionPrompt + ex.Message,
                                    en.CancelMsgBoxText, MessageBoxButtons.OK);

        }
    }

    /// <summary>
    /// The 2010 handlers gate on CanUseEntry, where the 2005 handlers use IsEntryValid; the rest of
    /// the flow matches.
    /// </summary>
    private void CheckVcr2010X86Click(object sender, EventArgs e)
    {
        VcRedistVersion dotnetVersion = VcRedistVersion.eVCR2010x86sp1;

        try
        {
            if (CompatibilityGate.CanUseEntry(dotnetVersion))
            {
                MessageBox.Show(AppFlags.GetDescription(dotnetVersion)
                                + en.CancelMsgBoxDetails, en.InstallMsgBoxWindowTitleNDP);
                return;
            }

            StringBuilder builder = new StringBuilder();
            builder.AppendFormat(en.InstallMsgBoxText +
                AppFlags.GetDescription(dotnetVersion) + en.InstallMsgBoxText);
            builder.AppendLine();
            builder.AppendLine();
            builder.AppendLine(en.InstallMsgBoxCheckHelp);
            builder.AppendLine(en.CheckForUpdates1);
            builder.AppendLine(en.CheckForUpdates1);
            if (new BrowserLauncher(builder.ToString(), AppFlags.GetDownloadUrl(dotnetVersion))
                     .OpenInBrowser())
            {
                ReportInfo(en.LogTextDownload
                    + AppFlags.GetDescription(dotnetVersion));
            }

            CompatibilityGate.Initialize();
        }
        catch (Exception ex)
        {
            ReportError(en.LogTextDownload + AppFlags.GetDescription(dotnetVersion));

            ReportError(en.ExceptionPrompt + ex.Message);

            MessageBox.Show(en.InstallMsgBoxWindowTitleNDP
                                + AppFlags.GetDescription(dotnetVersion)
                                + en.ExceptionPrompt + ex.Message,
                                    en.CancelMsgBoxText, MessageBoxButtons.OK);

        }
    }

    /// <summary>
    /// Works as the 2010 x86 counterpart does; only the VcRedistVersion value passed to the gate
    /// and to AppFlags differs.
    /// </summary>
    private void CheckVcr2010X64Click(object sender, EventArgs e)
    {
        VcRedistVersion dotnetVersion = VcRedistVersion.eVCR2010x64sp1;

        try
        {
            if (CompatibilityGate.CanUseEntry(dotnetVersion))
            {
                MessageBox.Show(AppFlags.GetDescription(dotnetVersion)
                                + en.CancelMsgBoxDetails, en.InstallMsgBoxWindowTitleNDP);
                return;
            }

            StringBuilder builder = new StringBuilder();
            builder.AppendFormat(en.InstallMsgBoxText +
                AppFlags.GetDescription(dotnetVersion) + en.InstallMsgBoxText);
            builder.AppendLine();
            builder.AppendLine();
            builder.AppendLine(en.InstallMsgBoxCheckHelp);
            builder.AppendLine(en.CheckForUpdates1);
            builder.AppendLine(en.CheckForUpdates1);
            if (new BrowserLauncher(builder.ToString(), AppFlags.GetDownloadUrl(dotnetVersion))
                     .OpenInBrowser())
            {
                ReportInfo(en.LogTextDownload
                    + AppFlags.GetDescription(dotnetVersion));
            }

            // As in every handler here, Initialize is skipped both on the early return and when an
            // exception reaches the catch.
            CompatibilityGate.Initialize();
        }
        catch (Exception ex)
        {
            ReportError(en.LogTextDownload + AppFlags.GetDescription(dotnetVersion));

            ReportError(en.ExceptionPrompt + ex.Message);

            MessageBox.Show(en.InstallMsgBoxWindowTitleNDP
                                + AppFlags.GetDescription(dotnetVersion)
                                + en.ExceptionPrompt + ex.Message,
                                    en.CancelMsgBoxText, MessageBoxButtons.OK);

        }
    }
}
