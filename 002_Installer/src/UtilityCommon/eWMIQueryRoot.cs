namespace UtilityCommon
{
	// registry hive names for WMI registry queries, short and long form (ConfigValueMapper.ParseRegistryHive)
	public static class eWMIQueryRoot
	{
		public const string a = "HKLM";
		public const string ar = "HKEY_LOCAL_MACHINE";
		public const string au = "HKCU";
		public const string av = "HKEY_CURRENT_USER";
		public const string aw = "HKU";
		public const string ax = "HKEY_USERS";
	}
}
