// What Diff compares: the files and entries only (a), or the header and every item (b).
public enum CompareMode
{
	a,
	b
}
