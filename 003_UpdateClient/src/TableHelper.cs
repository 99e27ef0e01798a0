using System.Data;

// checks on RecordStore's tables
public static class TableHelper
{
	// true when there is no table or it holds no row
	public static bool IsTableEmpty(DataTable table)
	{
		return table == null || table.Rows == null || table.Rows.Count == 0;
	}
}
