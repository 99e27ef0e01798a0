using System;

// The item lists that InitializeSections fills, the install folder the export works with (aa/f) and the folder
// of an earlier installation (Title/g), and the path template FromPath fills.
public partial class ContentChecker : ConfigItem
{
	private static char[] separators;

	private static string defaultLabel;

	private static string[] knownVersionNames;

	private static string prefix;

	private static string replaceTo;

	private static string[] searchRoots;

	private static string baseDirectory;

	private ShortcutItem2[] shortcuts = new ShortcutItem2[0];

	private EnvironmentVariableNode[] variables = new EnvironmentVariableNode[0];

	private Element[] registryItems = new Element[0];

	private XmlItem[] settings = new XmlItem[0];

	private AttributeRef[] xmlSettings = new AttributeRef[0];

	private FileNode[] prerequisites = new FileNode[0];

	private CopyOperation[] modules = new CopyOperation[0];

	private string installFolder;

	private string previousFolder;

	private void SetShortcuts(ShortcutItem2[] value) { shortcuts = value; }

	private void SetVariables(EnvironmentVariableNode[] value) { variables = value; }

	private void SetRegistryItems(Element[] value) { registryItems = value; }

	private void SetSettings(XmlItem[] value) { settings = value; }

	private void SetXmlSettings(AttributeRef[] value) { xmlSettings = value; }

	private void SetPrerequisites(FileNode[] value) { prerequisites = value; }

	private void SetModules(CopyOperation[] value) { modules = value; }

	public new ShortcutItem2[] SelectAttributes() { return shortcuts; }

	public new EnvironmentVariableNode[] Separator() { return variables; }

	public new Element[] Tag() { return registryItems; }

	public new XmlItem[] Category() { return settings; }

	public new AttributeRef[] AttributeCount() { return xmlSettings; }

	public new CopyOperation[] Filter() { return modules; }

	// The folder the configuration is exported to.
	public string InstallFolder() { return installFolder; }

	public void SetInstallFolder(string value) { installFolder = value; }

	// The folder of an earlier installation, if one is known.
	public new string Title() { return previousFolder; }

	private void SetPreviousFolder(string value) { previousFolder = value; }

	// keeps the description as a local copy in the given file
	public void SaveLocalCopy(string path) { base.Save(path); }
}
