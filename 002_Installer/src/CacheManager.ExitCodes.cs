/*
 * Handles the end of a tracked process. A sender found in PendingItems is removed from it. A
 * nonzero exit code other than -1 is saved to RetryCount and turned into a failure or a warning
 * through PatchNode. Known codes pick decoded text either for a detail slot or for a direct
 * failure message. A direct failure message is reported by itself; otherwise the code, the cached
 * process path and any detail are formatted together.
 */
using System;
using System.Diagnostics;

public partial class CacheManager : ManifestItem
{
    /// <summary>
    /// The signature fits an EventHandler. The sender is cast to Process, so a sender of another
    /// type throws at the cast and the outer catch swallows the exception, meaning nothing is
    /// reported.
    /// </summary>
    private static void BuildProcessInfo(object A_0, EventArgs A_1)
    {
        try
        {
            if (A_0 == null)
            {
                return;
            }
            Process process = (Process)A_0;
            // Only processes that are still pending are handled, so a second call for the same
            // process returns here after the first call removed it.
            if (!PendingItems.Contains(process))
            {
                return;
            }
            try
            {
                PendingItems.Remove(process);
            }
            catch
            {
            }
            // Exit codes 0 and -1 end handling here, before RetryCount is changed and before
            // anything is reported.
            if ((long)process.ExitCode == 0L)
            {
                return;
            }
            if (process.ExitCode == -1)
            {
                return;
            }

            string description = null;
            string failure = null;
            RetryCount = process.ExitCode;
            // Reinterpreting the code as uint lets negative exit codes match the hex cases. For
            // example, ExitCode -1073741515 becomes 3221225781, which is 0xC0000135.
            uint code = (uint)process.ExitCode;

            switch (code)
            {
            case 1u:
                description = Logger.Decode("", 2);
                break;
            case 2u:
                description = Logger.Decode("", 2);
                break;
            case 3u:
                description = Logger.Decode("", 2);
                break;
            case 5u:
                description = Logger.Decode("", 2);
                break;
            case 10u:
                description = Logger.Decode("", 2);
                break;
            case 112u:
                description = Logger.Decode("", 2);
                break;
            case 1073u:
                description = Logger.Decode("", 2);
                break;
            case 1602u:
                description = Logger.Decode("", 2);
                break;
            case 1603u:
                failure = Logger.Decode("", 2);
                break;
            case 1618u:
                failure = Logger.Decode("", 2);
                break;
            case 1638u:
                failure = Logger.Decode("", 2);
                break;
            case 5100u:
                failure = Logger.Decode("", 2);
                break;
            case 9009u:
                description = Logger.Decode("", 2);
                break;
            case 0x80008083u:
                description = Logger.Decode("", 2);
                break;
            case 0x8000809Au:
                description = Logger.Decode("", 2);
                break;
            case 0x80070002u:
                description = Logger.Decode("", 2);
                break;
            case 0xC000007Au:
                description = Logger.Decode("", 2);
                break;
            case 0xC000007Bu:
                description = Logger.Decode("", 2);
                break;
            case 0xC0000135u:
                description = Logger.Decode("", 2);
                break;
            case 0xC0000138u:
                description = Logger.Decode("", 2);
                break;
            case 0xC0000139u:
                description = Logger.Decode("", 2);
                break;
            case 0xC0000142u:
                description = Logger.Decode("", 2);
                break;
            case 0xC0000374u:
                description = Logger.Decode("", 2);
                break;
            case 0xC0000409u:
                description = Logger.Decode("", 2);
                break;
            case 0xC0150002u:
                description = Logger.Decode("", 2);
                break;
            case 0xC015000Fu:
                description = Logger.Decode("", 2);
                break;
            case 0xC0150010u:
                description = Logger.Decode("", 2);
                break;
            case 0xCFFFFFFFu:
                description = Logger.Decode("", 2);
                break;
            }

            // Codes that fill failure report only that text, prefixed with PageHeader, and skip
            // the path lookup and formatting below.
            if (!string.IsNullOrEmpty(failure))
            {
                PatchNode.ReportFailure(PatchNode.PageHeader + failure);
                return;
            }

            string processPath = GetCachedProcessPath(process);
            // These four codes are raised as failures. Codes 1603, 1638 and 5100 reach this point
            // only when their failure text decoded to an empty string. Code 1073 always comes
            // through here with its description.
            if (code == 1603u || code == 1638u || code == 5100u || code == 1073u)
            {
                string message = string.Format(Logger.Decode("", 2), processPath, code, description);
                PatchNode.ReportFailure(PatchNode.PageHeader + message);
            }
            else
            {
                // Every other nonzero code, listed or not, is reported as a warning. Unlisted
                // codes leave description null, which string.Format renders as an empty string.
                string message = string.Format(Logger.Decode("", 2), processPath, code, description);
                PatchNode.ReportWarning(PatchNode.PageHeader + message);
            }
        }
        catch
        {
        }
    }
}
