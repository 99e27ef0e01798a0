// where a configuration was read from (ConfigItem.Source)
public enum ConfigKind
{
	c,
	d
}
