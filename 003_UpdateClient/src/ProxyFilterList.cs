using System.Collections;

// the proxy filter findings (ProxyItem) NetworkProbe reports: a() their number, b() the list
public class ProxyFilterList
{
	private readonly ArrayList items = new ArrayList();

	public int FilterCount()
	{
		return this.items.Count;
	}

	public ArrayList GetFilters()
	{
		return this.items;
	}
}
