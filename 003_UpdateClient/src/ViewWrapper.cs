using System.Data;

// A web service's row of the update server list.
public class ViewWrapper
{
	public readonly DataRow Row;

	public ViewWrapper(DataRow row)
	{
		Row = row;
	}
}
