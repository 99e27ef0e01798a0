using System;

public partial class CacheManager : ManifestItem
{
	public bool HasUpdate()
	{
		var result = true;
		if (State2 < ExecutionState.Loaded)
		{
			return false;
		}
		try
		{
			if (string.Compare(Owner(), Logger.Decode("", 19), true) == 0)
			{
				PatchNode.ReportFailure(PatchNode.ErrorPrefix + Logger.Decode("", 19));
				DirectoryAccessHelper.GrantFullControl(Key());
			}
			if (string.Compare(Owner(), Logger.Decode("", 19), true) == 0)
			{
				PatchNode.ReportFailure(PatchNode.ErrorPrefix + Logger.Decode("", 19));
				DirectoryAccessHelper.GrantInheritedFullControl(Key());
			}
			else if (string.Compare(Owner(), Logger.Decode("", 19), true) == 0)
			{
				PatchNode.ReportFailure(PatchNode.ErrorPrefix + Logger.Decode("", 19));
				DirectoryAccessHelper.GrantReadWrite(Key());
			}
		}
		catch (System.Exception ex)
		{
			result = false;
			PatchNode.ReportWarning(PatchNode.PageFooter + ex.Message);
		}
		return result;
	}
}
