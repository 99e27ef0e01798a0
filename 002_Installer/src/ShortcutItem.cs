/*
 * Resolves, checks, creates and removes one shortcut file described by an XML node held by the
 * ShortcutEntry base. Install (ReportInfo) must run first, because it stores the base directory
 * and fills the five resolved path fields that every later step reads. Node (ReportDebug) grades
 * an existing shortcut against those values by reading it through both ShellLink and the Windows
 * Script Host object, HasUpdate (ReportTrace) deletes and rewrites it, and IsNodeMissing deletes
 * it. These methods report failures through PatchNode and return a flag or Weight instead of
 * throwing.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml;

public class ShortcutItem : ShortcutEntry {
    /// <summary>
    /// Root passed to ReportInfo and returned by WorkingDirectory(); it is the base for token
    /// expansion and stays null from construction until ReportInfo runs.
    /// </summary>
    private string baseDirectory;
    /// <summary>
    /// The five fields below are filled only by ReportInfo; Hotkey, Validate and the shortcut
    /// operations all read them afterwards.
    /// </summary>
    private string folderPath;
    private string targetPath;
    private string workingDirectory;
    private string iconLocation;
    private string shortcutPath;
    [NonSerialized]
    internal string cachedState;

    public ShortcutItem(XmlNode A_0)
        : base(A_0) {
        // Clears the base directory, so WorkingDirectory() returns null until Install or
        // ReportInfo supplies one.
        SetBaseDirectory((string)null);
    }

    public ShortcutEntry Scope() {
        return this;
    }

    public override bool Install(string path) { return ReportInfo(path); }

    /// <summary>
    /// Never returns null: a null or empty node list yields a zero-length array, and otherwise each
    /// node becomes one ShortcutItem in the same order.
    /// </summary>
    public static ShortcutItem[] FromXmlNodes(XmlNodeList A_0) {
        ShortcutItem[] result = new ShortcutItem[0];
        if (A_0 == null || A_0.Count <= 0)
            return result;
        result = new ShortcutItem[A_0.Count];
        for (int index = 0; index < A_0.Count; ++index)
            result[index] = new ShortcutItem(A_0[index]);
        return result;
    }

    /// <summary>
    /// Same convention as FromXmlNodes: null or empty input gives an empty array, and each element
    /// is upcast through Scope() at the same index.
    /// </summary>
    public static ShortcutEntry[] ToBaseArray(ShortcutItem[] A_0) {
        int length = A_0 == null ? 0 : A_0.Length;
        ShortcutEntry[] array = new ShortcutEntry[0];
        if (A_0 == null || length <= 0)
            return array;
        array = new ShortcutEntry[length];
        for (int i = 0; i < length; ++i)
            array[i] = A_0[i].Scope();
        return array;
    }

    public string WorkingDirectory() {
        return baseDirectory;
    }

    private void SetBaseDirectory(string A_0) {
        baseDirectory = A_0;
    }

    /// <summary>
    /// Picks the folder that will hold the shortcut. For the default scope value, StartMenu
    /// combines the Music folder kind with the base WorkingDirectory(), and any other location uses
    /// the Roaming folder. Any exception in that branch is swallowed and falls through to the
    /// special-folder branch below. There, StartMenu gets a fixed subfolder plus the base
    /// WorkingDirectory(), and any other location gets the Desktop folder.
    /// </summary>
    private string GetFolderPath() {
        try {
            if (base.Scope() == default(ShortcutEntry.ShortcutScope)) {
                if (Location() != ShortcutEntry.ShortcutLocation.StartMenu)
                    return PathResolver.GetFolderByKind(PathResolver.FolderKind.Roaming);
                return Path.Combine(PathResolver.GetFolderByKind(PathResolver.FolderKind.Music), base.WorkingDirectory());
            }
        } catch {
        }
        if (Location() == ShortcutEntry.ShortcutLocation.StartMenu)
            return Path.Combine(PathResolver.ResolveFolder(Environment.SpecialFolder.StartMenu), Path.Combine(Logger.Decode("", 10), base.WorkingDirectory()));
        return PathResolver.ResolveFolder(Environment.SpecialFolder.Desktop);
    }

    /// <summary>
    /// True only when all five resolved fields are non-empty, which in practice means ReportInfo
    /// has completed without an early exception.
    /// </summary>
    public bool Hotkey() {
        if (string.IsNullOrEmpty(folderPath))
            return false;
        if (string.IsNullOrEmpty(targetPath))
            return false;
        if (string.IsNullOrEmpty(iconLocation))
            return false;
        if (string.IsNullOrEmpty(workingDirectory))
            return false;
        return !string.IsNullOrEmpty(shortcutPath);
    }

    /// <summary>
    /// Stores the base directory first, because the ExpandTokens calls below read it back through
    /// WorkingDirectory(). An exception makes the result false, but any fields already assigned
    /// keep their values.
    /// </summary>
    public bool ReportInfo(string A_0) {
        SetBaseDirectory(A_0);
        bool result = true;
        try {
            folderPath = GetFolderPath();
            // Variable expansion runs only when the base node is present and the path contains the
            // resolver's marker, and the same rule is applied to the other paths further down.
            if (!base.IsNodeMissing() && PathResolver.ContainsMarker(folderPath))
                folderPath = PathResolver.ExpandVariables(folderPath);
            targetPath = PathTokens.ExpandTokens(base.Description(), WorkingDirectory());
            iconLocation = PathTokens.ExpandTokens(IconPath(), WorkingDirectory());
            // The workingDirectory field comes from base.Name(), while WorkingDirectory() returns
            // baseDirectory; the two differ.
            workingDirectory = PathTokens.ExpandTokens(base.Name(), WorkingDirectory());
            // Built from the unexpanded folderPath only if expansion above was skipped; otherwise
            // it uses the expanded folder.
            shortcutPath = Path.Combine(folderPath, Target());
            if (!base.IsNodeMissing()) {
                if (PathResolver.ContainsMarker(targetPath))
                    targetPath = PathResolver.ExpandVariables(targetPath);
                if (PathResolver.ContainsMarker(iconLocation))
                    iconLocation = PathResolver.ExpandVariables(iconLocation);
                if (PathResolver.ContainsMarker(workingDirectory))
                    workingDirectory = PathResolver.ExpandVariables(workingDirectory);
                if (PathResolver.ContainsMarker(shortcutPath))
                    shortcutPath = PathResolver.ExpandVariables(shortcutPath);
            }
        } catch {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Throws with the base's own message if base.TryWrite fails. With A_0 false only that check
    /// runs. With A_0 true, each required resolved value must also be non-empty, with Target()
    /// included in the message.
    /// </summary>
    public void Validate(bool A_0) {
        StringBuilder stringBuilder = new StringBuilder();
        if (!base.TryWrite(stringBuilder, null))
            throw new Exception(stringBuilder.ToString());
        if (!A_0)
            return;
        if (string.IsNullOrEmpty(WorkingDirectory()))
            throw new Exception(Logger.Decode("", 5) + Target() + Logger.Decode("", 5));
        if (string.IsNullOrEmpty(shortcutPath))
            throw new Exception(Logger.Decode("", 5) + Target() + Logger.Decode("", 5));
        if (string.IsNullOrEmpty(iconLocation))
            throw new Exception(Logger.Decode("", 5) + Target() + Logger.Decode("", 5));
        if (string.IsNullOrEmpty(targetPath))
            throw new Exception(Logger.Decode("", 5) + Target() + Logger.Decode("", 5));
        if (string.IsNullOrEmpty(workingDirectory))
            throw new Exception(Logger.Decode("", 5) + Target() + Logger.Decode("", 5));
    }

    /// <summary>
    /// Only a Personal-scope desktop shortcut maps to the per-user account; every other scope and
    /// location combination gets the admin account.
    /// </summary>
    public AccountInfo Name() {
        AccountInfo result = AccountInfo.ForAdmin();
        if (base.Scope() == ShortcutEntry.ShortcutScope.Personal && Location() == ShortcutEntry.ShortcutLocation.Desktop)
            return AccountInfo.ForUser();
        return result;
    }

    public Weight Node() {
        return this.ReportDebug("");
    }

    /// <summary>
    /// Grades the shortcut on disk: First on an error, Second when it is missing or nothing
    /// matches, Third when at least one of the four checks matches, and Fourth when all four match.
    /// </summary>
    public Weight ReportDebug(string A_0) {
        IWshRuntimeLibrary.WshShell windowsScriptHost = null;
        IWshRuntimeLibrary.IWshShortcut iwshShortcut = null;
        UtilityCommon.Shell.ShellLink shellLink = null;
        bool runAsMatches = false;
        bool propertiesMatch;
        bool targetMatches = false;
        bool directoryMatches = false;
        if (A_0 == null)
            A_0 = "";
        try {
            // File.Exists returns false for a null path, so an unresolved item is graded Second
            // before Validate can throw.
            if (!File.Exists(shortcutPath))
                return Weight.Second;
            // Validate throws on missing resolved values, which lands in the outer catch and
            // yields First.
            this.Validate(true);
            try {
                try {
                    shellLink = new UtilityCommon.Shell.ShellLink();
                    shellLink.Load(shortcutPath);
                    bool runAsUser = (shellLink.Flags & UtilityCommon.Shell.ShellLinkFlags.RunAsUser) == UtilityCommon.Shell.ShellLinkFlags.RunAsUser;
                    // The run-as check passes when the link's RunAsUser bit equals what
                    // base.HasUpdate() requests. A load failure leaves it false and is only
                    // logged.
                    if (base.HasUpdate() == runAsUser)
                        runAsMatches = true;
                } catch (Exception ex) {
                    PatchNode.ReportWarning(A_0 + PatchNode.InfoPrefix + Logger.Decode("", 0));
                    PatchNode.ReportWarning(A_0 + PatchNode.InfoPrefix + ExceptionFormatter.FormatException(ex, Logger.Decode("", 0)));
                }
            } finally {
                if (shellLink != null)
                    shellLink.Dispose();
            }
            // The ShellLink is disposed before this pause, and the same file is then reopened
            // through the Windows Script Host.
            Thread.Sleep(250);
            windowsScriptHost = new IWshRuntimeLibrary.WshShellClass();
            if (windowsScriptHost == null) {
                PatchNode.ReportWarning(A_0 + PatchNode.InfoPrefix + Logger.Decode("", 0));
                return Weight.First;
            }
            iwshShortcut = (IWshRuntimeLibrary.IWshShortcut)((IWshRuntimeLibrary.IWshShell3)windowsScriptHost).CreateShortcut(shortcutPath);
            if (iwshShortcut == null) {
                PatchNode.ReportWarning(A_0 + PatchNode.InfoPrefix + Logger.Decode("", 0));
                return Weight.First;
            }
            // Arguments, description and full name are compared case-sensitively, and the window
            // style is compared as an integer.
            propertiesMatch = string.Compare(base.Hotkey() ?? "", iwshShortcut.Arguments) == 0
                && this.Arguments().CompareTo(iwshShortcut.Description) == 0
                && shortcutPath.CompareTo(iwshShortcut.FullName) == 0
                && (int)base.Node() == iwshShortcut.WindowStyle;
            // Exact case-insensitive match first. Otherwise, when either side contains the marker,
            // both paths are normalised through DirectoryInfo.FullName and compared again. Any
            // exception leaves the check false.
            if (string.Compare(targetPath, iwshShortcut.TargetPath, true) == 0) {
                targetMatches = true;
            } else {
                try {
                    if (targetPath.Contains(Logger.Decode("", 0)) || iwshShortcut.TargetPath.Contains(Logger.Decode("", 0))) {
                        DirectoryInfo expected = new DirectoryInfo(targetPath);
                        DirectoryInfo actual = new DirectoryInfo(iwshShortcut.TargetPath);
                        if (expected != null && actual != null && string.Compare(expected.FullName, actual.FullName, true) == 0)
                            targetMatches = true;
                    }
                } catch {
                }
            }
            if (string.Compare(workingDirectory, iwshShortcut.WorkingDirectory, true) == 0) {
                directoryMatches = true;
            } else {
                try {
                    if (workingDirectory.Contains(Logger.Decode("", 0)) || iwshShortcut.WorkingDirectory.Contains(Logger.Decode("", 0))) {
                        DirectoryInfo expected = new DirectoryInfo(workingDirectory);
                        DirectoryInfo actual = new DirectoryInfo(iwshShortcut.WorkingDirectory);
                        if (expected != null && actual != null && string.Compare(expected.FullName, actual.FullName, true) == 0)
                            directoryMatches = true;
                    }
                } catch {
                }
            }
            // Non-short-circuit & combines four booleans that are already computed, so the result
            // is the same as with &&.
            if (runAsMatches & propertiesMatch & targetMatches & directoryMatches)
                return Weight.Fourth;
            if (runAsMatches || propertiesMatch || targetMatches || directoryMatches)
                return Weight.Third;
            return Weight.Second;
        } catch (Exception ex) {
            PatchNode.ReportWarning(A_0 + PatchNode.InfoPrefix + Logger.Decode("", 0));
            PatchNode.ReportWarning(A_0 + PatchNode.InfoPrefix + ExceptionFormatter.FormatException(ex, Logger.Decode("", 0)));
            return Weight.First;
        } finally {
            iwshShortcut = null;
            windowsScriptHost = null;
        }
    }

    public bool HasUpdate() {
        return this.ReportTrace("");
    }

    /// <summary>
    /// Rebuilds the shortcut from scratch and returns true only if every step succeeds; each
    /// exception is logged and gives false.
    /// </summary>
    public bool ReportTrace(string A_0) {
        if (A_0 == null)
            A_0 = "";
        bool result = false;
        string str = Logger.Decode("", 14);
        try {
            string path = shortcutPath;
            // The old file is deleted before Validate runs, so an item that fails validation ends
            // with no shortcut at all.
            if (File.Exists(path)) {
                File.Delete(path);
                str = Logger.Decode("", 14);
            }
            PatchNode.ReportFailure(A_0 + PatchNode.InfoPrefix + str + Logger.Decode("", 14) + this.Arguments());
            PatchNode.ReportFailure(A_0 + PatchNode.ErrorPrefix + Logger.Decode("", 14) + shortcutPath);
            this.Validate(true);
            // Missing parent folders are created here. A failure is rethrown with the folder path
            // and then logged by the outer catch.
            if (!Directory.Exists(folderPath)) {
                try {
                    Directory.CreateDirectory(folderPath);
                } catch {
                    throw new Exception(Logger.Decode("", 14) + folderPath);
                }
            }
            IWshRuntimeLibrary.WshShellClass shellClass = new IWshRuntimeLibrary.WshShellClass();
            if (shellClass == null)
                throw new Exception(Logger.Decode("", 14));
            IWshRuntimeLibrary.IWshShortcut shortcut = (IWshRuntimeLibrary.IWshShortcut)((IWshRuntimeLibrary.IWshShell3)shellClass).CreateShortcut(path);
            if (shortcut == null)
                throw new Exception(Logger.Decode("", 14));
            // A null base.Hotkey() becomes an empty string, matching the ?? "" used when
            // ReportDebug compares the arguments.
            shortcut.Arguments = base.Hotkey() == null ? "" : base.Hotkey();
            shortcut.Description = this.Arguments();
            shortcut.IconLocation = iconLocation;
            shortcut.RelativePath = (string)null;
            shortcut.TargetPath = targetPath;
            shortcut.WindowStyle = (int)base.Node();
            shortcut.WorkingDirectory = workingDirectory;
            shortcut.Save();
            // WSH cannot set the RunAsUser bit, so after a short pause the saved file is reopened
            // with ShellLink, the flag is OR-ed in, and the file is saved again. A failure here
            // makes the whole call return false, although the shortcut file already exists.
            if (base.HasUpdate()) {
                try {
                    PatchNode.ReportFailure(A_0 + PatchNode.ErrorPrefix + Logger.Decode("", 14));
                    Thread.Sleep(250);
                    UtilityCommon.Shell.ShellLink shellLink = new UtilityCommon.Shell.ShellLink();
                    shellLink.Load(path);
                    shellLink.Flags = shellLink.Flags | UtilityCommon.Shell.ShellLinkFlags.RunAsUser;
                    shellLink.Save(path);
                } catch (Exception ex) {
                    throw new Exception(Logger.Decode("", 14) + ex.Message, ex);
                }
            }
            result = true;
        } catch (Exception ex) {
            PatchNode.ReportWarning(A_0 + PatchNode.ErrorPrefix + ex.Message);
            PatchNode.ReportWarning(A_0 + PatchNode.ErrorPrefix + ExceptionFormatter.FormatException(ex, Logger.Decode("", 14)));
        }
        return result;
    }

    /// <summary>
    /// Deletes the shortcut and returns true, or returns false without touching disk when
    /// ReportInfo never resolved the paths.
    /// </summary>
    public bool IsNodeMissing() {
        try {
            if (string.IsNullOrEmpty(folderPath) || string.IsNullOrEmpty(shortcutPath))
                return false;
            string path = shortcutPath;
            if (File.Exists(path))
                File.Delete(path);
            try {
                // Only a StartMenu folder is removed, and only when it is left empty. Errors
                // during this cleanup are ignored and do not change the true result.
                if (Location() == ShortcutEntry.ShortcutLocation.StartMenu) {
                    string[] strArray = Directory.GetFileSystemEntries(folderPath);
                    if (strArray != null && strArray.Length == 0)
                        DirectoryHelper.DeleteDirectory(folderPath, false);
                }
            } catch {
            }
            return true;
        } catch (Exception ex) {
            // Reached when deleting the file throws; the failure is logged with Target() and the
            // method returns false.
            PatchNode.ReportWarning(PatchNode.InfoPrefix + Logger.Decode("", 15) + this.Target());
            PatchNode.ReportWarning(PatchNode.ErrorPrefix + ex.Message);
        }
        return false;
    }
}
