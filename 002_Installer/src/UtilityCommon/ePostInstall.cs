namespace UtilityCommon
{
	public enum ePostInstall
	{
		NoAction,
		Add
	}
}
