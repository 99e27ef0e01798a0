/*
 * Connects an installer session to three lock-free multicast handler lists, one each for messages,
 * status codes and log entries. RunSession polls Bootstrap until it gets a mode it can use, hooks
 * the page cache to its store once, runs the work with a DualCounter, and then turns the counter's
 * flags into user notices. Log lines from Initialize and RunSession pass through the Write
 * overloads into RaiseLog. Each raise method reads its handler field into a local and swallows any
 * handler exception.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

public static class Logger
{
    /// <summary>
    /// When true, a default mode returned during RunSession's polling raises status code Code32501.
    /// When false, that case just polls again.
    /// </summary>
    public static bool Enabled;
    private static bool listenersAttached;
    private static NameHolder messageHandlers;
    private static NoteHolder statusHandlers;
    private static LogHandler logHandlers;

    [NonSerialized]
    internal static string Label;

    [DebuggerHidden]
    public static void Initialize()
    {
        // Writes a fixed banner of separate log entries in this order: a separator, an emphasized
        // heading, plain lines, and a line ending in StateFlags.SecondaryLabel. A second
        // separator-headed block follows.
        WriteSeparator();
        Write(Decode("", 6), true);
        Write(Decode("", 6));
        Write(Decode("", 6));
        Write(Decode("", 6));
        Write(Decode("", 6));
        Write(Decode("", 6));
        Write(Decode("", 6));
        Write(Decode("", 6));
        Write(Decode("", 6) + StateFlags.SecondaryLabel);
        WriteSeparator();
        Write(Decode("", 6), true);
        Write(Decode("", 6));
        Write(Decode("", 6));
        Write(Decode("", 6));
    }

    /// <summary>
    /// Returns an empty FlagPair if polling reports mode b. Otherwise it returns what Bootstrap.a
    /// produced, after any counter notices and a closing separator.
    /// </summary>
    [DebuggerHidden]
    public static FlagPair RunSession(string target, ArrayList primaryItems, ArrayList secondaryItems, bool force)
    {
        Bootstrap.l();
        Bootstrap.s = MainForm.CurrentPackage;

        Bootstrap.SessionMode mode;
        // Polls with no delay and no limit. Only modes d and c leave the loop, mode b ends the
        // session, and any other mode polls again.
        while (true)
        {
            mode = Bootstrap.b();
            if (mode == Bootstrap.SessionMode.d || mode == Bootstrap.SessionMode.c)
            {
                break;
            }
            if (mode == Bootstrap.SessionMode.b)
            {
                return new FlagPair();
            }
            if (mode == default(Bootstrap.SessionMode) && Enabled)
            {
                RaiseStatus(ErrorCode2.Code32501);
            }
        }

        AppFlags.ad = false;
        DataStore.SkipSchema = true;

        // This flag stops repeated sessions from subscribing the same pair of listeners twice,
        // which would apply each change more than once.
        if (!listenersAttached)
        {
            PageCacheStore.AddChangeListener(new PageCacheStore.ChangeListener(PageCache3.ApplySource));
            PageCache3.PageChanged += new PageCache3.PageChangedHandler(PageCacheStore.ApplyPageSource);
            listenersAttached = true;
        }

        PageCache3.IsEnabled = true;
        PageCache3.IsDirty = true;
        PageCache3.Initialize();
        PageCache3.SetPage(Bootstrap.c());

        DualCounter counter = new DualCounter();
        FlagPair result = Bootstrap.a(target, false, false, force, true, primaryItems, secondaryItems, counter);

        // The counter's two checks are tested on their own, so a single run can show both the
        // message box and the message event.
        if (counter.HasFirst())
        {
            MessageDialog.ShowMessageWithIcon(DeploymentTask.ExtensionName, ResourceStrings.ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
        if (counter.HasSecond())
        {
            RaiseMessage(new PageEventArgs(ResourceStrings.ErrorText, DeploymentTask.SeparatorText));
        }

        WriteSeparator();
        return result;
    }

    /// <summary>
    /// If another thread changes the field between the read and the swap, CompareExchange returns
    /// the newer list and the loop combines again against it. Adding null leaves the list as it
    /// was.
    /// </summary>
    public static void AddMessageHandler(NameHolder handler)
    {
        NameHolder current = messageHandlers;
        NameHolder previous;
        do
        {
            previous = current;
            NameHolder combined = (NameHolder)Delegate.Combine(previous, handler);
            current = Interlocked.CompareExchange(ref messageHandlers, combined, previous);
        }
        while ((object)current != (object)previous);
    }

    /// <summary>
    /// Uses the same retry loop as the add. Removing a handler that is not in the list leaves the
    /// list unchanged, and removing the last one sets the field to null.
    /// </summary>
    public static void RemoveMessageHandler(NameHolder handler)
    {
        NameHolder current = messageHandlers;
        NameHolder previous;
        do
        {
            previous = current;
            NameHolder remaining = (NameHolder)Delegate.Remove(previous, handler);
            current = Interlocked.CompareExchange(ref messageHandlers, remaining, previous);
        }
        while ((object)current != (object)previous);
    }

    private static void RaiseMessage(PageEventArgs args)
    {
        try
        {
            try
            {
                // Failures here are ignored so that the message is still delivered.
                TreeController.RunUpdateLoop();
            }
            catch
            {
            }

            // Copying the field to a local means a concurrent removal cannot null it between the
            // check and the call. If one subscriber throws, the rest of the list is skipped and
            // the exception is dropped.
            NameHolder handler = messageHandlers;
            if (handler != null && args != null)
            {
                handler.Invoke(null, args);
            }
        }
        catch
        {
        }
    }

    public static void AddStatusHandler(NoteHolder handler)
    {
        NoteHolder current = statusHandlers;
        NoteHolder previous;
        do
        {
            previous = current;
            NoteHolder combined = (NoteHolder)Delegate.Combine(previous, handler);
            current = Interlocked.CompareExchange(ref statusHandlers, combined, previous);
        }
        while ((object)current != (object)previous);
    }

    public static void RemoveStatusHandler(NoteHolder handler)
    {
        NoteHolder current = statusHandlers;
        NoteHolder previous;
        do
        {
            previous = current;
            NoteHolder remaining = (NoteHolder)Delegate.Remove(previous, handler);
            current = Interlocked.CompareExchange(ref statusHandlers, remaining, previous);
        }
        while ((object)current != (object)previous);
    }

    private static void RaiseStatus(ErrorCode2 code)
    {
        try
        {
            NoteHolder handler = statusHandlers;
            if (handler != null)
            {
                handler.Invoke(null, new StatusEventArgs(code));
            }
        }
        catch
        {
        }
    }

    public static void AddLogHandler(LogHandler handler)
    {
        LogHandler current = logHandlers;
        LogHandler previous;
        do
        {
            previous = current;
            LogHandler combined = (LogHandler)Delegate.Combine(previous, handler);
            current = Interlocked.CompareExchange(ref logHandlers, combined, previous);
        }
        while ((object)current != (object)previous);
    }

    public static void RemoveLogHandler(LogHandler handler)
    {
        LogHandler current = logHandlers;
        LogHandler previous;
        do
        {
            previous = current;
            LogHandler remaining = (LogHandler)Delegate.Remove(previous, handler);
            current = Interlocked.CompareExchange(ref logHandlers, remaining, previous);
        }
        while ((object)current != (object)previous);
    }

    private static void RaiseLog(LogEntry entry)
    {
        try
        {
            LogHandler handler = logHandlers;
            if (handler != null && entry != null)
            {
                handler.Invoke(null, entry);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Every log path runs through here. RaiseLog drops null entries, and it drops all entries when
    /// nobody is subscribed.
    /// </summary>
    internal static void Write(LogEntry entry)
    {
        RaiseLog(entry);
    }

    private static void WriteSeparator()
    {
        Write(new LogEntry(LogLevel.a, Decode("", 14)));
    }

    private static void Write(string text, bool emphasize)
    {
        Write(new LogEntry(LogLevel.a, text, emphasize));
    }

    private static void Write(string text)
    {
        Write(new LogEntry(LogLevel.a, text));
    }

    /// <summary>
    /// Each character's low and high bytes are XORed with two successive key values and swapped.
    /// The key starts at 51647221 + seed + 225 + 93, so seed 6 gives 51647545. Only the key's low
    /// byte affects each step, because every result is cast to byte.
    /// </summary>
    internal static string Decode(string text, int seed)
    {
        char[] chars = text.ToCharArray();
        int key = (int)((long)(51647221 + seed) + (long)(98 + 91 + 36) + 93L);

        for (int index = 0; index < chars.Length; index = index + 1)
        {
            chars[index] = (char)(
                ((byte)((chars[index] & byte.MaxValue) ^ key++) << 8) |
                (byte)((chars[index] >> 8) ^ key++));
        }

        return string.Intern(new string(chars));
    }

    // stand-in for a second hidden-text routine that is not in the first commit: it returns the placeholder of
    // 003's Localizer, whatever it is given
    internal static string Decode2(string text, int seed)
    {
        return Localizer.b(text, seed);
    }

    /// <summary>
    /// Subscribers always receive null as the sender, because RaiseLog passes null.
    /// </summary>
    public delegate void LogHandler(object sender, LogEntry entry);
}
