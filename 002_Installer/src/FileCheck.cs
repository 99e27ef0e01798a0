using System;
using System.IO;

// Prepares a folder that everyone may fully use (made when missing, if asked to).
public class FileCheck
{
	private readonly string name;

	private readonly string folder;

	private readonly bool create;

	public FileCheck(string name, string folder, bool create)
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
		return Grant(folder);
	}

	protected virtual bool Grant(string folder)
	{
		return DirectoryAccessHelper.GrantFullControl(folder);
	}
}
