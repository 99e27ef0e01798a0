/*
 * Creates and removes desktop-style shortcut files in the Roaming folder for a configured item.
 * InstallItem asks FindTarget to rate the item's shortcut entries and stops unless the result is
 * neither Premium nor Standard. It then checks the install folder and separator, builds the target
 * path and arguments, and passes them to CreateShortcutFile, which writes the file through the WSH
 * COM shortcut object. RemoveShortcut runs the same separator checks and deletes a file in that
 * folder named from the item's Value.
 */
using System;
using System.IO;
using IWshRuntimeLibrary;

public abstract partial class ArchiveJob {


	protected virtual void InstallItem(ContentChecker item) {
		LogInfo(Localizer.Get("󢬑", 4));
		// A null item comes back as Premium, so it stops at the first check; Standard means a
		// qualifying entry already exists.
		RoleAssignment role = FindTarget(item, true);
		if (role.GetRole() == RoleAssignment.AccessLevel.Premium) {
			LogWarning(Localizer.Get("", 4));
			return;
		}
		if (role.GetRole() == RoleAssignment.AccessLevel.Standard) {
			LogInfo(Localizer.Get("", 4));
			return;
		}
		if (string.IsNullOrEmpty(item.InstallFolder())) {
			LogWarning(Localizer.Get("󣽥", 4));
			return;
		}
		if (string.IsNullOrEmpty(((ConfigItem)item).Separator())) {
			LogInfo(Localizer.Get("", 4));
			return;
		}
		if (!((ConfigItem)item).Separator().EndsWith(Localizer.Get("󿪓", 4))) {
			LogInfo(Localizer.Get("", 4));
			return;
		}
		string name = item.Value() + Localizer.Get("􃞆", 4);
		string description = item.Value();
		// The target is InstallFolder, then Suffix, then Separator; tokens in it are expanded
		// later, in CreateShortcutFile.
		string target = Path.Combine(item.InstallFolder(), ((ConfigItem)item).Suffix(),
			((ConfigItem)item).Separator());
		string icon = target;
		string arguments;
		if (((ConfigItem)item).Filter() == null)
			arguments = "";
		else
			arguments = ((ConfigItem)item).Filter();

		// Any exception while adjusting the arguments is swallowed, so arguments keeps its Filter
		// value.
		try {
			string lowerTarget = target.ToLower();
			if (lowerTarget.Contains(Localizer.Get("", 4))
				|| lowerTarget.Contains(Localizer.Get("", 4))
				|| lowerTarget.Contains(Localizer.Get("", 4))) {
				string separator;
				// The separator is only added when arguments already has text, so an empty Filter
				// yields just the appended string.
				if (string.IsNullOrEmpty(arguments))
					separator = "";
				else
					separator = Localizer.Get("", 4);
				arguments = arguments + separator + Localizer.Get("", 4);
			}
		}
		catch {
		}

		string workingDirectory = PathResolver.GetFolderByKind(PathResolver.FolderKind.CommonDocuments) + Localizer.Get("󿲨", 4);
		ShortcutItem.eWindowStyle windowStyle = ShortcutItem.eWindowStyle.Normal;
		string folder = PathResolver.GetFolderByKind(PathResolver.FolderKind.Roaming);
		if (CreateShortcutFile(name, description, target, icon, arguments, workingDirectory, folder, windowStyle,
			item.InstallFolder()))
			LogInfo(Localizer.Get("", 4));
		else
			LogWarning(Localizer.Get("󣼖", 4));
	}

	public bool CreateShortcutFile(string fileName, string description, string targetPath, string iconPath,
		string arguments, string workingDirectory, string folder, ShortcutItem.eWindowStyle windowStyle, string baseValue)
	{
		bool created = false;
		string action = Localizer.Get("󣽭", 14);
		try
		{
			// Only target, icon and working directory get token expansion against baseValue;
			// folder and fileName are used as given.
			string target = PathTokens.ExpandTokens(targetPath, baseValue);
			string icon = PathTokens.ExpandTokens(iconPath, baseValue);
			string workDirectory = PathTokens.ExpandTokens(workingDirectory, baseValue);
			string displayPath = Path.Combine(folder, fileName);
			string directory = folder;
			string shortcutPath = Path.Combine(directory, fileName);
			// An existing shortcut is deleted first so it is recreated, and the logged action word
			// changes to mark that.
			if (File.Exists(shortcutPath))
			{
				File.Delete(shortcutPath);
				action = Localizer.Get("󣽅", 14);
			}

			LogInfo(Localizer.Get("󣽗", 14) + action + Localizer.Get("󣽗", 14) + description);
			LogInfo(Localizer.Get("󣽗", 14) + displayPath);

			if (!Directory.Exists(directory))
				try
				{
					Directory.CreateDirectory(directory);
				}
				catch
				{
					// A failed directory creation is rethrown here and caught below, so the method
					// returns false rather than throwing.
					throw new Exception(Localizer.Get("󿲪", 14) + directory);
				}
			WshShellClass shell = new WshShellClass();
			IWshShortcut shortcut = (IWshShortcut) shell.CreateShortcut(shortcutPath);
			if (shortcut == null)
				throw new Exception(Localizer.Get("󿳐", 14));
			// A null arguments value is stored as an empty string.
			shortcut.Arguments = arguments == null ? "" : arguments;
			shortcut.Description = description;
			shortcut.IconLocation = icon;
			shortcut.RelativePath = null;
			shortcut.TargetPath = target;
			shortcut.WindowStyle = (int) windowStyle;
			shortcut.WorkingDirectory = workDirectory;
			shortcut.Save();
			created = true;
		}
		catch (Exception ex)
		{
			// Every failure, including a null shortcut object, ends here, leaving created false.
			LogWarning(Localizer.Get("󣼠", 14) + ex.Message);
		}
		return created;
	}

	private static RoleAssignment FindTarget(ContentChecker item, bool acceptReady)
	{
		if (item == null)
			return RoleAssignment.CreatePremium();
		// An item with no entries counts as Extended, which lets InstallItem go on.
		if (((ConfigItem)item).EntryCount() <= 0)
			return RoleAssignment.CreateExtended();
		ShortcutItem2[] shortcuts = item.SelectAttributes();
		for (int index = 0; index < shortcuts.Length; index++)
		{
			ShortcutItem2 shortcut = shortcuts[index];
			if (shortcut == null)
				continue;
			if (((ShortcutItem)shortcut).Access() != ShortcutItem.eAccessType.Common)
				continue;
			if (shortcut.Shortcut() != ShortcutItem.eShortcutType.Desktop)
				continue;
			string icon = ((ShortcutItem)shortcut).Icon();
			if (string.IsNullOrEmpty(icon))
				continue;
			// The Contains test runs before lowercasing, so it is case-sensitive; only the
			// EndsWith test sees the lowercased icon.
			if (!icon.Contains(Localizer.Get("󿲫", 19)))
				continue;
			icon = icon.ToLower();
			if (!icon.EndsWith(Localizer.Get("󿳑", 19)))
				continue;
			if (!shortcut.Tooltip())
				continue;
			// An entry that passes every filter and is Primary returns Standard at once; other
			// entries need acceptReady and IsReady.
			if (shortcut.Node() == ItemKind2.Primary)
				return RoleAssignment.CreateStandard();
			if (!acceptReady)
				continue;
			if (!shortcut.IsReady())
				continue;
			return RoleAssignment.CreateStandard();
		}
		return RoleAssignment.CreateExtended();
	}

	protected virtual void RemoveShortcut(ContentChecker item)
	{
		if (item == null)
			return;
		if (string.IsNullOrEmpty(item.Value()))
			return;
		if (string.IsNullOrEmpty(((ConfigItem)item).Separator()))
			return;
		if (!((ConfigItem)item).Separator().EndsWith(Localizer.Get("", 12)))
			return;
		string folder = PathResolver.GetFolderByKind(PathResolver.FolderKind.Roaming);
		string fileName = item.Value() + Localizer.Get("󿲑", 12);
		string shortcutPath = Path.Combine(folder, fileName);
		LogInfo(Localizer.Get("", 12));

		// A missing file is logged and treated as done, not as an error.
		if (!File.Exists(shortcutPath))
		{
			LogInfo(Localizer.Get("󿲖", 12));
			return;
		}

		try
		{
			File.Delete(shortcutPath);
			LogInfo(Localizer.Get("󿳒", 12));
		}
		catch (Exception ex)
		{
			// Delete failures are logged and not rethrown.
			LogWarning(Localizer.Get("󿲕", 12) + ex.Message);
		}
	}
}
