// Warning: every item counts, applied or not; a: only the items still to apply.
public enum AccessMode
{
	a,
	Warning
}
