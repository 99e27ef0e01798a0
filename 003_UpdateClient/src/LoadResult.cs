// The outcome of connecting to the update web service: the status, the address that answered and its client.
public class LoadResult
{
	private readonly ErrorCode2 status;
	private readonly string address;
	private readonly bool connected;
	private readonly WcfClientBase client;

	public LoadResult(ErrorCode2 status, string address, bool connected, WcfClientBase client)
	{
		this.status = status;
		this.address = address;
		this.connected = connected;
		this.client = client;
	}

	public static LoadResult FromStatus(ErrorCode2 status)
	{
		return new LoadResult(status, null, false, null);
	}

	public ErrorCode2 GetStatus()
	{
		return status;
	}

	public WcfClientBase GetClient()
	{
		return client;
	}
}
