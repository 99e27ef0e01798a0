// A file of an update: its name, size and checksum.
public class FileRecord
{
	private readonly string name;
	private readonly int size;
	private readonly string checksum;

	public FileRecord(string name, int size)
	{
		this.name = name;
		this.size = size;
	}

	public FileRecord(string name, int size, string checksum) : this(name, size)
	{
		this.checksum = checksum;
	}

	public string a()
	{
		return checksum;
	}

	public int b()
	{
		return size;
	}

	public string GetRecordFileName()
	{
		return name;
	}
}
