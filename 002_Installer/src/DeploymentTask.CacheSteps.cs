/*
 * Runs the cache-entry phases of a deployment for a ConfigChecker, plus one pass over its
 * environment settings. Every method does nothing when the config is null. The looping methods
 * skip entries whose PatchNode HasUpdate is false. Before looping, the shared ProgressBarHelper is
 * synced and reset to the total count, then advanced by one for each handled entry. Failures are
 * raised as exceptions that carry the entry title, which stops the loop at that entry.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

public abstract partial class DeploymentTask
{
    #region Variables

    #endregion Variables

    #region Methods and Functions

    /// <summary>
    /// Checks the release file of each updated cache. A non-empty expected hash from Tag2 decides
    /// the check; otherwise the file length must equal Size(). The first failure throws and ends
    /// validation.
    /// </summary>
    private void ValidateEntry(ConfigChecker aConfig)
    {
        Int32 lCode = 15;

        if (aConfig == null)
        {
            return;
        }
        if (aConfig.GetCacheCount() <= 0)
        {
            return;
        }
        LogInfoLine(Logger.Decode("", lCode));
        CacheManager[] lItems = aConfig.GetCaches();
        for (Int32 i = 0; i < lItems.Length; i++)
        {
            CacheManager lItem = lItems[i];
            if (!((PatchNode)lItem).HasUpdate())
            {
                continue;
            }
            bool lbHashChecked = false;
            string lsExpectedHash = ((ManifestItem)lItem).Tag2();
            if (!String.IsNullOrEmpty(lsExpectedHash))
            {
                string lsActualHash = HashHelper.ComputeFileHash(lItem.Release());
                if (String.IsNullOrEmpty(lsActualHash))
                {
                    throw new Exception(lItem.Title() + Logger.Decode("", lCode));
                }
                // The flag is set only once a non-empty actual hash exists, so the size comparison
                // below is skipped for every entry that had a hash check.
                lbHashChecked = true;
                if (String.Compare(lsExpectedHash, lsActualHash, false) != 0)
                {
                    throw new Exception(lItem.Title() + Logger.Decode("", lCode));
                }
            }
            if (lbHashChecked)
            {
                continue;
            }
            Int32 liExpectedSize = lItem.Size();
            // -1 marks a length that could not be read. The empty catch turns any FileInfo error
            // into this value, so it is reported by the throw below. For example, with Size 2048
            // and a missing file, the value stays -1 and the code throws before comparing sizes.
            Int32 liActualSize = -1;
            try
            {
                System.IO.FileInfo lFileInfo = new System.IO.FileInfo(lItem.Release());
                if (lFileInfo != null)
                {
                    liActualSize = (Int32)lFileInfo.Length;
                }
            }
            catch
            {
            }
            if (liActualSize < 0)
            {
                throw new Exception(lItem.Title() + Logger.Decode("", lCode));
            }
            if (liExpectedSize != liActualSize)
            {
                throw new Exception(lItem.Title() + Logger.Decode("", lCode));
            }
        }
    }

    /// <summary>
    /// Calls Folder() on each updated cache and aborts with the entry title on the first false.
    /// Unlike the other methods, a cache count of zero produces a warning instead of a silent
    /// return.
    /// </summary>
    private void ProcessChildren(ConfigChecker aConfig)
    {
        Int32 lCode = 12;
        if (aConfig == null)
        {
            return;
        }
        if (aConfig.GetCacheCount() == 0)
        {
            ReportWarning(Logger.Decode("", lCode));
            return;
        }
        LogInfoLine(Logger.Decode("", lCode));
        ProgressBarHelper.SyncWithCurrent();
        ProgressBarHelper.Reset(aConfig.GetCacheCount());
        CacheManager[] lItems = aConfig.GetCaches();
        for (Int32 i = 0; i < lItems.Length; i++)
        {
            CacheManager lItem = lItems[i];
            if (!((PatchNode)lItem).HasUpdate())
            {
                continue;
            }
            NotifyError(String.Format(Logger.Decode("", lCode), lItem.Title()));
            if (!lItem.Folder())
            {
                NotifyError(Logger.Decode("", lCode));
                throw new Exception(Logger.Decode("", lCode) + lItem.Title());
            }
            NotifyError(Logger.Decode("", lCode));
            ProgressBarHelper.ReportProgress(1);
            // Pumps the Windows Forms message queue between entries so the UI can repaint while
            // this loop runs on its thread.
            Application.DoEvents();
        }
    }

    /// <summary>
    /// For each updated cache not on the skip list, Node() and HasUpdate() must both succeed or an
    /// exception is thrown. Selected entries then get TryRunProcess, which receives aProcesses and
    /// can change aResult through the ref parameter.
    /// </summary>
    private void CollectEntries(ConfigChecker aConfig, ArrayList aSelectedNames, ArrayList aSkippedNames, ArrayList aProcesses, ref bool aResult)
    {
        Int32 lCode = 13;
        if (aConfig == null)
        {
            return;
        }
        if (aConfig.GetCacheCount() <= 0)
        {
            return;
        }
        LogInfoLine(Logger.Decode("", lCode) + aConfig.InstallFolder());
        ProgressBarHelper.SyncWithCurrent();
        ProgressBarHelper.Reset(aConfig.GetCacheCount());
        CacheManager[] lItems = aConfig.GetCaches();
        for (Int32 i = 0; i < lItems.Length; i++)
        {
            CacheManager lItem = lItems[i];
            if (!((PatchNode)lItem).HasUpdate())
            {
                continue;
            }
            NotifyError(string.Format(Logger.Decode("", lCode), lItem.Title()));
            // Matching lower-cases the title, so the skip list only matches entries stored in
            // lower case. A skipped entry is logged and warned about but not processed.
            if (ContainsName(aSkippedNames, lItem.Title()))
            {
                NotifyError(Logger.Decode("", lCode));
                LogInfoLine(string.Format(Logger.Decode("", lCode), Logger.Decode("", lCode), lItem.Title()));
                ReportWarning(string.Format(Logger.Decode("", lCode), Logger.Decode("", lCode)));
            }
            else
            {
                if (!lItem.Node())
                {
                    NotifyError(Logger.Decode("", lCode));
                    throw new Exception(Logger.Decode("", lCode) + lItem.Title());
                }
                if (!lItem.HasUpdate())
                {
                    NotifyError(Logger.Decode("", lCode));
                    throw new Exception(Logger.Decode("", lCode) + lItem.Title());
                }
                bool lbSelected = false;
                // A null or empty selection list selects every entry. Otherwise the
                // invariant-lowercased title must be in the list; for example, title "Core"
                // matches list entry "core".
                if (aSelectedNames == null || aSelectedNames.Count == 0)
                {
                    lbSelected = true;
                }
                else if (aSelectedNames.Contains(lItem.Title().ToLowerInvariant()))
                {
                    lbSelected = true;
                }
                if (lbSelected)
                {
                    lItem.TryRunProcess(aProcesses, ref aResult);
                }
            }
            // Progress advances for skipped and processed entries alike, so both count toward the
            // total set by Reset.
            ProgressBarHelper.ReportProgress(1);
            NotifyError(Logger.Decode("", lCode));
        }
    }

    /// <summary>
    /// Returns false for a null or empty list or an empty name. Lowercasing uses the current
    /// culture, unlike the invariant lowercasing used for the selection list.
    /// </summary>
    private static bool ContainsName(ArrayList aNames, string aName)
    {
        if (aNames != null)
        {
            if (aNames.Count > 0)
            {
                if (!String.IsNullOrEmpty(aName))
                {
                    aName = aName.ToLower();
                    if (aNames.Contains(aName))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Deletes the temp folder recursively before touching the caches; any failure during deletion
    /// is ignored. Updated caches then get ReportDebug with progress advanced for each.
    /// </summary>
    private void EnsureDirectory(ConfigChecker aConfig)
    {
        Int32 lCode = 19;
        if (aConfig != null)
        {
            LogInfoLine(Logger.Decode("", lCode));
            try
            {
                if (!String.IsNullOrEmpty(aConfig.GetTempFolder()) && System.IO.Directory.Exists(aConfig.GetTempFolder()))
                {
                    LogInfoLine(Logger.Decode("", lCode) + aConfig.GetTempFolder());
                    DirectoryHelper.DeleteDirectory(aConfig.GetTempFolder(), true);
                }
            }
            catch
            {
            }
            // The count check comes after the cleanup, so the temp folder is removed even when
            // there are no caches.
            if (aConfig.GetCacheCount() <= 0)
            {
                return;
            }
            ProgressBarHelper.SyncWithCurrent();
            ProgressBarHelper.Reset(aConfig.GetCacheCount());
            CacheManager[] lItems = aConfig.GetCaches();
            for (Int32 i = 0; i < lItems.Length; i++)
            {
                CacheManager lItem = lItems[i];
                if (((PatchNode)lItem).HasUpdate())
                {
                    lItem.ReportDebug(Logger.Decode("", lCode));
                    ProgressBarHelper.ReportProgress(1);
                }
            }
        }
    }

    /// <summary>
    /// Builds a CacheOptions from the environment settings that pass the PatchNode update check.
    /// Each setting whose own HasUpdate is true adds one to retryCount, and any that returns false
    /// sets isEnabled to false. For example, three passing settings with results true, true, false
    /// raise retryCount by 2 and clear isEnabled.
    /// </summary>
    private CacheOptions BuildSummary(ConfigChecker aConfig)
    {
        Int32 lCode = 16;
        CacheOptions lValue = new CacheOptions();
        if (aConfig != null)
        {
            if (aConfig.GetEnvironmentCount() > 0)
            {
                string lsMessage = Logger.Decode("", lCode);
                NotifyError(lsMessage);
                LogInfoLine(lsMessage);
                ProgressBarHelper.SyncWithCurrent();
                ProgressBarHelper.Reset(aConfig.GetEnvironmentCount());
                EnvironmentSetting[] lSettings = aConfig.GetEnvironmentSettings();
                for (int i = 0; i < lSettings.Length; i++)
                {
                    EnvironmentSetting lSetting = lSettings[i];
                    // The first call goes through the PatchNode type; the second call on the
                    // uncast setting decides between counting it and disabling the summary.
                    if (((PatchNode)lSetting).HasUpdate())
                    {
                        if (lSetting.HasUpdate())
                        {
                            lValue.retryCount++;
                        }
                        else
                        {
                            lValue.isEnabled = false;
                        }
                        ProgressBarHelper.ReportProgress(1);
                    }
                }
                NotifyError(Logger.Decode("", lCode));
            }
        }
        return lValue;
    }
    #endregion Methods and Functions
}
