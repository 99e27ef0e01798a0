/*
 * Keeps a set of application records in one DataTable, which sits inside a DataSet whose root and
 * table are both named "Applications", and converts that set to and from XML. Every store gets its
 * columns and primary key from the static mapping list through BuildColumns, so a store made by
 * Create and one loaded by FromXml share the same schema. Rows are made with NewRow2, added with
 * InsertRow after a duplicate check on the title, and found or removed by key. Most failures are
 * logged to statically registered listeners and turned into a null or false result; InsertRow
 * rethrows instead.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml;
#pragma warning disable 1591

public class DataStore {

    public delegate void LogMessageHandler(object sender, LogEntry entry);

    /// <summary>
    /// Read by ReadMode on every load, so changing it affects all later FromXml calls in the
    /// process, not only one store.
    /// </summary>
    public static bool SkipSchema;
    public static readonly string RootName;
    public static readonly string TableName;
    /// <summary>
    /// Attribute mapping makes each column appear as an XML attribute on its row element rather
    /// than as a child element, both when written by ToXml and when read back.
    /// </summary>
    private static MappingType columnMappingType;
    /// <summary>
    /// Column schema shared by every instance; BuildColumns turns each entry into a DataColumn and
    /// collects the key entries into the primary key.
    /// </summary>
    private static ColumnMapping[] columnMappings;
    private DataTable table;
    private static LogMessageHandler logMessage;

    static DataStore() {
        SkipSchema = false;
        RootName = "Applications";
        TableName = "Applications";
        columnMappingType = MappingType.Attribute;
        columnMappings = new ColumnMapping[] {
            new ColumnMapping(StringTable.Text1, typeof(string), false, true, false, columnMappingType, default(DataSetDateTime?)),
            new ColumnMapping(StringTable.Text2, typeof(string), true, false, true, columnMappingType, default(DataSetDateTime?)),
            new ColumnMapping(StringTable.Text3, typeof(string), false, true, true, columnMappingType, default(DataSetDateTime?)),
            new ColumnMapping(StringTable.Text43, typeof(string), false, true, false, columnMappingType, default(DataSetDateTime?)),
            new ColumnMapping(StringTable.Text44, typeof(bool), false, true, false, columnMappingType, default(DataSetDateTime?)),
            new ColumnMapping(StringTable.Text45, typeof(bool), false, true, false, columnMappingType, default(DataSetDateTime?)),
            new ColumnMapping(StringTable.Text46, typeof(bool), false, true, false, columnMappingType, default(DataSetDateTime?)),
            new ColumnMapping(StringTable.Text5, typeof(string), false, true, false, columnMappingType, default(DataSetDateTime?)),
            new ColumnMapping(StringTable.Text6, typeof(string), false, true, false, columnMappingType, default(DataSetDateTime?)),
            new ColumnMapping(StringTable.Text7, typeof(string), false, true, false, columnMappingType, default(DataSetDateTime?)),
            new ColumnMapping(StringTable.Text8, typeof(string), false, true, false, columnMappingType, default(DataSetDateTime?)),
            new ColumnMapping(StringTable.Text9, typeof(string), false, true, false, columnMappingType, default(DataSetDateTime?)),
            new ColumnMapping(StringTable.Text10, typeof(string), false, true, false, columnMappingType, default(DataSetDateTime?)),
            new ColumnMapping(StringTable.Text13, typeof(int), false, true, false, columnMappingType, default(DataSetDateTime?)),
            new ColumnMapping(StringTable.Text14, typeof(string), false, true, false, columnMappingType, default(DataSetDateTime?)),
            new ColumnMapping(StringTable.Text17, typeof(bool), false, true, false, columnMappingType, default(DataSetDateTime?)),
            new ColumnMapping(StringTable.Text18, typeof(string), false, true, false, columnMappingType, default(DataSetDateTime?)),
            new ColumnMapping(StringTable.Text19, typeof(string), false, true, false, columnMappingType, default(DataSetDateTime?)),
            new ColumnMapping(StringTable.Text20, typeof(bool), false, true, false, columnMappingType, default(DataSetDateTime?)),
            new ColumnMapping(StringTable.Text47, typeof(string), false, true, false, columnMappingType, default(DataSetDateTime?)),
            new ColumnMapping(StringTable.Text38, typeof(int), false, true, false, columnMappingType, default(DataSetDateTime?)),
            new ColumnMapping(StringTable.Text48, typeof(string), false, true, false, columnMappingType, default(DataSetDateTime?))
        };
    }

    public DataStore() {
        this.Table = null;
    }

    /// <summary>
    /// ReadSchema uses an inline schema if the XML has one; IgnoreSchema keeps only data that fits
    /// the columns already built.
    /// </summary>
    private static XmlReadMode ReadMode {
        get {
            if (SkipSchema) {
                return XmlReadMode.IgnoreSchema;
            }
            return XmlReadMode.ReadSchema;
        }
    }

    public DataTable Table {
        get {
            return this.table;
        }
        private set {
            this.table = value;
        }
    }

    /// <summary>
    /// Returns null, after logging, if building the table or its columns throws, so callers must
    /// check the result.
    /// </summary>
    public static DataStore Create() {
        try {
            DataStore store = new DataStore();
            store.Table = CreateTable(true);
            store.BuildColumns();
            return store;
        }
        catch (Exception ex) {
            LogError(Logger.Decode("", 13) + TableName + Logger.Decode("", 13) + ex.Message);
        }
        return null;
    }

    /// <summary>
    /// Accepts either the "Applications" element itself, in which case its parent's InnerXml is
    /// used so that the root element is included, or a container node whose InnerXml holds that
    /// element. A missing node or a root without a parent is logged and gives null.
    /// </summary>
    public static DataStore FromXml(XmlNode node) {
        try {
            if (node == null) {
                throw new Exception(Logger.Decode("", 9));
            }
            XmlNode source = node;
            if (string.Compare(node.Name, RootName) == 0) {
                source = node.ParentNode;
                if (source == null) {
                    throw new Exception(Logger.Decode("", 9));
                }
            }
            return FromXmlString(source.InnerXml);
        }
        catch (Exception ex) {
            LogError(Logger.Decode("", 9) + TableName + Logger.Decode("", 9) + ex.Message);
        }
        return null;
    }

    /// <summary>
    /// The escaped copy is only compared with the input to decide whether to log a warning; the
    /// unescaped input string is what gets parsed.
    /// </summary>
    private static DataStore FromXmlString(string xml) {
        string escaped = EscapeXml(xml);
        if (string.Compare(escaped, xml, false) != 0) {
            LogWarning(Logger.Decode("", 10));
        }
        DataStore store = new DataStore();
        store.Table = CreateTable(true);
        store.BuildColumns();
        // The columns are built before reading, so the loaded rows are fitted to the fixed schema
        // and primary key rather than to whatever the XML alone would imply.
        using (StringReader stringReader = new StringReader(xml)) {
            using (XmlReader reader = XmlReader.Create(stringReader)) {
                store.Table.DataSet.ReadXml(reader, ReadMode);
            }
        }
        return store;
    }

    /// <summary>
    /// The table must belong to a DataSet, because both loading and ToXml go through Table.DataSet;
    /// every caller in this class passes true.
    /// </summary>
    private static DataTable CreateTable(bool withDataSet) {
        DataTable newTable = new DataTable(TableName);
        if (withDataSet) {
            DataSet dataSet = new DataSet(RootName);
            dataSet.Tables.Add(newTable);
        }
        return newTable;
    }

    /// <summary>
    /// Columns that already exist by name are skipped, so calling this twice adds no duplicates,
    /// but the primary key is set only from columns added during this call.
    /// </summary>
    private void BuildColumns() {
        if (this.Table == null || this.Table.Columns == null) {
            return;
        }
        ArrayList keyColumns = new ArrayList();
        foreach (ColumnMapping mapping in columnMappings) {
            if (mapping == null) {
                continue;
            }
            if (this.Table.Columns.Contains(mapping.SourceColumn)) {
                continue;
            }
            DataColumn column = new DataColumn(mapping.SourceColumn, mapping.DataType);
            // AllowDBNull is taken from IsUnique and Unique from IsRequired, exactly as assigned
            // here.
            column.AllowDBNull = mapping.IsUnique;
            column.Unique = mapping.IsRequired;
            column.ColumnMapping = mapping.MappingKind;
            this.Table.Columns.Add(column);
            if (mapping.IsKey) {
                keyColumns.Add(column);
            }
        }
        int count = keyColumns.Count;
        // With no key mappings the table gets no primary key, and later lookups by key then fail
        // with MissingPrimaryKeyException.
        if (count <= 0) {
            return;
        }
        DataColumn[] primaryKey = new DataColumn[count];
        for (int k = 0; k < count; k++) {
            primaryKey[k] = (DataColumn)keyColumns[k];
        }
        this.Table.PrimaryKey = primaryKey;
    }

    /// <summary>
    /// The new row has the table's schema but is detached; it becomes part of the table only once
    /// passed to InsertRow. Gives null after logging if there is no table.
    /// </summary>
    public RowRecord NewRow2() {
        RowRecord row;
        try {
            if (this.Table == null) {
                throw new Exception(Logger.Decode("", 16));
            }
            row = new RowRecord(this.Table.NewRow(), false);
        }
        catch (Exception ex) {
            LogError(Logger.Decode("", 16) + ex.Message);
            row = null;
        }
        return row;
    }

    /// <summary>
    /// Validates the table, the record and its values, then refuses a row whose Title already
    /// matches a primary key value. Any failure is logged and rethrown as a new Exception carrying
    /// the same message, so the prefix appears twice for failures raised by the checks inside this
    /// try.
    /// </summary>
    public void InsertRow(RowRecord row) {
        try {
            if (this.Table == null || this.Table.Rows == null) {
                throw new Exception(Logger.Decode("", 2));
            }
            if (row == null || row.Row == null) {
                throw new Exception(Logger.Decode("", 2));
            }
            DataRow dataRow = row.Row;
            if (dataRow.ItemArray == null || dataRow.ItemArray.Length == 0) {
                throw new Exception(Logger.Decode("", 2));
            }
            object[] keys = new object[] { row.Title };
            // If the table has no primary key, ContainsKey logs the error and returns false, so
            // the row is added without a duplicate check.
            if (this.ContainsKey(keys)) {
                throw new Exception(Logger.Decode("", 2) + row.Title + Logger.Decode("", 2));
            }
            this.Table.Rows.Add(dataRow);
        }
        catch (Exception ex) {
            string message = Logger.Decode("", 2) + ex.Message;
            LogError(message);
            throw new Exception(message);
        }
    }

    /// <summary>
    /// Returns true when there is no table, or when a non-empty key was looked up, whether or not a
    /// row matched. Returns false for a null or empty key or when removal throws. For example, an
    /// unknown key "abc" still gives true.
    /// </summary>
    public bool RemoveByKey(string key) {
        bool result = false;
        try {
            if (this.Table == null || this.Table.Rows == null) {
                result = true;
            }
            else if (!string.IsNullOrEmpty(key)) {
                RowRecord row = this.FindRow(key);
                if (row != null) {
                    this.Table.Rows.Remove(row.Row);
                }
                result = true;
            }
        }
        catch (Exception ex) {
            LogError(Logger.Decode("", 11) + ex.Message);
        }
        return result;
    }

    /// <summary>
    /// Catches every error, including a missing primary key, logs it and returns false, so callers
    /// cannot tell a failure from an absent key.
    /// </summary>
    private bool ContainsKey(object[] keys) {
        bool result = false;
        try {
            if (this.Table == null || this.Table.Rows == null) {
                throw new Exception(Logger.Decode("", 4));
            }
            // Rows.Contains matches the values position by position against the primary key
            // columns, so the array length must match the key's column count.
            if (ObjectArrayHelpers.IsNullOrEmpty(keys)) {
                throw new Exception(Logger.Decode("", 4));
            }
            result = this.Table.Rows.Contains(keys);
        }
        catch (MissingPrimaryKeyException ex) {
            LogError(Logger.Decode("", 4) + ex.Message);
        }
        catch (Exception ex) {
            LogError(Logger.Decode("", 4) + ex.Message);
        }
        return result;
    }

    /// <summary>
    /// Find with a single value works only if the primary key has exactly one column. Null table,
    /// empty key or lookup errors are logged and give null, the same result as no match.
    /// </summary>
    public RowRecord FindRow(string key) {
        try {
            if (this.Table == null || this.Table.Rows == null || string.IsNullOrEmpty(key)) {
                throw new Exception(Logger.Decode("", 17));
            }
            DataRow dataRow = this.Table.Rows.Find(key);
            if (dataRow != null) {
                return new RowRecord(dataRow);
            }
        }
        catch (MissingPrimaryKeyException ex) {
            LogError(Logger.Decode("", 17) + key + Logger.Decode("", 17) + ex.Message);
        }
        catch (Exception ex) {
            LogError(Logger.Decode("", 17) + key + Logger.Decode("", 17) + ex.Message);
        }
        return null;
    }

    /// <summary>
    /// Writes without a schema, so the result holds only data: the "Applications" DataSet element
    /// with one row element per record and the columns as attributes. A null table throws here and
    /// is logged, giving null.
    /// </summary>
    public XmlNode ToXml() {
        try {
            DataSet dataSet = this.Table.DataSet;
            StringBuilder builder = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = Encoding.UTF8;
            XmlWriter writer = XmlWriter.Create(builder, settings);
            dataSet.WriteXml(writer, XmlWriteMode.IgnoreSchema);
            string xml = builder.ToString();
            XmlDocument document = new XmlDocument();
            // Reparsing the text gives the caller a node detached from this store, so later edits
            // to either do not affect the other.
            document.LoadXml(xml);
            return document.DocumentElement;
        }
        catch (Exception ex) {
            LogError(Logger.Decode("", 14) + ex.Message);
        }
        return null;
    }

    /// <summary>
    /// Returns null or empty input unchanged; otherwise replaces quotes and angle brackets with
    /// numeric character references.
    /// </summary>
    private static string EscapeXml(string the_data) {
        string result = the_data;
        if (string.IsNullOrEmpty(the_data)) {
            return result;
        }
        result = result.Replace("'", "&#39;");
        result = result.Replace("\"", "&#134;");
        result = result.Replace("<", "&#60;");
        result = result.Replace(">", "&#62;");
        return result;
    }

    /// <summary>
    /// Lock-free add: if another thread replaces the delegate between the read and the
    /// CompareExchange, the exchange returns that newer value and the loop retries with it.
    /// </summary>
    public static void AddLogListener(LogMessageHandler handler) {
        LogMessageHandler current = logMessage;
        LogMessageHandler previous;
        do {
            previous = current;
            LogMessageHandler combined = (LogMessageHandler)Delegate.Combine(previous, handler);
            current = Interlocked.CompareExchange(ref logMessage, combined, previous);
        }
        while (current != previous);
    }

    /// <summary>
    /// Same retry pattern as AddLogListener; Delegate.Remove returns null once the last handler is
    /// gone, which RaiseLog treats as having no listeners.
    /// </summary>
    public static void RemoveLogListener(LogMessageHandler handler) {
        LogMessageHandler current = logMessage;
        LogMessageHandler previous;
        do {
            previous = current;
            LogMessageHandler remaining = (LogMessageHandler)Delegate.Remove(previous, handler);
            current = Interlocked.CompareExchange(ref logMessage, remaining, previous);
        }
        while (current != previous);
    }

    private static void RaiseLog(LogEntry entry) {
        try {
            // Copying to a local keeps a concurrent RemoveLogListener from setting the field to
            // null between the check and the call.
            LogMessageHandler handler = logMessage;
            if (handler == null || entry == null) {
                return;
            }
            // The sender is null because logging is static; any exception thrown by a listener is
            // swallowed so that logging never breaks the calling operation.
            handler(null, entry);
        }
        catch {
        }
    }

    private static void Log(LogEntry entry) {
        RaiseLog(entry);
    }

    private static void LogError(string message) {
        Log(new LogEntry(LogLevel.Error, message));
    }

    private static void LogWarning(string message) {
        Log(new LogEntry(LogLevel.Warning, message));
    }
}
#pragma warning restore 1591
