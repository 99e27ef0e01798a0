public enum StoreKind
{
	a,
	b,
	c
}
