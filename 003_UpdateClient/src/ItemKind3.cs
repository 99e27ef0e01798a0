public enum ItemKind3
{
	Normal,
	Register,
	Unregister,
	Query
}
