// The outcome of one group of changes: whether all went well and how many asked for a restart.
public class CacheOptions
{
	public bool isEnabled = true;

	public int retryCount;

	public bool Success
	{
		get { return isEnabled; }
	}

	public bool a
	{
		get { return isEnabled; }
	}
}
