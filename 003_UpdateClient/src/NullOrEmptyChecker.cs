using System.Data;

public static class NullOrEmptyChecker
{
	// a data set without tables counts as empty
	public static bool IsEmptyDataSet(DataSet set)
	{
		return set == null || set.Tables.Count == 0;
	}
}
