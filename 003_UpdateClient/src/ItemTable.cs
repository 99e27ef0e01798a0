using System.Data;

// The FTP servers of the update server list: the row of an update group and name.
public class ItemTable
{
	private readonly DataTable table;

	public ItemTable(DataTable table)
	{
		this.table = table;
	}

	public DataRow FindRow(string[] keys)
	{
		foreach (DataRow row in table.Rows)
		{
			if (string.Compare(row["group"] as string, keys[0], true) == 0 && string.Compare(row["name"] as string ?? "", keys[1], true) == 0)
			{
				return row;
			}
		}
		return null;
	}
}
