using System.IO;

// the result grid's records kept between runs: one RecordStore, kept as a file in the update folder (ConfigFile's)
public static class CacheManager
{
	private static RecordStore store;

	private static string FilePath()
	{
		return Path.Combine(ConfigFile.GetText() ?? "", "RecordCache.xml");
	}

	// the records are loaded
	public static bool IsStoreLoaded()
	{
		return store != null;
	}

	// the records: the kept ones, or an empty store when none are kept
	public static RecordStore GetRecords()
	{
		if (store == null)
		{
			string path = FilePath();
			if (File.Exists(path))
			{
				store = RecordStore.LoadFromString(File.ReadAllText(path));
			}
			if (store == null)
			{
				store = RecordStore.Create();
			}
		}
		return store;
	}

	// keeps these records
	public static void SaveRecords(RecordStore records)
	{
		store = records;
		string path = FilePath();
		string folder = Path.GetDirectoryName(path);
		if (!string.IsNullOrEmpty(folder))
		{
			Directory.CreateDirectory(folder);
		}
		File.WriteAllText(path, records.ToXmlNode().OuterXml);
	}
}
