using System.Data;

// An FTP server's row of the update server list.
public class ItemRow
{
	public readonly DataRow Row;

	public ItemRow(DataRow row)
	{
		Row = row;
	}
}
