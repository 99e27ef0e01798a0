// the column names of DataStore's Applications table (RowRecord reads and writes a row through them)
public static class StringTable
{
	public static readonly string Text1 = "Index";
	public static readonly string Text2 = "Title";
	public static readonly string Text3 = "Summary";
	public static readonly string Text5 = "Owner";
	public static readonly string Text6 = "Category";
	public static readonly string Text7 = "Label";
	public static readonly string Text8 = "Alias";
	public static readonly string Text9 = "Path";
	public static readonly string Text10 = "Author";
	public static readonly string Text11 = "Keywords";
	public static readonly string Text12 = "Published";
	public static readonly string Text13 = "Version";
	public static readonly string Text14 = "Location";
	public static readonly string Text17 = "Active";
	public static readonly string Text18 = "Priority";
	public static readonly string Text19 = "Comment";
	public static readonly string Text20 = "Hidden";
	public static readonly string Text38 = "Size";
	public static readonly string Text43 = "Notes";
	public static readonly string Text44 = "Visible";
	public static readonly string Text45 = "Enabled";
	public static readonly string Text46 = "Pinned";
	public static readonly string Text47 = "Hash";
	public static readonly string Text48 = "Tag";
}
