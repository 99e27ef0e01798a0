using System;

public partial class ConfigChecker : BaseConfigNode {
    public override ChangeSet Diff(BaseConfigNode other, CompareMode mode)
    {
        ChangeSet result = new ChangeSet();
        if (other == null)
        {
            result.Revision = 1;
            result.MarkPending(true);
            return result;
        }
        if (this.PathTemplate() != other.PathTemplate())
        {
            int key = 19;
            throw new Exception(Logger.Decode("", key) + this.PathTemplate().ToString() + Logger.Decode("", key) + other.PathTemplate().ToString());
        }
        ConfigChecker target = (ConfigChecker)other;
        if (target.f())
        {
            result.IsLocked = true;
        }

        if (mode == CompareMode.b)
        {
            if (string.Compare(this.a0(), target.a0()) != 0)
                result.MarkPending(true);
            if (string.Compare(this.a2(), target.a2(), true) != 0)
                result.MarkPending(true);
            if (string.Compare(this.az(), target.az(), true) != 0)
                result.MarkPending(true);
            if (string.Compare(this.ay(), target.ay(), true) != 0)
                result.MarkPending(true);
            if (this.fallbackVersion() != target.fallbackVersion())
                result.MarkPending(true);
            if (this.sourcePath() != target.sourcePath())
                result.MarkPending(true);
            if (BaseConfigNode.a(this.fallbacks(), target.fallbacks()) != 0)
                result.MarkPending(true);
            if (BaseConfigNode.a(this.defaultText(), target.defaultText()) != 0)
                result.MarkPending(true);
            if (TextNormalizer.CompareTextWithPlaceholder(this.separators(), target.separators(), true) != 0)
                result.MarkPending(true);
            if (this.aq() != target.aq())
                result.MarkPending(true);
            if (this.ap() != target.ap())
                result.MarkPending(true);
            if (string.Compare(this.ao(), target.ao(), true) != 0)
                result.MarkPending(true);
            if (this.an() != target.an())
                result.MarkPending(true);
            if (this.am() != target.am())
                result.MarkPending(true);
            if (this.al() != target.al())
                result.MarkPending(true);
            if (this.ak() != target.ak())
                result.MarkPending(true);
            if (string.Compare(this.aj(), target.aj(), true) != 0)
                result.MarkPending(true);
            if (this.ai() != target.ai())
                result.MarkPending(true);
            if (this.ah() != target.ah())
                result.MarkPending(true);
            if (this.ag() != target.ag())
                result.MarkPending(true);
            result.Revision = string.Compare(this.af(), target.af(), false);
            if (result.Revision != 0)
                result.MarkPending(true);
            if (this.ae() != target.ae())
                result.MarkPending(true);
            if (string.Compare(this.ad(), target.ad(), false) != 0)
                result.MarkPending(true);
        }

        if (mode == CompareMode.b)
        {
            XmlSettingNode[] mineSettings = EnvironmentSetting.ToBaseArray(this.u());
            XmlSettingNode[] theirSettings = EnvironmentSetting.ToBaseArray(target.u());
            foreach (XmlSettingNode item in theirSettings)
                item.State = UpdateStatus.Deleted;
            foreach (XmlSettingNode item in mineSettings)
            {
                XmlSettingNode match = XmlSettingNode.Find(theirSettings, item);
                UpdateStatus status = item.Compare(match);
                if (EnumTextExtensions.IsChangeNewer(status))
                {
                    item.State = status;
                    result.MarkPending(true);
                    result.AddFolderChange(item);
                }
            }
            foreach (XmlSettingNode item in theirSettings)
            {
                if (item.State == UpdateStatus.Deleted)
                {
                    result.MarkPending(true);
                    result.AddFolderChange(item);
                }
            }
        }

        if (mode == CompareMode.b || mode == default(CompareMode))
        {
            ManifestItem[] mineItems = CacheManager.ToBaseArray(this.t());
            ManifestItem[] theirItems = CacheManager.ToBaseArray(target.t());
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

        if (mode == CompareMode.b)
        {
            RegistryItem[] mineRegistry = RegistrySetting.ToBaseItems(this.s());
            RegistryItem[] theirRegistry = RegistrySetting.ToBaseItems(target.s());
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

        if (mode == CompareMode.b || mode == default(CompareMode))
        {
            ConfigEntry[] mineEntries = XmlNodeWrapper.ToBaseArray(this.r());
            ConfigEntry[] theirEntries = XmlNodeWrapper.ToBaseArray(target.r());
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

        if (mode == CompareMode.b)
        {
            ShortcutEntry[] mineShortcuts = ShortcutItem.ToBaseArray(this.q());
            ShortcutEntry[] theirShortcuts = ShortcutItem.ToBaseArray(target.q());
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

        if (mode == CompareMode.b)
        {
            SyncItem[] mineSync = PatchComponent.NormalizeAll(this.p());
            SyncItem[] theirSync = PatchComponent.NormalizeAll(target.p());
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
            UpdateItem[] mineUpdates = XmlSettingNode2.ToBaseArray(this.o());
            UpdateItem[] theirUpdates = XmlSettingNode2.ToBaseArray(target.o());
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
        return result;
    }
}
