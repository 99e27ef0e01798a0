namespace UtilityCommon
{
	public enum eInternetAccess
	{
		Normal,
		Restricted
	}
}
