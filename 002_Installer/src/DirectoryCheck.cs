// Prepares a folder that the current user may fully use (made when missing, if asked to).
public class DirectoryCheck : FileCheck
{
	public DirectoryCheck(string name, string folder, bool create)
		: base(name, folder, create)
	{
	}

	protected override bool Grant(string folder)
	{
		return DirectoryAccessHelper.EnsureCurrentUserAccess(folder, false);
	}
}
