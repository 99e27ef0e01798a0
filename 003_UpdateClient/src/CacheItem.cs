using System.Data;

// The update server list of a group as ResourceCache keeps it: its FTP, HTTP and web service tables.
public class CacheItem
{
	private DataSet set;

	public static CacheItem FromDataSet(DataSet set)
	{
		CacheItem item = new CacheItem();
		item.set = set;
		return item;
	}

	public DataSet GetDataSet()
	{
		return set;
	}

	public ItemTable GetFtpTable()
	{
		return set.Tables.Contains("ftp") ? new ItemTable(set.Tables["ftp"]) : null;
	}

	public ItemDetailTable GetHttpTable()
	{
		return set.Tables.Contains("http") ? new ItemDetailTable(set.Tables["http"]) : null;
	}

	public ProcedureRunner GetServiceTable()
	{
		return set.Tables.Contains("service") ? new ProcedureRunner(set.Tables["service"]) : null;
	}
}
