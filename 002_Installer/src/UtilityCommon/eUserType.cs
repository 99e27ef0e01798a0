namespace UtilityCommon
{
	public enum eUserType
	{
		Guest,
		User,
		PowerUser,
		Admin
	}
}
