// MainForm's log event: every Report* line of the form goes to its listeners (the log tree)
public delegate void CacheRecord(object sender, LogEntry entry);
