using System.Collections;
using System.IO;

// The deployment of a package file whose items' files lie in the package's source folder.
public class DirectoryTransferTask : DeploymentTask
{
	public override ConfigChecker FindNode(string name)
	{
		if (string.IsNullOrEmpty(name) || !File.Exists(name))
		{
			WarnAbout(PatchNode.ErrorPrefix + name);
			return null;
		}
		ConfigChecker checker = ConfigChecker.Load(name);
		checker.source = name;
		return checker;
	}

	// The items' files must be there before anything changes.
	protected override bool Localizer(ConfigChecker node)
	{
		if (node.GetCaches().Length == 0 || (!string.IsNullOrEmpty(node.a0()) && Directory.Exists(node.a0())))
		{
			return true;
		}
		WarnAbout(PatchNode.ErrorPrefix + node.a0());
		return false;
	}

	// What the package installed, item by item.
	public override void Visit(ConfigChecker node)
	{
		RegistryItem.ProcessAll(new ArrayList(RegistrySetting.ToBaseItems(node.GetRegistrySettings())), true);
		XmlSettingNode.EmitAll(new ArrayList(EnvironmentSetting.ToBaseArray(node.GetEnvironmentSettings())), true);
		ShortcutEntry.ApplyAll(new ArrayList(ShortcutItem.ToBaseArray(node.GetShortcuts())), true);
		ManifestItem.ReportAll(new ArrayList(CacheManager.ToBaseArray(node.GetCaches())), true);
		SyncItem.ApplyAll(new ArrayList(PatchComponent.NormalizeAll(node.GetComponents())), true);
	}
}
