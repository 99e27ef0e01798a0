namespace UtilityCommon
{
	// registry view names, as ConfigValueMapper.ToRegistryViewName writes them
	public static class eRegistryView
	{
		public const string RegistryView32 = "RegistryView.Registry32";
		public const string RegistryView64 = "RegistryView.Registry64";
		public const string RegistryViewDefault = "RegistryView.Default";
	}
}
