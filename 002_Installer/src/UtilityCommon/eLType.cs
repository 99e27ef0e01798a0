namespace UtilityCommon
{
	public enum eLType
	{
		Unknown,
		Regular,
		Compressed,
		Beta
	}
}
