using System.Data;

// An HTTP server's row of the update server list.
public class ItemDetailRow
{
	public readonly DataRow Row;

	public ItemDetailRow(DataRow row)
	{
		Row = row;
	}
}
