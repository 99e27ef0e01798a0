/*
 * Queues log entries from any thread and delivers them in batches to subscribed handlers on one
 * low-priority background thread. TryStart must run first: it creates the queue and signal and
 * starts the worker, and until then LogInfo, LogError and Enqueue drop what they are given. The
 * worker wakes each time the wait times out and drains the queue into Dispatch, which invokes the
 * combined handler delegate. Errors along the way are swallowed, and only the first is kept in
 * lastError.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;

public static class AsyncLogger
{
    private static string threadName;
    /// <summary>
    /// Milliseconds the worker waits between drains; SetWaitTimeout never lets it go below 100.
    /// </summary>
    private static int waitTimeout;
    public static WorkerState state;
    private static bool initialized;
    private static bool stopping;
    private static ConcurrentQueue<LogEntry> queue;
    private static AutoResetEvent signal;
    private static WaitHandle[] waitHandles;
    private static Thread worker;
    private static LogHandler handlers;
    /// <summary>
    /// Holds only the first exception seen; RecordError ignores all later ones.
    /// </summary>
    private static Exception lastError;

    static AsyncLogger()
    {
        threadName = "";
        waitTimeout = 5000;
        state = WorkerState.a;
        initialized = false;
        stopping = false;
        signal = null;
        waitHandles = null;
        worker = null;
        lastError = null;
    }

    public static void SetWaitTimeout(int milliseconds)
    {
        // Clamps short intervals: 50 becomes 100, while 250 is kept as is.
        if (milliseconds < 100)
        {
            milliseconds = 100;
        }
        waitTimeout = milliseconds;
    }

    private static void Initialize()
    {
        // The first call builds the signal, wait array and queue. Later calls keep the existing
        // queue, so entries still waiting survive a restart, and only reset the signal.
        if (!initialized)
        {
            signal = new AutoResetEvent(false);
            waitHandles = new WaitHandle[] { signal };
            queue = new ConcurrentQueue<LogEntry>();
            initialized = true;
            return;
        }
        signal.Reset();
    }

    private static void CreateWorker()
    {
        worker = new Thread(new ThreadStart(Run));
        worker.Name = threadName;
        worker.Priority = ThreadPriority.Lowest;
        worker.IsBackground = true;
    }

    public static bool TryStart()
    {
        bool started;
        try
        {
            // Initialize has to come before the header and info lines, because LogInfo silently
            // drops entries while the queue is null.
            Initialize();
            stopping = false;
            LogHeader();
            LogInfo("");
            if (worker == null)
            {
                LogInfo("");
                CreateWorker();
            }
            else if ((worker.ThreadState & (ThreadState.StopRequested | ThreadState.SuspendRequested | ThreadState.Stopped | ThreadState.Suspended | ThreadState.AbortRequested | ThreadState.Aborted)) != 0)
            {
                LogInfo("");
                CreateWorker();
            }
            // Only an unstarted thread is started, because Thread.Start throws on a thread that is
            // already running.
            if ((worker.ThreadState & ThreadState.Unstarted) != 0)
            {
                LogInfo("");
                worker.Start();
            }
            started = true;
        }
        catch (Exception ex)
        {
            RecordError(ex);
            LogError("" + ex.Message);
            started = false;
        }
        return started;
    }

    /// <summary>
    /// Its signature matches LogHandler. It drops null entries and anything that arrives before the
    /// queue exists or while stopping is set.
    /// </summary>
    public static void Enqueue(object sender, LogEntry entry)
    {
        try
        {
            if (stopping || queue == null || entry == null)
            {
                return;
            }
            queue.Enqueue(entry);
        }
        catch (Exception ex)
        {
            RecordError(ex);
        }
    }

    public static void AddHandler(LogHandler handler)
    {
        LogHandler current = handlers;
        LogHandler previous;
        // Lock-free update: CompareExchange stores the combined delegate only if handlers still
        // equals the value read. Otherwise the loop retries with the newer value, so a concurrent
        // add or remove is not lost.
        do
        {
            previous = current;
            LogHandler combined = (LogHandler)Delegate.Combine(previous, handler);
            current = Interlocked.CompareExchange(ref handlers, combined, previous);
        }
        while (current != previous);
    }

    public static void RemoveHandler(LogHandler handler)
    {
        LogHandler current = handlers;
        LogHandler previous;
        do
        {
            previous = current;
            LogHandler reduced = (LogHandler)Delegate.Remove(previous, handler);
            current = Interlocked.CompareExchange(ref handlers, reduced, previous);
        }
        while (current != previous);
    }

    private static void Run()
    {
        LogInfo("");
        bool running = true;
        try
        {
            while (running)
            {
                // WaitAny returns 0 when the signal is set, which drains the queue and ends the
                // loop. On a timeout it drains and keeps waiting.
                int result = WaitHandle.WaitAny(waitHandles, waitTimeout);
                if (result == 0)
                {
                    ProcessQueue();
                    running = false;
                }
                else if (result == WaitHandle.WaitTimeout)
                {
                    ProcessQueue();
                }
            }
            LogInfo("");
            ProcessQueue();
        }
        catch (Exception ex)
        {
            RecordError(ex);
            // After a failure the worker tries to log the error and drain once more, and ignores
            // any second failure so the thread ends quietly.
            try
            {
                LogError("" + ex.Message);
                ProcessQueue();
            }
            catch
            {
            }
        }
    }

    private static void ProcessQueue()
    {
        if (queue == null)
        {
            return;
        }
        // Returning early on an empty queue means the bracketing entries below are only sent
        // around a batch that has at least one entry.
        bool done = queue.IsEmpty;
        if (done)
        {
            return;
        }
        // In states b and c, each drained batch is framed by a leading and a trailing entry of the
        // matching levels.
        if (state == WorkerState.b)
        {
            Dispatch(new LogEntry(LogLevel.c));
        }
        else if (state == WorkerState.c)
        {
            Dispatch(new LogEntry(LogLevel.f));
        }
        while (!done)
        {
            try
            {
                LogEntry entry = null;
                if (!queue.TryDequeue(out entry))
                {
                    done = true;
                }
                else if (entry != null)
                {
                    Dispatch(entry);
                }
            }
            catch (Exception ex)
            {
                RecordError(ex);
                // An exception stops this drain, and the entries still queued wait for the next
                // pass.
                done = true;
                LogError("" + ex.Message);
            }
        }
        if (state == WorkerState.b)
        {
            Dispatch(new LogEntry(LogLevel.d));
        }
        else if (state == WorkerState.c)
        {
            Dispatch(new LogEntry(LogLevel.g));
        }
    }

    private static void PrepareEntry(LogEntry entry)
    {
    }

    private static void Dispatch(LogEntry entry)
    {
        try
        {
            // The delegate is copied to a local so a concurrent RemoveHandler cannot null it
            // between the check and the call.
            LogHandler handler = handlers;
            if (handler == null || entry == null)
            {
                return;
            }
            PrepareEntry(entry);
            // In a multicast delegate, a handler that throws stops the handlers after it from
            // receiving this entry, and the exception is only recorded.
            handler.Invoke(null, entry);
        }
        catch (Exception ex)
        {
            RecordError(ex);
        }
    }

    private static void RecordError(Exception error)
    {
        if (lastError == null)
        {
            lastError = error;
        }
    }

    public static void LogHeader()
    {
        LogInfo("");
    }

    public static void LogInfo(string message)
    {
        try
        {
            LogEntry entry = new LogEntry(LogLevel2.a, message);
            // Unlike Enqueue, this does not check stopping, so info and error lines are still
            // accepted after a stop.
            if (queue == null)
            {
                return;
            }
            queue.Enqueue(entry);
        }
        catch (Exception ex)
        {
            RecordError(ex);
        }
    }

    public static void LogError(string message)
    {
        try
        {
            LogEntry entry = new LogEntry(LogLevel2.h, message);
            if (queue == null)
            {
                return;
            }
            queue.Enqueue(entry);
        }
        catch (Exception ex)
        {
            RecordError(ex);
        }
    }

    public delegate void LogHandler(object sender, LogEntry entry);
}
