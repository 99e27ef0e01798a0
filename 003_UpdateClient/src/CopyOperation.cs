using System.Collections;
using System.Xml;

// A module that is copied into place: the paths RunOperation works out, its step (State), and the processes its
// program runs (shared by all modules). ExpectedText, ExpectedResult and RequiredVersion give what RunOperation
// set (the destination, how the files reach it, the archive); ValidationItem's own (read from the XML) stay
// reachable through base.
public partial class CopyOperation : ValidationItem
{
	private static char[] PathSeparators;

	private static ArrayList PendingItems;

	private static SortedList ProcessPaths;

	private static int ProcessedCount;

	internal EntryStatus State;

	internal string basePath;

	internal string TargetDirectory;

	internal string backupPath;

	internal string mergedPath;

	private string destination;

	private UtilityCommon.eModuleType moduleType;

	private string archivePath;

	public CopyOperation(XmlNode node) : base(node)
	{
	}

	public static CopyOperation[] FromNodeList(XmlNodeList nodes)
	{
		if (nodes == null || nodes.Count <= 0)
		{
			return new CopyOperation[0];
		}
		CopyOperation[] items = new CopyOperation[nodes.Count];
		for (int i = 0; i < nodes.Count; i++)
		{
			items[i] = new CopyOperation(nodes[i]);
		}
		return items;
	}

	public static ValidationItem[] FromXmlNodes(CopyOperation[] items)
	{
		if (items == null)
		{
			return new ValidationItem[0];
		}
		ValidationItem[] result = new ValidationItem[items.Length];
		for (int i = 0; i < items.Length; i++)
		{
			result[i] = items[i];
		}
		return result;
	}

	// RunOperation worked out the module's paths.
	public bool Succeeded()
	{
		return State >= EntryStatus.DelayLoad;
	}

	// The folder the module's files go to.
	public new string ExpectedText()
	{
		return destination;
	}

	internal void DestinationPath(string value)
	{
		destination = value;
	}

	// How the files reach the destination.
	public new UtilityCommon.eModuleType ExpectedResult()
	{
		return moduleType;
	}

	internal void SetModuleType(UtilityCommon.eModuleType value)
	{
		moduleType = value;
	}

	// The module's archive.
	public new string RequiredVersion()
	{
		return archivePath;
	}

	internal void FileName(string value)
	{
		archivePath = value;
	}

	// the module is only copied when updating (its kind is "update", as ExcuteFile reads it)
	public new bool ExpectedValue()
	{
		return string.Compare(base.ExpectedValue(), "update", true) == 0;
	}
}
