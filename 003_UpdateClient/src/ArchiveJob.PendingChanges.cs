public abstract partial class ArchiveJob
{
    public EmitResult Emit(ContentChecker checker, string logPrefix, bool includeReady, bool applyChanges, bool linkPending, bool markPending, ItemCollector collector)
    {
        var key = 8;

        if (logPrefix != null)
            LogInfo(logPrefix + Localizer.Decode("", key) + checker.Name() + Localizer.Decode("", key));

        if (checker.OptionCount())
        {
            if (!checker.ResolveState(true, false, IsMuted))
            {
                if (logPrefix != null)
                    LogInfo(logPrefix + Localizer.Decode("", key));
                return EmitResult.Failed;
            }

            var pendingOperations = checker.Filter();
            for (var index = 0; index < pendingOperations.Length; index++)
                pendingOperations[index].RunOperation(checker.InstallFolder(), checker.Key(), false);
        }

        var operationsChanged = false;
        foreach (CopyOperation operation in checker.Filter())
        {
            if ((includeReady || !operation.IsReady()) && checker.OptionCount() && !operation.ExpectedValue())
            {
                operationsChanged = true;

                if (logPrefix != null)
                    LogInfo(logPrefix + Localizer.Decode("", key) + operation.DisplayName() + Localizer.Decode("", key));

                if (applyChanges && !operation.IsReady())
                {
                    operation.loadState = ItemKind.Folder;
                    if (collector != null)
                        collector.AddHeadingItem(operation);
                }
            }

            if (operation.IsReady())
                continue;

            if (markPending)
            {
                operation.loadState = ItemKind.Folder;
                if (collector != null)
                    collector.AddHeadingItem(operation);
            }
            else if (linkPending)
            {
                operation.loadState = ItemKind.Link;
                if (collector != null)
                    collector.AddHeadingItem(operation);
            }
        }

        var variablesChanged = false;
        foreach (EnvironmentVariableNode variable in checker.Separator())
        {
            if (includeReady || !variable.IsReady())
            {
                var variableKind = variable.Node();
                if (variableKind != ItemKind2.None)
                {
                    variablesChanged = true;

                    if (logPrefix != null)
                    {
                        if (variableKind == ItemKind2.Remove)
                            LogInfo(logPrefix + Localizer.Decode("", key) + variable.ReadName + Localizer.Decode("", key));
                        else
                            LogInfo(logPrefix + Localizer.Decode("", key) + variable.ReadName + Localizer.Decode("", key));
                    }

                    if (applyChanges && !variable.IsReady())
                    {
                        variable.loadState = variableKind == ItemKind2.Remove ? ItemKind.File2 : ItemKind.Folder;
                        if (collector != null)
                            collector.AddTextItem(variable);
                    }
                }
            }

            if (variable.IsReady())
                continue;

            if (markPending)
            {
                variable.loadState = ItemKind.Folder;
                if (collector != null)
                    collector.AddTextItem(variable);
            }
            else if (linkPending)
            {
                variable.loadState = ItemKind.Link;
                if (collector != null)
                    collector.AddTextItem(variable);
            }
        }

        var keysChanged = false;
        var valuesChanged = false;
        foreach (Element entry in checker.Tag())
        {
            if (includeReady || !entry.IsReady())
            {
                if (entry.Target == ClientProfile.Default2)
                {
                    var entryKind = entry.KeyName();
                    if (entryKind != ItemKind2.None)
                    {
                        keysChanged = true;

                        if (logPrefix != null)
                        {
                            if (entryKind == ItemKind2.Remove)
                                LogInfo(string.Format(Localizer.Decode("", key), logPrefix, Localizer.Decode("", key), entry.IsReady()));
                            else
                                LogInfo(string.Format(Localizer.Decode("", key), logPrefix, Localizer.Decode("", key), entry.IsReady()));
                        }

                        if (applyChanges && !entry.IsReady())
                        {
                            entry.loadState = entryKind == ItemKind2.Remove ? ItemKind.File2 : ItemKind.Folder;
                            if (collector != null)
                                collector.AddLinkItem(entry);
                        }
                    }
                }
                else if (ConfigValueMapper.IsClientProfileEnabled(entry.Target))
                {
                    var entryMode = entry.Node();
                    if (entryMode != Mode.None)
                    {
                        valuesChanged = true;

                        if (logPrefix != null)
                            LogInfo(string.Format(Localizer.Decode("", key), logPrefix, Localizer.Decode("", key), entry.IsReady()));

                        if (applyChanges && !entry.IsReady())
                        {
                            entry.loadState = entryMode == Mode.Remove ? ItemKind.File2 : ItemKind.Folder;
                            if (collector != null)
                                collector.AddLinkItem(entry);
                        }
                    }
                }
            }

            if (entry.IsReady())
                continue;

            if (markPending)
            {
                entry.loadState = ItemKind.Folder;
                if (collector != null)
                    collector.AddLinkItem(entry);
            }
            else if (linkPending)
            {
                entry.loadState = ItemKind.Link;
                if (collector != null)
                    collector.AddLinkItem(entry);
            }
        }

        var shortcutsChanged = false;
        foreach (ShortcutItem2 shortcut in checker.SelectAttributes())
        {
            if (includeReady || !shortcut.IsReady())
            {
                var shortcutKind = shortcut.Node();
                if (shortcutKind != ItemKind2.None)
                {
                    shortcutsChanged = true;

                    if (logPrefix != null)
                    {
                        if (shortcutKind == ItemKind2.Remove)
                            LogInfo(logPrefix + Localizer.Decode("", key) + shortcut.Title() + Localizer.Decode("", key));
                        else
                            LogInfo(logPrefix + Localizer.Decode("", key) + shortcut.Title() + Localizer.Decode("", key));
                    }

                    if (applyChanges && !shortcut.IsReady())
                    {
                        shortcut.loadState = shortcutKind == ItemKind2.Remove ? ItemKind.File2 : ItemKind.Folder;
                        if (collector != null)
                            collector.AddImageItem(shortcut);
                    }
                }
            }

            if (shortcut.IsReady())
                continue;

            if (markPending)
            {
                shortcut.loadState = ItemKind.Folder;
                if (collector != null)
                    collector.AddImageItem(shortcut);
            }
            else if (linkPending)
            {
                shortcut.loadState = ItemKind.Link;
                if (collector != null)
                    collector.AddImageItem(shortcut);
            }
        }

        if (markPending || linkPending)
            return EmitResult.Changed;

        if (operationsChanged | variablesChanged | keysChanged | valuesChanged | shortcutsChanged)
            return EmitResult.Changed;

        return EmitResult.NoChanges;
    }
}
