namespace UtilityCommon
{
	public enum eModuleType
	{
		Unknown,
		File,
		Directory,
		OnlyFiles,
		RootFiles,
		AllFiles,
		SystemFiles
	}
}
