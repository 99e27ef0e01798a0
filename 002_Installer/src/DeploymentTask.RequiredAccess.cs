/*
 * Works out what access a deployment needs and checks its directories and cache entries before it
 * runs. BuildActions starts from guest access and widens it for each condition that applies.
 * ValidateTarget makes sure the target and data directories exist, creating them if needed, and
 * reports any failure. VerifyEntries throws on the first cache entry that is newer but fails its
 * Order check.
 */
using System;
using System.Collections;
using System.IO;

public abstract partial class DeploymentTask
{

	private AccountInfo BuildActions(ConfigChecker config, Visibility stage)
	{
		int num = 11;

		// Every requirement found below is added to this guest-level result with Merge, and a null
		// config returns it unchanged.
		AccountInfo result = new AccountInfo(AccessLevel.Guest, true);
		if (config == null)
		{
			return result;
		}

		if (!string.IsNullOrEmpty(config.SourcePath()) && !string.IsNullOrEmpty(((BaseConfigNode)config).Key()))
		{
			// A matching source path needs machine access when the target directory differs from
			// the registered value (ignoring case) or the stage is Second.
			if (config.SourcePath().StartsWith(Logger.Decode("", num), StringComparison.InvariantCultureIgnoreCase)
				|| config.SourcePath().StartsWith(Logger.Decode("", num), StringComparison.InvariantCultureIgnoreCase))
			{
				string registered = RegistrySettings.ReadSetting(config);
				bool matches = string.Compare(config.TargetDirectory(), registered, true) == 0;
				if (!matches || stage == Visibility.Second)
				{
					result.Merge(AccountInfo.ForMachine());
				}
			}
		}

		if (!string.IsNullOrEmpty(config.Dependency()) && IsStandaloneRun())
		{
			result.Merge(AccountInfo.ForMachine());
		}

		// In the Second stage each setting, cache entry, registry entry and shortcut is merged
		// whether or not it has an update. XML settings below are not covered by this rule.
		foreach (EnvironmentSetting setting in config.EnvironmentSettings())
		{
			if (((PatchNode)setting).HasUpdate() || stage == Visibility.Second)
			{
				result.Merge(setting.Description());
			}
		}

		foreach (CacheManager cache in config.CacheEntries())
		{
			if (((PatchNode)cache).HasUpdate() || stage == Visibility.Second)
			{
				result.Merge(cache.Location());
			}
		}

		foreach (RegistrySetting registry in config.RegistryEntries())
		{
			if (((PatchNode)registry).HasUpdate() || stage == Visibility.Second)
			{
				result.Merge(registry.HasUpdate());
			}
		}

		foreach (ShortcutItem shortcut in config.Shortcuts())
		{
			if (((PatchNode)shortcut).HasUpdate() || stage == Visibility.Second)
			{
				result.Merge(shortcut.Name());
			}
		}

		string stageName = EnumTextExtensions.DescribeBuildStage(stage);
		foreach (PatchComponent component in config.Components())
		{
			// The label must match the stage description exactly, with case counting, or the
			// component is skipped.
			if (string.Compare(component.Label(), stageName, false) != 0)
			{
				continue;
			}

			if (((PatchNode)component).HasUpdate() || component.IsEnabled() || stage == Visibility.Second)
			{
				result.Merge(component.IsNodeMissing());
			}
		}

		foreach (XmlSettingNode2 xmlSetting in config.XmlSettings())
		{
			if (((PatchNode)xmlSetting).HasUpdate() || xmlSetting.HasUpdate())
			{
				result.Merge(xmlSetting.Node());
			}
		}

		if (config.UsesLog() && !Logger2.IsEnabled())
		{
			result.Merge(AccountInfo.ForMachine());
		}

		if (config.UsesCommonPaths() && !FileSystemPaths.CollectAllPaths())
		{
			result.Merge(AccountInfo.ForMachine());
		}

		return result;
	}

	/// <summary>
	/// A null config passes. An empty or uncreatable directory reports why and fails, and the
	/// target directory is handled before the data directory.
	/// </summary>
	private bool ValidateTarget(ConfigChecker config)
	{
		int num = 14;

		if (config == null)
		{
			return true;
		}

		if (string.IsNullOrEmpty(config.TargetDirectory()))
		{
			Report(null, "Door path is null or empty");
			return false;
		}

		if (string.IsNullOrEmpty(config.DataDirectory()))
		{
			Report(null, Logger.Decode("", num));
			return false;
		}

		if (!Directory.Exists(config.TargetDirectory()))
		{
			try
			{
				ReportInfo(Logger.Decode("", num) + config.TargetDirectory());
				Directory.CreateDirectory(config.TargetDirectory());
			}
			catch (Exception ex)
			{
				Report(null, "Failed to create directory: " + ex.Message);
				return false;
			}
		}

		if (!Directory.Exists(config.DataDirectory()))
		{
			try
			{
				ReportInfo(Logger.Decode("", num) + config.DataDirectory());
				Directory.CreateDirectory(config.DataDirectory());
			}
			catch (Exception ex)
			{
				Report(null, Logger.Decode("", num) + ex.Message);
				return false;
			}
		}

		bool result = true;
		CacheManager[] entries = config.CacheEntries();

		// The loop never stops early, so every entry with a pending update has its Path check run
		// even after one fails.
		foreach (var entry in entries)
		{
			if (((PatchNode)entry).HasUpdate() && !entry.Path())
			{
				result = false;
			}
		}

		return result;
	}

	private void VerifyEntries(ConfigChecker config)
	{
		if (config == null)
		{
			return;
		}

		// Zero or negative counts skip the check, and so does a null config above.
		if (config.EntryCount() <= 0)
		{
			return;
		}

		CacheManager[] doors = config.CacheEntries();

		for (int i = 0; i < doors.Length; i++)
		{
			var door = doors[i];

			// The first newer entry that fails Order throws, and entries after it are not checked.
			if (door.State == UpdateStatus.Newer && !door.Order())
			{
				throw new Exception("Door is locked: " + door.Title());
			}
		}
	}
}
