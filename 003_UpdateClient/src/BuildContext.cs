// how far ConfigItem.Diff compares two configurations
public enum BuildContext
{
	Default,
	Full,
	Update
}
