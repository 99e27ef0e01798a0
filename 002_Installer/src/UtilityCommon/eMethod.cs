namespace UtilityCommon
{
	public enum eMethod
	{
		None,
		Copy,
		Install
	}
}
