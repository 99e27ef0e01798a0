// the column names of the result grid's record table (RecordView reads and writes a row through them, RecordStore
// builds the table from them): the same columns as Installer's Applications table, in the same order
public static class ColumnNames
{
	public static readonly string a = StringTable.Text1;
	public static readonly string b = StringTable.Text2;
	public static readonly string c = StringTable.Text3;
	public static readonly string aq = StringTable.Text43;
	public static readonly string ar = StringTable.Text44;
	public static readonly string @as = StringTable.Text45;
	public static readonly string at = StringTable.Text46;
	public static readonly string e = StringTable.Text5;
	public static readonly string f = StringTable.Text6;
	public static readonly string g = StringTable.Text7;
	public static readonly string h = StringTable.Text8;
	public static readonly string i = StringTable.Text9;
	public static readonly string j = StringTable.Text10;
	public static readonly string k = StringTable.Text11;
	public static readonly string l = StringTable.Text12;
	public static readonly string m = StringTable.Text13;
	public static readonly string n = StringTable.Text14;
	public static readonly string q = StringTable.Text17;
	public static readonly string r = StringTable.Text18;
	public static readonly string s = StringTable.Text19;
	public static readonly string t = StringTable.Text20;
	public static readonly string au = StringTable.Text47;
	public static readonly string al = StringTable.Text38;
	public static readonly string av = StringTable.Text48;
}
