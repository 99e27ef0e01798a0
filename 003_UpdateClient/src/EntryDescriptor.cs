public class EntryDescriptor
{
	public string a;

	public string b;

	public EntryDescriptor(string name, string version)
	{
		a = name;
		b = version;
	}
}
