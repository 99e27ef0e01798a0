namespace UtilityCommon
{
	public enum eLoginRequired
	{
		Optional
	}
}
