/*
 * Works out which kind of account an install target needs and prepares and fills the working
 * folders for a cached item. Location checks the item's scope and target directory against known
 * system folders to pick an admin, user, guest or unknown account, and hands a missing directory
 * to ResolvePath for a pure path-prefix check. Order resets the base and backup folders for the
 * item's scope and moves State2 to Failed. Folder then runs an ArchiveScanner on the Release()
 * file into basePath and moves State2 to Loaded on success. Both Order and Folder report success
 * through State2, so a state reached by an earlier call still counts.
 */
using System;
using System.IO;
using System.Security;

public partial class CacheManager : ManifestItem
{
    /// <summary>
    /// Decides the account level by checking, in turn, the scope, whether the directory exists, the
    /// read-only flag, and then path prefixes; the first match wins.
    /// </summary>
    public AccountInfo Location()
    {
        // Guest is only returned for scopes that are neither File nor inside the Directory to
        // Shortcut range, since every path inside that range returns early.
        AccountInfo accountInfo = AccountInfo.ForGuest();
        PatchNode.ReportFailure(PatchNode.InfoPrefix + Title());
        try
        {
            FileScope fileScope = Reply();
            if (fileScope == FileScope.File)
            {
                return AccountInfo.ForAdmin();
            }
            // Inclusive range check, so it relies on the declared order of the FileScope values.
            if (fileScope >= FileScope.Directory && fileScope <= FileScope.Shortcut)
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(Key());
                if (!directoryInfo.Exists)
                {
                    PatchNode.ReportInfo(PatchNode.ErrorPrefix + Logger.Decode("", 11) + Key());
                    // A directory that does not exist yet cannot be inspected, so only its path is
                    // classified.
                    return ResolvePath(Key());
                }
                if ((directoryInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    PatchNode.ReportWarning(PatchNode.ErrorPrefix + Logger.Decode("", 11) + Key());
                    PatchNode.ReportDebug(PatchNode.ErrorPrefix + Logger.Decode("", 11));
                    return AccountInfo.ForUnknown();
                }
                string value = Key().ToLower();
                string text2 = PathResolver.GetFolderByKind(PathResolver.FolderKind.CommonDocuments);
                // The Common Documents folder is trusted only when the lookup gave a non-empty
                // path and reported no error.
                if (!string.IsNullOrEmpty(text2) && PathResolver.LastError() == 0)
                {
                    text2 = text2.ToLower();
                    if (value.StartsWith(text2))
                    {
                        return AccountInfo.ForUser();
                    }
                }
                string text = PathResolver.GetFolderByKind(PathResolver.FolderKind.None);
                if (string.IsNullOrEmpty(text))
                {
                    return AccountInfo.ForAdmin();
                }
                // Removes the last segment from the folder found above, so any target under that
                // folder's parent counts as user-owned; with no such folder the earlier check
                // returns admin.
                text = PathUtil.JoinPath(PathUtil.RemoveTrailingSegment(PathUtil.SplitPath(text))).ToLower();
                if (!value.StartsWith(text))
                {
                    return AccountInfo.ForAdmin();
                }
                return AccountInfo.ForUser();
            }
        }
        catch (Exception ex)
        {
            PatchNode.ReportWarning(PatchNode.ErrorPrefix + Logger.Decode("", 11) + Key());
            PatchNode.ReportWarning(PatchNode.ErrorPrefix + Logger.Decode("", 11) + ex.Message);
            // Any failure during the checks gives an unknown account, not the guest default.
            accountInfo = AccountInfo.ForUnknown();
        }
        return accountInfo;
    }

    /// <summary>
    /// Classifies a path by lower-cased prefix alone, so it works when nothing exists on disk;
    /// paths under either Program Files folder need admin, and anything else, including a null or
    /// empty path, stays guest.
    /// </summary>
    private static AccountInfo ResolvePath(string A_0)
    {
        AccountInfo accountInfo = AccountInfo.ForGuest();
        try
        {
            if (!string.IsNullOrEmpty(A_0))
            {
                string value = A_0.ToLower();
                string value2 = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86).ToLower();
                if (!string.IsNullOrEmpty(value2))
                {
                    value2 = value2.ToLower();
                    if (value.StartsWith(value2))
                    {
                        return AccountInfo.ForAdmin();
                    }
                }
                string text = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles).ToLower();
                if (!string.IsNullOrEmpty(text))
                {
                    // Removes every occurrence of the decoded marker from the Program Files path
                    // and, when the target is longer, appends it once so the prefix test matches
                    // only whole paths.
                    text = text.Replace(Logger.Decode("", 19), "");
                    text = text.ToLower();
                    if (value.Length > text.Length && !text.EndsWith(Logger.Decode("", 19)))
                    {
                        text += Logger.Decode("", 19);
                    }
                    if (value.StartsWith(text))
                    {
                        return AccountInfo.ForAdmin();
                    }
                }
            }
        }
        catch
        {
        }
        // Exceptions are swallowed here, so a failed lookup also gives guest.
        return accountInfo;
    }

    /// <summary>
    /// Scans the Release() file into basePath; a missing file returns false before any scan.
    /// </summary>
    public bool Folder()
    {
        try
        {
            PatchNode.ReportFailure(PatchNode.InfoPrefix + Title() + Logger.Decode("", 5) + basePath);
            if (!File.Exists(Release()))
            {
                PatchNode.ReportWarning(PatchNode.ErrorPrefix + Logger.Decode("", 5) + Release());
                return false;
            }
            ArchiveScanner archiveScanner = new ArchiveScanner();
            // Only a successful scan advances State2; on failure the state is left unchanged.
            if (archiveScanner.ScanEntry(Release(), basePath))
            {
                State2 = ExecutionState.Loaded;
            }
            else
            {
                // Logs each error line; the debug line is added once per logged error whenever the
                // scanner holds an extraction I/O exception.
                foreach (string item in archiveScanner.ErrorLog())
                {
                    PatchNode.ReportWarning(PatchNode.ErrorPrefix + item);
                    if (archiveScanner.State() != null && archiveScanner.State().extractIOException != null && archiveScanner.State().extractIOException.Message != null)
                    {
                        PatchNode.ReportDebug(PatchNode.ErrorPrefix + Logger.Decode("", 5));
                    }
                }
            }
        }
        catch (Exception ex2)
        {
            PatchNode.ReportWarning(PatchNode.InfoPrefix + Logger.Decode("", 5) + Title() + Logger.Decode("", 5) + ex2.Message);
        }
        // The result comes from State2, so a state already at or above Loaded from an earlier call
        // still returns true after a failed scan.
        return State2 >= ExecutionState.Loaded;
    }

    /// <summary>
    /// Resets the working folders for the item's scope; once State2 is at or above Failed it
    /// returns at once, so repeated calls do not wipe folders again.
    /// </summary>
    public bool Order()
    {
        if (State2 >= ExecutionState.Failed)
        {
            return true;
        }
        // Drops to Idle before any work, so an exception leaves the method returning false.
        State2 = ExecutionState.Idle;
        // Holds the folder being worked on so the error handlers can name it in the log.
        string text = null;
        try
        {
            text = pagePath;
            if (!Directory.Exists(text))
            {
                Directory.CreateDirectory(text);
            }
            PatchNode.ReportTrace(PatchNode.InfoPrefix + Title());
            // File scope only needs an empty basePath; no backup is kept.
            if (Reply() == FileScope.File)
            {
                text = basePath;
                if (Directory.Exists(text))
                {
                    DirectoryHelper.DeleteDirectory(text, true);
                }
                DirectoryHelper.EnsureDirectory(text);
                State2 = ExecutionState.Failed;
            }
            else if (Reply() == FileScope.RootFiles || Reply() == FileScope.OnlyFiles)
            {
                text = basePath;
                if (Directory.Exists(text))
                {
                    DirectoryHelper.DeleteDirectory(text, true);
                }
                DirectoryHelper.EnsureDirectory(text);
                text = backupPath;
                if (Directory.Exists(text))
                {
                    DirectoryHelper.DeleteDirectory(text, true);
                }
                DirectoryHelper.EnsureDirectory(text);
                // Cleared before the copy so copy errors are logged without a folder path.
                text = null;
                DirectoryCopier.CopyFiles(Key(), backupPath);
                State2 = ExecutionState.Failed;
            }
            else
            {
                text = basePath;
                if (Directory.Exists(text))
                {
                    DirectoryHelper.DeleteDirectory(text, true);
                }
                DirectoryHelper.EnsureDirectory(text);
                // In the remaining scopes the backup folder is deleted but not recreated.
                text = backupPath;
                if (Directory.Exists(text))
                {
                    DirectoryHelper.DeleteDirectory(text, true);
                }
                State2 = ExecutionState.Failed;
            }
        }
        catch (SecurityException ex)
        {
            PatchNode.ReportWarning(Logger.Decode("", 6) + Title() + Logger.Decode("", 6));
            PatchNode.ReportWarning(Logger.Decode("", 6));
            if (text != null)
            {
                PatchNode.ReportWarning(Logger.Decode("", 6) + text);
            }
            // Demanded or FirstPermissionThatFailed may be null, and ToString on null would throw,
            // so this extra detail is optional.
            try
            {
                PatchNode.ReportWarning(Logger.Decode("", 6) + ex.Demanded.ToString());
                PatchNode.ReportWarning(Logger.Decode("", 6) + ex.FirstPermissionThatFailed.ToString());
            }
            catch
            {
            }
            PatchNode.ReportWarning(Logger.Decode("", 6) + ex.Message);
        }
        catch (UnauthorizedAccessException ex2)
        {
            PatchNode.ReportWarning(Logger.Decode("", 6) + Title() + Logger.Decode("", 6));
            PatchNode.ReportWarning(Logger.Decode("", 6));
            if (text != null)
            {
                PatchNode.ReportWarning(Logger.Decode("", 6) + text);
            }
            PatchNode.ReportWarning(Logger.Decode("", 6) + ex2.Message);
        }
        catch (DirectoryNotFoundException ex3)
        {
            PatchNode.ReportWarning(Logger.Decode("", 6) + Title() + Logger.Decode("", 6));
            PatchNode.ReportWarning(Logger.Decode("", 6));
            if (text != null)
            {
                PatchNode.ReportWarning(Logger.Decode("", 6) + text);
            }
            PatchNode.ReportWarning(Logger.Decode("", 6) + ex3.Message);
        }
        catch (Exception ex4)
        {
            PatchNode.ReportWarning(Logger.Decode("", 6) + Title() + Logger.Decode("", 6));
            if (text != null)
            {
                PatchNode.ReportWarning(Logger.Decode("", 6) + text);
            }
            PatchNode.ReportWarning(Logger.Decode("", 6) + ex4.Message);
        }
        // Success is judged only by State2, matching the early-return test at the top.
        return State2 >= ExecutionState.Failed;
    }
}
