namespace UtilityCommon
{
	public enum eLoginState
	{
		None,
		NotLoggedIn,
		LocalLogin,
		ServerLogin
	}
}
