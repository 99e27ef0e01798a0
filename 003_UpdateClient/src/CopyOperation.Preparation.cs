/*
 * Decides which account level a copy entry needs, prepares its target and backup folders, and
 * unpacks its archive into the target. ServiceName classifies the entry's path against the common
 * documents folder, the parent of a resolved folder and the Program Files folders, and returns an
 * admin, user or guest account. ExpectedCount empties and recreates TargetDirectory, and for
 * root-file and file-only entries copies the current files into backupPath. It moves State to
 * Prepared and skips the work on later calls. SourceUrl extracts the archive named by
 * RequiredVersion() into TargetDirectory and moves State to Unpacked, and both methods report
 * success by comparing State.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;

public partial class CopyOperation : ValidationItem
{
    /// <summary>
    /// Chooses the account under which the entry must be handled. File entries always need admin,
    /// directory-style entries are judged by their path, other types keep the guest default, and
    /// any exception gives the default guest.
    /// </summary>
    public UserAccount ServiceName()
    {
        DirectoryInfo directory = null;
        String path = null;
        String documentsDirectory = null;
        String parentDirectory = null;
        UserAccount ret = UserAccount.CreateGuest();
        ConfigNode.LogAtLevelA(ConfigNode.FirstKey + DisplayName());
        try
        {
            switch (ExpectedResult())
            {
                case UtilityCommon.eModuleType.File:
                    ret = UserAccount.CreateAdmin();
                    break;
                case UtilityCommon.eModuleType.Directory:
                case UtilityCommon.eModuleType.RootFiles:
                case UtilityCommon.eModuleType.OnlyFiles:
                    directory = new DirectoryInfo(ExpectedText());
                    // A missing directory has no attributes to inspect, so ResolveFolderResult
                    // decides from the path text alone.
                    if (!directory.Exists)
                    {
                        ConfigNode.LogAtLevelG(ConfigNode.SecondKey + "Directory not found: " + ExpectedText());
                        ret = ResolveFolderResult(ExpectedText());
                    }
                    else if ((directory.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        ConfigNode.LogAtLevelH(ConfigNode.SecondKey + "Directory is read-only: " + ExpectedText());
                        ConfigNode.LogAtLevelD(ConfigNode.SecondKey + "Read-only directory.");
                        // A read-only directory gets the default guest account without any path
                        // check.
                        ret = UserAccount.CreateDefaultGuest();
                    }
                    else
                    {
                        path = ExpectedText().ToLower();
                        documentsDirectory = PathResolver.GetFolderByKind(PathResolver.FolderKind.CommonDocuments);
                        // The documents folder counts only when the lookup returned text and
                        // reported no error; otherwise control falls through to the parent-folder
                        // test.
                        if (!string.IsNullOrEmpty(documentsDirectory) && PathResolver.LastError() == 0)
                        {
                            documentsDirectory = documentsDirectory.ToLower();
                            if (path.StartsWith(documentsDirectory))
                            {
                                return UserAccount.CreateUser();
                            }
                        }
                        parentDirectory = PathResolver.GetFolderByKind(PathResolver.FolderKind.None);
                        if (!string.IsNullOrEmpty(parentDirectory))
                        {
                            // Dropping the last segment widens the match to siblings of the
                            // resolved folder; for example a\b\c becomes a\b, and any path under
                            // a\b qualifies.
                            parentDirectory = PathParser.JoinSegments(PathParser.DropLastSegment(PathParser.SplitPath(parentDirectory)));
                            parentDirectory = parentDirectory.ToLower();
                            if (path.StartsWith(parentDirectory))
                            {
                                return UserAccount.CreateUser();
                            }
                        }
                        // An existing, writable directory outside both user-level locations needs
                        // admin.
                        ret = UserAccount.CreateAdmin();
                    }
                    break;
            }
        }
        catch (Exception ex)
        {
            ConfigNode.LogAtLevelH(ConfigNode.SecondKey + "Failed to make directory: " + ExpectedText());
            ConfigNode.LogAtLevelH(ConfigNode.SecondKey + "Error: " + ex.Message);
            ret = UserAccount.CreateDefaultGuest();
        }
        return ret;
    }

    /// <summary>
    /// Maps a path that does not exist yet to an account: admin when it lies under either Program
    /// Files folder, otherwise guest. Empty input and any exception also give guest.
    /// </summary>
    private static UserAccount ResolveFolderResult(String directoryPath)
    {
        UserAccount ret = UserAccount.CreateGuest();
        try
        {
            if (!string.IsNullOrEmpty(directoryPath))
            {
                string path = directoryPath.ToLower();
                string windir2 = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86).ToLower();
                if (!string.IsNullOrEmpty(windir2))
                {
                    windir2 = windir2.ToLower();
                    if (path.StartsWith(windir2))
                    {
                        return UserAccount.CreateAdmin();
                    }
                }
                string windir = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles).ToLower();
                if (!string.IsNullOrEmpty(windir))
                {
                    // Removing the suffix turns a value such as c:\program files (x86) into
                    // c:\program files, so the native folder is tested as well.
                    windir = windir.Replace(" (x86)", "");
                    windir = windir.ToLower();
                    // A trailing separator stops a sibling such as c:\program files2 from
                    // matching. It is added only when the path is longer, so the folder itself,
                    // c:\program files, still matches.
                    if ((path.Length > windir.Length) && !windir.EndsWith("\\"))
                    {
                        windir = windir + "\\";
                    }
                    if (path.StartsWith(windir))
                    {
                        return UserAccount.CreateAdmin();
                    }
                }
            }
        }
        catch
        {
        }
        return ret;
    }

    /// <summary>
    /// Prepares the directories once. A State at or beyond Prepared returns true at once, and a
    /// failure leaves State at Preparing, so a later call starts again from the beginning.
    /// </summary>
    public bool ExpectedCount()
    {
        String demanded = null;
        if (State >= EntryStatus.Prepared)
        {
            return true;
        }
        State = EntryStatus.Preparing;
        try
        {
            // demanded tracks the directory currently being touched, so the exception handlers can
            // name it in the log.
            demanded = basePath;
            if (!System.IO.Directory.Exists(demanded))
            {
                Directory.CreateDirectory(demanded);
            }
            ConfigNode.Discard(ConfigNode.FirstKey + DisplayName());
            switch (ExpectedResult())
            {
                case UtilityCommon.eModuleType.File:
                    demanded = TargetDirectory;
                    if (Directory.Exists(demanded))
                    {
                        // Deleting before recreating ensures the target starts empty, ready for
                        // SourceUrl to extract into.
                        DirectoryHelper.DeleteDirectory(demanded, true);
                    }
                    DirectoryHelper.EnsureDirectory(demanded);
                    State = EntryStatus.Prepared;
                    break;
                case UtilityCommon.eModuleType.RootFiles:
                case UtilityCommon.eModuleType.OnlyFiles:
                    demanded = TargetDirectory;
                    if (Directory.Exists(demanded))
                    {
                        DirectoryHelper.DeleteDirectory(demanded, true);
                    }
                    DirectoryHelper.EnsureDirectory(demanded);
                    // The backup is rebuilt so that it holds only the files copied from the
                    // current location below.
                    demanded = backupPath;
                    if (Directory.Exists(demanded))
                    {
                        DirectoryHelper.DeleteDirectory(demanded, true);
                    }
                    DirectoryHelper.EnsureDirectory(demanded);
                    // Cleared because the copy involves both ExpectedText() and backupPath, so a
                    // failure here is logged without naming a single directory.
                    demanded = null;
                    DirectoryCopier.CopyFiles(ExpectedText(), backupPath);
                    State = EntryStatus.Prepared;
                    break;
                // Other types, Directory included, get an empty target, and any old backup is
                // deleted without a new one being made.
                default:
                    demanded = TargetDirectory;
                    if (Directory.Exists(demanded))
                    {
                        DirectoryHelper.DeleteDirectory(demanded, true);
                    }
                    DirectoryHelper.EnsureDirectory(demanded);
                    demanded = backupPath;
                    if (Directory.Exists(demanded))
                    {
                        DirectoryHelper.DeleteDirectory(demanded, true);
                    }
                    State = EntryStatus.Prepared;
                    break;
            }
        }
        catch (System.Security.SecurityException e)
        {
            ConfigNode.LogAtLevelH("Could not move directory " + DisplayName() + ".");
            ConfigNode.LogAtLevelH("to directory");
            if (demanded != null)
            {
                ConfigNode.LogAtLevelH("Directory: " + demanded);
            }
            // Reading these exception properties is guarded, so a failure while formatting them
            // does not escape the handler and skip the message line.
            try
            {
                ConfigNode.LogAtLevelH("Common.Security Exception Control: " + e.Demanded.ToString());
                ConfigNode.LogAtLevelH("Common.Security Exception Demand: " + e.FirstPermissionThatFailed.ToString());
            }
            catch
            {
            }
            ConfigNode.LogAtLevelH("Error: " + e.Message);
        }
        catch (UnauthorizedAccessException e)
        {
            ConfigNode.LogAtLevelH("Could not move directory " + DisplayName() + ".");
            ConfigNode.LogAtLevelH("Risky path.");
            if (demanded != null)
            {
                ConfigNode.LogAtLevelH("Directory: " + demanded);
            }
            ConfigNode.LogAtLevelH("Error: " + e.Message);
        }
        catch (DirectoryNotFoundException e)
        {
            ConfigNode.LogAtLevelH("Could not move directory " + DisplayName() + ".");
            ConfigNode.LogAtLevelH("to a non-existent directory.");
            if (demanded != null)
            {
                ConfigNode.LogAtLevelH("Directory: " + demanded);
            }
            ConfigNode.LogAtLevelH("Error: " + e.Message);
        }
        catch (Exception e)
        {
            ConfigNode.LogAtLevelH("Could not move directory " + DisplayName() + ".");
            if (demanded != null)
            {
                ConfigNode.LogAtLevelH("Directory: " + demanded);
            }
            ConfigNode.LogAtLevelH("Error: " + e.Message);
        }
        // Only the branches that set Prepared make this true, because no handler changes State.
        return State >= EntryStatus.Prepared;
    }

    /// <summary>
    /// Unpacks the archive named by RequiredVersion() into TargetDirectory. A missing archive file
    /// returns false before any extraction starts.
    /// </summary>
    public bool SourceUrl()
    {
        ZipHelper.MyFastZip zip;
        try
        {
            ConfigNode.LogAtLevelA(ConfigNode.FirstKey + DisplayName() + " into " + TargetDirectory);
            if (File.Exists(RequiredVersion()) == false)
            {
                ConfigNode.LogAtLevelH(ConfigNode.SecondKey + "Could not unpack " + RequiredVersion());
                return false;
            }
            zip = new ZipHelper.MyFastZip();
            if (zip.ExtractZip(RequiredVersion(), TargetDirectory))
            {
                State = EntryStatus.Unpacked;
            }
            else
            {
                // On failure State stays unchanged and each reported failure is logged. The nested
                // check adds only a fixed marker line when an IO exception message exists.
                foreach (string failure in zip.Failures)
                {
                    ConfigNode.LogAtLevelH(ConfigNode.SecondKey + failure);
                    if (zip.ExtractDetails != null)
                    {
                        if (zip.ExtractDetails.extractIOException != null)
                        {
                            if (zip.ExtractDetails.extractIOException.Message != null)
                            {
                                ConfigNode.LogAtLevelD(ConfigNode.SecondKey + "Unzip Error: ");
                            }
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            // Any exception during extraction is logged and leaves State as it was.
            ConfigNode.LogAtLevelH(ConfigNode.FirstKey + "Failed to unzip: " + DisplayName() + "." + e.Message);
        }
        // The result comes from State, so it is true when extraction succeeded here or when State
        // already stood at Unpacked or beyond.
        return State >= EntryStatus.Unpacked;
    }
}
