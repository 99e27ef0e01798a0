// the user tier a configuration is meant for (ConfigItem.ReadArchitecture)
public enum AccessTier
{
	Member,
	Admin2
}
