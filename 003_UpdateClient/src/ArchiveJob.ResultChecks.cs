public abstract partial class ArchiveJob
{
    private LookupResult Collect(ContentChecker checker)
    {
        LookupResult result = new LookupResult();
        if (checker == null || checker.ChildCount() <= 0)
        {
            return result;
        }

        string message = Localizer.GetString("", 13);
        LogDebug(message);
        LogInfo(message);
        ProgressTracker.RefreshProgressBar();
        ProgressTracker.ResetWithTotal(checker.ChildCount());

        EnvironmentVariableNode[] nodes = checker.Separator();
        for (int index = 0; index < nodes.Length; index++)
        {
            EnvironmentVariableNode node = nodes[index];
            if (!((ConfigNode)node).IsReady())
            {
                continue;
            }

            if (node.IsReady())
            {
                result.Count++;
            }
            else
            {
                result.Success = false;
            }
            ProgressTracker.AdvanceBy(1L);
        }

        LogDebug(Localizer.GetString("", 13));
        return result;
    }

    private bool CheckChildren(ContentChecker checker)
    {
        bool result = true;
        if (checker == null || checker.ItemCount() <= 0)
        {
            return result;
        }

        string message = Localizer.GetString("", 18);
        LogDebug(message);
        LogInfo(message);
        ProgressTracker.RefreshProgressBar();
        ProgressTracker.ResetWithTotal(checker.ItemCount());

        Element[] elements = checker.Tag();
        for (int index = 0; index < elements.Length; index++)
        {
            Element element = elements[index];
            if (!((ConfigNode)element).IsReady())
            {
                continue;
            }

            if (!element.Apply(true))
            {
                result = false;
            }
            ProgressTracker.AdvanceBy(1L);
        }

        LogDebug(Localizer.GetString("", 18));
        return result;
    }

    private bool CheckAttributes(ContentChecker checker)
    {
        bool result = true;
        if (checker == null || checker.SelectNodes2() <= 0)
        {
            return result;
        }

        string message = Localizer.GetString("", 19);
        LogDebug(message);
        LogInfo(message);
        ProgressTracker.RefreshProgressBar();
        ProgressTracker.ResetWithTotal(checker.SelectNodes2());

        ShortcutItem2[] shortcuts = checker.SelectAttributes();
        for (int index = 0; index < shortcuts.Length; index++)
        {
            ShortcutItem2 shortcut = shortcuts[index];
            if (!((ConfigNode)shortcut).IsReady())
            {
                continue;
            }

            if (!shortcut.IsReady())
            {
                result = false;
            }
            ProgressTracker.AdvanceBy(1L);
        }

        LogDebug(Localizer.GetString("", 19));
        return result;
    }

    private bool ValidateNode(ContentChecker checker)
    {
        bool result = true;
        if (checker == null)
        {
            return result;
        }

        LogError(Localizer.GetString("", 16));

        CopyOperation[] operations = checker.Filter();
        for (int index = 0; index < operations.Length; index++)
        {
            CopyOperation operation = operations[index];
            if (!((ConfigNode)operation).IsReady())
            {
                continue;
            }

            if (!operation.IsEmpty())
            {
                result = false;
            }
        }

        DeleteDirectory(checker);
        return result;
    }

    private LookupResult CreateRoot(ContentChecker checker, string basePath)
    {
        return BuildResult(checker, Localizer.GetString("", 3), Localizer.GetString("", 3), basePath);
    }

    private LookupResult CreateItem(ContentChecker checker, string basePath)
    {
        return BuildResult(checker, Localizer.GetString("", 3), Localizer.GetString("", 3), basePath);
    }

    private LookupResult CreateField(ContentChecker checker, string basePath)
    {
        return BuildResult(checker, Localizer.GetString("", 6), Localizer.GetString("", 6), basePath);
    }

    private LookupResult CreateProperty(ContentChecker checker, string basePath)
    {
        return BuildResult(checker, Localizer.GetString("", 6), Localizer.GetString("", 6), basePath);
    }

    private LookupResult BuildResult(ContentChecker checker, string name, string title, string basePath)
    {
        LookupResult result = new LookupResult();
        if (string.IsNullOrEmpty(basePath))
        {
            basePath = "";
        }

        if (checker == null || ((ConfigItem)checker).LinkCount() <= 0)
        {
            return result;
        }

        string caption = Localizer.GetString("", 9) + title + Localizer.GetString("", 9);
        LogDebug(caption);
        LogInfo(basePath + caption);
        ProgressTracker.RefreshProgressBar();
        ProgressTracker.ResetWithTotal(((ConfigItem)checker).LinkCount());

        AttributeRef[] references = checker.AttributeCount();
        for (int index = 0; index < references.Length; index++)
        {
            AttributeRef reference = references[index];
            if (string.Compare(reference.Name, name, true) != 0)
            {
                continue;
            }

            if (((ConfigNode)reference).IsReady() || reference.Enabled)
            {
                if (reference.WriteTo(basePath + Localizer.GetString("", 9)) == default)
                {
                    result.Count++;
                }
                else if (((XmlSetting)reference).IsReady())
                {
                    result.Success = false;
                }
            }
            ProgressTracker.AdvanceBy(1L);
        }

        LogDebug(Localizer.GetString("", 9));
        return result;
    }

    private bool Validate(ContentChecker checker)
    {
        bool result = true;
        isRunning = false;
        if (checker == null || ((ConfigItem)checker).OptionCount() <= 0)
        {
            return result;
        }

        DiagnosticLog.Open((string)null);
        ProgressTracker.RefreshProgressBar();
        ProgressTracker.ResetWithTotal(((ConfigItem)checker).OptionCount());

        FileNode[] files = checker.Files();
        for (int index = 0; index < files.Length; index++)
        {
            FileNode file = files[index];
            if (!((ConfigNode)file).IsReady() && !file.IsReady())
            {
                continue;
            }

            if (!file.TryRun(ref isRunning))
            {
                result = false;
            }
            ProgressTracker.AdvanceBy(1L);
        }

        LogDebug(Localizer.GetString("", 1));
        return result;
    }
}
