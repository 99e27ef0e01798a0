/*
 * Resolves and prepares the on-disk folders for a manifest item. TryCopy picks a FileScope, stores
 * the item's folder through SetFolder and derives pagePath, basePath, backupPath and resultPath,
 * marking State2 Resolved only once all of these are set. Path then uses those stored values to
 * create the item folder, create basePath when HasUpdate is true and remove any existing
 * backupPath. Path therefore depends on a prior successful TryCopy, because it reads the fields
 * that TryCopy fills in.
 */
using System;
using System.IO;

public partial class CacheManager : ManifestItem
{
    /// <summary>
    /// Returns true at once when State2 is already Resolved, unless force is set. Otherwise it
    /// recomputes every path and returns false, after a warning, on any rejected input or caught
    /// exception.
    /// </summary>
    public bool TryCopy(string rootPath, string updPath, bool force)
    {
        if (!force && this.State2 >= ExecutionState.Resolved)
        {
            return true;
        }
        try
        {
            // State2 is reset before any check so that an early return or an exception leaves the
            // item unresolved, and a later call recomputes the paths instead of taking the
            // shortcut above.
            this.State2 = ExecutionState.Pending;
            if (string.IsNullOrEmpty(this.Category()))
            {
                return false;
            }
            if (string.IsNullOrEmpty(rootPath))
            {
                return false;
            }
            this.pagePath = System.IO.Path.Combine(rootPath, "");
            this.SetOrder(System.IO.Path.Combine(this.pagePath, this.Title() + ""));
            if (this.Category().Contains(""))
            {
                this.SetReply(FileScope.SystemFiles);
                // GetDirectoryName takes the parent of the system directory; for example
                // C:\Windows\System32 gives C:\Windows.
                string windowsFolder = System.IO.Path.GetDirectoryName(Environment.SystemDirectory);
                this.SetFolder(this.Category().Replace("", windowsFolder));
                this.SetFolder(this.Key().TrimEnd(DirectoryHelper.PathSeparators));
                this.basePath = System.IO.Path.Combine(rootPath, "");
                // A null backupPath makes Directory.Exists false in Path, so nothing is deleted
                // for system-folder items.
                this.backupPath = null;
            }
            else if (this.Category().Contains(""))
            {
                this.SetReply(FileScope.SystemFiles);
                this.SetFolder(this.Category().Replace("", Environment.SystemDirectory));
                this.SetFolder(this.Key().TrimEnd(DirectoryHelper.PathSeparators));
                this.basePath = System.IO.Path.Combine(rootPath, "");
                this.backupPath = null;
            }
            else
            {
                // Categories that need no token expansion are rejected here, before any scope or
                // folder is assigned.
                if (!PathTokens.NeedsExpansion(this.Category()))
                {
                    PatchNode.ReportWarning("" + this.Title() + "");
                    return false;
                }
                if (updPath == "")
                {
                    // Scope selection: a root-style item that is also hidden is rejected, a hidden
                    // item gets AllFiles, and anything else gets OnlyFiles.
                    if (this.Category() == "" && !string.IsNullOrEmpty(this.Title()) && string.Compare(this.Title(), "", true) == 0)
                    {
                        if (this.IsHidden())
                        {
                            PatchNode.ReportWarning("" + this.Title() + "");
                            return false;
                        }
                        this.SetReply(FileScope.RootFiles);
                    }
                    else if (this.IsHidden())
                    {
                        this.SetReply(FileScope.AllFiles);
                    }
                    else
                    {
                        this.SetReply(FileScope.OnlyFiles);
                    }
                    // Tokens expand against rootPath, and trailing separators are trimmed so that
                    // later Combine and EndsWith calls see a clean folder, for example C:\App\
                    // becoming C:\App.
                    this.SetFolder(PathTokens.ExpandTokens(this.Category(), rootPath));
                    if (!string.IsNullOrEmpty(this.Key()))
                    {
                        this.SetFolder(this.Key().TrimEnd(DirectoryHelper.PathSeparators));
                    }
                    if (this.Reply() == FileScope.RootFiles)
                    {
                        this.basePath = System.IO.Path.Combine(this.Key(), "");
                        this.backupPath = System.IO.Path.Combine(this.Key(), "");
                    }
                    else if (this.Reply() == FileScope.OnlyFiles)
                    {
                        // OnlyFiles and AllFiles items get their own subfolder named by Title,
                        // while RootFiles items keep the expanded folder itself.
                        this.SetFolder(System.IO.Path.Combine(this.Key(), this.Title()));
                        this.basePath = System.IO.Path.Combine(this.Key(), "");
                        this.backupPath = System.IO.Path.Combine(this.Key(), "");
                    }
                    else
                    {
                        this.SetFolder(System.IO.Path.Combine(this.Key(), this.Title()));
                        this.basePath = this.Key() + "";
                        this.backupPath = this.Key() + "";
                    }
                }
                else
                {
                    if (this.Category() == "" && !string.IsNullOrEmpty(this.Title()) && string.Compare(this.Title(), "", true) == 0)
                    {
                        if (this.IsHidden())
                        {
                            PatchNode.ReportWarning("" + this.Title() + "");
                            return false;
                        }
                        this.SetReply(FileScope.RootFiles);
                    }
                    else if (this.IsHidden())
                    {
                        this.SetReply(FileScope.AllFiles);
                    }
                    else
                    {
                        this.SetReply(FileScope.OnlyFiles);
                    }
                    this.SetFolder(PathTokens.ExpandTokens(this.Category(), rootPath));
                    if (!string.IsNullOrEmpty(this.Key()))
                    {
                        this.SetFolder(this.Key().TrimEnd(DirectoryHelper.PathSeparators));
                    }
                    // keyPath keeps the folder without Title, for use by the AllFiles None case
                    // below.
                    string keyPath = this.Key();
                    string titledPath = this.Key();
                    // Title is appended only if the folder does not already end with it, compared
                    // case-insensitively. For example, C:\App\Data with Title Data stays
                    // unchanged, while Title Logs gives C:\App\Data\Logs.
                    if (!titledPath.EndsWith(this.Title(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        titledPath = System.IO.Path.Combine(titledPath, this.Title());
                    }
                    if (this.Reply() == FileScope.RootFiles)
                    {
                        this.basePath = titledPath + "";
                        this.backupPath = titledPath + "";
                    }
                    else if (this.Reply() == FileScope.OnlyFiles)
                    {
                        this.basePath = titledPath + "";
                        this.backupPath = titledPath + "";
                    }
                    else if (this.Action() == InstallAction.Copy)
                    {
                        this.basePath = titledPath + "";
                        this.backupPath = titledPath + "";
                    }
                    else if (this.Action() == InstallAction.None)
                    {
                        this.basePath = keyPath + "";
                        this.backupPath = keyPath + "";
                    }
                }
            }
            this.State2 = ExecutionState.Resolved;
            // base.Path() calls the inherited member, not the Path method declared below, and is
            // expanded against the resolved folder.
            this.resultPath = PathTokens.ExpandTokens(base.Path(), this.Key());
            return true;
        }
        catch (Exception ex)
        {
            // Any exception leaves State2 at Pending, so the next call retries the resolution.
            PatchNode.ReportWarning("" + this.Title() + "");
            PatchNode.ReportWarning("" + ex.Message);
            return false;
        }
    }

    /// <summary>
    /// Hides the inherited Path. Returns false only when no folder is resolved or an unexpected
    /// exception occurs; creating missing directories is otherwise enough for success.
    /// </summary>
    public new bool Path()
    {
        try
        {
            if (string.IsNullOrEmpty(this.Key()))
            {
                PatchNode.ReportFailure(PatchNode.InfoPrefix + "" + this.Title() + "");
                PatchNode.ReportFailure(PatchNode.ErrorPrefix + "");
                return false;
            }
            if (!Directory.Exists(this.Key()))
            {
                DirectoryHelper.EnsureDirectory(this.Key());
                PatchNode.ReportTrace(PatchNode.InfoPrefix + "" + this.Key() + "");
            }
            // basePath is created only for items with an update; for other items it is neither
            // checked nor created.
            if (this.HasUpdate() && !Directory.Exists(this.basePath))
            {
                DirectoryHelper.EnsureDirectory(this.basePath);
                PatchNode.ReportTrace(PatchNode.InfoPrefix + "" + this.basePath + "");
            }
            // Deleting the backup sits in its own try block, so a failed recursive delete is
            // logged only as info and Path still returns true.
            try
            {
                if (Directory.Exists(this.backupPath))
                {
                    DirectoryHelper.DeleteDirectory(this.backupPath, true);
                    PatchNode.ReportTrace(PatchNode.InfoPrefix + "" + this.backupPath + "");
                }
            }
            catch (Exception ex)
            {
                PatchNode.ReportInfo(PatchNode.InfoPrefix + "" + this.backupPath + "");
                PatchNode.ReportInfo(PatchNode.InfoPrefix + "" + ex.Message);
            }
            return true;
        }
        catch (Exception ex2)
        {
            PatchNode.ReportFailure(PatchNode.InfoPrefix + "" + this.Key() + "");
            PatchNode.ReportFailure(PatchNode.InfoPrefix + "" + ex2.Message);
            return false;
        }
    }
}
