using System.Collections;
using System.Xml;

// A package item that is copied into place: the paths TryCopy works out, its step (State2), and the processes
// its program runs (shared by all items, as PatchComponent keeps its own).
public partial class CacheManager : ManifestItem
{
	private static SortedList IndexMap;

	private static ArrayList PendingItems;

	private static int RetryCount;

	internal ExecutionState State2;

	internal string basePath;

	internal string backupPath;

	internal string pagePath;

	internal string resultPath;

	private string folder;

	private string archivePath;

	private FileScope scope;

	public CacheManager(XmlNode node) : base(node)
	{
	}

	static CacheManager()
	{
		IndexMap = new SortedList(100);
		PendingItems = new ArrayList(100);
	}

	public static CacheManager[] FromNodeList(XmlNodeList nodes)
	{
		if (nodes == null || nodes.Count <= 0)
		{
			return new CacheManager[0];
		}
		CacheManager[] items = new CacheManager[nodes.Count];
		for (int i = 0; i < nodes.Count; i++)
		{
			items[i] = new CacheManager(nodes[i]);
		}
		return items;
	}

	public static ManifestItem[] ToBaseArray(CacheManager[] items)
	{
		if (items == null)
		{
			return new ManifestItem[0];
		}
		ManifestItem[] result = new ManifestItem[items.Length];
		for (int i = 0; i < items.Length; i++)
		{
			result[i] = items[i];
		}
		return result;
	}

	// The target folder.
	public new string Key()
	{
		return folder;
	}

	internal void SetFolder(string value)
	{
		folder = value;
	}

	// How the files reach the target folder.
	public new FileScope Reply()
	{
		return scope;
	}

	internal void SetReply(FileScope value)
	{
		scope = value;
	}

	// The item's archive in the cache.
	public new string Release()
	{
		return archivePath;
	}

	internal void SetOrder(string value)
	{
		archivePath = value;
	}
}
