using System;
using System.Collections;

public abstract partial class ArchiveJob
{



    private static ArrayList CollectPaths(ContentChecker entry, bool lowerCase)
    {
        ArrayList paths = new ArrayList();
        if (entry == null)
            return null;
        if (!entry.ResolveState(false, true, IsMuted))
            return null;
        if (string.IsNullOrEmpty(entry.InstallFolder()))
            return paths;

        bool valid = true;
        foreach (CopyOperation operation in entry.Filter())
        {
            if (!operation.RunOperation(entry.InstallFolder(), entry.Key(), false))
            {
                LogInfo(Localizer.GetString("", 6) + operation.DisplayName());
                valid = false;
            }
        }
        if (!valid)
            return null;

        if (!string.IsNullOrEmpty(entry.InstallFolder()))
            paths.Add(lowerCase ? entry.InstallFolder().ToLower() : entry.InstallFolder());

        foreach (CopyOperation operation in entry.Filter())
        {
            try
            {
                if (operation.ExpectedResult() == UtilityCommon.eModuleType.Unknown)
                    continue;
                string target = operation.ExpectedText();
                if (string.IsNullOrEmpty(target))
                    continue;
                target = target.ToLower();
                if (paths.Contains(target))
                    continue;

                bool covered = false;
                for (int i = 0; i < paths.Count; i++)
                {
                    string existing = (string)paths[i];
                    if (string.Compare(existing, target, true) == 0 || existing.StartsWith(target) || target.StartsWith(existing))
                    {
                        covered = true;
                        break;
                    }
                }
                if (!covered)
                    paths.Add(operation.ExpectedText());
            }
            catch (Exception ex)
            {
                LogWarning(Localizer.GetString("", 6) + ex.Message);
            }
        }

        paths.Sort();
        return paths;
    }

    private static RoleAssignment LoadResources(ContentChecker entry, bool existingOnly)
    {
        RoleAssignment result;
        try
        {
            LogInfo(Localizer.GetString("", 0));
            ArrayList paths = CollectPaths(entry, false);
            if (paths == null)
            {
                LogWarning(Localizer.GetString("", 0));
                return RoleAssignment.CreatePremium();
            }

            LogInfo(Localizer.GetString("", 0));
            if (existingOnly)
                paths = KeepExistingDirectories(paths);

            if (paths.Count == 0)
            {
                LogInfo(Localizer.GetString("", 0));
                return RoleAssignment.CreateExtended();
            }

            paths = FilterByKeyword(paths);
            foreach (string path in paths)
                LogInfo(Localizer.GetString("", 0) + path);

            ArrayList openPaths = CollectExplorerPaths(paths);
            openPaths = RemoveDuplicates(openPaths);
            if (openPaths.Count <= 0)
            {
                LogInfo(Localizer.GetString("", 0));
                return RoleAssignment.CreateExtended();
            }

            LogInfo(Localizer.GetString("", 0));
            foreach (string path in openPaths)
                LogInfo(Localizer.GetString("", 0) + path);
            result = RoleAssignment.CreateStandard();
        }
        catch (Exception ex)
        {
            LogWarning(Localizer.GetString("", 0) + ex.Message);
            result = RoleAssignment.CreateExtended();
        }
        return result;
    }

    private static ArrayList RemoveDuplicates(ArrayList list)
    {
        if (list != null && list.Count > 1)
        {
            for (int i = 0; i < list.Count; i++)
            {
                for (int j = 0; j < list.Count; j++)
                {
                    if (i == j)
                        continue;
                    try
                    {
                        string first = (string)list[i];
                        string second = (string)list[j];
                        if (string.IsNullOrEmpty(first) || string.IsNullOrEmpty(second))
                            continue;
                        if (string.Compare(first, second, true) == 0)
                            list[j] = null;
                        else if (first.StartsWith(second, StringComparison.InvariantCultureIgnoreCase))
                            list[j] = null;
                        else if (second.StartsWith(first, StringComparison.InvariantCultureIgnoreCase))
                            list[i] = null;
                    }
                    catch
                    {
                    }
                }
            }
        }

        ArrayList result = new ArrayList(list.Count);
        for (int i = 0; i < list.Count; i++)
        {
            string item = (string)list[i];
            if (!string.IsNullOrEmpty(item))
                result.Add(item);
        }
        return result;
    }
}
