public enum DataKind
{
	Unknown,
	Text,
	Number,
	Binary,
	a,
	b,
	c,
	d
}
