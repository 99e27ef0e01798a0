public enum CompareOptions
{
	Default,
	Exact,
	Fixed,
	a,
	b
}
