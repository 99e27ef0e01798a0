namespace UtilityCommon
{
	public enum eProtocolSequence
	{
		HttpsOnly,
		FtpsOnly,
		HttpsThenFtps,
		FtpsThenHttps
	}
}
