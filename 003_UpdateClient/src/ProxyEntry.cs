// an address and what it is (NetworkProbe names the DNS servers it knows with it)
public class ProxyEntry
{
	private readonly string address;

	private readonly string description;

	public ProxyEntry(string address, string description)
	{
		this.address = address;
		this.description = description;
	}

	public string GetKnownAddress()
	{
		return this.address;
	}

	public string GetAddressDescription()
	{
		return this.description;
	}
}
