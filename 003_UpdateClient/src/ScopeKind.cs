public enum ScopeKind
{
	b = 1,
	c = 2
}
