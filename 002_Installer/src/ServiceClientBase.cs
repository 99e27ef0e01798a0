/*
 * Builds WCF client channels from a ClientContext over either WSHttpBinding or NetTcpBinding, and
 * leaves channel creation, Open and CreateResult to subclasses. Build calls ConnectWithRetry,
 * which closes any existing channel, resolves the endpoint address from a template, builds the
 * binding that TransportKind selects, and passes both to CreateChannel. It maps the outcome and
 * any exception to an ErrorCode2 value. Progress and errors go out as LogEntry objects to a static
 * StateHandler chain that every instance shares, as they share LastState and LastStateChange for
 * the timeout check. The binding builders also change process-wide ServicePointManager and
 * WebRequest proxy settings as a side effect.
 */
using System;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;

public abstract class ServiceClientBase
{
    /// <summary>
    /// Signature of subscribers that receive every LogEntry reported by any instance; Notify always
    /// passes null as the sender.
    /// </summary>
    public delegate void StateHandler(object sender, LogEntry entry);

    /// <summary>
    /// Multicast chain shared by all instances; it changes only through AddHandler and
    /// RemoveHandler, which swap it atomically.
    /// </summary>
    private static StateHandler stateHandlers;
    /// <summary>
    /// Static, so IsWithinTimeout compares against the state last recorded by any instance; the
    /// static constructor starts it at Mode16.
    /// </summary>
    protected static ClientSettings LastState;
    /// <summary>
    /// Stays DateTime.MinValue until RecordState runs, which makes the elapsed time in
    /// IsWithinTimeout huge, so the first check returns false.
    /// </summary>
    protected static DateTime LastStateChange;
    /// <summary>
    /// ConnectWithRetry sets this to Mode14 or Mode8 once it chooses a binding; it stays Mode16
    /// until then.
    /// </summary>
    protected ClientSettings CurrentState = ClientSettings.Mode16;
    /// <summary>
    /// Selects the binding in ConnectWithRetry: Mode14 gives WSHttpBinding and Mode8 gives
    /// NetTcpBinding.
    /// </summary>
    protected ClientSettings TransportKind = ClientSettings.Mode14;
    /// <summary>
    /// Address string passed to ResolveAddress, which replaces a placeholder token inside it with
    /// AddressValue.
    /// </summary>
    protected string AddressTemplate;
    protected string AddressValue;
    public bool UseSecureTransport;
    public bool AutoReconnect = true;
    public bool Closing;
    /// <summary>
    /// Current channel returned by CreateChannel; it is null until one is created, and CloseChannel
    /// treats null as nothing to close.
    /// </summary>
    protected ICommunicationObject Channel;
    protected ClientContext Config;
    /// <summary>
    /// Raises ReaderQuotas.MaxArrayLength only when it is larger than the binding's current value;
    /// nothing in the class changes it after construction.
    /// </summary>
    private int bufferSize = 16384;
    protected readonly string[] Hints = new string[] { Logger.Decode("", 5) };
    /// <summary>
    /// Used as the endpoint's DNS identity when message security is on; Configure replaces it.
    /// </summary>
    private string dnsIdentity = Logger.Decode("", 5);
    private string serviceName = Logger.Decode("", 5);
    private string[] aliases;
    /// <summary>
    /// Window in seconds used by IsWithinTimeout.
    /// </summary>
    protected double TimeoutSeconds = 60d;
    private Exception lastError;
    private Exception pendingException;
    /// <summary>
    /// LogPrefix starts error and binding-name messages, and TraceLabel starts the diagnostic dump
    /// lines; the static constructor sets both once.
    /// </summary>
    protected static string LogPrefix;
    protected static string TraceLabel;

    static ServiceClientBase()
    {
        LastState = ClientSettings.Mode16;
        LastStateChange = DateTime.MinValue;
        LogPrefix = Logger.Decode("", 1);
        TraceLabel = Logger.Decode("", 1);
    }

    public abstract ICommunicationObject CreateChannel(Binding binding, EndpointAddress address);
    public abstract void Open();
    public abstract ErrorCode2 CreateResult();

    public string ServiceName
    {
        get { return serviceName; }
        private set { serviceName = value; }
    }

    public string[] Aliases
    {
        get { return aliases; }
    }

    /// <summary>
    /// Takes the name only when it is non-empty, starts with a decoded prefix and is longer than
    /// six characters; otherwise ServiceName and the DNS identity keep their values. The DNS
    /// identity becomes the name without its first three characters, so a seven-character name
    /// gives a four-character identity.
    /// </summary>
    public void Configure(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return;
        }
        if (!name.StartsWith(Logger.Decode("", 10)))
        {
            return;
        }
        if (name.Length <= 6)
        {
            return;
        }
        ServiceName = name;
        dnsIdentity = ServiceName.Substring(3);
    }

    public int BufferSize
    {
        get { return bufferSize; }
    }

    /// <summary>
    /// Leaves TransportKind at Mode14, so a new client builds an HTTP binding unless a subclass
    /// changes it before Build.
    /// </summary>
    public ServiceClientBase(ClientContext context)
    {
        TransportKind = ClientSettings.Mode14;
        AddressValue = null;
        UseSecureTransport = false;
        Config = context;
        SetLastError(null);
        SetPendingException(null);
    }

    protected static void Reset()
    {
    }

    /// <summary>
    /// Both settings are process-wide on ServicePointManager, so they affect every HTTPS connection
    /// in the process. Each call adds the handler again, so calling this twice runs it twice per
    /// validation.
    /// </summary>
    public void RegisterCertificateCallback()
    {
        ServicePointManager.CheckCertificateRevocationList = false;
        ServicePointManager.ServerCertificateValidationCallback += ValidateServerCertificate;
    }

    /// <summary>
    /// Accepts a server certificate only when SslPolicyErrors reports no problem; a name mismatch,
    /// a chain error or a missing certificate each returns false.
    /// </summary>
    public bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
    {
        return sslPolicyErrors == SslPolicyErrors.None;
    }

    public ErrorCode2 Build()
    {
        return ConnectWithRetry(0);
    }

    /// <summary>
    /// The result starts as Code21017 and becomes Code0 only when CreateChannel returns a non-null
    /// channel. Every exception leaves it at Code21017, except the InvalidOperationException case
    /// handled below.
    /// </summary>
    public ErrorCode2 ConnectWithRetry(int attempt)
    {
        ErrorCode2 result = ErrorCode2.Code21017;
        SetLastError(null);
        try
        {
            // Closes or aborts any previous channel first, so a rebuild does not keep the old one
            // alive; errors during that close are swallowed.
            TryCloseChannel();
            if (AutoReconnect)
            {
                ReportMessage(Logger.Decode("", 0));
            }
            // A null or empty template comes back unchanged. A template that holds the placeholder
            // but has no AddressValue throws ArgumentNullException, which reaches the general
            // catch and keeps Code21017.
            string address = ResolveAddress(AddressTemplate, AddressValue);
            EndpointAddress endpoint = null;
            // With message security, the endpoint carries a DNS identity taken from dnsIdentity
            // and no headers, and WCF checks that identity against the service; otherwise the
            // endpoint holds only the address.
            if (Config.UseMessageSecurity)
            {
                EndpointIdentity identity = EndpointIdentity.CreateDnsIdentity(dnsIdentity);
                AddressHeader[] headers = new AddressHeader[0];
                endpoint = new EndpointAddress(new Uri(address), identity, headers);
            }
            else
            {
                endpoint = new EndpointAddress(address);
            }
            if (AutoReconnect)
            {
                ReportMessage(Logger.Decode("", 0) + address);
            }
            Binding binding = null;
            // Any TransportKind other than Mode14 or Mode8 leaves binding null and CurrentState
            // unchanged, and the null binding goes to CreateChannel as it is.
            if (TransportKind == ClientSettings.Mode14)
            {
                binding = CreateHttpBinding();
                CurrentState = ClientSettings.Mode14;
            }
            else if (TransportKind == ClientSettings.Mode8)
            {
                binding = CreateTcpBinding();
                CurrentState = ClientSettings.Mode8;
            }
            Channel = CreateChannel(binding, endpoint);
            if (Channel != null)
            {
                result = ErrorCode2.Code0;
            }
        }
        catch (FaultException ex)
        {
            // FaultException and EndpointNotFoundException derive from CommunicationException, so
            // their handlers must come before its catch. Each handler records the error, logs it
            // and closes the channel.
            SetLastError(ex);
            ReportWithSender(null, LogPrefix + Logger.Decode("", 0));
            ReportWithSender(null, ExceptionFormatter.FormatCommunication(ex, null));
            TryCloseChannel();
        }
        catch (EndpointNotFoundException ex)
        {
            SetLastError(ex);
            ReportWithSender(null, LogPrefix + Logger.Decode("", 0));
            ReportWithSender(null, ExceptionFormatter.FormatEndpointNotFound(ex, null));
            TryCloseChannel();
        }
        catch (CommunicationException ex)
        {
            SetLastError(ex);
            ReportWithSender(null, LogPrefix + Logger.Decode("", 0));
            ReportWithSender(null, ExceptionFormatter.FormatCommunication(ex, null));
            TryCloseChannel();
        }
        catch (InvalidOperationException ex)
        {
            SetLastError(ex);
            ReportWithSender(null, LogPrefix + Logger.Decode("", 0));
            ReportWithSender(null, ExceptionFormatter.FormatInvalidOperation(ex, null));
            TryCloseChannel();
            if (ex.Message != null)
            {
                // The message is lowercased so both substring checks ignore case; when both
                // decoded substrings appear, the result becomes Code21018, which lets callers tell
                // this failure from the generic Code21017.
                string message = ex.Message.ToLower();
                if (message.Contains(Logger.Decode("", 0)) && message.Contains(Logger.Decode("", 0)))
                {
                    result = ErrorCode2.Code21018;
                }
            }
        }
        catch (Exception ex)
        {
            SetLastError(ex);
            ReportWithSender(null, LogPrefix + Logger.Decode("", 0));
            ReportWithSender(null, ExceptionFormatter.FormatException(ex, null));
            TryCloseChannel();
        }
        return result;
    }

    /// <summary>
    /// With no channel, this only logs when Closing is set. A faulted channel is aborted, because
    /// Close on a faulted WCF channel throws; a channel that is not closed gets Close. Exceptions
    /// from either are logged and not rethrown.
    /// </summary>
    public void CloseChannel()
    {
        if (Channel == null)
        {
            if (Closing)
            {
                ReportMessage(Logger.Decode("", 15));
            }
            return;
        }
        if (Closing)
        {
            ReportMessage(Logger.Decode("", 15));
        }
        if (Channel.State == CommunicationState.Faulted)
        {
            try
            {
                ReportMessage(Logger.Decode("", 15));
                Channel.Abort();
            }
            catch (Exception ex)
            {
                ReportWithSender(null, Logger.Decode("", 15));
                ReportWithSender(null, ExceptionFormatter.FormatException(ex, null));
            }
        }
        else if (Channel.State != CommunicationState.Closed)
        {
            try
            {
                Channel.Close();
            }
            catch (Exception ex)
            {
                ReportWithSender(null, Logger.Decode("", 15));
                ReportWithSender(null, LogPrefix + ex.Message);
            }
        }
        // Runs after every non-null channel has been handled, including one that was already
        // Closed.
        Open();
    }

    /// <summary>
    /// ConnectWithRetry and its handlers use this wrapper so that an exception from CloseChannel or
    /// from the subclass's Open cannot escape the connect path.
    /// </summary>
    public void TryCloseChannel()
    {
        try
        {
            CloseChannel();
        }
        catch
        {
        }
    }

    protected Binding CreateHttpBinding()
    {
        // Process-wide setting that applies to all later ServicePointManager-based HTTP
        // connections, not only to this binding.
        ServicePointManager.Expect100Continue = Config.Expect100Continue;

        WSHttpBinding binding = new WSHttpBinding();
        binding.OpenTimeout = Config.OpenTimeout;
        binding.CloseTimeout = Config.CloseTimeout;
        binding.SendTimeout = Config.SendTimeout;
        binding.ReceiveTimeout = Config.ReceiveTimeout;

        // Each quota sits in its own try, so a rejected value is logged and the remaining settings
        // still apply; quotas are only ever raised, never lowered.
        try
        {
            if (Config.MaxMessageSize > binding.ReaderQuotas.MaxStringContentLength)
            {
                binding.ReaderQuotas.MaxStringContentLength = Config.MaxMessageSize;
            }
        }
        catch (Exception ex)
        {
            ReportWithSender(null, Logger.Decode("", 8) + ex.Message);
        }
        try
        {
            if (Config.MaxMessageSize > binding.MaxReceivedMessageSize)
            {
                binding.MaxReceivedMessageSize = Config.MaxMessageSize;
            }
        }
        catch (Exception ex)
        {
            ReportWithSender(null, Logger.Decode("", 8) + ex.Message);
        }
        try
        {
            if (BufferSize > binding.ReaderQuotas.MaxArrayLength)
            {
                binding.ReaderQuotas.MaxArrayLength = BufferSize;
            }
        }
        catch (Exception ex)
        {
            ReportWithSender(null, Logger.Decode("", 8) + ex.Message);
        }

        if (Config.UseMessageSecurity)
        {
            binding.Security.Mode = SecurityMode.Message;
        }
        else
        {
            binding.Security.Mode = SecurityMode.None;
        }

        // Names are compared case-insensitively against decoded strings and the first match wins;
        // a name that matches none leaves the binding's default credential type.
        if (string.Compare(Config.MessageCredentialType, Logger.Decode("", 8), true) == 0)
        {
            binding.Security.Message.ClientCredentialType = MessageCredentialType.None;
        }
        else if (string.Compare(Config.MessageCredentialType, Logger.Decode("", 8), true) == 0)
        {
            binding.Security.Message.ClientCredentialType = MessageCredentialType.None;
        }
        else if (string.Compare(Config.MessageCredentialType, Logger.Decode("", 8), true) == 0)
        {
            binding.Security.Message.ClientCredentialType = MessageCredentialType.Windows;
        }
        else if (string.Compare(Config.MessageCredentialType, Logger.Decode("", 8), true) == 0)
        {
            binding.Security.Message.ClientCredentialType = MessageCredentialType.UserName;
        }

        if (string.Compare(Config.ClientCredentialType, Logger.Decode("", 8), true) == 0)
        {
            binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;
        }
        else if (string.Compare(Config.ClientCredentialType, Logger.Decode("", 8), true) == 0)
        {
            binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;
        }
        else if (string.Compare(Config.ClientCredentialType, Logger.Decode("", 8), true) == 0)
        {
            binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Basic;
        }
        else if (string.Compare(Config.ClientCredentialType, Logger.Decode("", 8), true) == 0)
        {
            binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Digest;
        }
        else if (string.Compare(Config.ClientCredentialType, Logger.Decode("", 8), true) == 0)
        {
            binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Ntlm;
        }
        else if (string.Compare(Config.ClientCredentialType, Logger.Decode("", 8), true) == 0)
        {
            binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Windows;
        }

        // Three proxy modes: no proxy at all, an explicit proxy, or, for any other value, the
        // system default proxy with optional credential handling.
        if (string.Compare(Config.ProxyMode, Logger.Decode("", 8), true) == 0)
        {
            binding.ProxyAddress = null;
            binding.UseDefaultWebProxy = false;
        }
        else if (string.Compare(Config.ProxyMode, Logger.Decode("", 8), true) == 0)
        {
            // With a user name, the proxy becomes the global WebRequest.DefaultWebProxy with those
            // credentials and local addresses bypassed, and the binding uses that default. Without
            // one, the binding gets the address directly; new Uri throws for an invalid absolute
            // address, and ConnectWithRetry catches that.
            if (!string.IsNullOrEmpty(Config.ProxyUserName))
            {
                WebRequest.DefaultWebProxy = new WebProxy(Config.ProxyAddress, true)
                {
                    Credentials = new NetworkCredential(Config.ProxyUserName, Config.ProxyPassword)
                };
                binding.ProxyAddress = null;
                binding.UseDefaultWebProxy = true;
            }
            else
            {
                binding.ProxyAddress = new Uri(Config.ProxyAddress);
                binding.UseDefaultWebProxy = false;
            }
        }
        else
        {
            binding.ProxyAddress = null;
            binding.UseDefaultWebProxy = true;
            // Credentials change on the global default proxy only when ProxyAuthentication matches
            // one of the names below, and the null checks skip the change when no default proxy
            // exists.
            if (string.Compare(Config.ProxyAuthentication, Logger.Decode("", 8), true) != 0)
            {
                if (string.Compare(Config.ProxyAuthentication, Logger.Decode("", 8), true) == 0)
                {
                    if (WebRequest.DefaultWebProxy != null)
                    {
                        WebRequest.DefaultWebProxy.Credentials = null;
                    }
                }
                else if (string.Compare(Config.ProxyAuthentication, Logger.Decode("", 8), true) == 0)
                {
                    if (WebRequest.DefaultWebProxy != null)
                    {
                        WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultNetworkCredentials;
                    }
                }
                else if (string.Compare(Config.ProxyAuthentication, Logger.Decode("", 8), true) == 0)
                {
                    if (WebRequest.DefaultWebProxy != null)
                    {
                        WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultCredentials;
                    }
                }
            }
        }

        // Set only when ProxyCredentialType is not the first decoded name; unmatched values keep
        // the binding default.
        if (string.Compare(Config.ProxyCredentialType, Logger.Decode("", 8), true) != 0)
        {
            if (string.Compare(Config.ProxyCredentialType, Logger.Decode("", 8), true) == 0)
            {
                binding.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.None;
            }
            else if (string.Compare(Config.ProxyCredentialType, Logger.Decode("", 8), true) == 0)
            {
                binding.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.Basic;
            }
            else if (string.Compare(Config.ProxyCredentialType, Logger.Decode("", 8), true) == 0)
            {
                binding.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.Digest;
            }
            else if (string.Compare(Config.ProxyCredentialType, Logger.Decode("", 8), true) == 0)
            {
                binding.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.Ntlm;
            }
            else if (string.Compare(Config.ProxyCredentialType, Logger.Decode("", 8), true) == 0)
            {
                binding.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.Windows;
            }
        }

        if (AutoReconnect)
        {
            ReportMessage(LogPrefix + Logger.Decode("", 8) + binding.Name);
        }
        // The diagnostic dump of quotas and security settings below is written only when
        // UseSecureTransport is set.
        if (!UseSecureTransport)
        {
            return binding;
        }
        if (binding.ReaderQuotas != null)
        {
            ReportMessage(TraceLabel + Logger.Decode("", 8) + binding.ReaderQuotas.MaxStringContentLength.ToString());
        }
        if (binding.Security == null)
        {
            ReportMessage(TraceLabel + Logger.Decode("", 8));
            return binding;
        }
        ReportMessage(TraceLabel + Logger.Decode("", 8) + binding.Security.Mode.ToString());
        if (binding.Security.Message != null)
        {
            ReportMessage(TraceLabel + Logger.Decode("", 8) + binding.Security.Message.AlgorithmSuite.ToString());
            ReportMessage(TraceLabel + Logger.Decode("", 8) + binding.Security.Message.ClientCredentialType.ToString());
        }
        if (binding.Security.Transport != null)
        {
            ReportMessage(TraceLabel + Logger.Decode("", 8) + binding.Security.Transport.ClientCredentialType.ToString());
        }
        return binding;
    }

    /// <summary>
    /// Follows CreateHttpBinding with NetTcpBinding, but has no proxy or Expect100Continue
    /// handling, and maps transport credentials only to None or Windows.
    /// </summary>
    protected Binding CreateTcpBinding()
    {
        NetTcpBinding binding = new NetTcpBinding();
        binding.OpenTimeout = Config.OpenTimeout;
        binding.CloseTimeout = Config.CloseTimeout;
        binding.SendTimeout = Config.SendTimeout;
        binding.ReceiveTimeout = Config.ReceiveTimeout;

        try
        {
            if (Config.MaxMessageSize > binding.ReaderQuotas.MaxStringContentLength)
            {
                binding.ReaderQuotas.MaxStringContentLength = Config.MaxMessageSize;
            }
        }
        catch (Exception ex)
        {
            ReportWithSender(null, Logger.Decode("", 12) + ex.Message);
        }
        try
        {
            if (Config.MaxMessageSize > binding.MaxReceivedMessageSize)
            {
                binding.MaxReceivedMessageSize = Config.MaxMessageSize;
            }
        }
        catch (Exception ex)
        {
            ReportWithSender(null, Logger.Decode("", 12) + ex.Message);
        }
        try
        {
            if (BufferSize > binding.ReaderQuotas.MaxArrayLength)
            {
                binding.ReaderQuotas.MaxArrayLength = BufferSize;
            }
        }
        catch (Exception ex)
        {
            ReportWithSender(null, Logger.Decode("", 12) + ex.Message);
        }

        if (Config.UseMessageSecurity)
        {
            binding.Security.Mode = SecurityMode.Message;
        }
        else
        {
            binding.Security.Mode = SecurityMode.None;
        }

        if (string.Compare(Config.MessageCredentialType, Logger.Decode("", 12), true) == 0)
        {
            binding.Security.Message.ClientCredentialType = MessageCredentialType.None;
        }
        else if (string.Compare(Config.MessageCredentialType, Logger.Decode("", 12), true) == 0)
        {
            binding.Security.Message.ClientCredentialType = MessageCredentialType.None;
        }
        else if (string.Compare(Config.MessageCredentialType, Logger.Decode("", 12), true) == 0)
        {
            binding.Security.Message.ClientCredentialType = MessageCredentialType.Windows;
        }
        else if (string.Compare(Config.MessageCredentialType, Logger.Decode("", 12), true) == 0)
        {
            binding.Security.Message.ClientCredentialType = MessageCredentialType.UserName;
        }

        if (string.Compare(Config.ClientCredentialType, Logger.Decode("", 12), true) == 0)
        {
            binding.Security.Transport.ClientCredentialType = TcpClientCredentialType.None;
        }
        else if (string.Compare(Config.ClientCredentialType, Logger.Decode("", 12), true) == 0)
        {
            binding.Security.Transport.ClientCredentialType = TcpClientCredentialType.None;
        }
        else if (string.Compare(Config.ClientCredentialType, Logger.Decode("", 12), true) == 0)
        {
            binding.Security.Transport.ClientCredentialType = TcpClientCredentialType.Windows;
        }

        if (AutoReconnect)
        {
            ReportMessage(LogPrefix + Logger.Decode("", 12) + binding.Name);
        }
        if (!UseSecureTransport)
        {
            return binding;
        }
        if (binding.Security == null)
        {
            ReportMessage(TraceLabel + Logger.Decode("", 12));
            return binding;
        }
        ReportMessage(TraceLabel + Logger.Decode("", 12) + binding.Security.Mode.ToString());
        if (binding.Security.Message != null)
        {
            ReportMessage(TraceLabel + Logger.Decode("", 12) + binding.Security.Message.AlgorithmSuite.ToString());
            ReportMessage(TraceLabel + Logger.Decode("", 12) + binding.Security.Message.ClientCredentialType.ToString());
        }
        if (binding.Security.Transport != null)
        {
            ReportMessage(TraceLabel + Logger.Decode("", 12) + binding.Security.Transport.ClientCredentialType.ToString());
        }
        return binding;
    }

    /// <summary>
    /// Returns true only when the last recorded state matches this instance's CurrentState and
    /// fewer than TimeoutSeconds have passed. With the default of 60, a matching state recorded 45
    /// seconds ago returns true, and one recorded 61 seconds ago returns false. It uses local
    /// DateTime.Now, so a clock change shifts the result.
    /// </summary>
    protected bool IsWithinTimeout()
    {
        if (LastState != CurrentState)
        {
            return false;
        }
        TimeSpan elapsed = DateTime.Now.Subtract(LastStateChange);
        return elapsed.TotalSeconds < TimeoutSeconds;
    }

    /// <summary>
    /// Stamps the shared static state and time, so a record made by one instance affects
    /// IsWithinTimeout in every other instance.
    /// </summary>
    protected void RecordState()
    {
        LastState = CurrentState;
        LastStateChange = DateTime.Now;
    }

    protected void SetLastError(Exception error)
    {
        lastError = error;
    }

    protected void SetPendingException(Exception error)
    {
        pendingException = error;
    }

    /// <summary>
    /// Replace substitutes every occurrence of the placeholder, not just the first.
    /// </summary>
    private static string ResolveAddress(string template, string value)
    {
        if (string.IsNullOrEmpty(template))
        {
            return template;
        }
        if (template.Contains(Logger.Decode("", 17)))
        {
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentNullException(Logger.Decode("", 17));
            }
            template = template.Replace(Logger.Decode("", 17), value);
        }
        return template;
    }

    /// <summary>
    /// Lock-free add: combines the handler with a snapshot and retries until CompareExchange
    /// confirms that no other thread swapped the chain in between, so concurrent adds are not lost.
    /// </summary>
    public static void AddHandler(StateHandler handler)
    {
        StateHandler current = stateHandlers;
        StateHandler previous;
        do
        {
            previous = current;
            StateHandler combined = (StateHandler)Delegate.Combine(previous, handler);
            current = Interlocked.CompareExchange(ref stateHandlers, combined, previous);
        }
        while (current != previous);
    }

    /// <summary>
    /// Same retry loop as AddHandler but with Delegate.Remove; removing a handler that was never
    /// added leaves the chain unchanged.
    /// </summary>
    public static void RemoveHandler(StateHandler handler)
    {
        StateHandler current = stateHandlers;
        StateHandler previous;
        do
        {
            previous = current;
            StateHandler remaining = (StateHandler)Delegate.Remove(previous, handler);
            current = Interlocked.CompareExchange(ref stateHandlers, remaining, previous);
        }
        while (current != previous);
    }

    /// <summary>
    /// Reads the chain once into a local, so a concurrent removal cannot make it null between the
    /// check and the call. A null entry is dropped. An exception from a subscriber is swallowed,
    /// and it also stops later subscribers in the chain from running.
    /// </summary>
    protected static void Notify(LogEntry entry)
    {
        try
        {
            StateHandler handler = stateHandlers;
            if (handler != null && entry != null)
            {
                handler(null, entry);
            }
        }
        catch
        {
        }
    }

    protected static void Report(LogEntry entry)
    {
        Notify(entry);
    }

    /// <summary>
    /// Sends at Debug level; ReportWithSender below sends at Error level, and both reach
    /// subscribers through Report and Notify.
    /// </summary>
    protected static void ReportMessage(string message)
    {
        Report(new LogEntry(LogLevel.Debug, message));
    }

    protected static void ReportWithSender(object sender, string message)
    {
        Report(new LogEntry(sender, LogLevel.Error, message));
    }
}
