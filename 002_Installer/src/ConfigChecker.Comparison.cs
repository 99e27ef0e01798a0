/*
 * Compares a ConfigChecker against another node and collects the differences into a ChangeSet.
 * Diff first handles a missing counterpart and rejects nodes whose PathTemplate differs, then
 * compares scalar properties and seven child collections. Mode CompareMode.b runs every
 * comparison, default(CompareMode) runs only the cache and entry collections, and any other mode
 * runs none of them. Each collection follows the same sequence: mark all of the other node's items
 * Deleted, compare each own item with its match, record accepted changes, then record whatever the
 * other side still has marked Deleted.
 */
using System;

public partial class ConfigChecker : BaseConfigNode {
    /// <summary>
    /// other is the node being compared against. The State of items in both nodes' collections may
    /// be written as a side effect of this call.
    /// </summary>
    public override ChangeSet Diff(BaseConfigNode other, CompareMode mode)
    {
        ChangeSet result = new ChangeSet();
        // With no counterpart, the whole node counts as pending with Revision 1, and no
        // collections are inspected.
        if (other == null)
        {
            result.Revision = 1;
            result.MarkPending(true);
            return result;
        }
        // Nodes built from different path templates cannot be diffed, and the exception message
        // carries both templates. This check comes before the cast below, so the cast only runs on
        // nodes with equal templates.
        if (this.PathTemplate() != other.PathTemplate())
        {
            int key = 19;
            throw new Exception(Logger.Decode("", key) + this.PathTemplate().ToString() + Logger.Decode("", key) + other.PathTemplate().ToString());
        }
        // The cast throws InvalidCastException if other is a different BaseConfigNode subtype.
        ConfigChecker target = (ConfigChecker)other;
        // The lock flag comes only from the other node; this node's lock state is not consulted.
        if (target.IsPackageLocked())
        {
            result.IsLocked = true;
        }

        // Any single differing scalar marks the set pending. MarkPending(true) may be called many
        // times, and no individual field is recorded as the cause.
        if (mode == CompareMode.b)
        {
            // a0 is compared case-sensitively, while most text fields below pass true to ignore
            // case. Both forms of string.Compare use the current culture.
            if (string.Compare(this.a0(), target.a0()) != 0)
                result.MarkPending(true);
            if (string.Compare(this.a2(), target.a2(), true) != 0)
                result.MarkPending(true);
            if (string.Compare(this.GetPublisher(), target.GetPublisher(), true) != 0)
                result.MarkPending(true);
            if (string.Compare(this.PackageUrl(), target.PackageUrl(), true) != 0)
                result.MarkPending(true);
            // fallbackVersion and sourcePath use the != operator, so their comparison follows
            // whatever equality their type defines.
            if (this.fallbackVersion() != target.fallbackVersion())
                result.MarkPending(true);
            if (this.sourcePath() != target.sourcePath())
                result.MarkPending(true);
            // The list and separator fields are compared through helpers, and only a nonzero
            // result matters here.
            if (BaseConfigNode.CompareListsIgnoreCase(this.fallbacks(), target.fallbacks()) != 0)
                result.MarkPending(true);
            if (BaseConfigNode.CompareListsIgnoreCase(this.defaultText(), target.defaultText()) != 0)
                result.MarkPending(true);
            if (TextNormalizer.CompareTextWithPlaceholder(this.separators(), target.separators(), true) != 0)
                result.MarkPending(true);
            if (this.NeedsCommonPaths() != target.NeedsCommonPaths())
                result.MarkPending(true);
            if (this.RequiresRestart() != target.RequiresRestart())
                result.MarkPending(true);
            if (string.Compare(this.RequiredAccessText(), target.RequiredAccessText(), true) != 0)
                result.MarkPending(true);
            if (this.ModePolarity() != target.ModePolarity())
                result.MarkPending(true);
            if (this.GetStage() != target.GetStage())
                result.MarkPending(true);
            if (this.IsPerUser() != target.IsPerUser())
                result.MarkPending(true);
            if (this.IsSigned() != target.IsSigned())
                result.MarkPending(true);
            if (string.Compare(this.CultureName(), target.CultureName(), true) != 0)
                result.MarkPending(true);
            if (this.IsShared() != target.IsShared())
                result.MarkPending(true);
            if (this.IsPackageEnabled() != target.IsPackageEnabled())
                result.MarkPending(true);
            if (this.IsPackageHidden() != target.IsPackageHidden())
                result.MarkPending(true);
            // Revision keeps the result of a culture-aware, case-sensitive text comparison, not a
            // numeric version order. For "1.2" against "1.10", the third characters '2' and '1'
            // decide, giving a positive value even though 10 is the larger minor number. Only the
            // sign is meaningful, not the magnitude.
            result.Revision = string.Compare(this.PackageVersion(), target.PackageVersion(), false);
            if (result.Revision != 0)
                result.MarkPending(true);
            if (this.RepairEnabled() != target.RepairEnabled())
                result.MarkPending(true);
            if (string.Compare(this.PackageId(), target.PackageId(), false) != 0)
                result.MarkPending(true);
        }

        // Environment settings are diffed only in mode b, and their changes go to AddFolderChange.
        if (mode == CompareMode.b)
        {
            XmlSettingNode[] mineSettings = EnvironmentSetting.ToBaseArray(this.GetEnvironmentSettings());
            XmlSettingNode[] theirSettings = EnvironmentSetting.ToBaseArray(target.GetEnvironmentSettings());
            // Every item from the other node starts as Deleted. This method never clears that
            // mark, so an item leaves the Deleted state only if Find or Compare changes it.
            foreach (XmlSettingNode item in theirSettings)
                item.State = UpdateStatus.Deleted;
            foreach (XmlSettingNode item in mineSettings)
            {
                // Find looks up the counterpart of item in the other node's array. Compare's
                // status is stored and recorded only when IsChangeNewer accepts it, so any status
                // it rejects leaves item.State as it was.
                XmlSettingNode match = XmlSettingNode.Find(theirSettings, item);
                UpdateStatus status = item.Compare(match);
                if (EnumTextExtensions.IsChangeNewer(status))
                {
                    item.State = status;
                    result.MarkPending(true);
                    result.AddFolderChange(item);
                }
            }
            // The second pass reports the other node's items that are still marked Deleted after
            // the matching pass. It uses the same AddFolderChange call that records changes.
            foreach (XmlSettingNode item in theirSettings)
            {
                if (item.State == UpdateStatus.Deleted)
                {
                    result.MarkPending(true);
                    result.AddFolderChange(item);
                }
            }
        }

        // Caches are one of only two collections also diffed in the default mode; entries below
        // are the other. Cache changes are recorded through AddMethodChange.
        if (mode == CompareMode.b || mode == default(CompareMode))
        {
            ManifestItem[] mineItems = CacheManager.ToBaseArray(this.GetCaches());
            ManifestItem[] theirItems = CacheManager.ToBaseArray(target.GetCaches());
            foreach (ManifestItem item in theirItems)
                item.State = UpdateStatus.Deleted;
            foreach (ManifestItem item in mineItems)
            {
                ManifestItem match = ManifestItem.FindMatch(theirItems, item);
                UpdateStatus status = item.Compare(match);
                if (EnumTextExtensions.IsChangeNewer(status))
                {
                    item.State = status;
                    result.MarkPending(true);
                    result.AddMethodChange(item);
                }
            }
            foreach (ManifestItem item in theirItems)
            {
                if (item.State == UpdateStatus.Deleted)
                {
                    result.MarkPending(true);
                    result.AddMethodChange(item);
                }
            }
        }

        // Registry items are diffed in mode b only and go to AddFileChange, following the same
        // mark-match-report sequence as above.
        if (mode == CompareMode.b)
        {
            RegistryItem[] mineRegistry = RegistrySetting.ToBaseItems(this.GetRegistrySettings());
            RegistryItem[] theirRegistry = RegistrySetting.ToBaseItems(target.GetRegistrySettings());
            foreach (RegistryItem item in theirRegistry)
                item.State = UpdateStatus.Deleted;
            foreach (RegistryItem item in mineRegistry)
            {
                RegistryItem match = RegistryItem.Find(theirRegistry, item);
                UpdateStatus status = item.Compare(match);
                if (EnumTextExtensions.IsChangeNewer(status))
                {
                    item.State = status;
                    result.MarkPending(true);
                    result.AddFileChange(item);
                }
            }
            foreach (RegistryItem item in theirRegistry)
            {
                if (item.State == UpdateStatus.Deleted)
                {
                    result.MarkPending(true);
                    result.AddFileChange(item);
                }
            }
        }

        // Entries run in both mode b and the default mode. They use CompareWith instead of Compare
        // and are recorded with AddModuleChange.
        if (mode == CompareMode.b || mode == default(CompareMode))
        {
            ConfigEntry[] mineEntries = XmlNodeWrapper.ToBaseArray(this.GetEntries());
            ConfigEntry[] theirEntries = XmlNodeWrapper.ToBaseArray(target.GetEntries());
            foreach (ConfigEntry item in theirEntries)
                item.State = UpdateStatus.Deleted;
            foreach (ConfigEntry item in mineEntries)
            {
                ConfigEntry match = ConfigEntry.FindMatch(theirEntries, item);
                UpdateStatus status = item.CompareWith(match);
                if (EnumTextExtensions.IsChangeNewer(status))
                {
                    item.State = status;
                    result.MarkPending(true);
                    result.AddModuleChange(item);
                }
            }
            foreach (ConfigEntry item in theirEntries)
            {
                if (item.State == UpdateStatus.Deleted)
                {
                    result.MarkPending(true);
                    result.AddModuleChange(item);
                }
            }
        }

        // Shortcuts are diffed in mode b only and recorded with AddResourceChange.
        if (mode == CompareMode.b)
        {
            ShortcutEntry[] mineShortcuts = ShortcutItem.ToBaseArray(this.GetShortcuts());
            ShortcutEntry[] theirShortcuts = ShortcutItem.ToBaseArray(target.GetShortcuts());
            foreach (ShortcutEntry item in theirShortcuts)
                item.State = UpdateStatus.Deleted;
            foreach (ShortcutEntry item in mineShortcuts)
            {
                ShortcutEntry match = ShortcutEntry.FindMatch(theirShortcuts, item);
                UpdateStatus status = item.Compare(match);
                if (EnumTextExtensions.IsChangeNewer(status))
                {
                    item.State = status;
                    result.MarkPending(true);
                    result.AddResourceChange(item);
                }
            }
            foreach (ShortcutEntry item in theirShortcuts)
            {
                if (item.State == UpdateStatus.Deleted)
                {
                    result.MarkPending(true);
                    result.AddResourceChange(item);
                }
            }
        }

        // Components pass through PatchComponent.NormalizeAll before matching, and their changes
        // are recorded with AddAssemblyChange.
        if (mode == CompareMode.b)
        {
            SyncItem[] mineSync = PatchComponent.NormalizeAll(this.GetComponents());
            SyncItem[] theirSync = PatchComponent.NormalizeAll(target.GetComponents());
            foreach (SyncItem item in theirSync)
                item.State = UpdateStatus.Deleted;
            foreach (SyncItem item in mineSync)
            {
                SyncItem match = SyncItem.FindMatch(theirSync, item);
                UpdateStatus status = item.CompareWith(match);
                if (EnumTextExtensions.IsChangeNewer(status))
                {
                    item.State = status;
                    result.MarkPending(true);
                    result.AddAssemblyChange(item);
                }
            }
            foreach (SyncItem item in theirSync)
            {
                if (item.State == UpdateStatus.Deleted)
                {
                    result.MarkPending(true);
                    result.AddAssemblyChange(item);
                }
            }
        }

        if (mode == CompareMode.b)
        {
            // Requirements are diffed in mode b only, matched by FindByLabel rather than a general
            // find, and recorded with AddTypeChange.
            UpdateItem[] mineUpdates = XmlSettingNode2.ToBaseArray(this.GetRequirements());
            UpdateItem[] theirUpdates = XmlSettingNode2.ToBaseArray(target.GetRequirements());
            foreach (UpdateItem item in theirUpdates)
                item.State = UpdateStatus.Deleted;
            foreach (UpdateItem item in mineUpdates)
            {
                UpdateItem match = UpdateItem.FindByLabel(theirUpdates, item);
                UpdateStatus status = item.CompareWith(match);
                if (EnumTextExtensions.IsChangeNewer(status))
                {
                    item.State = status;
                    result.MarkPending(true);
                    result.AddTypeChange(item);
                }
            }
            foreach (UpdateItem item in theirUpdates)
            {
                if (item.State == UpdateStatus.Deleted)
                {
                    result.MarkPending(true);
                    result.AddTypeChange(item);
                }
            }
        }
        // In a mode that runs no block, the result carries only the IsLocked flag set above, plus
        // whatever state a new ChangeSet starts with.
        return result;
    }
}
