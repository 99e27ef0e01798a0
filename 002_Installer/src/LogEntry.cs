using System;

public class LogEntry : EventArgs
{
    private DateTime time;
    private object source;
    private bool emphasize;
    private string text;
    private LogLevel level;
    private Level command;

    public LogEntry(LogLevel level, string text)
        : this(null, level, text, false)
    {
    }

    public LogEntry(LogLevel level, string text, bool emphasize)
        : this(null, level, text, emphasize)
    {
    }

    public LogEntry(object source, LogLevel level, string text)
        : this(source, level, text, false)
    {
    }

    public LogEntry(Level command)
        : this(null, LogLevel.a, null, false)
    {
        this.command = command;
    }

    private LogEntry(object source, LogLevel level, string text, bool emphasize)
    {
        time = DateTime.Now;
        this.source = source;
        this.level = level;
        this.text = text;
        this.emphasize = emphasize;
    }

    public DateTime EntryTime()
    {
        return time;
    }

    public object EntrySource()
    {
        return source;
    }

    public bool IsEmphasized()
    {
        return emphasize;
    }

    public string EntryText()
    {
        return text;
    }

    public LogLevel EntryLevel()
    {
        return level;
    }

    public Level EntryCommand()
    {
        return command;
    }
}
