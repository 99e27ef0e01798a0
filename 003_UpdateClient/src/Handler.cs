public delegate void Handler(object sender, LogEntry entry);
