public enum CultureInfoHolder
{
	a,
	Primary,
	Secondary
}
