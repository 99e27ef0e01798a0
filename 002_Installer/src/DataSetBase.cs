using System.Data;

public abstract class DataSetBase
{
	public abstract string Label { get; }

	public DataSet Data { get; protected set; }

	public bool IsLoaded { get; protected set; }
}
