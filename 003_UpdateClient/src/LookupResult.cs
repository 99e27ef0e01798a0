// The outcome of a pass over a package's items: Success (a) unless an item failed, Count (b) of items applied.
public class LookupResult
{
	public bool Success = true;
	public int Count;

	public bool a
	{
		get { return Success; }
	}

	public int b
	{
		get { return Count; }
	}
}
