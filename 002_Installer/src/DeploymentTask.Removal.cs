using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

public abstract partial class DeploymentTask
{
    private bool ImportRecursive(ConfigChecker config, bool throwOnFailure)
    {
        bool result = true;
        bool flag = true;
        bool flag2 = true;
        bool flag3 = true;
        try
        {
            if (((BaseConfigNode)config).p() > 0)
            {
                l(Logger.Decode("", 19));
                ProgressBarHelper.SyncWithCurrent();
                ProgressBarHelper.Reset(((BaseConfigNode)config).p());
                CacheManager[] array = config.t();
                for (int i = 0; i < array.Length; i++)
                {
                    CacheManager cacheManager = array[i];
                    NotifyError(string.Format(Logger.Decode("", 19), cacheManager.Title()));
                    cacheManager.TryCopy(config.x(), config.a0(), false);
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
                    Application.DoEvents();
                }
            }
            if (((BaseConfigNode)config).k() > 0)
            {
                l(Logger.Decode("", 19));
                ProgressBarHelper.SyncWithCurrent();
                ProgressBarHelper.Reset(((BaseConfigNode)config).k());
                ShortcutItem[] array2 = config.q();
                for (int j = 0; j < array2.Length; j++)
                {
                    ShortcutItem shortcutItem = array2[j];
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
            if (!RegistrySettings.TryRemoveSetting(config))
            {
                flag2 = false;
            }
            if (((BaseConfigNode)config).n() > 0)
            {
                l(Logger.Decode("", 19));
                ProgressBarHelper.SyncWithCurrent();
                ProgressBarHelper.Reset(((BaseConfigNode)config).n());
                RegistrySetting[] array3 = config.s();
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
            if (((BaseConfigNode)config).r() > 0)
            {
                l(Logger.Decode("", 19));
                ProgressBarHelper.SyncWithCurrent();
                ProgressBarHelper.Reset(((BaseConfigNode)config).r());
                EnvironmentSetting[] array4 = config.u();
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
            if (config.w())
            {
                l(Logger.Decode("", 19));
                try
                {
                    if (Directory.Exists(config.x()))
                    {
                        DirectoryHelper.DeleteDirectory(config.x(), true);
                    }
                }
                catch (Exception ex)
                {
                    Report(null, Logger.Decode("", 19) + config.x());
                    Report(null, Logger.Decode("", 19) + ex.Message);
                    return false;
                }
            }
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
            ProgressBarHelper.SyncWithCurrent();
        }
        return false;
    }

    private bool CheckItemRoot(ConfigChecker config)
    {
        HostInfo hostInfo = Resolve(config, true);
        if (hostInfo.d() == HostInfo.md.a)
        {
            WarnAbout("は正常に c 標nrし、チェックされました。" + config.a3() + "は正常に c 標n。");
            return true;
        }
        hostInfo.d();
        return false;
    }

    private bool ConfirmOverwrite(ConfigChecker config)
    {
        l("旧バージョンとの整合性がありません。");
        ArrayList arrayList = CollectItems(config);
        if (arrayList == null || arrayList.Count == 0)
        {
            return true;
        }
        string text = Logger.Decode("", 6) + config.a3() + Logger.Decode("", 6);
        foreach (string item in arrayList)
        {
            text = text + Logger.Decode("", 6) + item + Logger.Decode("", 6);
        }
        text += Logger.Decode("", 6);
        DialogResult dialogResult = MessageBox.Show(text, "インストール", MessageBoxButtons.YesNo, MessageBoxIcon.Hand);
        if (dialogResult == DialogResult.Yes || dialogResult == DialogResult.OK)
        {
            l(Logger.Decode("", 6));
            return true;
        }
        l("インストールを中断しました。");
        return false;
    }

    private static bool IsStandaloneRun()
    {
        try
        {
            string executablePath = Application.ExecutablePath;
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
        return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), DataFolderName);
    }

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
