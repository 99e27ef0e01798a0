// the column names of the result grid's record table (RecordView reads and writes a row through them, RecordStore
// builds the table from them): the same columns as Installer's Applications table, in the same order
public static class ColumnNames
{
	public static readonly string IndexColumn = StringTable.Text1;
	public static readonly string TitleColumn = StringTable.Text2;
	public static readonly string SummaryColumn = StringTable.Text3;
	public static readonly string NotesColumn = StringTable.Text43;
	public static readonly string VisibleColumn = StringTable.Text44;
	public static readonly string @as = StringTable.Text45;
	public static readonly string PinnedColumn = StringTable.Text46;
	public static readonly string OwnerColumn = StringTable.Text5;
	public static readonly string CategoryColumn = StringTable.Text6;
	public static readonly string LabelColumn = StringTable.Text7;
	public static readonly string AliasColumn = StringTable.Text8;
	public static readonly string PathColumn = StringTable.Text9;
	public static readonly string AuthorColumn = StringTable.Text10;
	public static readonly string KeywordsColumn = StringTable.Text11;
	public static readonly string PublishedColumn = StringTable.Text12;
	public static readonly string VersionColumn = StringTable.Text13;
	public static readonly string LocationColumn = StringTable.Text14;
	public static readonly string ActiveColumn = StringTable.Text17;
	public static readonly string PriorityColumn = StringTable.Text18;
	public static readonly string CommentColumn = StringTable.Text19;
	public static readonly string HiddenColumn = StringTable.Text20;
	public static readonly string HashColumn = StringTable.Text47;
	public static readonly string SizeColumn = StringTable.Text38;
	public static readonly string TagColumn = StringTable.Text48;
}
