using System;
using System.IO;

// Prepares a folder that the current user may fully use (made when missing, if asked to).
public class DirectoryCheck
{
	private readonly string name;

	private readonly string folder;

	private readonly bool create;

	public DirectoryCheck(string name, string folder, bool create)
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
		return DirectoryAccessHelper.EnsureCurrentUserAccess(folder, false);
	}
}
