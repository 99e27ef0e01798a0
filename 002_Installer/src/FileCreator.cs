// Prepares a folder that everyone may read and write (made when missing, if asked to).
public class FileCreator : FileCheck
{
	public FileCreator(string name, string folder, bool create)
		: base(name, folder, create)
	{
	}

	protected override bool Grant(string folder)
	{
		return DirectoryAccessHelper.GrantReadWrite(folder);
	}
}
