using System.Data;

// The web services of the update server list: the row of an update group and name.
public class ProcedureRunner : ItemTable
{
	public ProcedureRunner(DataTable table)
		: base(table)
	{
	}
}
