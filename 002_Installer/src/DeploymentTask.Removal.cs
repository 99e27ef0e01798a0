/*
 * Removes or verifies the removal of what a configuration describes: caches, shortcuts, registry
 * values, environment settings and the install folder, with a progress bar stepped once per item.
 * ImportRecursive runs these sections in a fixed order and returns true only when every category
 * succeeds. The smaller helpers cover a host-state check, a Yes/No prompt listing items from
 * CollectItems, tests on the running executable's path, and a Reset, InstallPackage and
 * CheckPackage sequence.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

public abstract partial class DeploymentTask
{
    /// <summary>
    /// Each category keeps its own success flag: result for caches, flag for shortcuts, flag2 for
    /// registry and flag3 for environment settings. With throwOnFailure set, the first failing item
    /// throws, the outer catch reports its message, and the method returns false.
    /// </summary>
    private bool ImportRecursive(ConfigChecker config, bool throwOnFailure)
    {
        bool result = true;
        bool flag = true;
        bool flag2 = true;
        bool flag3 = true;
        try
        {
            // Each section runs only when its count is above zero, and the progress bar is reset
            // to that count. For example, three caches give Reset(3) followed by three
            // ReportProgress(1) calls.
            if (((BaseConfigNode)config).FileNodeCount() > 0)
            {
                LogInfoLine(Logger.Decode("", 19));
                ProgressBarHelper.SyncWithCurrent();
                ProgressBarHelper.Reset(((BaseConfigNode)config).FileNodeCount());
                CacheManager[] array = config.GetCaches();
                for (int i = 0; i < array.Length; i++)
                {
                    CacheManager cacheManager = array[i];
                    NotifyError(string.Format(Logger.Decode("", 19), cacheManager.Title()));
                    // The cache's outcome is judged afterwards by ReportDebug, not by anything
                    // TryCopy returns.
                    cacheManager.TryCopy(config.InstallFolder(), config.a0(), false);
                    if (cacheManager.ReportDebug(Logger.Decode("", 19)))
                    {
                        NotifyError(Logger.Decode("", 19));
                    }
                    else
                    {
                        NotifyError(Logger.Decode("", 19));
                        result = false;
                        if (throwOnFailure)
                        {
                            throw new Exception(Logger.Decode("", 19) + cacheManager.Title() + Logger.Decode("", 19));
                        }
                    }
                    ProgressBarHelper.ReportProgress(1L);
                    // Pumping the message loop after each cache keeps the form responsive during
                    // long copies.
                    Application.DoEvents();
                }
            }
            if (((BaseConfigNode)config).ShortcutCount() > 0)
            {
                LogInfoLine(Logger.Decode("", 19));
                ProgressBarHelper.SyncWithCurrent();
                ProgressBarHelper.Reset(((BaseConfigNode)config).ShortcutCount());
                ShortcutItem[] array2 = config.GetShortcuts();
                for (int j = 0; j < array2.Length; j++)
                {
                    ShortcutItem shortcutItem = array2[j];
                    // A shortcut passes only when IsNodeMissing reports true; any shortcut still
                    // present clears its flag.
                    if (!shortcutItem.IsNodeMissing())
                    {
                        flag = false;
                        if (throwOnFailure)
                        {
                            throw new Exception(Logger.Decode("", 19) + shortcutItem.Target() + Logger.Decode("", 19));
                        }
                    }
                    ProgressBarHelper.ReportProgress(1L);
                }
            }
            // A false result here clears the registry flag but never throws, even when
            // throwOnFailure is set.
            if (!RegistrySettings.TryRemoveSetting(config))
            {
                flag2 = false;
            }
            if (((BaseConfigNode)config).RegistryValueCount() > 0)
            {
                LogInfoLine(Logger.Decode("", 19));
                ProgressBarHelper.SyncWithCurrent();
                ProgressBarHelper.Reset(((BaseConfigNode)config).RegistryValueCount());
                RegistrySetting[] array3 = config.GetRegistrySettings();
                for (int k = 0; k < array3.Length; k++)
                {
                    RegistrySetting registrySetting = array3[k];
                    if (!registrySetting.IsNodeMissing())
                    {
                        flag2 = false;
                        if (throwOnFailure)
                        {
                            throw new Exception(Logger.Decode("", 19) + ((RegistryItem)registrySetting).Node() + Logger.Decode("", 19));
                        }
                    }
                    ProgressBarHelper.ReportProgress(1L);
                }
            }
            if (((BaseConfigNode)config).SettingCount() > 0)
            {
                LogInfoLine(Logger.Decode("", 19));
                ProgressBarHelper.SyncWithCurrent();
                ProgressBarHelper.Reset(((BaseConfigNode)config).SettingCount());
                EnvironmentSetting[] array4 = config.GetEnvironmentSettings();
                for (int m = 0; m < array4.Length; m++)
                {
                    EnvironmentSetting environmentSetting = array4[m];
                    if (!environmentSetting.IsNodeMissing())
                    {
                        flag3 = false;
                        if (throwOnFailure)
                        {
                            throw new Exception(Logger.Decode("", 19) + ((XmlSettingNode)environmentSetting).Name() + Logger.Decode("", 19));
                        }
                    }
                    ProgressBarHelper.ReportProgress(1L);
                }
            }
            if (config.ShouldRemoveFolder())
            {
                LogInfoLine(Logger.Decode("", 19));
                try
                {
                    // Checking existence first means an already absent folder counts as success.
                    if (Directory.Exists(config.InstallFolder()))
                    {
                        DirectoryHelper.DeleteDirectory(config.InstallFolder(), true);
                    }
                }
                catch (Exception ex)
                {
                    Report(null, Logger.Decode("", 19) + config.InstallFolder());
                    Report(null, Logger.Decode("", 19) + ex.Message);
                    // This early return skips the final flag check, but the finally block still
                    // syncs the progress bar.
                    return false;
                }
            }
            // Because all four flags must be true, a single failing shortcut makes the whole call
            // return false, even when the caches and registry succeeded.
            if (result && flag && flag2 && flag3)
            {
                return true;
            }
        }
        catch (Exception ex2)
        {
            Report(null, Logger.Decode("", 19) + ex2.Message);
        }
        finally
        {
            // Runs on every exit path, including the early return and the caught exception, so the
            // bar always ends synced.
            ProgressBarHelper.SyncWithCurrent();
        }
        return false;
    }

    private bool CheckItemRoot(ConfigChecker config)
    {
        // Returns true only when the resolved host state equals HostInfo.md.a; every other state
        // returns false.
        HostInfo hostInfo = Resolve(config, true);
        if (hostInfo.GetHostState() == HostInfo.md.a)
        {
            WarnAbout("は正常に c 標nrし、チェックされました。" + config.a3() + "は正常に c 標n。");
            return true;
        }
        hostInfo.GetHostState();
        return false;
    }

    private bool ConfirmOverwrite(ConfigChecker config)
    {
        LogInfoLine("旧バージョンとの整合性がありません。");
        // A null or empty list returns true at once, so no dialog appears when there is nothing to
        // list.
        ArrayList arrayList = CollectItems(config);
        if (arrayList == null || arrayList.Count == 0)
        {
            return true;
        }
        string text = Logger.Decode("", 6) + config.a3() + Logger.Decode("", 6);
        // The message is built from config.a3() followed by one fragment for each collected item,
        // in list order.
        foreach (string item in arrayList)
        {
            text = text + Logger.Decode("", 6) + item + Logger.Decode("", 6);
        }
        text += Logger.Decode("", 6);
        DialogResult dialogResult = MessageBox.Show(text, "インストール", MessageBoxButtons.YesNo, MessageBoxIcon.Hand);
        // Only Yes or OK lets the caller continue; any other answer logs and returns false.
        if (dialogResult == DialogResult.Yes || dialogResult == DialogResult.OK)
        {
            LogInfoLine(Logger.Decode("", 6));
            return true;
        }
        LogInfoLine("インストールを中断しました。");
        return false;
    }

    /// <summary>
    /// Any exception while reading or comparing the executable path is swallowed, so the method
    /// returns false.
    /// </summary>
    private static bool IsStandaloneRun()
    {
        try
        {
            string executablePath = Application.ExecutablePath;
            // Both suffix checks ignore case, so the path matches in any letter case.
            if (executablePath.EndsWith(ExpectedSuffix, StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }
            if (executablePath.EndsWith(AlternateSuffix, StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }
        }
        catch
        {
        }
        return false;
    }

    private static string GetAppDirectory()
    {
        return Path.GetDirectoryName(Application.ExecutablePath);
    }

    private static string GetSharedDocumentsPath()
    {
        // Builds the path from the machine-wide Public Documents folder plus DataFolderName.
        return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), DataFolderName);
    }

    /// <summary>
    /// Reset always runs first, and CheckPackage runs only when InstallPackage succeeds. A failed
    /// install therefore returns false without any check.
    /// </summary>
    private bool ValidateItem(ConfigChecker config)
    {
        Reset();
        bool result = false;
        if (InstallPackage(config))
        {
            result = CheckPackage(config);
        }
        return result;
    }
}
