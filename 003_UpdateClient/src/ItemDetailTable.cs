using System.Data;

// The HTTP servers of the update server list: the row of an update group and name.
public class ItemDetailTable : ItemTable
{
	public ItemDetailTable(DataTable table)
		: base(table)
	{
	}
}
