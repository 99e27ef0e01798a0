/*
 * Wraps one DataTable: a derived adapter sets TableName, calls CreateTable and AddColumns to build
 * the table's columns and primary key, then calls Initialize to hook the table's change events.
 * Each event handler may pass a message to WriteLog or LogWarning, gated by LoggingEnabled, and
 * then fires the instance's tableChanged handler. Warnings and errors become LogEntry objects that
 * Publish hands to Notify, which calls every Subscriber in one static list shared by all adapters.
 * That list is swapped lock-free with compare-and-exchange, so threads can add or remove
 * subscribers while others are notifying.
 */
using System;
using System.Collections;
using System.Data;
using System.Threading;

public abstract class TableAdapter
{
    public delegate void Subscriber(object sender, LogEntry entry);

    /// <summary>
    /// Gates only the messages from the table event handlers; the LogError calls in Initialize and
    /// FindRow run regardless.
    /// </summary>
    public static bool LoggingEnabled = true;
    /// <summary>
    /// DescribeRow compares a value's runtime type against this to treat DBNull cells as empty.
    /// </summary>
    protected static Type NullType = typeof(DBNull);
    public static MappingType DefaultMappingType = MappingType.Attribute;
    private string tableName;
    private DataTable table;
    /// <summary>
    /// Counts Initialize calls so that the seven table events are subscribed only on the first one.
    /// </summary>
    private int initializeCount;
    private EventHandler tableChanged;
    /// <summary>
    /// Holds one combined multicast delegate that is replaced whole, never changed in place, so a
    /// reader's snapshot stays stable.
    /// </summary>
    private static Subscriber subscribers;

    protected TableAdapter()
    {
    }

    public string TableName
    {
        get { return tableName; }
        protected set { tableName = value; }
    }

    public DataTable Table
    {
        get { return table; }
        protected set { table = value; }
    }

    /// <summary>
    /// Builds the table from the current TableName, so that name must be set first; any earlier
    /// Table object is replaced.
    /// </summary>
    protected void CreateTable()
    {
        Table = new DataTable(TableName);
    }

    protected void AddColumns(ColumnMapping[] columns)
    {
        // Returns without effect when CreateTable has not run yet or there is nothing to add.
        if (Table == null || Table.Columns == null || columns == null || columns.Length == 0)
            return;

        ArrayList keyColumns = new ArrayList();
        foreach (ColumnMapping mapping in columns)
        {
            // A column name already in the table is skipped, so calling this twice with the same
            // mappings adds nothing.
            if (mapping == null || Table.Columns.Contains(mapping.ColumnName))
                continue;

            DataColumn column = new DataColumn(mapping.ColumnName, mapping.DataType);
            column.AllowDBNull = mapping.IsReadOnly;
            column.Unique = mapping.IsPrimaryKey;
            column.ColumnMapping = mapping.MappingType;
            Table.Columns.Add(column);

            if (mapping.AllowNull)
                keyColumns.Add(column);
        }

        // The key columns keep mapping order; with none collected, any existing PrimaryKey stays,
        // otherwise it is replaced by only this call's columns.
        int count = keyColumns.Count;
        if (count <= 0)
            return;

        DataColumn[] primaryKey = new DataColumn[count];
        for (int i = 0; i < count; i++)
            primaryKey[i] = (DataColumn)keyColumns[i];
        Table.PrimaryKey = primaryKey;
    }

    public void Initialize()
    {
        int num = 12;
        try
        {
            // Thrown inside the try, so the catch below logs it and rethrows a plain Exception
            // carrying TableName and the inner message.
            if (Table == null)
                throw new Exception(Localizer.b("\bP[", num));

            if (initializeCount == 0)
            {
                Table.TableCleared += OnTableCleared;
                Table.ColumnChanged += OnColumnChanged;
                Table.TableNewRow += OnTableNewRow;
                Table.RowChanging += OnRowChanging;
                Table.RowChanged += OnRowChanged;
                Table.RowDeleting += OnRowDeleting;
                Table.RowDeleted += OnRowDeleted;
            }
            initializeCount++;
        }
        catch (Exception ex)
        {
            string text = Localizer.b("\bP[", num) + TableName + Localizer.b("\u000bX", num) + ex.Message;
            LogError(text);
            throw new Exception(text);
        }
    }

    /// <summary>
    /// Returns a fixed default text unless the row has a non-empty string in one named column;
    /// DBNull, null, a missing column or a non-string value (whose cast throws and is swallowed)
    /// all give the default.
    /// </summary>
    private static string DescribeRow(DataRow row)
    {
        int num = 18;
        string result = Localizer.b("`[M\u0016v]V\u0016", num);
        try
        {
            if (row != null)
            {
                object value = row[Localizer.b("L\u001d(O\u0015DK", num)];
                if (value != null && value.GetType() != NullType)
                {
                    string text = (string)value;
                    if (!string.IsNullOrEmpty(text))
                        result = text;
                }
            }
        }
        catch
        {
        }
        return result;
    }

    /// <summary>
    /// Looks a row up by primary key values given in the order of Table.PrimaryKey; returns null
    /// when no row matches or on any failure, after logging the failure.
    /// </summary>
    public DataRow FindRow(object[] keys)
    {
        int num = 1;
        DataRow result = null;
        try
        {
            if (Table == null || Table.Rows == null)
                throw new Exception(Localizer.b("gJ{&G^C_|iFyR", num));

            if (ObjectArrayChecks.IsNullOrEmptyObjects(keys))
                throw new Exception(Localizer.b("{_KPW&]VkXU^@L", num));

            result = Table.Rows.Find(keys);
        }
        catch (MissingPrimaryKeyException ex)
        {
            LogError(Localizer.b("RzjJ", num) + ex.Message);
        }
        catch (Exception ex)
        {
            LogError(Localizer.b(")Cw}", num) + ex.Message);
        }
        return result;
    }

    private void RaiseTableChanged(EventArgs e)
    {
        try
        {
            // The field is copied to a local so the null check and the call see the same delegate;
            // a throwing handler is swallowed so the table change itself goes on.
            EventHandler handler = tableChanged;
            if (handler != null)
                handler(null, e);
        }
        catch
        {
        }
    }

    protected void OnTableCleared(object sender, DataTableClearEventArgs e)
    {
        int num = 14;
        if (LoggingEnabled && e != null)
            LogWarning(e.TableName + Localizer.b("oBn", num));
        RaiseTableChanged(null);
    }

    protected void OnColumnChanged(object sender, DataColumnChangeEventArgs e)
    {
        int num = 4;
        if (LoggingEnabled && e != null && e.Column != null)
        {
            object proposedValue = e.ProposedValue;
            // A null proposed value yields a null part, which string.Concat treats as empty text.
            string[] parts = new string[6]
            {
                TableName,
                Localizer.b("8JC", num),
                e.Column.ColumnName,
                Localizer.b("2R", num),
                proposedValue == null ? null : proposedValue.ToString(),
                Localizer.b("\u0011B", num)
            };
            WriteLog(string.Concat(parts));
        }
        RaiseTableChanged(null);
    }

    protected void OnTableNewRow(object sender, DataTableNewRowEventArgs e)
    {
        int num = 19;
        if (LoggingEnabled && e != null)
        {
            string[] parts = new string[5]
            {
                TableName,
                Localizer.b("iyh~", num),
                e.Row.RowState.ToString(),
                Localizer.b("N", num),
                DescribeRow(e.Row)
            };
            WriteLog(string.Concat(parts));
        }
        RaiseTableChanged(null);
    }

    protected void OnRowChanging(object sender, DataRowChangeEventArgs e)
    {
        int num = 6;
        if (e == null)
            return;
        // Only Add and Delete actions go on; Change, Commit and other actions return early without
        // raising tableChanged, so plain edits reach it through OnColumnChanged instead.
        if (e.Action != DataRowAction.Add && e.Action != DataRowAction.Delete)
            return;

        if (LoggingEnabled)
        {
            string[] parts = new string[5]
            {
                TableName,
                Localizer.b("6X5.1D]V%K\u0014G]", num),
                e.Action.ToString(),
                Localizer.b("N", num),
                DescribeRow(e.Row)
            };
            WriteLog(string.Concat(parts));
        }
        RaiseTableChanged(null);
    }

    protected void OnRowChanged(object sender, DataRowChangeEventArgs e)
    {
        int num = 13;
        if (e == null)
            return;
        if (e.Action != DataRowAction.Add && e.Action != DataRowAction.Delete)
            return;

        if (LoggingEnabled)
        {
            string[] parts = new string[5]
            {
                TableName,
                Localizer.b("&C\u0011gK.b8S", num),
                e.Action.ToString(),
                Localizer.b("N", num),
                DescribeRow(e.Row)
            };
            WriteLog(string.Concat(parts));
        }
        RaiseTableChanged(null);
    }

    protected void OnRowDeleting(object sender, DataRowChangeEventArgs e)
    {
        int num = 8;
        if (LoggingEnabled && e != null)
            WriteLog(TableName + Localizer.b("^@J", num) + DescribeRow(e.Row));
        RaiseTableChanged(null);
    }

    protected void OnRowDeleted(object sender, DataRowChangeEventArgs e)
    {
        int num = 0;
        // Only the table name goes into this message; once deleted, a row's current values throw
        // DeletedRowInaccessibleException on read.
        if (LoggingEnabled && e != null)
            WriteLog(TableName + Localizer.b("\b~IF", num));
        RaiseTableChanged(null);
    }

    /// <summary>
    /// Retry loop: if another thread swapped the field between the read and CompareExchange, the
    /// returned value differs from previous and the combine is redone on that newer list. Example:
    /// two threads both read list A; one installs A+X, the other's exchange fails and it retries
    /// with A+X as the base, giving A+X+Y.
    /// </summary>
    public static void AddSubscriber(Subscriber value)
    {
        Subscriber current = subscribers;
        Subscriber previous;
        do
        {
            previous = current;
            Subscriber combined = (Subscriber)Delegate.Combine(previous, value);
            current = Interlocked.CompareExchange(ref subscribers, combined, previous);
        }
        while (current != previous);
    }

    public static void RemoveSubscriber(Subscriber value)
    {
        Subscriber current = subscribers;
        Subscriber previous;
        do
        {
            previous = current;
            // Delegate.Remove drops the last matching occurrence, returns the list unchanged when
            // value is absent, and yields null once the last subscriber goes.
            Subscriber remaining = (Subscriber)Delegate.Remove(previous, value);
            current = Interlocked.CompareExchange(ref subscribers, remaining, previous);
        }
        while (current != previous);
    }

    protected static void Notify(LogEntry entry)
    {
        try
        {
            // Snapshot of the list; if one subscriber throws, multicast invocation stops there, so
            // those after it miss this entry, and the exception is swallowed.
            Subscriber handler = subscribers;
            if (handler != null && entry != null)
                handler(null, entry);
        }
        catch
        {
        }
    }

    protected static void Publish(LogEntry entry)
    {
        Notify(entry);
    }

    /// <summary>
    /// LogWarning and LogError differ only in the LogLevel2 value stored in the entry.
    /// </summary>
    protected static void LogWarning(string message)
    {
        Publish(new LogEntry(LogLevel2.a, message));
    }

    protected static void LogError(string message)
    {
        Publish(new LogEntry(LogLevel2.h, message));
    }

    protected static void WriteLog(string message)
    {
    }
}
