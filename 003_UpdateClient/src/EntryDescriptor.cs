public class EntryDescriptor
{
	public string ProgramName;

	public string ProgramVersion;

	public EntryDescriptor(string name, string version)
	{
		ProgramName = name;
		ProgramVersion = version;
	}
}
