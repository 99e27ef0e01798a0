/*
 * Holds two static multicast delegate fields, notifyHandler and errorHandler, and adds or removes
 * their subscribers with lock-free compare-and-swap loops. Each Report helper builds a LogEntry
 * with a chosen level and passes it through NotifyEntry to RaiseErrorEvent, which invokes only the
 * error subscribers. notifyHandler is changed here but not invoked by these methods.
 */
using System;
using System.Threading;
using System.Windows.Forms;

public partial class MainForm : Form
{
    public static void AddNotifyHandler(NoteHolder value)
    {
        NoteHolder current = notifyHandler;
        for (;;)
        {
            NoteHolder value2 = current;
            NoteHolder value3 = (NoteHolder)Delegate.Combine(value2, value);
            // CompareExchange installs the combined delegate only if the field still holds the
            // snapshot; otherwise current receives the newer value and the loop combines again, so
            // concurrent adds are not lost.
            current = Interlocked.CompareExchange(ref notifyHandler, value3, value2);
            if (current == value2)
            {
                break;
            }
        }
    }

    public static void RemoveNotifyHandler(NoteHolder value)
    {
        NoteHolder current = notifyHandler;
        for (;;)
        {
            NoteHolder value2 = current;
            // Remove drops the last matching occurrence of value; if value is absent, the same
            // list is written back unchanged.
            NoteHolder value3 = (NoteHolder)Delegate.Remove(value2, value);
            current = Interlocked.CompareExchange(ref notifyHandler, value3, value2);
            if (current == value2)
            {
                break;
            }
        }
    }

    public static void AddErrorHandler(CacheRecord value)
    {
        CacheRecord current = errorHandler;
        while (true)
        {
            CacheRecord value2 = current;
            CacheRecord value3 = (CacheRecord)Delegate.Combine(value2, value);
            current = Interlocked.CompareExchange(ref errorHandler, value3, value2);
            if (current == value2)
            {
                break;
            }
        }
    }

    public static void RemoveErrorHandler(CacheRecord value)
    {
        CacheRecord current = errorHandler;
        while (true)
        {
            CacheRecord value2 = current;
            CacheRecord value3 = (CacheRecord)Delegate.Remove(value2, value);
            current = Interlocked.CompareExchange(ref errorHandler, value3, value2);
            if (current == value2)
            {
                break;
            }
        }
    }

    protected static void RaiseErrorEvent(LogEntry entry)
    {
        try
        {
            // Copying the field to a local keeps a concurrent removal between the null check and
            // the call from causing a null invocation.
            CacheRecord handler = errorHandler;
            if (handler != null && entry != null)
            {
                // Exceptions from subscribers are swallowed, but a throwing subscriber stops the
                // later ones in the list from running.
                handler(null, entry);
            }
        }
        catch
        {
        }
    }

    private static void ShowDefaultMessage()
    {
        NotifyEntry(new LogEntry(Level.Second));
    }

    private static void NotifyEntry(LogEntry entry)
    {
        RaiseErrorEvent(entry);
    }

    private static void ReportStatus()
    {
        NotifyEntry(new LogEntry(LogLevel.Info, Logger.Decode("ᤸ", 5)));
    }

    private static void ReportMessage(string text, bool flag)
    {
        NotifyEntry(new LogEntry(LogLevel.Info, text, flag));
    }

    private static void ReportInfo(string text)
    {
        NotifyEntry(new LogEntry(LogLevel.Info, text));
    }

    private static void ReportWithSender(object sender, string text)
    {
        NotifyEntry(new LogEntry(sender, LogLevel.Info, text));
    }

    protected static void ReportError(string text)
    {
        // Uses Error level with no sender, while ReportFrom takes the sender from its caller.
        NotifyEntry(new LogEntry(null, LogLevel.Error, text));
    }

    protected static void ReportFrom(object sender, string text)
    {
        NotifyEntry(new LogEntry(sender, LogLevel.Error, text));
    }

    private static void ReportWarning(string text)
    {
        NotifyEntry(new LogEntry(LogLevel.Warning, text));
    }

    protected override void Dispose(bool disposing)
    {
        // components can be null, and base.Dispose runs in every case.
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }
}
