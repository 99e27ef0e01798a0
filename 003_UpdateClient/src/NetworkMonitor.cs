/*
 * Tracks whether the machine can reach the network and tells subscribers when that changes. One
 * static state value is written by two paths. HandleWebException, HandleStatus and Refresh change
 * it through ChangeState, which notifies state listeners. Start, the system network-change events
 * and a reused timer run CheckConnectivity, which probes the adapters and then two URLs and
 * notifies network listeners through ChangeConnectivity. Because both paths share the same field,
 * a change already made by one path is not reported again by the other, and checks produce log
 * entries for log listeners.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;

public class NetworkMonitor
{
    /// <summary>
    /// Shared by ChangeState and ChangeConnectivity; each compares against it before notifying, so
    /// it decides which listener list hears about a transition.
    /// </summary>
    private static ActionKind state;
    private static NetworkMonitor.StateHandler stateChanged;
    /// <summary>
    /// Created on the first ScheduleCheck call and reused after that; it stays null until a network
    /// event arrives.
    /// </summary>
    private static ConfigLoader2 checkTimer = null;
    private static object syncRoot = new object();
    /// <summary>
    /// Set while CheckConnectivity runs so that an overlapping call returns at once instead of
    /// queuing another probe.
    /// </summary>
    private static bool checking = false;
    private static NetworkMonitor.StateHandler connectivityChanged;
    /// <summary>
    /// Probed first; the secondary address is tried only when this probe returns false.
    /// </summary>
    private static string primaryUrl = Localizer.b("", 2);
    private static string secondaryUrl = Localizer.b("", 2);
    private static NetworkMonitor.LogHandler logWritten;

    public static ActionKind GetState()
    {
        return NetworkMonitor.state;
    }

    private static void SetState(ActionKind value)
    {
        NetworkMonitor.state = value;
    }

    /// <summary>
    /// Automatic checks happen only after this call, because ScheduleCheck is reached only from the
    /// two system event handlers subscribed here.
    /// </summary>
    public static void Start()
    {
        // SetState bypasses the change methods, so no listener hears Unknown; the check that
        // follows moves it to Online or Offline, which always differs from Unknown and therefore
        // raises the network listeners.
        NetworkMonitor.SetState(ActionKind.Unknown);
        NetworkMonitor.CheckConnectivity();
        NetworkChange.NetworkAvailabilityChanged += new NetworkAvailabilityChangedEventHandler(NetworkMonitor.OnNetworkAvailabilityChanged);
        NetworkChange.NetworkAddressChanged += new NetworkAddressChangedEventHandler(NetworkMonitor.OnNetworkAddressChanged);
    }

    /// <summary>
    /// Raises state listeners only if the state was not already Online; network listeners are not
    /// told.
    /// </summary>
    public static void Refresh()
    {
        NetworkMonitor.MarkOnline();
    }

    public static void HandleWebException(WebException exception)
    {
        if (exception != null)
        {
            NetworkMonitor.HandleStatus(exception.Status);
        }
    }

    /// <summary>
    /// For example, ConnectFailure marks Offline from any state, NameResolutionFailure marks
    /// Offline only when not already Offline (ChangeState would skip it anyway), and Timeout or any
    /// other status leaves the state unchanged.
    /// </summary>
    public static void HandleStatus(WebExceptionStatus status)
    {
        if (status == WebExceptionStatus.ConnectFailure)
        {
            NetworkMonitor.MarkOffline();
            return;
        }
        if (NetworkMonitor.GetState() == ActionKind.Offline)
        {
            return;
        }
        if (status == WebExceptionStatus.NameResolutionFailure)
        {
            NetworkMonitor.MarkOffline();
        }
    }

    private static void MarkOnline()
    {
        NetworkMonitor.ChangeState(ActionKind.Online);
    }

    private static void MarkOffline()
    {
        NetworkMonitor.ChangeState(ActionKind.Offline);
    }

    /// <summary>
    /// Lock-free add: it builds a combined list from a snapshot and swaps it in only if the field
    /// still holds that snapshot, retrying when another thread changed it in between.
    /// </summary>
    public static void AddStateListener(NetworkMonitor.StateHandler handler)
    {
        NetworkMonitor.StateHandler publish;
        NetworkMonitor.StateHandler publish2 = NetworkMonitor.stateChanged;
        do
        {
            publish = publish2;
            NetworkMonitor.StateHandler value2 = (NetworkMonitor.StateHandler)Delegate.Combine(publish, handler);
            publish2 = Interlocked.CompareExchange<NetworkMonitor.StateHandler>(ref NetworkMonitor.stateChanged, value2, publish);
        }
        while (publish != publish2);
    }

    /// <summary>
    /// Same retry loop as adding; removing a handler that is not subscribed leaves the list as it
    /// was.
    /// </summary>
    public static void RemoveStateListener(NetworkMonitor.StateHandler handler)
    {
        NetworkMonitor.StateHandler publish;
        NetworkMonitor.StateHandler publish2 = NetworkMonitor.stateChanged;
        do
        {
            publish = publish2;
            NetworkMonitor.StateHandler value2 = (NetworkMonitor.StateHandler)Delegate.Remove(publish, handler);
            publish2 = Interlocked.CompareExchange<NetworkMonitor.StateHandler>(ref NetworkMonitor.stateChanged, value2, publish);
        }
        while (publish != publish2);
    }

    /// <summary>
    /// Returns without notifying when the state is unchanged, so a repeated Offline report raises
    /// one event, not several.
    /// </summary>
    private static void ChangeState(ActionKind newState)
    {
        if (newState == NetworkMonitor.GetState())
        {
            return;
        }
        NetworkMonitor.SetState(newState);
        SourceEventArgs args = new SourceEventArgs(NetworkMonitor.GetState());
        // Copied to a local first so that a listener removed on another thread cannot null the
        // field between the check and the call.
        NetworkMonitor.StateHandler objectValue = NetworkMonitor.stateChanged;
        if (objectValue != null)
        {
            objectValue.Invoke(null, args);
        }
    }

    private static void OnNetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
    {
        NetworkMonitor.WriteTrace(Localizer.b("", 14));
        if (e != null)
        {
            NetworkMonitor.ScheduleCheck();
        }
    }

    private static void OnNetworkAddressChanged(object sender, EventArgs e)
    {
        NetworkMonitor.WriteTrace(Localizer.b("", 17));
        if (e != null)
        {
            NetworkMonitor.ScheduleCheck();
        }
    }

    /// <summary>
    /// Calls RestartTimer on the one shared instance for every event, and OnCheckTimer is attached
    /// only when that instance is created, so repeated events never register the handler twice.
    /// </summary>
    private static void ScheduleCheck()
    {
        NetworkMonitor.WriteTrace(Localizer.b("", 15));
        if (NetworkMonitor.checkTimer == null)
        {
            NetworkMonitor.checkTimer = new ConfigLoader2(4000, Localizer.b("", 15));
            NetworkMonitor.checkTimer.SetFireOnce();
            NetworkMonitor.checkTimer.AddTickHandler(new EventHandler(NetworkMonitor.OnCheckTimer));
        }
        NetworkMonitor.checkTimer.RestartTimer();
    }

    /// <summary>
    /// Writes a check-start entry here and CheckConnectivity writes another, so each timer-driven
    /// check yields two such entries.
    /// </summary>
    private static void OnCheckTimer(object sender, EventArgs e)
    {
        NetworkMonitor.LogCheckStarted();
        NetworkMonitor.WriteTrace(Localizer.b("", 10));
        NetworkMonitor.CheckConnectivity();
    }

    private static void CheckConnectivity()
    {
        // The flag is read before taking the lock. It is set inside the lock and cleared after the
        // state is reported.
        if (NetworkMonitor.checking)
        {
            return;
        }
        lock (NetworkMonitor.syncRoot)
        {
            NetworkMonitor.checking = true;
            NetworkMonitor.WriteDebug(Localizer.b("", 12));
            NetworkMonitor.LogCheckStarted();
            NetworkMonitor.LogInfo(Localizer.b("", 12));
            // Probes run in order: adapter availability, then the primary URL, then the secondary
            // one. The first success reports Online, and the secondary URL is tried only after the
            // primary fails.
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                NetworkMonitor.LogError(Localizer.b("", 12));
                NetworkMonitor.ReportOffline();
            }
            else if (NetworkMonitor.IsReachable(Localizer.b("", 12), NetworkMonitor.primaryUrl))
            {
                NetworkMonitor.LogInfo(Localizer.b("", 12));
                NetworkMonitor.ReportOnline();
            }
            else if (NetworkMonitor.IsReachable(Localizer.b("", 12), NetworkMonitor.secondaryUrl))
            {
                NetworkMonitor.LogInfo(Localizer.b("", 12));
                NetworkMonitor.ReportOnline();
            }
            else
            {
                NetworkMonitor.LogError(Localizer.b("", 12));
                NetworkMonitor.ReportOffline();
            }
            NetworkMonitor.checking = false;
        }
    }

    private static void ReportOnline()
    {
        NetworkMonitor.ChangeConnectivity(ActionKind.Online);
    }

    private static void ReportOffline()
    {
        NetworkMonitor.ChangeConnectivity(ActionKind.Offline);
    }

    public static void AddNetworkListener(NetworkMonitor.StateHandler handler)
    {
        NetworkMonitor.StateHandler publish;
        NetworkMonitor.StateHandler publish2 = NetworkMonitor.connectivityChanged;
        do
        {
            publish = publish2;
            NetworkMonitor.StateHandler value2 = (NetworkMonitor.StateHandler)Delegate.Combine(publish, handler);
            publish2 = Interlocked.CompareExchange<NetworkMonitor.StateHandler>(ref NetworkMonitor.connectivityChanged, value2, publish);
        }
        while (publish != publish2);
    }

    public static void RemoveNetworkListener(NetworkMonitor.StateHandler handler)
    {
        NetworkMonitor.StateHandler publish;
        NetworkMonitor.StateHandler publish2 = NetworkMonitor.connectivityChanged;
        do
        {
            publish = publish2;
            NetworkMonitor.StateHandler value2 = (NetworkMonitor.StateHandler)Delegate.Remove(publish, handler);
            publish2 = Interlocked.CompareExchange<NetworkMonitor.StateHandler>(ref NetworkMonitor.connectivityChanged, value2, publish);
        }
        while (publish != publish2);
    }

    /// <summary>
    /// Uses the same comparison as ChangeState on the shared field. So if Refresh already set
    /// Online, a later successful check raises no network event.
    /// </summary>
    private static void ChangeConnectivity(ActionKind newState)
    {
        if (newState == NetworkMonitor.GetState())
        {
            return;
        }
        NetworkMonitor.SetState(newState);
        NetworkMonitor.WriteDebug(Localizer.b("", 16) + ConfigValueMapper.CacheScopeName(NetworkMonitor.GetState()) + Localizer.b("", 16));
        SourceEventArgs args = new SourceEventArgs(NetworkMonitor.GetState());
        NetworkMonitor.StateHandler objectValue = NetworkMonitor.connectivityChanged;
        if (objectValue != null)
        {
            objectValue.Invoke(null, args);
        }
    }

    public static string DescribeState(ActionKind state)
    {
        string result;
        if (state == ActionKind.Online)
        {
            result = Localizer.b("", 10);
        }
        else
        {
            result = Localizer.b("", 10);
        }
        return result;
    }

    /// <summary>
    /// Gives true only when a response arrives with status 200 OK. An empty URL gives false without
    /// a request. Any exception is logged and gives false, including the WebException that
    /// GetResponse throws for error statuses or for the 7000 ms timeout.
    /// </summary>
    private static bool IsReachable(string name, string url)
    {
        bool result = false;
        HttpStatusCode httpStatusCode = HttpStatusCode.OK;
        // Replaced so that the log messages built in the catch blocks concatenate a non-null
        // prefix.
        if (name == null)
        {
            name = "";
        }
        try
        {
            if (string.IsNullOrEmpty(url))
            {
                return result;
            }
            HttpWebRequest httpWebRequest = WebRequest.Create(url) as HttpWebRequest;
            httpWebRequest.Method = Localizer.b("", 1);
            httpWebRequest.Timeout = 7000;
            HttpWebResponse httpWebResponse = httpWebRequest.GetResponse() as HttpWebResponse;
            try
            {
                result = httpWebResponse != null && httpWebResponse.StatusCode == HttpStatusCode.OK;
                if (httpWebResponse != null)
                {
                    httpStatusCode = httpWebResponse.StatusCode;
                    httpWebResponse.Close();
                }
            }
            finally
            {
                if (httpWebResponse != null)
                {
                    ((IDisposable)httpWebResponse).Dispose();
                }
            }
        }
        catch (WebException ex)
        {
            NetworkMonitor.LogError(string.Format(Localizer.b("", 1), name + Localizer.b("", 1), ex.Message));
            NetworkMonitor.LogError(string.Format(Localizer.b("", 1), name + Localizer.b("", 1), httpStatusCode.ToString()));
            WebExceptionStatus webExceptionStatus = ex.Status;
            NetworkMonitor.LogError(string.Format(Localizer.b("", 1), name + Localizer.b("", 1), webExceptionStatus.ToString()));
            result = false;
        }
        catch (Exception ex2)
        {
            NetworkMonitor.LogError(string.Format(Localizer.b("", 1), name + Localizer.b("", 1), ex2.Message));
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Same lock-free combine loop as the other listener lists, applied to log listeners.
    /// </summary>
    public static void AddLogListener(NetworkMonitor.LogHandler handler)
    {
        NetworkMonitor.LogHandler publish;
        NetworkMonitor.LogHandler publish2 = NetworkMonitor.logWritten;
        do
        {
            publish = publish2;
            NetworkMonitor.LogHandler value2 = (NetworkMonitor.LogHandler)Delegate.Combine(publish, handler);
            publish2 = Interlocked.CompareExchange<NetworkMonitor.LogHandler>(ref NetworkMonitor.logWritten, value2, publish);
        }
        while (publish != publish2);
    }

    public static void RemoveLogListener(NetworkMonitor.LogHandler handler)
    {
        NetworkMonitor.LogHandler publish;
        NetworkMonitor.LogHandler publish2 = NetworkMonitor.logWritten;
        do
        {
            publish = publish2;
            NetworkMonitor.LogHandler value2 = (NetworkMonitor.LogHandler)Delegate.Remove(publish, handler);
            publish2 = Interlocked.CompareExchange<NetworkMonitor.LogHandler>(ref NetworkMonitor.logWritten, value2, publish);
        }
        while (publish != publish2);
    }

    /// <summary>
    /// A null entry is dropped. Any exception from a handler is swallowed, and because a multicast
    /// call stops at the first throw, the handlers after it miss that entry.
    /// </summary>
    private static void RaiseLogWritten(LogEntry entry)
    {
        try
        {
            NetworkMonitor.LogHandler objectValue = NetworkMonitor.logWritten;
            if (objectValue != null && entry != null)
            {
                objectValue.Invoke(null, entry);
            }
        }
        catch
        {
        }
    }

    private static void WriteLog(LogEntry entry)
    {
        NetworkMonitor.RaiseLogWritten(entry);
    }

    /// <summary>
    /// Always logged at Info level with a fixed message, apart from the per-step messages passed to
    /// LogInfo and LogError.
    /// </summary>
    private static void LogCheckStarted()
    {
        NetworkMonitor.WriteLog(new LogEntry(LogLevel2.Info, Localizer.b("", 14)));
    }

    private static void LogInfo(string message)
    {
        NetworkMonitor.WriteLog(new LogEntry(LogLevel2.Info, message));
    }

    private static void LogError(string message)
    {
        NetworkMonitor.WriteLog(new LogEntry(LogLevel2.Error, message));
    }

    private static void WriteTrace(string message)
    {
    }

    private static void WriteDebug(string message)
    {
    }

    /// <summary>
    /// This class always raises these events with a null sender; the new state travels in the
    /// SourceEventArgs.
    /// </summary>
    public delegate void StateHandler(object sender, SourceEventArgs e);

    public delegate void LogHandler(object sender, LogEntry e);
}
