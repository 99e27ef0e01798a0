using System;
using System.Threading;

public abstract partial class DeploymentTask
{

    static DeploymentTask()
    {
        int key = 11;
        IsDebugMode = true;
        IsVerbose = false;
        TextOne = Logger.Decode("", key);
        DefaultPrefix = Logger.Decode("", key);
        ExtensionName = Logger.Decode("", key);
        RootPath = Logger.Decode("", key);
        SeparatorText = Logger.Decode("", key);
        BasePath = Logger.Decode("", key);
        BaseDirectory = Logger.Decode("", key);
        ExpectedSuffix = Logger.Decode("", key);
        AlternateSuffix = Logger.Decode("", key);
        DataFolderName = Logger.Decode("", key);
        BasePath2 = Logger.Decode("", key);
        ErrorPrefix = Logger.Decode("", key);
        InvalidFileChars = Logger.Decode("", key).ToCharArray();
        appVersion = new Version(1, 2, 3);
    }

    #region events&Error handles
    public delegate void Handler(object sender, LogEntry entry);

    public static void RemoveNotified(TextHolder handler)
    {
        TextHolder current = activeSession;
        TextHolder previous;
        do
        {
            previous = current;
            TextHolder updated = (TextHolder)Delegate.Remove(previous, handler);
            current = Interlocked.CompareExchange(ref activeSession, updated, previous);
        }
        while ((object)current != (object)previous);
    }

    protected void RaiseNotified(string text, bool important)
    {
        PageEntry entry = new PageEntry(text, important ? Priority.Second : Priority.Fourth);
        try
        {
            TextHolder handler = activeSession;
            if (handler != null && entry != null)
            {
                handler(this, entry);
            }
        }
        catch
        {
        }
    }

    protected bool TryNotify(string text)
    {
        bool result = false;
        PageEntry entry = new PageEntry(text, Priority.Fourth);
        try
        {
            TextHolder handler = activeSession;
            if (handler != null && entry != null)
            {
                handler(this, entry);
                result = entry.Enabled;
            }
        }
        catch
        {
        }
        return result;
    }

    public static void AddChanging(Handler handler)
    {
        Handler current = changing;
        Handler previous;
        do
        {
            previous = current;
            Handler updated = (Handler)Delegate.Combine(previous, handler);
            current = Interlocked.CompareExchange(ref changing, updated, previous);
        }
        while ((object)current != (object)previous);
    }

    public static void RemoveChanging(Handler handler)
    {
        Handler current = changing;
        Handler previous;
        do
        {
            previous = current;
            Handler updated = (Handler)Delegate.Remove(previous, handler);
            current = Interlocked.CompareExchange(ref changing, updated, previous);
        }
        while ((object)current != (object)previous);
    }

    private static void RaiseChanging(LogEntry entry)
    {
        try
        {
            Handler handler = changing;
            if (handler != null && entry != null)
            {
                handler(null, entry);
            }
        }
        catch
        {
        }
    }

    public static void AddChanged(Handler handler)
    {
        Handler current = changed;
        Handler previous;
        do
        {
            previous = current;
            Handler updated = (Handler)Delegate.Combine(previous, handler);
            current = Interlocked.CompareExchange(ref changed, updated, previous);
        }
        while ((object)current != (object)previous);
    }

    public static void RemoveChanged(Handler handler)
    {
        Handler current = changed;
        Handler previous;
        do
        {
            previous = current;
            Handler updated = (Handler)Delegate.Remove(previous, handler);
            current = Interlocked.CompareExchange(ref changed, updated, previous);
        }
        while ((object)current != (object)previous);
    }

    private static void RaiseChanged(LogEntry entry)
    {
        try
        {
            Handler handler = changed;
            if (handler != null && entry != null)
            {
                handler(null, entry);
            }
        }
        catch
        {
        }
    }
    #endregion

    #region Messages
    protected static void NotifyChanging(LogEntry entry)
    {
        RaiseChanging(entry);
    }

    protected static void Reset()
    {
        int key = 12;
        NotifyChanging(new LogEntry(LogLevel.Info, Logger.Decode("", key)));
    }

    protected static void ReportInfo(string text)
    {
        NotifyChanging(new LogEntry(LogLevel.Info, text));
    }

    protected static void Publish(string text, bool flag)
    {
        NotifyChanging(new LogEntry(LogLevel.Info, text, flag));
    }

    protected static void Report(object source, string text)
    {
        NotifyChanging(new LogEntry(source, LogLevel.Error, text));
    }

    protected static void WarnAbout(string text)
    {
        NotifyChanging(new LogEntry(LogLevel.Error, text));
    }

    protected static void ReportWarning(string text)
    {
        NotifyChanging(new LogEntry(LogLevel.Warning, text));
    }

    protected static void ReportDebug(string text)
    {
        NotifyChanging(new LogEntry(LogLevel.Debug, text));
    }

    protected static void NotifyError(string text)
    {
        RaiseChanged(new LogEntry(LogLevel.Info, text));
    }
    #endregion
}
