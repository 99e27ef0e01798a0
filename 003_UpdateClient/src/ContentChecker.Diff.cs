using System;

public partial class ContentChecker : ConfigItem
{
	public override ItemCollector Diff(ConfigItem previous, BuildContext context)
	{
		ItemCollector collector = new ItemCollector();
		if (previous == null)
		{
			collector.Level = 1;
			collector.Notify(true);
			return collector;
		}
		if (this.Source() != previous.Source())
		{
			throw new Exception(Localizer.GetString("", 7) + this.Source().ToString() + Localizer.GetString("", 7) + previous.Source().ToString());
		}
		ContentChecker other = (ContentChecker)previous;
		if (other.HasItems())
		{
			collector.HasPending = true;
		}

		if (context == BuildContext.Full)
		{
			if (string.Compare(this.Key(), other.Key()) != 0)
			{
				collector.Notify(true);
			}
			if (string.Compare(this.Value(), other.Value(), true) != 0)
			{
				collector.Notify(true);
			}
			if (string.Compare(this.EnumParser(), other.EnumParser(), true) != 0)
			{
				collector.Notify(true);
			}
			if (string.Compare(this.Version(), other.Version(), true) != 0)
			{
				collector.Notify(true);
			}
			if (this.ReadNetVersion() != other.ReadNetVersion())
			{
				collector.Notify(true);
			}
			if (this.ReadVCRedistVersion() != other.ReadVCRedistVersion())
			{
				collector.Notify(true);
			}
			if (ConfigItem.CompareVersions(this.ReadProductVersion(), other.ReadProductVersion()) != 0)
			{
				collector.Notify(true);
			}
			if (ConfigItem.CompareVersions(this.ReadVersionOrDefault(), other.ReadVersionOrDefault()) != 0)
			{
				collector.Notify(true);
			}
			if (TextNormalizer.CompareTextWithPlaceholder(this.Culture(), other.Culture(), true) != 0)
			{
				collector.Notify(true);
			}
			if (this.ReadBool() != other.ReadBool())
			{
				collector.Notify(true);
			}
			if (this.ReadInt() != other.ReadInt())
			{
				collector.Notify(true);
			}
			if (string.Compare(this.ReadArchitecture(), other.ReadArchitecture(), true) != 0)
			{
				collector.Notify(true);
			}
			if (this.ReadPlatform() != other.ReadPlatform())
			{
				collector.Notify(true);
			}
			if (this.PostInstall() != other.PostInstall())
			{
				collector.Notify(true);
			}
			if (this.ReadFlag() != other.ReadFlag())
			{
				collector.Notify(true);
			}
			if (this.ReadSize() != other.ReadSize())
			{
				collector.Notify(true);
			}
			if (string.Compare(this.Label(), other.Label(), true) != 0)
			{
				collector.Notify(true);
			}
			if (this.ReadEnabled() != other.ReadEnabled())
			{
				collector.Notify(true);
			}
			if (this.IsEnabled() != other.IsEnabled())
			{
				collector.Notify(true);
			}
			if (this.IsRequired() != other.IsRequired())
			{
				collector.Notify(true);
			}
			collector.Level = string.Compare(this.Command(), other.Command(), false);
			if (collector.Level != 0)
			{
				collector.Notify(true);
			}
			if (this.Priority() != other.Priority())
			{
				collector.Notify(true);
			}
			if (string.Compare(this.Arguments(), other.Arguments(), false) != 0)
			{
				collector.Notify(true);
			}
		}

		if (context == BuildContext.Full)
		{
			EnvVarEntry[] ownEntries = EnvironmentVariableNode.FromXmlNodes(this.Separator());
			EnvVarEntry[] otherEntries = EnvironmentVariableNode.FromXmlNodes(other.Separator());
			for (int i = 0; i < otherEntries.Length; i++)
			{
				otherEntries[i].Kind = ItemKind.Image;
			}
			for (int i = 0; i < ownEntries.Length; i++)
			{
				EnvVarEntry entry = ownEntries[i];
				EnvVarEntry match = EnvVarEntry.FindMatch(otherEntries, entry);
				ItemKind kind = entry.Diff(match);
				if (ConfigValueMapper.IsEnabledKind(kind))
				{
					entry.Kind = kind;
					collector.Notify(true);
					collector.AddTextItem(entry);
				}
			}
			for (int i = 0; i < otherEntries.Length; i++)
			{
				EnvVarEntry entry = otherEntries[i];
				if (entry.Kind == ItemKind.Image)
				{
					collector.Notify(true);
					collector.AddTextItem(entry);
				}
			}
		}

		if (context == BuildContext.Full || context == BuildContext.Default)
		{
			ValidationItem[] ownChecks = CopyOperation.FromXmlNodes(this.Filter());
			ValidationItem[] otherChecks = CopyOperation.FromXmlNodes(other.Filter());
			for (int i = 0; i < otherChecks.Length; i++)
			{
				otherChecks[i].Kind = ItemKind.Image;
			}
			for (int i = 0; i < ownChecks.Length; i++)
			{
				ValidationItem check = ownChecks[i];
				ValidationItem match = ValidationItem.FindMatch(otherChecks, check);
				ItemKind kind = check.Compare(match);
				if (ConfigValueMapper.IsEnabledKind(kind))
				{
					check.Kind = kind;
					collector.Notify(true);
					collector.AddHeadingItem(check);
				}
			}
			for (int i = 0; i < otherChecks.Length; i++)
			{
				ValidationItem check = otherChecks[i];
				if (check.Kind == ItemKind.Image)
				{
					collector.Notify(true);
					collector.AddHeadingItem(check);
				}
			}
		}

		if (context == BuildContext.Full)
		{
			RegistryItem[] ownValues = Element.FromXmlNodes(this.Tag());
			RegistryItem[] otherValues = Element.FromXmlNodes(other.Tag());
			for (int i = 0; i < otherValues.Length; i++)
			{
				otherValues[i].Kind = ItemKind.Image;
			}
			for (int i = 0; i < ownValues.Length; i++)
			{
				RegistryItem value = ownValues[i];
				RegistryItem match = RegistryItem.FindItem(otherValues, value);
				ItemKind kind = value.CompareWith(match);
				if (ConfigValueMapper.IsEnabledKind(kind))
				{
					value.Kind = kind;
					collector.Notify(true);
					collector.AddLinkItem(value);
				}
			}
			for (int i = 0; i < otherValues.Length; i++)
			{
				RegistryItem value = otherValues[i];
				if (value.Kind == ItemKind.Image)
				{
					collector.Notify(true);
					collector.AddLinkItem(value);
				}
			}
		}

		if (context == BuildContext.Full || context == BuildContext.Default)
		{
			SettingNode[] ownSettings = XmlItem.ToBaseArray(this.Category());
			SettingNode[] otherSettings = XmlItem.ToBaseArray(other.Category());
			for (int i = 0; i < otherSettings.Length; i++)
			{
				otherSettings[i].Kind = ItemKind.Image;
			}
			for (int i = 0; i < ownSettings.Length; i++)
			{
				SettingNode setting = ownSettings[i];
				SettingNode match = SettingNode.FindByName(otherSettings, setting);
				ItemKind kind = setting.Reconcile(match);
				if (ConfigValueMapper.IsEnabledKind(kind))
				{
					setting.Kind = kind;
					collector.Notify(true);
					collector.AddImageItem(setting);
				}
			}
			for (int i = 0; i < otherSettings.Length; i++)
			{
				SettingNode setting = otherSettings[i];
				if (setting.Kind == ItemKind.Image)
				{
					collector.Notify(true);
					collector.AddImageItem(setting);
				}
			}
		}

		if (context == BuildContext.Full)
		{
			ShortcutItem[] ownShortcuts = ShortcutItem2.ToBaseArray(this.SelectAttributes());
			ShortcutItem[] otherShortcuts = ShortcutItem2.ToBaseArray(other.SelectAttributes());
			for (int i = 0; i < otherShortcuts.Length; i++)
			{
				otherShortcuts[i].Kind = ItemKind.Image;
			}
			for (int i = 0; i < ownShortcuts.Length; i++)
			{
				ShortcutItem shortcut = ownShortcuts[i];
				ShortcutItem match = ShortcutItem.FindMatch(otherShortcuts, shortcut);
				ItemKind kind = shortcut.Compare(match);
				if (ConfigValueMapper.IsEnabledKind(kind))
				{
					shortcut.Kind = kind;
					collector.Notify(true);
					collector.AddTableItem(shortcut);
				}
			}
			for (int i = 0; i < otherShortcuts.Length; i++)
			{
				ShortcutItem shortcut = otherShortcuts[i];
				if (shortcut.Kind == ItemKind.Image)
				{
					collector.Notify(true);
					collector.AddTableItem(shortcut);
				}
			}
		}

		if (context == BuildContext.Full)
		{
			XmlSetting[] ownXmlSettings = AttributeRef.FromXmlNodes(this.AttributeCount());
			XmlSetting[] otherXmlSettings = AttributeRef.FromXmlNodes(other.AttributeCount());
			for (int i = 0; i < otherXmlSettings.Length; i++)
			{
				otherXmlSettings[i].Kind = ItemKind.Image;
			}
			for (int i = 0; i < ownXmlSettings.Length; i++)
			{
				XmlSetting setting = ownXmlSettings[i];
				XmlSetting match = XmlSetting.FindMatch(otherXmlSettings, setting);
				ItemKind kind = setting.Compare(match);
				if (ConfigValueMapper.IsEnabledKind(kind))
				{
					setting.Kind = kind;
					collector.Notify(true);
					collector.AddListItem(setting);
				}
			}
			for (int i = 0; i < otherXmlSettings.Length; i++)
			{
				XmlSetting setting = otherXmlSettings[i];
				if (setting.Kind == ItemKind.Image)
				{
					collector.Notify(true);
					collector.AddListItem(setting);
				}
			}
		}

		if (context == BuildContext.Full)
		{
			PrerequisiteCheck[] ownPrerequisites = FileNode.FromXmlNodes(base.HasItems());
			PrerequisiteCheck[] otherPrerequisites = FileNode.FromXmlNodes(((ConfigItem)other).HasItems());
			for (int i = 0; i < otherPrerequisites.Length; i++)
			{
				otherPrerequisites[i].Kind = ItemKind.Image;
			}
			for (int i = 0; i < ownPrerequisites.Length; i++)
			{
				PrerequisiteCheck prerequisite = ownPrerequisites[i];
				PrerequisiteCheck match = PrerequisiteCheck.FindMatch(otherPrerequisites, prerequisite);
				ItemKind kind = prerequisite.CompareWith(match);
				if (ConfigValueMapper.IsEnabledKind(kind))
				{
					prerequisite.Kind = kind;
					collector.Notify(true);
					collector.AddFormItem(prerequisite);
				}
			}
			for (int i = 0; i < otherPrerequisites.Length; i++)
			{
				PrerequisiteCheck prerequisite = otherPrerequisites[i];
				if (prerequisite.Kind == ItemKind.Image)
				{
					collector.Notify(true);
					collector.AddFormItem(prerequisite);
				}
			}
		}

		return collector;
	}
}
