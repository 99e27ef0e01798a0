using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;

// A package description: the root element with its header attributes and the item sections below it.
public class BaseConfigNode
{
	public static readonly string adr = "/Package";

	public static readonly string DateFormat = "yyyy-MM-dd";

	public static readonly string FlagKey = "flag";

	public static readonly string IntervalKey = "interval";

	private readonly XmlDocument document;

	private readonly XmlNode root;

	private EntityKey kind;

	public BaseConfigNode(XmlDocument document, XmlNode node)
	{
		this.document = document;
		root = node;
	}

	public XmlDocument Document()
	{
		return document;
	}

	public XmlNode Node()
	{
		return root;
	}

	public void SetKind(EntityKey value)
	{
		kind = value;
	}

	// The root must be a package element.
	public bool IsPackageRoot()
	{
		return root != null && root.Name == adr.TrimStart('/');
	}

	public virtual ChangeSet Diff(BaseConfigNode other, CompareMode mode)
	{
		ChangeSet result = new ChangeSet();
		result.Revision = other == null ? 1 : 0;
		return result;
	}

	public virtual bool RenderContent(StringBuilder output, string prefix)
	{
		return root != null;
	}

	public static string ReadText(string path)
	{
		return File.ReadAllText(path);
	}

	// "key=value" pairs separated by ';'
	public static string ExtractValue(string text, string key, string defaultValue)
	{
		if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(key))
		{
			return defaultValue;
		}
		foreach (string pair in text.Split(';'))
		{
			int index = pair.IndexOf('=');
			if (index > 0 && string.Compare(pair.Substring(0, index).Trim(), key, true) == 0)
			{
				return pair.Substring(index + 1).Trim();
			}
		}
		return defaultValue;
	}

	public static int CompareListsIgnoreCase(ArrayList first, ArrayList second)
	{
		if (first.Count != second.Count)
		{
			return first.Count.CompareTo(second.Count);
		}
		for (int i = 0; i < first.Count; i++)
		{
			int result = string.Compare(first[i].ToString(), second[i].ToString(), true);
			if (result != 0)
			{
				return result;
			}
		}
		return 0;
	}

	protected string Attr(string name)
	{
		return XmlHelper.ReadAttributeValue(root, name, false);
	}

	protected bool Flag(string name, bool defaultValue)
	{
		bool value;
		return bool.TryParse(Attr(name), out value) ? value : defaultValue;
	}

	private XmlNodeList Nodes(string path)
	{
		return root == null ? document.CreateElement("None").ChildNodes : root.SelectNodes(path);
	}

	public string PathTemplate()
	{
		return root == null ? null : root.Name;
	}

	public string Identifier()
	{
		return Attr("Id");
	}

	public string Key()
	{
		return Attr("Id");
	}

	public string InstalledVersion()
	{
		return Attr("InstalledVersion");
	}

	public bool IsFlagSet()
	{
		return Flag("Installed", false);
	}

	public string SourceFolder()
	{
		return Attr("SourceFolder");
	}

	public string GetDescription()
	{
		return Attr("Description");
	}

	public string GetTargetPath()
	{
		return Attr("Readme");
	}

	public string GetFolderName()
	{
		return Attr("CheckFolder");
	}

	public string GetFileName()
	{
		return Attr("CheckFile");
	}

	public XmlNode InstallNode()
	{
		return root == null ? null : root.SelectSingleNode("Install");
	}

	public XmlNode TargetNode()
	{
		return root == null ? null : root.SelectSingleNode("Target");
	}

	public XmlNode OptionsNode()
	{
		return root == null ? null : root.SelectSingleNode("Options");
	}

	public XmlNodeList ItemNodes()
	{
		return Nodes("Items/Item");
	}

	public XmlNodeList ManifestNodes()
	{
		return Nodes("Items/Item");
	}

	public XmlNodeList ConfigEntries()
	{
		return Nodes("Entries/Entry");
	}

	public XmlNodeList Entries()
	{
		return Nodes("Entries/Entry");
	}

	public XmlNodeList SettingNodes()
	{
		return Nodes("Settings/Setting");
	}

	public XmlNodeList RegistryNodes()
	{
		return Nodes("Registry/Value");
	}

	public XmlNodeList ShortcutNodes()
	{
		return Nodes("Shortcuts/Shortcut");
	}

	public XmlNodeList SyncNodes()
	{
		return Nodes("Components/Component");
	}

	public XmlNodeList UpdateNodes()
	{
		return Nodes("Requirements/Requirement");
	}

	public int ItemCount()
	{
		return SyncNodes().Count;
	}

	public XmlNodeList RequirementNodes()
	{
		return UpdateNodes();
	}

	public XmlNodeList ComponentNodes()
	{
		return SyncNodes();
	}

	public XmlNodeList GetShortcutNodes()
	{
		return ShortcutNodes();
	}

	public XmlNodeList EntryNodes()
	{
		return ConfigEntries();
	}

	public XmlNodeList GetRegistryNodes()
	{
		return RegistryNodes();
	}

	public XmlNodeList FileNodes()
	{
		return Nodes("Files/File");
	}

	public XmlNodeList GetSettingNodes()
	{
		return SettingNodes();
	}

	public int RequirementCount()
	{
		return UpdateNodes().Count;
	}

	public int ComponentCount()
	{
		return SyncNodes().Count;
	}

	public int ShortcutCount()
	{
		return ShortcutNodes().Count;
	}

	public int RegistryValueCount()
	{
		return RegistryNodes().Count;
	}

	public int FileNodeCount()
	{
		return FileNodes().Count;
	}

	public int SettingCount()
	{
		return SettingNodes().Count;
	}

	public static void ReportDebug(string text)
	{
		PatchNode.ReportDebug(text);
	}

	public static void ReportInfo(string text)
	{
		PatchNode.ReportInfo(text);
	}

	public static void ReportTrace(string text)
	{
		PatchNode.ReportTrace(text);
	}

	public static void ReportWarning(string text)
	{
		PatchNode.ReportWarning(text);
	}
}
