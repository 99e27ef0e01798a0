/*
 * Builds and manages a WCF client channel for subclasses. OpenChannel closes any earlier channel,
 * resolves the endpoint address, builds a WSHttpBinding or NetTcpBinding according to
 * ChannelState, and passes both to the subclass's CreateChannel. Timeouts, quotas, security and
 * proxy settings come from the ChannelOptions in Config, so Config must be non-null before
 * OpenChannel or either binding builder runs. Errors while opening are caught, stored through
 * SetOpenException, logged and turned into an ErrorCode2 value instead of propagating. Logging
 * goes through static helpers that wrap text in LogEntry objects and pass them to one process-wide
 * delegate chain, which is updated without locks.
 */
using System;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;

public abstract class WcfClientBase
{
	/// <summary>
	/// Listener signature for log entries; every invocation from NotifyHandlers passes null as the
	/// sender.
	/// </summary>
	public delegate void HandlerChain(object sender, LogEntry entry);

	protected readonly string[] Schemes;

	private string dnsIdentity;

	private string endpointName;

	private string[] hosts;

	protected double TimeoutSeconds;

	protected static ChunkKind DefaultState;

	protected static DateTime LastUpdated;

	/// <summary>
	/// Records which binding kind OpenChannel last built; it starts as p, which neither builder
	/// branch assigns.
	/// </summary>
	protected ChunkKind CurrentState;

	/// <summary>
	/// Chooses the binding OpenChannel builds: n gives WSHttpBinding and h gives NetTcpBinding; any
	/// other value leaves the binding null.
	/// </summary>
	protected ChunkKind ChannelState;

	protected string EndpointUri;

	protected string ClientName;

	/// <summary>
	/// When true, each binding builder logs extra diagnostics after building: quotas (HTTP only),
	/// security mode, algorithm suite and credential types.
	/// </summary>
	public bool IsEnabled;

	/// <summary>
	/// Gates the informational log lines written while opening a channel and building bindings.
	/// </summary>
	public bool IsConfigured;

	/// <summary>
	/// Gates the log lines CloseChannel writes.
	/// </summary>
	public bool IsClosing;

	protected ICommunicationObject Channel;

	protected ChannelOptions Config;

	/// <summary>
	/// Never below 16384, because SetMaxArrayLength raises smaller values to that floor.
	/// </summary>
	private int maxArrayLength;

	private static readonly string primarySwitchName;

	private static readonly string secondarySwitchName;

	/// <summary>
	/// Static, so it is shared across instances; it becomes true only after the switch value is
	/// read back and confirmed, which keeps InitializeSwitches retrying until then.
	/// </summary>
	private static bool primarySwitchSet;

	private static bool secondarySwitchSet;

	private Exception openException;

	private Exception closeException;

	protected static string ErrorPrefix;

	protected static string WarningPrefix;

	/// <summary>
	/// Delegates are immutable, so this field is only ever replaced as a whole through
	/// CompareExchange and never changed in place.
	/// </summary>
	private static HandlerChain handlers;

	public abstract ICommunicationObject CreateChannel(Binding binding, EndpointAddress address);

	public abstract void Open();

	public abstract ErrorCode2 CreateStatus();

	public string GetEndpointName()
	{
		return endpointName;
	}

	private void SetEndpointName(string value)
	{
		endpointName = value;
	}

	public string[] GetHosts()
	{
		return hosts;
	}

	private void SetHosts(string[] value)
	{
		hosts = value;
	}

	/// <summary>
	/// The address is ignored unless it is non-empty, starts with the expected prefix and has more
	/// than six characters. When accepted, the DNS identity used for certificate endpoints is the
	/// address without its first three characters, so a 10-character address gives a 7-character
	/// identity.
	/// </summary>
	public void ApplyAddress(string address)
	{
		if (string.IsNullOrEmpty(address))
		{
			return;
		}
		if (!address.StartsWith(Localizer.b("", 12)))
		{
			return;
		}
		if (address.Length <= 6)
		{
			return;
		}
		SetEndpointName(address);
		dnsIdentity = GetEndpointName().Substring(3);
	}

	/// <summary>
	/// Only the first element is checked for the marker. The caller's array is stored by reference,
	/// so later changes to it show through GetHosts.
	/// </summary>
	public void ApplyAddresses(string[] addresses)
	{
		if (StringArrayOps.IsEmptyArray(addresses))
		{
			return;
		}
		if (!addresses[0].Contains(Localizer.b("", 12)))
		{
			return;
		}
		SetHosts(addresses);
	}

	public int GetMaxArrayLength()
	{
		return maxArrayLength;
	}

	/// <summary>
	/// Example: 1000 becomes 16384, and 65536 is kept. The binding builders apply the value only
	/// when it exceeds the binding's own quota.
	/// </summary>
	public void SetMaxArrayLength(int value)
	{
		if (value < 16384)
		{
			value = 16384;
		}
		maxArrayLength = value;
	}

	/// <summary>
	/// Leaves Config null, so a subclass must assign it before OpenChannel or the binding builders
	/// dereference it. Otherwise the defaults match the other constructor: a 60-second timeout, the
	/// HTTP binding and a 16384 array length.
	/// </summary>
	public WcfClientBase()
	{
		Schemes = new string[] { Localizer.b("", 6) };
		dnsIdentity = Localizer.b("", 6);
		endpointName = Localizer.b("", 6);
		TimeoutSeconds = 60d;
		CurrentState = ChunkKind.p;
		ChannelState = ChunkKind.n;
		IsConfigured = true;
		maxArrayLength = 16384;
		EndpointUri = null;
		ClientName = null;
		IsEnabled = false;
		Config = null;
		SetOpenException(null);
		SetCloseException(null);
	}

	/// <summary>
	/// Takes the options that the binding builders read. EndpointUri is not assigned here and keeps
	/// the field default of null until set elsewhere.
	/// </summary>
	public WcfClientBase(ChannelOptions options)
	{
		Schemes = new string[] { Localizer.b("", 19) };
		dnsIdentity = Localizer.b("", 19);
		endpointName = Localizer.b("", 19);
		TimeoutSeconds = 60d;
		CurrentState = ChunkKind.p;
		ChannelState = ChunkKind.n;
		IsConfigured = true;
		maxArrayLength = 16384;
		ClientName = null;
		IsEnabled = false;
		Config = options;
		SetOpenException(null);
		SetCloseException(null);
	}

	/// <summary>
	/// Runs once per process before first use, so the switch-confirmed flags start false for the
	/// whole AppDomain.
	/// </summary>
	static WcfClientBase()
	{
		DefaultState = ChunkKind.p;
		LastUpdated = DateTime.MinValue;
		primarySwitchName = Localizer.b("", 5);
		secondarySwitchName = Localizer.b("", 5);
		primarySwitchSet = false;
		secondarySwitchSet = false;
		ErrorPrefix = Localizer.b("", 5);
		WarningPrefix = Localizer.b("", 5);
	}

	/// <summary>
	/// Each AppContext switch is written at most until it is confirmed: its flag is set only when
	/// reading the switch back returns the value just written. Each switch has its own try block,
	/// so an exception on the first still lets the second be attempted.
	/// </summary>
	protected static void InitializeSwitches()
	{
		try
		{
			if (!primarySwitchSet)
			{
				LogMessage(Localizer.b("", 6));
				bool enabled = true;
				AppContext.SetSwitch(primarySwitchName, enabled);
				bool current = false;
				if (AppContext.TryGetSwitch(primarySwitchName, out current) && current == enabled)
				{
					primarySwitchSet = true;
					LogMessage(ErrorPrefix + Localizer.b("", 6));
				}
			}
		}
		catch (Exception ex)
		{
			LogMessage(ErrorPrefix + ex.Message);
		}
		try
		{
			if (!secondarySwitchSet)
			{
				LogMessage(Localizer.b("", 6));
				bool enabled = false;
				AppContext.SetSwitch(secondarySwitchName, enabled);
				bool current = false;
				if (AppContext.TryGetSwitch(secondarySwitchName, out current) && current == enabled)
				{
					secondarySwitchSet = true;
					LogMessage(ErrorPrefix + Localizer.b("", 6));
				}
			}
		}
		catch (Exception ex)
		{
			LogMessage(ErrorPrefix + ex.Message);
		}
	}

	/// <summary>
	/// Both settings are process-wide and affect every ServicePointManager-based request. Each call
	/// adds one more subscription of ValidateServerCertificate to the callback.
	/// </summary>
	public void ConfigureCertificateValidation()
	{
		ServicePointManager.CheckCertificateRevocationList = false;
		ServicePointManager.ServerCertificateValidationCallback += ValidateServerCertificate;
	}

	/// <summary>
	/// Accepts a server certificate only when the platform reported no policy errors, so name
	/// mismatches or chain errors reject the connection.
	/// </summary>
	public bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
	{
		return sslPolicyErrors == SslPolicyErrors.None;
	}

	public ErrorCode2 GetDefaultStatus()
	{
		// Opens with an attempt value of 0.
		return OpenChannel(0);
	}

	/// <summary>
	/// The result starts as b9 and becomes a only when the subclass returns a non-null channel. An
	/// InvalidOperationException whose lowercased message contains the expected text gives ca
	/// instead.
	/// </summary>
	public ErrorCode2 OpenChannel(int attempt)
	{
		ErrorCode2 result = ErrorCode2.b9;
		// Cleared first, so after return the stored exception describes only this attempt.
		SetOpenException(null);
		try
		{
			// Releases any existing channel before a new one is assigned to Channel.
			TryCloseChannel();
			if (IsConfigured)
			{
				LogMessage(Localizer.b("", 15));
			}
			// Throws ArgumentNullException when the address holds the placeholder but ClientName
			// is empty; the general catch below then records it, and the result stays b9.
			string address = ReplacePlaceholder(EndpointUri, ClientName);
			EndpointAddress endpoint = null;
			// With certificate security, a DNS identity lets WCF match the service certificate
			// against dnsIdentity; the endpoint carries no address headers.
			if (Config.UsesCertificate())
			{
				EndpointIdentity identity = EndpointIdentity.CreateDnsIdentity(dnsIdentity);
				AddressHeader[] headers = new AddressHeader[0];
				endpoint = new EndpointAddress(new Uri(address), identity, headers);
			}
			else
			{
				endpoint = new EndpointAddress(address);
			}
			if (IsConfigured)
			{
				LogMessage(Localizer.b("", 15) + address);
			}
			Binding binding = null;
			// If ChannelState is neither n nor h, a null binding is passed to CreateChannel
			// unchanged.
			if (ChannelState == ChunkKind.n)
			{
				binding = CreateHttpBinding();
				CurrentState = ChunkKind.n;
			}
			else if (ChannelState == ChunkKind.h)
			{
				binding = CreateTcpBinding();
				CurrentState = ChunkKind.h;
			}
			Channel = CreateChannel(binding, endpoint);
			if (Channel != null)
			{
				result = ErrorCode2.a;
			}
		}
		catch (FaultException ex)
		{
			// FaultException derives from CommunicationException, so this handler must stay ahead
			// of that one to get fault-specific formatting.
			SetOpenException(ex);
			LogWithSource(null, ErrorPrefix + Localizer.b("", 15));
			LogWithSource(null, ExceptionFormatter.DescribeFault(ex, (string)null));
			TryCloseChannel();
		}
		catch (EndpointNotFoundException ex)
		{
			// EndpointNotFoundException also derives from CommunicationException and must stay
			// ahead of it for the same reason.
			SetOpenException(ex);
			LogWithSource(null, ErrorPrefix + Localizer.b("", 15));
			LogWithSource(null, ExceptionFormatter.DescribeEndpointNotFound(ex, (string)null));
			TryCloseChannel();
		}
		catch (CommunicationException ex)
		{
			SetOpenException(ex);
			LogWithSource(null, ErrorPrefix + Localizer.b("", 15));
			LogWithSource(null, ExceptionFormatter.FormatCommunication(ex, (string)null));
			TryCloseChannel();
		}
		catch (InvalidOperationException ex)
		{
			SetOpenException(ex);
			LogWithSource(null, ErrorPrefix + Localizer.b("", 15));
			LogWithSource(null, ExceptionFormatter.Describe(ex, (string)null));
			TryCloseChannel();
			// Lowercasing makes the text match case-insensitive; both Contains checks must pass
			// before the result becomes ca.
			if (ex.Message != null)
			{
				string message = ex.Message.ToLower();
				if (message.Contains(Localizer.b("", 15)))
				{
					if (message.Contains(Localizer.b("", 15)))
					{
						result = ErrorCode2.ca;
					}
				}
			}
		}
		catch (Exception ex)
		{
			SetOpenException(ex);
			LogWithSource(null, ErrorPrefix + Localizer.b("", 15));
			LogWithSource(null, ExceptionFormatter.Describe(ex, (string)null));
			TryCloseChannel();
		}
		return result;
	}

	/// <summary>
	/// A faulted channel is aborted rather than closed, because Close on a faulted WCF channel
	/// throws. Any other state except Closed is closed gracefully. Errors in either path are
	/// logged, not rethrown, and Channel keeps its reference.
	/// </summary>
	public void CloseChannel()
	{
		if (Channel == null)
		{
			if (IsClosing)
			{
				LogMessage(Localizer.b("", 0));
			}
			return;
		}
		if (IsClosing)
		{
			LogMessage(Localizer.b("", 0));
		}
		if (Channel.State == CommunicationState.Faulted)
		{
			try
			{
				LogMessage(Localizer.b("", 0));
				Channel.Abort();
			}
			catch (Exception ex)
			{
				LogWithSource(null, Localizer.b("", 0));
				LogWithSource(null, ExceptionFormatter.Describe(ex, (string)null));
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
				LogWithSource(null, Localizer.b("", 0));
				LogWithSource(null, ErrorPrefix + ex.Message);
			}
		}
		Open();
	}

	/// <summary>
	/// Swallows every exception, so cleanup called from OpenChannel's catch blocks cannot replace
	/// the error already recorded.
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

	/// <summary>
	/// Expect100Continue is a process-wide ServicePointManager setting, so it changes every later
	/// request, not just this binding.
	/// </summary>
	protected Binding CreateHttpBinding()
	{
		if (Config.UsesExpect100Continue())
		{
			ServicePointManager.Expect100Continue = true;
		}
		else
		{
			ServicePointManager.Expect100Continue = false;
		}
		WSHttpBinding binding = new WSHttpBinding();
		binding.OpenTimeout = Config.GetOpenTimeout();
		binding.CloseTimeout = Config.GetCloseTimeout();
		binding.SendTimeout = Config.GetSendTimeout();
		binding.ReceiveTimeout = Config.GetReceiveTimeout();
		try
		{
			// Each quota is raised only when the configured value exceeds the binding default, so
			// a smaller setting never lowers it. Example: a maximum of 1,000,000 replaces the
			// default string length of 8192. Each assignment has its own try block, so a rejected
			// value is logged and the rest still apply.
			if (Config.GetMaxMessageSize() > binding.ReaderQuotas.MaxStringContentLength)
			{
				binding.ReaderQuotas.MaxStringContentLength = Config.GetMaxMessageSize();
			}
		}
		catch (Exception ex)
		{
			LogWithSource(null, Localizer.b("", 19) + ex.Message);
		}
		try
		{
			if (Config.GetMaxMessageSize() > binding.MaxReceivedMessageSize)
			{
				binding.MaxReceivedMessageSize = Config.GetMaxMessageSize();
			}
		}
		catch (Exception ex)
		{
			LogWithSource(null, Localizer.b("", 19) + ex.Message);
		}
		try
		{
			// Because the field floor equals the default quota of 16384, only values above 16384
			// change this setting.
			if (GetMaxArrayLength() > binding.ReaderQuotas.MaxArrayLength)
			{
				binding.ReaderQuotas.MaxArrayLength = GetMaxArrayLength();
			}
		}
		catch (Exception ex)
		{
			LogWithSource(null, Localizer.b("", 19) + ex.Message);
		}
		if (Config.UsesCertificate())
		{
			binding.Security.Mode = SecurityMode.Message;
		}
		else
		{
			binding.Security.Mode = SecurityMode.None;
		}
		// Comparisons ignore case (third argument true). If no text matches, the binding keeps its
		// default credential type; the same holds for the later chains.
		if (string.Compare(Config.GetMessageCredentialType(), Localizer.b("", 19), true) == 0)
		{
			binding.Security.Message.ClientCredentialType = MessageCredentialType.None;
		}
		else if (string.Compare(Config.GetMessageCredentialType(), Localizer.b("", 19), true) == 0)
		{
			binding.Security.Message.ClientCredentialType = MessageCredentialType.None;
		}
		else if (string.Compare(Config.GetMessageCredentialType(), Localizer.b("", 19), true) == 0)
		{
			binding.Security.Message.ClientCredentialType = MessageCredentialType.Windows;
		}
		else if (string.Compare(Config.GetMessageCredentialType(), Localizer.b("", 19), true) == 0)
		{
			binding.Security.Message.ClientCredentialType = MessageCredentialType.UserName;
		}
		if (string.Compare(Config.GetClientCredentialType(), Localizer.b("", 19), true) == 0)
		{
			binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;
		}
		else if (string.Compare(Config.GetClientCredentialType(), Localizer.b("", 19), true) == 0)
		{
			binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;
		}
		else if (string.Compare(Config.GetClientCredentialType(), Localizer.b("", 19), true) == 0)
		{
			binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Basic;
		}
		else if (string.Compare(Config.GetClientCredentialType(), Localizer.b("", 19), true) == 0)
		{
			binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Digest;
		}
		else if (string.Compare(Config.GetClientCredentialType(), Localizer.b("", 19), true) == 0)
		{
			binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Ntlm;
		}
		else if (string.Compare(Config.GetClientCredentialType(), Localizer.b("", 19), true) == 0)
		{
			binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Windows;
		}
		// The first mode turns proxies off. The second uses an explicit address: with a user name
		// it installs a process-wide default WebProxy with those credentials (bypassing local
		// addresses) and points the binding at it; without one it sets the binding's own
		// ProxyAddress. Any other mode uses the system default proxy.
		if (string.Compare(Config.GetProxyMode(), Localizer.b("", 19), true) == 0)
		{
			binding.ProxyAddress = null;
			binding.UseDefaultWebProxy = false;
		}
		else if (string.Compare(Config.GetProxyMode(), Localizer.b("", 19), true) == 0)
		{
			if (!string.IsNullOrEmpty(Config.GetProxyUserName()))
			{
				WebRequest.DefaultWebProxy = new WebProxy(Config.GetProxyAddress(), true) { Credentials = new NetworkCredential(Config.GetProxyUserName(), Config.GetProxyUserPassword()) };
				binding.ProxyAddress = null;
				binding.UseDefaultWebProxy = true;
			}
			else
			{
				// An address that is not a valid URI throws here; the exception leaves the builder
				// and reaches OpenChannel's general catch.
				binding.ProxyAddress = new Uri(Config.GetProxyAddress());
				binding.UseDefaultWebProxy = false;
			}
		}
		else
		{
			binding.ProxyAddress = null;
			binding.UseDefaultWebProxy = true;
			// When the authentication text matches the first value, the default proxy's
			// credentials stay untouched; the other values clear them or set default credentials,
			// and only if a default proxy exists.
			if (string.Compare(Config.GetProxyAuthentication(), Localizer.b("", 19), true) != 0)
			{
				if (string.Compare(Config.GetProxyAuthentication(), Localizer.b("", 19), true) == 0)
				{
					if (WebRequest.DefaultWebProxy != null)
					{
						WebRequest.DefaultWebProxy.Credentials = null;
					}
				}
				else if (string.Compare(Config.GetProxyAuthentication(), Localizer.b("", 19), true) == 0)
				{
					if (WebRequest.DefaultWebProxy != null)
					{
						WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultNetworkCredentials;
					}
				}
				else if (string.Compare(Config.GetProxyAuthentication(), Localizer.b("", 19), true) == 0)
				{
					if (WebRequest.DefaultWebProxy != null)
					{
						WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultCredentials;
					}
				}
			}
		}
		// The proxy credential type is changed only when the configured text differs from the
		// first value; otherwise the binding default stays.
		if (string.Compare(Config.GetProxyCredentialType(), Localizer.b("", 19), true) != 0)
		{
			if (string.Compare(Config.GetProxyCredentialType(), Localizer.b("", 19), true) == 0)
			{
				binding.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.None;
			}
			else if (string.Compare(Config.GetProxyCredentialType(), Localizer.b("", 19), true) == 0)
			{
				binding.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.Basic;
			}
			else if (string.Compare(Config.GetProxyCredentialType(), Localizer.b("", 19), true) == 0)
			{
				binding.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.Digest;
			}
			else if (string.Compare(Config.GetProxyCredentialType(), Localizer.b("", 19), true) == 0)
			{
				binding.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.Ntlm;
			}
			else if (string.Compare(Config.GetProxyCredentialType(), Localizer.b("", 19), true) == 0)
			{
				binding.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.Windows;
			}
		}
		if (IsConfigured)
		{
			LogMessage(ErrorPrefix + Localizer.b("", 19) + binding.Name);
		}
		// Without IsEnabled the binding is returned right after the summary line, skipping the
		// detailed dump.
		if (!IsEnabled)
		{
			return binding;
		}
		if (binding.ReaderQuotas != null)
		{
			LogMessage(WarningPrefix + Localizer.b("", 19) + binding.ReaderQuotas.MaxStringContentLength.ToString());
		}
		if (binding.Security == null)
		{
			LogMessage(WarningPrefix + Localizer.b("", 19));
			return binding;
		}
		LogMessage(WarningPrefix + Localizer.b("", 19) + binding.Security.Mode.ToString());
		if (binding.Security.Message != null)
		{
			LogMessage(WarningPrefix + Localizer.b("", 19) + binding.Security.Message.AlgorithmSuite.ToString());
			LogMessage(WarningPrefix + Localizer.b("", 19) + binding.Security.Message.ClientCredentialType.ToString());
		}
		if (binding.Security.Transport != null)
		{
			LogMessage(WarningPrefix + Localizer.b("", 19) + binding.Security.Transport.ClientCredentialType.ToString());
		}
		return binding;
	}

	/// <summary>
	/// Follows the HTTP builder for timeouts, quotas and security mode, but has no Expect100 or
	/// proxy handling, and its transport credential can only be None or Windows.
	/// </summary>
	protected Binding CreateTcpBinding()
	{
		NetTcpBinding binding = new NetTcpBinding();
		binding.OpenTimeout = Config.GetOpenTimeout();
		binding.CloseTimeout = Config.GetCloseTimeout();
		binding.SendTimeout = Config.GetSendTimeout();
		binding.ReceiveTimeout = Config.GetReceiveTimeout();
		try
		{
			if (Config.GetMaxMessageSize() > binding.ReaderQuotas.MaxStringContentLength)
			{
				binding.ReaderQuotas.MaxStringContentLength = Config.GetMaxMessageSize();
			}
		}
		catch (Exception ex)
		{
			LogWithSource(null, Localizer.b("", 16) + ex.Message);
		}
		try
		{
			if (Config.GetMaxMessageSize() > binding.MaxReceivedMessageSize)
			{
				binding.MaxReceivedMessageSize = Config.GetMaxMessageSize();
			}
		}
		catch (Exception ex)
		{
			LogWithSource(null, Localizer.b("", 16) + ex.Message);
		}
		try
		{
			if (GetMaxArrayLength() > binding.ReaderQuotas.MaxArrayLength)
			{
				binding.ReaderQuotas.MaxArrayLength = GetMaxArrayLength();
			}
		}
		catch (Exception ex)
		{
			LogWithSource(null, Localizer.b("", 16) + ex.Message);
		}
		if (Config.UsesCertificate())
		{
			binding.Security.Mode = SecurityMode.Message;
		}
		else
		{
			binding.Security.Mode = SecurityMode.None;
		}
		if (string.Compare(Config.GetMessageCredentialType(), Localizer.b("", 16), true) == 0)
		{
			binding.Security.Message.ClientCredentialType = MessageCredentialType.None;
		}
		else if (string.Compare(Config.GetMessageCredentialType(), Localizer.b("", 16), true) == 0)
		{
			binding.Security.Message.ClientCredentialType = MessageCredentialType.None;
		}
		else if (string.Compare(Config.GetMessageCredentialType(), Localizer.b("", 16), true) == 0)
		{
			binding.Security.Message.ClientCredentialType = MessageCredentialType.Windows;
		}
		else if (string.Compare(Config.GetMessageCredentialType(), Localizer.b("", 16), true) == 0)
		{
			binding.Security.Message.ClientCredentialType = MessageCredentialType.UserName;
		}
		if (string.Compare(Config.GetClientCredentialType(), Localizer.b("", 16), true) == 0)
		{
			binding.Security.Transport.ClientCredentialType = TcpClientCredentialType.None;
		}
		else if (string.Compare(Config.GetClientCredentialType(), Localizer.b("", 16), true) == 0)
		{
			binding.Security.Transport.ClientCredentialType = TcpClientCredentialType.None;
		}
		else if (string.Compare(Config.GetClientCredentialType(), Localizer.b("", 16), true) == 0)
		{
			binding.Security.Transport.ClientCredentialType = TcpClientCredentialType.Windows;
		}
		if (IsConfigured)
		{
			LogMessage(ErrorPrefix + Localizer.b("", 16) + binding.Name);
		}
		if (!IsEnabled)
		{
			return binding;
		}
		if (binding.Security == null)
		{
			LogMessage(WarningPrefix + Localizer.b("", 16));
			return binding;
		}
		LogMessage(WarningPrefix + Localizer.b("", 16) + binding.Security.Mode.ToString());
		if (binding.Security.Message != null)
		{
			LogMessage(WarningPrefix + Localizer.b("", 16) + binding.Security.Message.AlgorithmSuite.ToString());
			LogMessage(WarningPrefix + Localizer.b("", 16) + binding.Security.Message.ClientCredentialType.ToString());
		}
		if (binding.Security.Transport != null)
		{
			LogMessage(WarningPrefix + Localizer.b("", 16) + binding.Security.Transport.ClientCredentialType.ToString());
		}
		return binding;
	}

	protected void SetOpenException(Exception value)
	{
		openException = value;
	}

	protected void SetCloseException(Exception value)
	{
		closeException = value;
	}

	/// <summary>
	/// A null or empty address is returned unchanged. Otherwise every occurrence of the placeholder
	/// is replaced, and a missing value throws instead of leaving the placeholder in place.
	/// </summary>
	private static string ReplacePlaceholder(string address, string value)
	{
		if (!string.IsNullOrEmpty(address) && address.Contains(Localizer.b("", 0)))
		{
			if (string.IsNullOrEmpty(value))
			{
				throw new ArgumentNullException(Localizer.b("", 0));
			}
			address = address.Replace(Localizer.b("", 0), value);
		}
		return address;
	}

	/// <summary>
	/// The base class resolves nothing and returns null; subclasses may override this.
	/// </summary>
	public virtual string ResolveAddress(string name)
	{
		return null;
	}

	/// <summary>
	/// Lock-free add: combine into a new delegate and publish it only if the field still holds the
	/// value read; if another thread changed it first, retry from that newer value.
	/// </summary>
	public static void AddHandler(HandlerChain handler)
	{
		HandlerChain current = handlers;
		HandlerChain previous;
		do
		{
			previous = current;
			HandlerChain combined = (HandlerChain)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange(ref handlers, combined, previous);
		}
		while (current != previous);
	}

	/// <summary>
	/// Same retry loop as AddHandler. Delegate.Remove drops the last matching entry, and removing a
	/// handler that is not present leaves the chain as it was.
	/// </summary>
	public static void RemoveHandler(HandlerChain handler)
	{
		HandlerChain current = handlers;
		HandlerChain previous;
		do
		{
			previous = current;
			HandlerChain remaining = (HandlerChain)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange(ref handlers, remaining, previous);
		}
		while (current != previous);
	}

	protected static void NotifyHandlers(LogEntry entry)
	{
		try
		{
			// A local copy keeps a concurrent RemoveHandler from nulling the chain between the
			// check and the call. A handler that throws stops the handlers after it, and the
			// exception is swallowed.
			HandlerChain handler = handlers;
			if (handler != null && entry != null)
			{
				handler(null, entry);
			}
		}
		catch
		{
		}
	}

	protected static void LogEntry(LogEntry entry)
	{
		NotifyHandlers(entry);
	}

	protected static void LogMessage(string message)
	{
		// Plain messages get level a; LogWithSource uses level h and carries a source object.
		LogEntry(new LogEntry(LogLevel2.a, message));
	}

	protected static void LogWithSource(object source, string message)
	{
		LogEntry(new LogEntry(source, LogLevel2.h, message));
	}
}
