/*
 * Undoes a copy step for one entry: it removes the entry's target and backup folders, or it walks
 * back through a staged rollback that restores backed-up files, deletes a file and removes the
 * target folder. LogAtLevelD is the simple cleanup pass and reports success only when both folder
 * deletions work. IsEmpty is the staged rollback: it steps State down through each stage from the
 * one the entry reached, and it returns false if any step throws. Failures are logged through
 * ConfigNode, and LogDirectoryContents adds a short listing of a folder that could not be deleted.
 * FindProcessPath looks up a process in the shared ProcessPaths table.
 */
using System;
using System.Diagnostics;
using System.IO;
using UtilityCommon;

public partial class CopyOperation : ValidationItem
{
    /// <summary>
    /// Returns the path stored under the process's Id in ProcessPaths. It returns an empty string
    /// if the process or table is null, if the Id is absent, or if any lookup step throws.
    /// </summary>
    private static string FindProcessPath(Process process)
    {
        string path = string.Empty;
        try
        {
            if (process != null && ProcessPaths != null)
            {
                int id = process.Id;

                if (ProcessPaths.ContainsKey(id))
                {
                    // The value is read by position after finding the key's index. A stored value
                    // that is not a string fails the cast and lands in the empty catch, so path
                    // stays empty.
                    int index = ProcessPaths.IndexOfKey(id);
                    if (index >= 0)
                    {
                        path = (string)ProcessPaths.GetByIndex(index);
                    }
                }
            }
        }
        catch
        {
        }

        return path;
    }

    /// <summary>
    /// State is set to m before any work and to n only if neither deletion threw. The return
    /// compares State to n, so a failure leaves State at m and returns false.
    /// </summary>
    public bool LogAtLevelD(string prefix)
    {
        bool failed = false;
        ConfigNode.LogAtLevelA(prefix + this.DisplayName());
        this.State = EntryStatus.m;
        try
        {
            if (!string.IsNullOrEmpty(this.TargetDirectory) && Directory.Exists(this.TargetDirectory))
            {
                // Each folder is deleted in its own try block, so a failure on the target folder
                // does not stop the backup folder from being removed.
                DirectoryHelper.DeleteDirectory(this.TargetDirectory, true);
            }
        }
        catch (Exception ex)
        {
            failed = true;
            ConfigNode.LogAtLevelG(prefix + ConfigNode.FirstKey + Localizer.b("蔻蔻鴲鴲簊簊ᬑ廋", 8) + this.TargetDirectory);
            ConfigNode.LogAtLevelG(prefix + ConfigNode.FirstKey + Localizer.b("藧藧駝駝馷馷氫婭", 8) + ex.Message);
            // The exception message is passed on so the folder listing is logged only for the kind
            // of error that LogDirectoryContents checks for.
            this.LogDirectoryContents(ex.Message, this.TargetDirectory, prefix + ConfigNode.SecondKey);
        }
        try
        {
            if (!string.IsNullOrEmpty(this.backupPath) && Directory.Exists(this.backupPath))
            {
                DirectoryHelper.DeleteDirectory(this.backupPath, true);
            }
        }
        catch (Exception ex)
        {
            failed = true;
            ConfigNode.LogAtLevelG(prefix + ConfigNode.FirstKey + Localizer.b("蔻蔻鴲鴲簊簊ᬑ廋", 8) + this.backupPath);
            ConfigNode.LogAtLevelG(prefix + ConfigNode.FirstKey + Localizer.b("藧藧駝駝馷馷氫婭", 8) + ex.Message);
            this.LogDirectoryContents(ex.Message, this.backupPath, prefix + ConfigNode.SecondKey);
        }
        if (!failed)
        {
            this.State = EntryStatus.n;
        }
        return this.State == EntryStatus.n;
    }

    /// <summary>
    /// Logs nothing unless the message is non-empty, contains the set text and the path is
    /// non-empty. For a missing folder it logs only the path. Otherwise it logs the count and first
    /// entry of the files, then of the subfolders; three files, for example, log the count 3 and
    /// the first name GetFiles returned.
    /// </summary>
    private void LogDirectoryContents(string message, string path, string prefix)
    {
        if (string.IsNullOrEmpty(message))
        {
            return;
        }
        if (!message.Contains(Localizer.b("杵杵橹橹祋䨍畏畏", 6)))
        {
            return;
        }
        if (string.IsNullOrEmpty(path))
        {
            return;
        }
        if (!Directory.Exists(path))
        {
            ConfigNode.LogAtLevelG(prefix + Localizer.b("꯼穪褂摋楐歀", 6) + path);
            return;
        }

        string[] files = Directory.GetFiles(path);
        if (files != null && files.Length != 0)
        {
            ConfigNode.LogAtLevelG(prefix + Localizer.b("砙砙胕胕", 6) + files.Length.ToString());
            ConfigNode.LogAtLevelG(prefix + Localizer.b("꯼穪褂摋楐歀", 6) + files[0]);
        }
        else
        {
            ConfigNode.LogAtLevelG(prefix + Localizer.b("砙砙胕胕", 6));
        }

        string[] directories = Directory.GetDirectories(path);
        if (directories != null && directories.Length != 0)
        {
            ConfigNode.LogAtLevelG(prefix + Localizer.b("砙砙胕胕", 6) + directories.Length.ToString());
            ConfigNode.LogAtLevelG(prefix + Localizer.b("꯼穪褂摋楐歀", 6) + directories[0]);
        }
        else
        {
            ConfigNode.LogAtLevelG(prefix + Localizer.b("꯼穪褂摋楐歀", 6));
        }
    }

    /// <summary>
    /// Staged rollback. The flag starts true and is cleared by any caught exception, and later
    /// stages still run after an earlier one fails.
    /// </summary>
    public bool IsEmpty()
    {
        bool flag = true;

        ConfigNode.LogAtLevelA(Localizer.b("箮箮ᫀᫀ然烠╇╇", 7) + this.DisplayName() + Localizer.b("箮箮ᫀᫀ然烠╇╇", 7));
        // If the node is not ready, or the entry already reached stage m or beyond, State resets
        // to a and the method returns true without touching the disk.
        if (!((ConfigNode)this).IsReady())
        {
            this.State = EntryStatus.a;
            return true;
        }
        if (this.State >= EntryStatus.m)
        {
            this.State = EntryStatus.a;
            return true;
        }

        // Restore stage: for file-only module types, the backup files are copied back to the
        // ExpectedText destination, and a missing backup folder throws.
        if (this.State >= EntryStatus.k)
        {
            try
            {
                switch (this.ExpectedResult())
                {
                    case UtilityCommon.eModuleType.RootFiles:
                    case UtilityCommon.eModuleType.OnlyFiles:
                        if (!Directory.Exists(this.backupPath))
                        {
                            throw new Exception(Localizer.b("餤餤炑烥烥覽謳", 7));
                        }
                        DirectoryCopier.CopyFiles(this.backupPath, this.ExpectedText());
                        break;

                    case UtilityCommon.eModuleType.AllFiles:
                        // An AllFiles entry installed by the Copy method throws into the catch
                        // instead of restoring.
                        if (this.InstallMethod() == UtilityCommon.eMethod.Copy)
                        {
                            throw new Exception(Localizer.b("柈柈酓醡ῒῒ栮栮", 7));
                        }
                        bool backupExists = Directory.Exists(this.backupPath);
                        bool destinationExists = Directory.Exists(this.ExpectedText());
                        Directory.Exists(this.TargetDirectory);
                        // The case is chosen by which folders exist. If only the destination
                        // exists, there is nothing to restore. If only the backup exists, it is
                        // moved into place. If both exist, the destination is deleted first so the
                        // backup replaces it.
                        if (!backupExists && destinationExists)
                        {
                            break;
                        }
                        if (backupExists && !destinationExists)
                        {
                            DirectoryHelper.MoveDirectory(this.backupPath, this.ExpectedText());
                            break;
                        }
                        if (backupExists && destinationExists)
                        {
                            DirectoryHelper.DeleteDirectory(this.ExpectedText(), true);
                            DirectoryHelper.MoveDirectory(this.backupPath, this.ExpectedText());
                            break;
                        }
                        // If neither folder exists, the method returns false at once, which skips
                        // every later stage and leaves State unchanged.
                        ConfigNode.LogAtLevelH(Localizer.b("", 7));
                        return false;
                }
            }
            catch (Exception ex)
            {
                flag = false;
                ConfigNode.LogAtLevelH(Localizer.b("庨庨<<<<<<ﰳﰳ?", 7) + this.DisplayName() + Localizer.b("庨庨<<<<<<ﰳﰳ?", 7) + ex.Message);
            }
            // State drops to i even when the restore failed, so the following stages still run.
            this.State = EntryStatus.i;
        }

        if (this.State >= EntryStatus.i)
        {
            this.State = EntryStatus.g;
        }

        if (this.State >= EntryStatus.g)
        {
            try
            {
                // Deletes the file at the path RequiredVersion returns, if that file exists.
                if (File.Exists(this.RequiredVersion()))
                {
                    File.Delete(this.RequiredVersion());
                }
            }
            catch (Exception ex2)
            {
                flag = false;
                ConfigNode.LogAtLevelH(Localizer.b("变变冋冋畆狠潈潈", 7) + ex2.Message + Localizer.b("变变冋冋畆狠潈潈", 7) + this.RequiredVersion());
            }
            this.State = EntryStatus.e;
        }

        if (this.State >= EntryStatus.e)
        {
            try
            {
                // Removal stage: the target folder is deleted for every listed type. For file-only
                // types, the backup files are also copied to the destination again if the backup
                // folder still exists.
                switch (this.ExpectedResult())
                {
                    case UtilityCommon.eModuleType.SystemFiles:
                    case UtilityCommon.eModuleType.AllFiles:
                        if (Directory.Exists(this.TargetDirectory))
                        {
                            DirectoryHelper.DeleteDirectory(this.TargetDirectory, true);
                        }
                        break;

                    case UtilityCommon.eModuleType.RootFiles:
                    case UtilityCommon.eModuleType.OnlyFiles:
                        if (Directory.Exists(this.TargetDirectory))
                        {
                            DirectoryHelper.DeleteDirectory(this.TargetDirectory, true);
                        }
                        if (Directory.Exists(this.backupPath))
                        {
                            DirectoryCopier.CopyFiles(this.backupPath, this.ExpectedText());
                        }
                        break;
                }
            }
            catch (Exception ex3)
            {
                flag = false;
                ConfigNode.LogAtLevelH(Localizer.b("喰喰及及颇颇⮊⮊", 7) + this.DisplayName() + Localizer.b("喰喰及及颇颇⮊⮊", 7) + ex3.Message);
            }
            this.State = EntryStatus.d;
        }

        if (this.State >= EntryStatus.c)
        {
            try
            {
                // Last removal of the target folder, attempted again whatever happened in the
                // earlier stages.
                if (Directory.Exists(this.TargetDirectory))
                {
                    DirectoryHelper.DeleteDirectory(this.TargetDirectory, true);
                }
            }
            catch (Exception ex4)
            {
                flag = false;
                ConfigNode.LogAtLevelH(Localizer.b("鈴鈴乊乊媑媑淳", 7) + this.DisplayName() + Localizer.b("鈴鈴乊乊媑媑淳", 7) + ex4.Message);
            }
            this.State = EntryStatus.c;
        }

        // Any state from a upward ends at a. The returned flag only tells whether every attempted
        // step succeeded, not whether any step ran.
        if (this.State >= EntryStatus.a)
        {
            this.State = EntryStatus.a;
        }
        return flag;
    }
}
