/// <summary>
/// Holds a title, line and column that only the constructors set; the parameterless one marks an
/// unknown position with -1 for both numbers and an empty title.
/// </summary>
public class SourceLocation
{
    private string title;
    private int line;
    private int column;

    public string Title
    {
        get { return title; }
        private set { title = value; }
    }

    public int Line
    {
        get { return line; }
        private set { line = value; }
    }

    public int Column
    {
        get { return column; }
        private set { column = value; }
    }

    public SourceLocation()
    {
        Line = -1;
        Column = -1;
        Title = "";
    }

    public SourceLocation(int line, int column, string title)
    {
        Line = line;
        Column = column;
        Title = title;
    }
}
