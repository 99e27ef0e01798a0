using System;
using System.IO;

// Prepares a folder that everyone may read and write (made when missing, if asked to).
public class FileCreator
{
	private readonly string name;

	private readonly string folder;

	private readonly bool create;

	public FileCreator(string name, string folder, bool create)
	{
		this.name = name;
		this.folder = folder;
		this.create = create;
	}

	public bool Run()
	{
		if (!create && !Directory.Exists(folder))
		{
			return false;
		}
		return DirectoryAccessHelper.GrantReadWrite(folder);
	}
}
