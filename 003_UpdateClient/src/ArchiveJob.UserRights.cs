/*
 * Works out which user account level an install or update described by a ContentChecker needs,
 * makes sure its folders exist, and checks its copy operations. BuildResult starts from a Guest
 * account and folds in the account each qualifying item asks for through ApplyFrom. In Warning
 * mode, most item checks count an item even when it is not ready. EnsureDirectories creates
 * missing folders and reports failure as false, while ValidateEntries reports a bad file entry by
 * throwing.
 */
using System;
using System.IO;

public abstract partial class ArchiveJob
{




    /// <summary>
    /// A null computerInfo returns the plain Guest account. Otherwise every check below may add
    /// requirements to the same account object, so the order of the ApplyFrom calls is the order in
    /// which requirements are merged.
    /// </summary>
    UserAccount BuildResult(ContentChecker computerInfo, AccessMode updatetype)
    {
        UserAccount userType = new UserAccount(UtilityCommon.eUserType.Guest, true);
        if (computerInfo == null)
        {
            return userType;
        }

        if (!String.IsNullOrEmpty(computerInfo.InstallFolder()) && !String.IsNullOrEmpty(((ConfigItem)computerInfo).Prefix()))
        {
            // Admin is only considered when both the install folder and the prefix are non-empty
            // and the folder starts with one of the localized prefixes.
            if (computerInfo.InstallFolder().StartsWith(Localizer.b("", 5), StringComparison.InvariantCultureIgnoreCase)
                || computerInfo.InstallFolder().StartsWith(Localizer.b("", 5), StringComparison.InvariantCultureIgnoreCase))
            {
                String configured_path = ConfigReader.ReadRecordedInstallFolder(computerInfo);
                // The comparison ignores case, so "C:\App" and "c:\app" count as the same path and
                // do not by themselves force admin.
                bool same_path = String.Compare(computerInfo.InstallFolder(), configured_path, true) == 0;
                if (!same_path || updatetype == AccessMode.Warning)
                {
                    userType.ApplyFrom(UserAccount.CreateAdmin());
                }
            }
        }

        if (!String.IsNullOrEmpty(computerInfo.Description()) && IsExcludedPath())
        {
            userType.ApplyFrom(UserAccount.CreateAdmin());
        }

        // In this loop and the next three, an item counts when it is ready, or in any case when
        // the mode is Warning.
        foreach (EnvironmentVariableNode option in computerInfo.Separator())
        {
            if (((ConfigNode)option).IsReady() || updatetype == AccessMode.Warning)
            {
                userType.ApplyFrom(option.ReadValue());
            }
        }

        foreach (CopyOperation path in computerInfo.Filter())
        {
            if (((ConfigNode)path).IsReady() || updatetype == AccessMode.Warning)
            {
                userType.ApplyFrom(path.ServiceName());
            }
        }

        foreach (Element element in computerInfo.Tag())
        {
            if (((ConfigNode)element).IsReady() || updatetype == AccessMode.Warning)
            {
                userType.ApplyFrom(element.RequiredAccount());
            }
        }

        foreach (ShortcutItem2 shortcut in computerInfo.SelectAttributes())
        {
            if (((ConfigNode)shortcut).IsReady() || updatetype == AccessMode.Warning)
            {
                userType.ApplyFrom(shortcut.WorkingDirectory());
            }
        }

        // An attribute is used only when its LevelLabel equals this mode's label exactly, because
        // case is not ignored here; it then also counts if its setting is enabled.
        String path_to_config = ConfigValueMapper.GetLevelLabel(updatetype);

        foreach (AttributeRef attribute in computerInfo.AttributeCount())
        {
            if (String.Compare(attribute.LevelLabel(), path_to_config, false) == 0)
            {
                if (((ConfigNode)attribute).IsReady() || attribute.IsSettingEnabled() || updatetype == AccessMode.Warning)
                {
                    userType.ApplyFrom(attribute.GetRequiredUserAccount());
                }
            }
        }

        // Unlike the loops above, Warning mode does not force file nodes in; only the two
        // readiness checks decide.
        foreach (FileNode info in computerInfo.Files())
        {
            if (((ConfigNode)info).IsReady() || info.IsReady())
            {
                userType.ApplyFrom(info.Node());
            }
        }

        // These last two checks run regardless of mode and add admin from global state rather than
        // from items.
        if (computerInfo.IsActive() && !ChangeNotifier.IsReady())
        {
            userType.ApplyFrom(UserAccount.CreateAdmin());
        }

        if (computerInfo.ReadBool() && !FileSystemPaths.CollectAllPaths())
        {
            userType.ApplyFrom(UserAccount.CreateAdmin());
        }
        return userType;
    }


    /// <summary>
    /// A null computerInfo needs no folders and counts as success. An empty install folder or
    /// suffix logs a message and returns false before anything is created.
    /// </summary>
    bool EnsureDirectories(ContentChecker computerInfo)
    {
        if (computerInfo == null)
        {
            return true;
        }

        if (String.IsNullOrEmpty(computerInfo.InstallFolder()))
        {
            LogSourced(null, Localizer.b("", 6));
            return false;
        }

        if (String.IsNullOrEmpty(computerInfo.Suffix()))
        {
            LogSourced(null, Localizer.b("", 6));
            return false;
        }

        // A folder is created only when it is missing. A failure logs the exception message and
        // returns false at once, so the suffix folder is not tried.
        if (!Directory.Exists(computerInfo.InstallFolder()))
        {
            try
            {
                LogInfo("Directory is not valid. Preparing to create. " + computerInfo.InstallFolder());
                Directory.CreateDirectory(computerInfo.InstallFolder());
            }
            catch (Exception ex)
            {
                LogSourced(null, "Information: The folder " + ex.Message);
                return false;
            }
        }

        if (!Directory.Exists(computerInfo.Suffix()))
        {
            try
            {
                LogInfo("Directory is not valid. Preparing to create. " + computerInfo.Suffix());
                Directory.CreateDirectory(computerInfo.Suffix());
            }
            catch (Exception ex)
            {
                LogSourced(null, "Information: The folder " + ex.Message);
                return false;
            }
        }

        // Every copy operation is checked with no early exit; any ready operation whose HostName
        // is false makes the result false.
        bool result = true;
        foreach (CopyOperation path in computerInfo.Filter())
        {
            if (((ConfigNode)path).IsReady() && !path.HostName())
            {
                result = false;
            }
        }
        return result;
    }

    /// <summary>
    /// Does nothing for null input or when SelectItems is zero or negative. Otherwise it throws on
    /// the first File2 operation whose ExpectedCount is false, naming it by DisplayName.
    /// </summary>
    void ValidateEntries(ContentChecker computerInfo)
    {
        if (computerInfo != null)
        {
            if (computerInfo.SelectItems() <= 0)
            {
                return;
            }

            foreach (CopyOperation path in computerInfo.Filter())
            {
                if (path.loadState == ItemKind.File2 && !path.ExpectedCount())
                {
                    throw new Exception("Invalid path: " + path.DisplayName());
                }
            }
        }
    }

}
