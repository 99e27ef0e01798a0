namespace UtilityCommon
{
	// registry hive names for WMI registry queries, short and long form (ConfigValueMapper.ParseRegistryHive)
	public static class eWMIQueryRoot
	{
		public const string LocalMachineShortName = "HKLM";
		public const string LocalMachineLongName = "HKEY_LOCAL_MACHINE";
		public const string CurrentUserShortName = "HKCU";
		public const string CurrentUserLongName = "HKEY_CURRENT_USER";
		public const string UsersShortName = "HKU";
		public const string UsersLongName = "HKEY_USERS";
	}
}
