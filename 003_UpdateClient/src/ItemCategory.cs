// the kind of a setting's value (SettingNode): e is an unreadable kind
public enum ItemCategory
{
	Unknown,
	Neutral,
	Default2,
	Ascending2,
	Descending,
	e
}
