// the TLS setting of one protocol and role (client or server) read from the SCHANNEL registry keys:
// Account is its Enabled value, Region its DisabledByDefault value
public class Credentials2
{
	private readonly string identifier;

	private readonly string secret;

	public string Account;

	public string Region;

	public Credentials2(string identifier, string secret)
	{
		this.identifier = identifier;
		this.secret = secret;
	}

	public string Identifier()
	{
		return this.identifier;
	}

	public string Secret()
	{
		return this.secret;
	}

	// a value was read for it
	public bool IsComplete()
	{
		return this.Account != null || this.Region != null;
	}
}
