namespace UtilityCommon
{
	// registry value kind names (ConfigValueMapper.ParseRegistryValueKind)
	public static class eVCRedist
	{
		public const string RegMultiSz = "REG_MULTI_SZ";
		public const string RegNone = "REG_NONE";
		public const string RegSz = "REG_SZ";
		public const string RegExpandSz = "REG_EXPAND_SZ";
		public const string RegQword = "REG_QWORD";
		public const string RegBinary = "REG_BINARY";
		public const string RegDword = "REG_DWORD";
	}
}
