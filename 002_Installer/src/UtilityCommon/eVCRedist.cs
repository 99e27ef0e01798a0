namespace UtilityCommon
{
	// registry value kind names (ConfigValueMapper.ParseRegistryValueKind)
	public static class eVCRedist
	{
		public const string a = "REG_MULTI_SZ";
		public const string b = "REG_NONE";
		public const string c = "REG_SZ";
		public const string d = "REG_EXPAND_SZ";
		public const string e = "REG_QWORD";
		public const string f = "REG_BINARY";
		public const string g = "REG_DWORD";
	}
}
