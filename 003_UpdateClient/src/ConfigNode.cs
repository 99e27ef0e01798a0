using System;
using System.Collections;
using System.Text;
using System.Xml;

// base of the nodes of an update configuration (ValidationItem, SettingNode, ShortcutItem, EnvVarEntry,
// RegistryItem, XmlSetting, PrerequisiteCheck): the XML node, its compare state, its check and the shared log
public abstract class ConfigNode
{
	public static readonly string FirstKey = "  ";
	public static readonly string SecondKey = "  ! ";
	public static readonly string ThirdKey = "    > ";
	public static readonly string FourthKey = "    ";
	public static readonly string FifthKey = "    | ";

	public static DiagnosticLog.LogHandler Logged;

	private XmlNode node;

	// the compare state: what a Diff against another configuration found
	internal ItemKind loadState;

	public ItemKind Kind
	{
		get { return loadState; }
		set { loadState = value; }
	}

	public XmlNode Node()
	{
		return node;
	}

	public void Node(XmlNode value)
	{
		node = value;
	}

	public bool IsEmpty()
	{
		return node == null;
	}

	// a node to act on: present, and new or changed against the other configuration
	public bool IsReady()
	{
		return !IsEmpty() && ConfigValueMapper.IsEnabledKind(loadState);
	}

	public abstract bool TryAppend(StringBuilder report, string indent);

	public abstract bool TryAppendList(StringBuilder report, string indent, ArrayList seen);

	public static ArrayList ParseIds(string text)
	{
		ArrayList ids = new ArrayList();
		if (string.IsNullOrEmpty(text))
			return ids;
		foreach (string part in text.Split(new char[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries))
		{
			int id;
			if (int.TryParse(part.Trim(), out id))
				ids.Add(id);
		}
		return ids;
	}

	public static int CompareVersions(Version left, Version right)
	{
		if (left == null || right == null)
			return left == null ? (right == null ? 0 : -1) : 1;
		return left.CompareTo(right);
	}

	public static void LogAtLevelA(string text)
	{
		Publish(new LogEntry(LogLevel2.a, text));
	}

	public static void LogAtLevelD(string text)
	{
		Publish(new LogEntry(LogLevel2.d, text));
	}

	public static void LogAtLevelG(string text)
	{
		Publish(new LogEntry(LogLevel2.g, text));
	}

	public static void LogAtLevelH(string text)
	{
		Publish(new LogEntry(LogLevel2.h, text));
	}

	// a message of the debug level
	public static void Discard(string text)
	{
		Publish(new LogEntry(LogLevel2.e, text));
	}

	private static void Publish(LogEntry entry)
	{
		DiagnosticLog.LogHandler handler = Logged;
		if (handler != null)
			handler(null, entry);
	}
}
