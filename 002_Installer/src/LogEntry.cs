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

    public DateTime a()
    {
        return time;
    }

    public object b()
    {
        return source;
    }

    public bool c()
    {
        return emphasize;
    }

    public string d()
    {
        return text;
    }

    public LogLevel e()
    {
        return level;
    }

    public Level f()
    {
        return command;
    }
}
