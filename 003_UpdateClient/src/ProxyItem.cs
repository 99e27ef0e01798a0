// one proxy filter finding: its text and its source
public class ProxyItem
{
	private readonly string text;

	private readonly object source;

	public ProxyItem(object source, string text)
	{
		this.source = source;
		this.text = text;
	}

	public string FindingText()
	{
		return this.text;
	}

	public object FindingSource()
	{
		return this.source;
	}
}
