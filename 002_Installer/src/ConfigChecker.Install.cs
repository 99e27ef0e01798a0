/*
 * Works out a package's install folder and then installs every item the package holds into it.
 * When InstallPath is empty, the folder comes from the Target attribute, or else the Folder
 * attribute. Path tokens are expanded, and a bare folder name is placed under Program Files (x86).
 * A saved registry setting, the parent package's folder or a folder dialog replaces the folder
 * whenever asking is required. After that, environment settings, caches, registry entries,
 * shortcuts and patches are installed in that order, and a failing item makes the result false
 * without stopping the rest.
 */
using System;
using System.IO;
using System.Windows.Forms;

public partial class ConfigChecker : BaseConfigNode
{
    /// <summary>
    /// allowPrompt permits the folder dialog, reportFailures logs each failing item, parent can
    /// lend its own InstallPath, and unattended set to true ignores the Prompt attribute; returns
    /// true only when the folder is settled and every item installs.
    /// </summary>
    public bool RunInstall(bool allowPrompt, bool reportFailures, ConfigChecker parent, bool? unattended)
    {
        int stringKey = 4;
        Boolean result = false;
        String initialFolder = null;
        Boolean askForPath = false, resolved = false;
        String savedPath = null;
        Boolean showDialog = false;
        PathSettingsForm dialog = null;

        // A path that is already set, for example through SetInstallPath or TryRegister, skips
        // resolution entirely, so the items install there without the MatchesPattern check.
        if (string.IsNullOrEmpty(InstallPath))
        {
            try
            {
                // Target takes precedence over Folder; when both are missing InstallPath stays
                // empty and the empty checks below take over.
                if (string.IsNullOrEmpty(PresetPath()))
                    InstallPath = FolderName();
                else
                    InstallPath = PresetPath();

                initialFolder = null;
                askForPath = false;
                if (string.IsNullOrEmpty(InstallPath) || InstallPath.Contains(Logger.Decode("", stringKey)))
                {
                    askForPath = true;
                    initialFolder = "";
                }

                if (string.IsNullOrEmpty(InstallPath) == false)
                {
                    resolved = false;
                    // Expanded or cleared paths are marked resolved so they are not moved under
                    // Program Files (x86) below.
                    if (PathTokens.ContainsTokens(InstallPath))
                    {
                        InstallPath = PathTokens.ExpandPlaceholders(InstallPath);
                        resolved = true;
                    }
                    else if (InstallPath.Contains(Logger.Decode("", stringKey)))
                    {
                        InstallPath = "";
                        resolved = true;
                    }

                    // Only a Folder-derived path is rebased, e.g. Folder "MyApp" with no Target
                    // becomes Program Files (x86)\MyApp; a Target value is kept as written, and a
                    // relative one is caught by MatchesPattern afterwards.
                    if (resolved == false && string.IsNullOrEmpty(PresetPath()))
                    {
                        InstallPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), FolderName());
                    }
                    // The resolved path becomes the dialog's starting folder if the user has to be
                    // asked.
                    initialFolder = InstallPath;
                }

                // GetValueOrDefault treats a null unattended as false, so the Prompt attribute
                // asks unless the caller passes true.
                if (PromptForPath() && unattended.GetValueOrDefault() == false)
                    askForPath = true;
                // An unusable path forces asking, e.g. "C:\" (a bare root) or "MyApp" (not
                // rooted).
                if (MatchesPattern(InstallPath))
                    askForPath = true;

                if (askForPath)
                {
                    // Sources are tried in order: the saved registry setting, then the parent's
                    // folder, then the dialog; without allowPrompt the path is set to "" and the
                    // install stops.
                    savedPath = global::RegistrySettings.ReadSetting(this);
                    if (string.IsNullOrEmpty(savedPath) == false)
                    {
                        InstallPath = savedPath;
                    }
                    else if (TryProcess(parent))
                    {
                        ReportTrace(Logger.Decode("", stringKey));
                    }
                    else if (allowPrompt == false)
                    {
                        InstallPath = "";
                        return false;
                    }
                    else
                    {
                        showDialog = true;
                        // The loop repeats until the user picks a folder that passes
                        // MatchesPattern; each new dialog starts again at initialFolder, not at
                        // the rejected choice.
                        while (showDialog)
                        {
                            dialog = new PathSettingsForm();
                            dialog.DialogTitle = DisplayName();
                            dialog.SelectedFolder = initialFolder;
                            dialog.UpdateDisplay();

                            // Cancelling or closing the dialog leaves InstallPath null and
                            // installs nothing.
                            if (dialog.ShowDialog() != DialogResult.OK)
                            {
                                ReportDebug(LogPrefix + Logger.Decode("", stringKey));
                                ReportDebug(LogPrefix + Logger.Decode("", stringKey));
                                ReportDebug(LogPrefix + Logger.Decode("", stringKey) + DisplayName());
                                ReportWarning(LogPrefix + Logger.Decode("", stringKey));
                                InstallPath = null;
                                return false;
                            }

                            InstallPath = dialog.SelectedFolder;
                            ReportInfo(string.Format(Logger.Decode("", stringKey), LogPrefix, InstallPath));

                            if (MatchesPattern(InstallPath))
                            {
                                ReportDebug(LogPrefix + Logger.Decode("", stringKey));
                                ReportDebug(LogPrefix + Logger.Decode("", stringKey));
                                ReportDebug(LogPrefix + Logger.Decode("", stringKey));
                                ReportDebug(LogPrefix + Logger.Decode("", stringKey));
                                ReportDebug(LogPrefix + Logger.Decode("", stringKey) + InstallPath);
                                MessageDialog.ShowMessageWithIcon(Logger.Decode("", stringKey) + InstallPath, Logger.Decode("", stringKey), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                InstallPath = null;
                            }
                            else
                            {
                                showDialog = false;
                            }
                        }

                        // An empty selection does not trip MatchesPattern, which returns false for
                        // empty text, so the loop ends with it; this check rejects it.
                        if (string.IsNullOrEmpty(InstallPath))
                        {
                            ReportDebug(LogPrefix + Logger.Decode("", stringKey));
                            ReportDebug(LogPrefix + Logger.Decode("", stringKey));
                            ReportDebug(LogPrefix + Logger.Decode("", stringKey) + DisplayName());
                            InstallPath = null;
                            return false;
                        }
                    }
                }
                else if (string.IsNullOrEmpty(InstallPath))
                {
                    ReportDebug(LogPrefix + Logger.Decode("", stringKey));
                    ReportDebug(LogPrefix + Logger.Decode("", stringKey));
                    ReportDebug(LogPrefix + Logger.Decode("", stringKey) + DisplayName());
                    ReportWarning(LogPrefix + Logger.Decode("", stringKey));
                    InstallPath = null;
                    return false;
                }
                else
                {
                    global::RegistrySettings.ReadSetting(this);
                }
            }
            catch (Exception ex)
            {
                // Any exception during resolution clears the path, so a later call starts
                // resolution again, and no item is installed.
                InstallPath = null;
                ReportDebug(LogPrefix + Logger.Decode("", stringKey));
                ReportDebug(LogPrefix + Logger.Decode("", stringKey) + ex.Message);
                ReportDebug(LogPrefix + Logger.Decode("", stringKey) + DisplayName());
                return false;
            }
        }

        // From here each item type is attempted in full, even after one fails, and any failure
        // turns the result false.
        result = true;

        foreach (EnvironmentSetting setting in Environments())
        {
            if (setting.Install(InstallPath) == false)
            {
                if (reportFailures)
                    ReportDebug(LogPrefix + Logger.Decode("", stringKey) + ((XmlSettingNode)setting).Name());
                result = false;
            }
        }

        foreach (CacheManager cache in Caches())
        {
            // Each cache copies from SourceFolder() into the install folder.
            if (cache.TryCopy(InstallPath, SourceFolder(), false) == false)
            {
                if (reportFailures)
                    ReportDebug(LogPrefix + Logger.Decode("", stringKey) + cache.Title());
                result = false;
            }
        }

        foreach (RegistrySetting entry in Registries())
        {
            if (entry.Install(InstallPath) == false)
            {
                if (reportFailures)
                    ReportDebug(LogPrefix + Logger.Decode("", stringKey) + ((RegistryItem)entry).Node());
                result = false;
            }
        }

        foreach (ShortcutItem shortcut in Shortcuts())
        {
            if (shortcut.Install(InstallPath) == false)
            {
                if (reportFailures)
                    ReportDebug(LogPrefix + Logger.Decode("", stringKey) + shortcut.Target());
                result = false;
            }
        }

        foreach (PatchComponent patch in Patches())
        {
            if (patch.Install(InstallPath) == false)
            {
                if (reportFailures)
                    ReportDebug(LogPrefix + Logger.Decode("", stringKey) + patch.Identifier());
                result = false;
            }
        }

        return result;
    }
}
