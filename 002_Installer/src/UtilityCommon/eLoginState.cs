namespace UtilityCommon
{
	public enum eLoginState
	{
		None,
		NotLoggedIn = None,
		LocalLogin,
		ServerLogin
	}
}
