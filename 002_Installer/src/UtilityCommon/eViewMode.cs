namespace UtilityCommon
{
	public enum eViewMode
	{
		All,
		x86,
		x64
	}
}
