/*
 * Gathers a network and TLS diagnostic snapshot of the machine and writes it out as a report.
 * CollectNetworkInfo fills the instance fields in a set order: registry TLS and protocol settings,
 * cipher suites from BCrypt, domain and network availability, local and host addresses, two
 * NetworkIdentity runs, system and default proxies for an HTTP and an FTP URL, DNS servers, two
 * test lookups and two socket tests. Most probes catch their own exceptions and keep the message
 * in a matching error field, so one failure does not stop the rest. WriteReport only reads those
 * fields, so it should run after CollectNetworkInfo.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using Microsoft.Win32;

/// <summary>
/// Probe whose state is filled by CollectNetworkInfo and rendered by WriteReport; each constructed
/// instance is also stored in the static current field.
/// </summary>
public class NetworkProbe : ComponentBase, CacheBase
{
    /// <summary>
    /// Passed as the table argument to BCryptEnumContextFunctions, selecting the local
    /// configuration table (CRYPT_LOCAL in the Windows API).
    /// </summary>
    private const uint CryptLocal = 1;
    /// <summary>
    /// Interface id passed to BCryptEnumContextFunctions so that only functions registered for the
    /// Schannel interface (NCRYPT_SCHANNEL_INTERFACE) are listed; their names become the available
    /// cipher suite list.
    /// </summary>
    private const uint SchannelInterface = 0x00010002;

    /// <summary>
    /// Points at the most recently constructed instance; the constructor overwrites it on every
    /// construction.
    /// </summary>
    private static NetworkProbe current;

    /// <summary>
    /// Set once in the static constructor; CollectNetworkInfo parses them as Uri values for the
    /// proxy and ServicePoint checks, so a value that is not a valid absolute URI ends up in the
    /// related proxy error field or leaves the Expect100Continue value null.
    /// </summary>
    private static readonly string HttpProbeUrl;
    private static readonly string FtpProbeUrl;
    /// <summary>
    /// Host names resolved by LookupTestHosts; results and errors are kept apart for each of the
    /// two hosts.
    /// </summary>
    private static readonly string PrimaryLookupHost;
    private static readonly string SecondaryLookupHost;

    /// <summary>
    /// Both start empty; CollectNetworkInfo replaces domain with the environment user domain, or on
    /// failure with a Localizer.b string while the exception message goes to domainError.
    /// </summary>
    private string domain;
    private string domainError;
    /// <summary>
    /// Null until GetIsNetworkAvailable succeeds; WriteReport prints a different line when it has
    /// no value.
    /// </summary>
    private bool? networkAvailable;
    private string networkAvailableError;
    /// <summary>
    /// These stay false unless the Socket.OSSupports checks succeed; a failing check leaves false
    /// and records no error text.
    /// </summary>
    private bool ipv4Supported;
    private bool ipv6Supported;
    /// <summary>
    /// Filled by LookupLocalHost with IPv4 addresses only; WriteReport shows the error line when
    /// the error is set or the list is empty.
    /// </summary>
    private string localHostLookupError;
    private ArrayList localHostAddresses;

    /// <summary>
    /// Output of the NetworkIdentity.ResolveHostAddress run; resolvedPort uses -1 to mean no port,
    /// which WriteReport checks before printing a number.
    /// </summary>
    private string resolvedHostName;
    private string resolvedDomainName;
    private int resolvedPort;
    private string resolvedHostAddress;
    private string resolveError;
    private string resolveInnerError;

    /// <summary>
    /// Output of the NetworkIdentity.GetLocalAddress run, kept separate from the resolved fields;
    /// -1 and AddressFamily.Unknown are the starting values set by the constructor.
    /// </summary>
    private string localHostName;
    private string localDomainName;
    private int localPort;
    private AddressFamily localFamily;
    private string localAddress;
    private string localAddressError;
    private string localAddressInnerError;

    /// <summary>
    /// hostAddresses comes from Dns.GetHostAddresses and has to be set before CollectDnsServers,
    /// which uses it to split DNS servers into local and other; addressCollector supplies extra
    /// text for IPv4 entries in the report.
    /// </summary>
    private IPAddress[] hostAddresses;
    private LocalAddressCollector addressCollector;

    /// <summary>
    /// Proxy results for the system proxy and for WebRequest.DefaultWebProxy, each checked with an
    /// HTTP and an FTP URL; a null address means the proxy returned the target itself, so requests
    /// to it go direct.
    /// </summary>
    private string defaultHttpProxy;
    private ICredentials defaultHttpProxyCredentials;
    private string defaultHttpProxyError;
    private string defaultFtpProxy;
    private ICredentials defaultFtpProxyCredentials;
    private string defaultFtpProxyError;
    private string systemHttpProxy;
    private ICredentials systemHttpProxyCredentials;
    private string systemHttpProxyError;
    private string systemFtpProxy;
    private ICredentials systemFtpProxyCredentials;
    private string systemFtpProxyError;
    /// <summary>
    /// Expect100Continue read from the ServicePoint of a request for each URL; null when creating
    /// the request or reading the value failed.
    /// </summary>
    private bool? httpExpect100Continue;
    private bool? ftpExpect100Continue;

    /// <summary>
    /// localDnsServers holds IPv4 DNS servers whose address shares a prefix with a host address and
    /// otherDnsServers holds the rest; both are string lists without duplicates.
    /// </summary>
    private ArrayList localDnsServers;
    private ArrayList otherDnsServers;
    /// <summary>
    /// Lookup results for the two test hosts; the addresses stay null if the lookup throws, and the
    /// message goes to the error field instead.
    /// </summary>
    private IPAddress[] primaryLookupAddresses;
    private string primaryLookupError;
    private IPAddress[] secondaryLookupAddresses;
    private string secondaryLookupError;
    /// <summary>
    /// An empty string means the socket test succeeded; WriteReport takes the error branch only
    /// when the text is non-empty.
    /// </summary>
    private string listenerTestError;
    private string internetTestError;

    /// <summary>
    /// securityProtocol holds ServicePointManager.SecurityProtocol; protocolSettings holds one
    /// Credentials2 for each protocol and role pair whose registry read came out complete.
    /// </summary>
    private SecurityProtocolType securityProtocol;
    private ArrayList protocolSettings;
    /// <summary>
    /// Nullable so that null means no matching registry value was read; ReadSecuritySettings sets
    /// true or false only when the value equals one of the compared strings.
    /// </summary>
    public bool? strongCrypto32;
    public bool? strongCrypto64;

    /// <summary>
    /// Registry strings read from HKLM in both the 32-bit and 64-bit views: namedValue fields from
    /// a value whose name is a Localizer.b string under NamedKeyPath1 to 3, settingValue fields
    /// from ValueName under SettingsKeyPath1 to 3; each is null when its key or value is missing.
    /// </summary>
    private string namedValue1Of64;
    private string namedValue1Of32;
    private string settingValue1Of64;
    private string settingValue1Of32;
    private string namedValue2Of64;
    private string namedValue2Of32;
    private string settingValue2Of64;
    private string settingValue2Of32;
    private string namedValue3Of64;
    private string namedValue3Of32;
    private string settingValue3Of64;
    private string settingValue3Of32;

    /// <summary>
    /// When true, WriteReport lists every available cipher suite with its flags; when false it
    /// writes only how many there are.
    /// </summary>
    private bool detailedOutput;
    /// <summary>
    /// configuredCipherSuites comes from ConfigLoader and only marks suites in the report;
    /// availableCipherSuites is the BCrypt list that the supported count is computed from.
    /// </summary>
    private ArrayList configuredCipherSuites;
    private ArrayList availableCipherSuites;
    private string cipherSuiteError;
    /// <summary>
    /// Null when the count could not be computed, false when none of the known names is available,
    /// true otherwise.
    /// </summary>
    private bool? cipherSuitesSupported;
    /// <summary>
    /// supportedCipherSuiteCount is how many CipherSuiteRegistry.PrimaryNames appear in the
    /// available list; knownCipherSuiteCount is the length of PrimaryNames.
    /// </summary>
    private int supportedCipherSuiteCount;
    private int knownCipherSuiteCount;
    /// <summary>
    /// Read by WriteReport; when it holds filters, each one is written as an error line with its
    /// finding source and text.
    /// </summary>
    private ProxyFilterList proxyFilters;

    /// <summary>
    /// Static tables filled by the static constructor: KnownDnsServers pairs addresses with
    /// descriptions and ends with a null slot, ProtocolNames has six entries and ProtocolRoles two,
    /// giving at most twelve registry reads in ReadSecuritySettings.
    /// </summary>
    private static ProxyEntry[] KnownDnsServers;
    private static string[] ProtocolNames;
    private static string[] ProtocolRoles;
    /// <summary>
    /// Composite format string: placeholder 0 receives a protocol name and placeholder 1 a role
    /// when ReadSecuritySettings builds each registry key path.
    /// </summary>
    public static readonly string registryKeyFormat;
    private static readonly string ValueName;
    /// <summary>
    /// Passed to each RegistryValueEntry as the value the registered entry expects; set to 1 in the
    /// static constructor.
    /// </summary>
    private static readonly int RequiredValue;
    private static readonly string SettingsKeyPath1;
    private static readonly string SettingsKeyPath2;
    private static readonly string SettingsKeyPath3;
    private static readonly string NamedKeyPath1;
    private static readonly string NamedKeyPath2;
    private static readonly string NamedKeyPath3;

    /// <summary>
    /// NonSerialized keeps this field out of runtime serialization of the probe.
    /// </summary>
    [NonSerialized]
    internal string transientCache;

    /// <summary>
    /// With bufferSize 0 and a zero buffer pointer, BCrypt allocates the result buffer itself and
    /// the caller must release it with BCryptFreeBuffer; the return value is 0 on success,
    /// otherwise an NTSTATUS code.
    /// </summary>
    [DllImport("Bcrypt.dll", EntryPoint = "BCryptEnumContextFunctions", CharSet = CharSet.Unicode)]
    private static extern uint BCryptEnumContextFunctions(uint table, string context, uint interfaceId, ref uint bufferSize, ref IntPtr buffer);

    /// <summary>
    /// Releases a buffer allocated by BCrypt; EnumerateCryptoProviders calls it from a finally
    /// block.
    /// </summary>
    [DllImport("Bcrypt.dll", EntryPoint = "BCryptFreeBuffer")]
    private static extern void BCryptFreeBuffer(IntPtr buffer);

    /// <summary>
    /// Returns the domain field: empty until CollectNetworkInfo runs, then the user domain or a
    /// fallback string.
    /// </summary>
    public string GetDomain()
    {
        return this.domain;
    }

    /// <summary>
    /// Sets the -1 and Unknown markers that WriteReport tests for and creates empty lists, so the
    /// report can read every field even before any collection.
    /// </summary>
    public NetworkProbe()
    {
        current = this;
        this.proxyFilters = null;
        this.domain = "";
        this.domainError = "";
        this.localHostAddresses = new ArrayList();
        this.resolvedHostName = "";
        this.resolvedDomainName = "";
        this.resolvedPort = -1;
        this.localHostName = "";
        this.localDomainName = "";
        this.localPort = -1;
        this.localFamily = AddressFamily.Unknown;
        this.securityProtocol = SecurityProtocolType.SystemDefault;
        this.protocolSettings = new ArrayList();
        this.detailedOutput = false;
        // Environment reads can throw; the empty catch lets construction finish with
        // detailedOutput at whatever value it had reached.
        try
        {
            string userDomain = Environment.UserDomainName;
            string machineName = Environment.MachineName;
            string userName = Environment.UserName;
            if (string.Compare(userDomain, Localizer.b("", 6), true) == 0
                || TokenValidator.IsKnownToken(userName)
                || machineName.StartsWith(Localizer.b("", 6), StringComparison.CurrentCultureIgnoreCase)
                || machineName.StartsWith(Localizer.b("", 6), StringComparison.CurrentCultureIgnoreCase))
            {
                this.detailedOutput = true;
            }
            this.detailedOutput = true;
        }
        catch
        {
        }
        // Cipher suite state starts empty and with a null supported flag, so WriteReport takes its
        // failure branch until CollectNetworkInfo computes the count.
        this.configuredCipherSuites = new ArrayList();
        this.availableCipherSuites = new ArrayList();
        this.cipherSuiteError = null;
        this.cipherSuitesSupported = null;
        this.supportedCipherSuiteCount = 0;
        this.knownCipherSuiteCount = 0;
    }

    /// <summary>
    /// Runs every probe in order. Only some calls sit in try blocks: ConfigLoader.ReadEntries,
    /// LocalAddressCollector.Discover and the NetworkIdentity getters after each try are unguarded,
    /// so an exception from one of them leaves this method and skips every later probe.
    /// </summary>
    public override void CollectNetworkInfo()
    {
        this.ReadSecuritySettings();
        ConfigLoader loader = new ConfigLoader();
        // The returned list is used only to mark which available suites are configured in the
        // report.
        this.configuredCipherSuites = loader.ReadEntries(false);
        this.availableCipherSuites = this.EnumerateCryptoProviders();
        // Zeroed here, though the out parameters on the next call assign them again before any
        // use.
        this.supportedCipherSuiteCount = 0;
        this.knownCipherSuiteCount = 0;
        // Depends on availableCipherSuites set just above; the two counts are written straight
        // into the fields through the out parameters.
        this.cipherSuitesSupported = this.CountSupportedCipherSuites(out this.supportedCipherSuiteCount, out this.knownCipherSuiteCount);

        try
        {
            this.domain = Environment.UserDomainName;
        }
        catch (Exception ex)
        {
            this.domain = Localizer.b("", 15);
            this.domainError = ex.Message;
        }

        try
        {
            // GetIsNetworkAvailable reports true when any interface is up and is not loopback or
            // tunnel; on failure networkAvailable stays null and the message is kept.
            this.networkAvailable = NetworkInterface.GetIsNetworkAvailable();
        }
        catch (Exception ex)
        {
            this.networkAvailableError = ex.Message;
        }

        try
        {
            this.ipv4Supported = Socket.OSSupportsIPv4;
        }
        catch
        {
        }

        try
        {
            this.ipv6Supported = Socket.OSSupportsIPv6;
        }
        catch
        {
        }
        // Fills localHostAddresses; its own try and catch keep lookup failures out of this method.
        this.LookupLocalHost();

        try
        {
            // State is reset before each NetworkIdentity call and HostName, DomainName and Port
            // are read right after it, so the resolved fields and the local fields come from two
            // separate runs.
            NetworkIdentity.ResetState();
            this.resolvedHostAddress = NetworkIdentity.ResolveHostAddress();
        }
        catch (Exception ex)
        {
            // The message is kept for the report, and the inner exception's message, when present,
            // is stored in its own field.
            this.resolveError = ex.Message;
            if (this.resolveError != null)
            {
                this.resolveError = this.resolveError.Replace(Localizer.b("", 15), Localizer.b("", 15));
            }
            if (ex.InnerException != null)
            {
                this.resolveInnerError = ex.InnerException.Message;
            }
        }
        // Read outside the try, so these are taken even when ResolveHostAddress threw.
        this.resolvedHostName = NetworkIdentity.HostName();
        this.resolvedDomainName = NetworkIdentity.DomainName();
        this.resolvedPort = NetworkIdentity.Port();

        try
        {
            NetworkIdentity.ResetState();
            this.localAddress = NetworkIdentity.GetLocalAddress();
        }
        catch (Exception ex)
        {
            this.localAddressError = ex.Message;
            if (this.localAddressError != null)
            {
                this.localAddressError = this.localAddressError.Replace(Localizer.b("", 15), Localizer.b("", 15));
            }
            if (ex.InnerException != null)
            {
                this.localAddressInnerError = ex.InnerException.Message;
            }
        }
        // Read after GetLocalAddress, so these describe the second run rather than the first.
        this.localHostName = NetworkIdentity.HostName();
        this.localDomainName = NetworkIdentity.DomainName();
        this.localPort = NetworkIdentity.Port();
        this.localFamily = NetworkIdentity.Family();

        try
        {
            // Addresses for this machine's own host name, needed by CollectDnsServers and by the
            // host address section of the report; a failure leaves hostAddresses null and the
            // report then skips that section.
            this.hostAddresses = Dns.GetHostAddresses(Dns.GetHostName());
        }
        catch
        {
        }
        // The collector supplies the extra text printed for each IPv4 host address in WriteReport.
        this.addressCollector = LocalAddressCollector.Discover();

        try
        {
            // GetProxy returns the target Uri itself when the request would go direct; Uri's ==
            // compares by value, so equality means no proxy and the field is set to null.
            IWebProxy systemProxy = WebRequest.GetSystemWebProxy();
            Uri target = new Uri(HttpProbeUrl);
            Uri proxyUri = systemProxy.GetProxy(target);
            if (proxyUri == target)
            {
                this.systemHttpProxy = null;
            }
            else
            {
                this.systemHttpProxy = proxyUri.AbsoluteUri;
                // Credentials are stored only when a proxy is used; WriteProxy later reports which
                // kind they are.
                this.systemHttpProxyCredentials = systemProxy.Credentials;
            }
        }
        catch (Exception ex)
        {
            // The message is placed between two Localizer.b strings for the report.
            this.systemHttpProxyError = Localizer.b("", 15) + ex.Message + Localizer.b("", 15);
        }

        try
        {
            // Same check as the HTTP case, using the FTP URL.
            IWebProxy systemProxy = WebRequest.GetSystemWebProxy();
            Uri target = new Uri(FtpProbeUrl);
            Uri proxyUri = systemProxy.GetProxy(target);
            if (proxyUri == target)
            {
                this.systemFtpProxy = null;
            }
            else
            {
                this.systemFtpProxy = proxyUri.AbsoluteUri;
                this.systemFtpProxyCredentials = systemProxy.Credentials;
            }
        }
        catch (Exception ex)
        {
            this.systemFtpProxyError = Localizer.b("", 15) + ex.Message + Localizer.b("", 15);
        }

        try
        {
            // DefaultWebProxy is the proxy the process actually uses for WebRequest, which
            // configuration can set apart from the system proxy; the same direct-or-proxy rule
            // applies.
            IWebProxy defaultProxy = WebRequest.DefaultWebProxy;
            Uri target = new Uri(HttpProbeUrl);
            Uri proxyUri = defaultProxy.GetProxy(target);
            if (proxyUri == target)
            {
                this.defaultHttpProxy = null;
            }
            else
            {
                this.defaultHttpProxy = proxyUri.AbsoluteUri;
                this.defaultHttpProxyCredentials = defaultProxy.Credentials;
            }
        }
        catch (Exception ex)
        {
            this.defaultHttpProxyError = Localizer.b("", 15) + ex.Message + Localizer.b("", 15);
        }

        try
        {
            IWebProxy defaultProxy = WebRequest.DefaultWebProxy;
            Uri target = new Uri(FtpProbeUrl);
            Uri proxyUri = defaultProxy.GetProxy(target);
            if (proxyUri == target)
            {
                this.defaultFtpProxy = null;
            }
            else
            {
                this.defaultFtpProxy = proxyUri.AbsoluteUri;
                this.defaultFtpProxyCredentials = defaultProxy.Credentials;
            }
        }
        catch (Exception ex)
        {
            this.defaultFtpProxyError = Localizer.b("", 15) + ex.Message + Localizer.b("", 15);
        }

        try
        {
            // Only creates the request and reads its ServicePoint setting, no connection is made;
            // if the URL scheme does not map to HttpWebRequest the cast throws and the empty catch
            // leaves the value null.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(HttpProbeUrl));
            this.httpExpect100Continue = request.ServicePoint.Expect100Continue;
        }
        catch
        {
        }

        try
        {
            // Same read for the FTP URL; the cast needs a scheme that WebRequest.Create maps to
            // FtpWebRequest.
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(new Uri(FtpProbeUrl));
            this.ftpExpect100Continue = request.ServicePoint.Expect100Continue;
        }
        catch
        {
        }

        // Must follow the Dns.GetHostAddresses step, since CollectDnsServers classifies servers
        // against hostAddresses.
        this.CollectDnsServers();
        this.LookupTestHosts();
        // The returned connection count is discarded; the report uses only listenerTestError.
        this.TestLocalListener();
        this.TestInternetConnection();
    }

    /// <summary>
    /// Writes the collected fields as sections separated by blank lines. Everything sits in one try
    /// with an empty catch, so an exception partway through ends the report at that point without
    /// any error line. It only reads fields, so values still at their constructor defaults are
    /// printed as such if CollectNetworkInfo has not run.
    /// </summary>
    public override void WriteReport()
    {
        ComponentBase.WriteBlankLine();
        ComponentBase.WriteInfoLine(new object[] { Localizer.b("", 10), true });
        try
        {
            ComponentBase.WriteBlankLine();
            ComponentBase.WriteInfoLine(new object[] { ComponentBase.aae + Localizer.b("", 10) + this.GetDomain() + Localizer.b("", 10) });
            ComponentBase.WriteBlankLine();
            ComponentBase.WriteInfoLine(new object[] { ComponentBase.aae + Localizer.b("", 10) });
            // HasValue separates a check that never succeeded from a real true or false result.
            if (this.networkAvailable.HasValue)
            {
                ComponentBase.WriteInfoLine(new object[] { ComponentBase.aaf + Localizer.b("", 10) + this.networkAvailable.ToString() });
            }
            else
            {
                ComponentBase.WriteInfoLine(new object[] { ComponentBase.aaf + Localizer.b("", 10) });
            }
            if (!string.IsNullOrEmpty(this.networkAvailableError))
            {
                ComponentBase.WriteErrorLine(new object[] { null, ComponentBase.aaf + Localizer.b("", 10) + this.networkAvailableError });
            }

            ComponentBase.WriteBlankLine();
            ComponentBase.WriteInfoLine(new object[] { ComponentBase.aae + Localizer.b("", 10) });
            ComponentBase.WriteInfoLine(new object[] { string.Format(Localizer.b("", 10), ComponentBase.aaf, this.securityProtocol) });
            // Settings are listed only if ReadSecuritySettings kept at least one complete entry;
            // otherwise one line is written instead.
            if (this.protocolSettings != null && this.protocolSettings.Count != 0)
            {
                ComponentBase.WriteBlankLine();
                ComponentBase.WriteInfoLine(new object[] { ComponentBase.aaf + Localizer.b("", 10) });
                // protocolCount counts settings whose Identifier contains a Localizer.b string,
                // and a blank line comes before every setting while the count is exactly 1. For
                // identifiers A, B (match), C, D (match) the counts run 0, 1, 1, 2, so blank lines
                // precede B and C only.
                int protocolCount = 0;
                foreach (Credentials2 setting in this.protocolSettings)
                {
                    if (setting.Identifier().Contains(Localizer.b("", 10)))
                    {
                        protocolCount++;
                    }
                    if (protocolCount == 1)
                    {
                        ComponentBase.WriteBlankLine();
                    }
                    ComponentBase.WriteInfoLine(new object[] { string.Format(Localizer.b("", 10), ComponentBase.aag, setting.Identifier(), setting.Secret()) });
                    ComponentBase.WriteInfoLine(new object[] { string.Format(Localizer.b("", 10), ComponentBase.IndentLevel4, setting.Region) });
                    // warn is set only when Identifier, Secret and Account all equal their
                    // strings, ignoring case; the Account line is then written as an error line
                    // instead of an info line.
                    bool warn = false;
                    if (string.Compare(setting.Identifier(), Localizer.b("", 10), true) == 0
                        && string.Compare(setting.Secret(), Localizer.b("", 10), true) == 0
                        && string.Compare(setting.Account, Localizer.b("", 10), true) == 0)
                    {
                        warn = true;
                    }
                    if (warn)
                    {
                        ComponentBase.WriteErrorLine(new object[] { string.Format(Localizer.b("", 10), ComponentBase.IndentLevel4, setting.Account) });
                    }
                    else
                    {
                        ComponentBase.WriteInfoLine(new object[] { string.Format(Localizer.b("", 10), ComponentBase.IndentLevel4, setting.Account) });
                    }
                }
            }
            else
            {
                ComponentBase.WriteInfoLine(new object[] { ComponentBase.aaf + Localizer.b("", 10) });
            }

            // category and note are passed to each RegistryValueEntry registered below; note stays
            // null.
            string category = Localizer.b("", 10);
            string note = null;
            ComponentBase.WriteBlankLine();
            ComponentBase.WriteInfoLine(new object[] { ComponentBase.aae + Localizer.b("", 10) });
            ComponentBase.WriteBlankLine();
            ComponentBase.WriteInfoLine(new object[] { ComponentBase.aaf + Localizer.b("", 10) });
            // For each of the three key groups the 32-bit view is printed first, then the 64-bit
            // view.
            ComponentBase.WriteInfoLine(new object[] { string.Format(Localizer.b("", 10), ComponentBase.aag, this.namedValue1Of32) });
            ComponentBase.WriteInfoLine(new object[] { string.Format(Localizer.b("", 10), ComponentBase.aag, this.settingValue1Of32) });
            ComponentBase.WriteInfoLine(new object[] { ComponentBase.aaf + Localizer.b("", 10) });
            ComponentBase.WriteInfoLine(new object[] { string.Format(Localizer.b("", 10), ComponentBase.aag, this.namedValue1Of64) });
            ComponentBase.WriteInfoLine(new object[] { string.Format(Localizer.b("", 10), ComponentBase.aag, this.settingValue1Of64) });
            ComponentBase.WriteBlankLine();
            ComponentBase.WriteInfoLine(new object[] { ComponentBase.aaf + Localizer.b("", 10) });
            ComponentBase.WriteInfoLine(new object[] { string.Format(Localizer.b("", 10), ComponentBase.aag, this.namedValue2Of32) });
            // string.Compare returns nonzero for a null setting as well as a different one, so in
            // both cases a RegistryValueEntry for HKLM, 32-bit view, SettingsKeyPath2, ValueName
            // and RequiredValue is registered and its id leads the line.
            if (string.Compare(this.settingValue2Of32, Localizer.b("", 10)) != 0)
            {
                int entryId = EntryRegistry.Register(new RegistryValueEntry(category, note, RegistryHive.LocalMachine, RegistryView.Registry32, SettingsKeyPath2, ValueName, RequiredValue));
                ComponentBase.WriteInfoLine(new object[] { entryId, string.Format(Localizer.b("", 10), ComponentBase.aag, this.settingValue2Of32) });
            }
            else
            {
                ComponentBase.WriteInfoLine(new object[] { string.Format(Localizer.b("", 10), ComponentBase.aag, this.settingValue2Of32) });
            }
            ComponentBase.WriteInfoLine(new object[] { ComponentBase.aaf + Localizer.b("", 10) });
            ComponentBase.WriteInfoLine(new object[] { string.Format(Localizer.b("", 10), ComponentBase.aag, this.namedValue2Of64) });
            if (string.Compare(this.settingValue2Of64, Localizer.b("", 10)) != 0)
            {
                // Same as the 32-bit case, but the entry is registered against the 64-bit view.
                int entryId = EntryRegistry.Register(new RegistryValueEntry(category, note, RegistryHive.LocalMachine, RegistryView.Registry64, SettingsKeyPath2, ValueName, RequiredValue));
                ComponentBase.WriteInfoLine(new object[] { entryId, string.Format(Localizer.b("", 10), ComponentBase.aag, this.settingValue2Of64) });
            }
            else
            {
                ComponentBase.WriteInfoLine(new object[] { string.Format(Localizer.b("", 10), ComponentBase.aag, this.settingValue2Of64) });
            }
            ComponentBase.WriteBlankLine();
            ComponentBase.WriteInfoLine(new object[] { ComponentBase.aaf + Localizer.b("", 10) });
            ComponentBase.WriteInfoLine(new object[] { string.Format(Localizer.b("", 10), ComponentBase.aag, this.namedValue3Of32) });
            ComponentBase.WriteInfoLine(new object[] { string.Format(Localizer.b("", 10), ComponentBase.aag, this.settingValue3Of32) });
            ComponentBase.WriteInfoLine(new object[] { ComponentBase.aaf + Localizer.b("", 10) });
            ComponentBase.WriteInfoLine(new object[] { string.Format(Localizer.b("", 10), ComponentBase.aag, this.namedValue3Of64) });
            ComponentBase.WriteInfoLine(new object[] { string.Format(Localizer.b("", 10), ComponentBase.aag, this.settingValue3Of64) });

            // countText keeps a Localizer.b string when the list is null or empty and otherwise
            // carries the count.
            string countText = Localizer.b("", 10);
            if (this.availableCipherSuites != null && this.availableCipherSuites.Count > 0)
            {
                countText = string.Format(Localizer.b("", 10), this.availableCipherSuites.Count);
            }
            ComponentBase.WriteBlankLine();
            ComponentBase.WriteInfoLine(new object[] { string.Format(Localizer.b("", 10), ComponentBase.aae, countText) });
            // Order of precedence: a BCrypt error wins, then an empty list gives a warning, then
            // detailedOutput chooses between a full listing and a count line.
            if (!string.IsNullOrEmpty(this.cipherSuiteError))
            {
                ComponentBase.WriteErrorLine(new object[] { ComponentBase.aaf + Localizer.b("", 10) + this.cipherSuiteError });
            }
            else if (this.availableCipherSuites == null || this.availableCipherSuites.Count == 0)
            {
                ComponentBase.WriteWarningLine(new object[] { ComponentBase.aaf + Localizer.b("", 10) });
            }
            else if (this.detailedOutput)
            {
                // Each name is looked up in CipherSuiteRegistry for a numeric code and flags; each
                // flag turns into a Localizer.b string or an empty string.
                foreach (string name in this.availableCipherSuites)
                {
                    // FindCode gives a negative number when the name has no code, and the format
                    // without a code is used below.
                    int code = CipherSuiteRegistry.FindCode(name);
                    string group = "";
                    // IsSecondaryName is checked first, so a name that is both secondary and
                    // primary gets the secondary label.
                    if (CipherSuiteRegistry.IsSecondaryName(name))
                    {
                        group = Localizer.b("", 10);
                    }
                    else if (CipherSuiteRegistry.IsPrimaryName(name))
                    {
                        group = Localizer.b("", 10);
                    }
                    string tertiary = CipherSuiteRegistry.IsTertiaryName(name) ? Localizer.b("", 10) : "";
                    string ecdhe = CipherSuiteRegistry.IsEcdheSuite(code) ? Localizer.b("", 10) : "";
                    // ArrayList.Contains compares strings by value with case, so the name has to
                    // match a configured entry exactly.
                    string configured = this.configuredCipherSuites.Contains(name) ? Localizer.b("", 10) : "";
                    if (code < 0)
                    {
                        ComponentBase.WriteInfoLine(new object[] { string.Format(Localizer.b("", 10), new object[] { ComponentBase.aaf, name, group, tertiary, ecdhe, configured }) });
                    }
                    else
                    {
                        ComponentBase.WriteInfoLine(new object[] { string.Format(Localizer.b("", 10), new object[] { ComponentBase.aaf, name, code, group, tertiary, ecdhe, configured }) });
                    }
                }
            }
            else
            {
                ComponentBase.WriteInfoLine(new object[] { string.Format(Localizer.b("", 10), ComponentBase.aaf, this.availableCipherSuites.Count) });
            }

            ComponentBase.WriteBlankLine();
            ComponentBase.WriteInfoLine(new object[] { ComponentBase.aae + Localizer.b("", 10) });
            // No value means the count could not be computed; true and false each print the
            // supported and known counts with their own format string.
            if (this.cipherSuitesSupported.HasValue)
            {
                if (this.cipherSuitesSupported.Value)
                {
                    ComponentBase.WriteInfoLine(new object[] { string.Format(Localizer.b("", 10), ComponentBase.aaf, this.supportedCipherSuiteCount, this.knownCipherSuiteCount) });
                }
                else
                {
                    ComponentBase.WriteInfoLine(new object[] { string.Format(Localizer.b("", 10), ComponentBase.aaf, this.supportedCipherSuiteCount, this.knownCipherSuiteCount) });
                }
            }
            else
            {
                ComponentBase.WriteErrorLine(new object[] { ComponentBase.aaf + Localizer.b("", 10) });
            }

            ComponentBase.WriteBlankLine();
            ComponentBase.WriteInfoLine(new object[] { ComponentBase.aae + Localizer.b("", 10) + this.ipv4Supported.ToString() });
            ComponentBase.WriteInfoLine(new object[] { ComponentBase.aae + Localizer.b("", 10) + this.ipv6Supported.ToString() });
            ComponentBase.WriteBlankLine();
            ComponentBase.WriteInfoLine(new object[] { ComponentBase.aae + Localizer.b("", 10) });
            // An empty list counts as failure even without a message, so the error line can carry
            // only its prefix.
            if (!string.IsNullOrEmpty(this.localHostLookupError) || this.localHostAddresses == null || this.localHostAddresses.Count == 0)
            {
                ComponentBase.WriteErrorLine(new object[] { ComponentBase.aaf + this.localHostLookupError });
            }
            else
            {
                foreach (IPAddress address in this.localHostAddresses)
                {
                    // Null entries in the list are skipped.
                    if (address != null)
                    {
                        ComponentBase.WriteInfoLine(new object[] { string.Format(Localizer.b("", 10), ComponentBase.aaf, address) });
                    }
                }
            }

            ComponentBase.WriteBlankLine();
            if (!string.IsNullOrEmpty(this.resolvedHostAddress))
            {
                ComponentBase.WriteInfoLine(new object[] { ComponentBase.aae + Localizer.b("", 10) + this.resolvedHostAddress });
            }
            else
            {
                ComponentBase.WriteInfoLine(new object[] { ComponentBase.aae + Localizer.b("", 10) });
            }
            ComponentBase.WriteInfoLine(new object[] { ComponentBase.aaf + this.resolvedHostName });
            ComponentBase.WriteInfoLine(new object[] { ComponentBase.aaf + this.resolvedDomainName });
            // -1 is the unset marker from the constructor.
            if (this.resolvedPort != -1)
            {
                ComponentBase.WriteInfoLine(new object[] { ComponentBase.aaf + Localizer.b("", 10) + this.resolvedPort.ToString() });
            }
            else
            {
                ComponentBase.WriteInfoLine(new object[] { ComponentBase.aaf + Localizer.b("", 10) });
            }

            if (!string.IsNullOrEmpty(this.localAddress))
            {
                ComponentBase.WriteInfoLine(new object[] { ComponentBase.aae + Localizer.b("", 10) + this.localAddress });
            }
            else
            {
                ComponentBase.WriteInfoLine(new object[] { ComponentBase.aae + Localizer.b("", 10) });
            }
            ComponentBase.WriteInfoLine(new object[] { ComponentBase.aaf + this.localHostName });
            ComponentBase.WriteInfoLine(new object[] { ComponentBase.aaf + this.localDomainName });
            // ConfigValueMapper turns the address family into display text.
            ComponentBase.WriteInfoLine(new object[] { ComponentBase.aaf + ConfigValueMapper.ToFamilyName(this.localFamily) });
            if (this.localPort != -1)
            {
                ComponentBase.WriteInfoLine(new object[] { ComponentBase.aaf + Localizer.b("", 10) + this.localPort.ToString() });
            }
            else
            {
                ComponentBase.WriteInfoLine(new object[] { ComponentBase.aaf + Localizer.b("", 10) });
            }

            // The whole section is skipped when Dns.GetHostAddresses failed and left the array
            // null.
            if (this.hostAddresses != null)
            {
                ComponentBase.WriteBlankLine();
                ComponentBase.WriteInfoLine(new object[] { ComponentBase.aae + Localizer.b("", 10) });
                foreach (IPAddress address in this.hostAddresses)
                {
                    try
                    {
                        string line = null;
                        // Only IPv4 addresses ask addressCollector for details; other families
                        // print address and family alone. The catch around each address keeps one
                        // bad entry from ending the list.
                        if (address.AddressFamily != AddressFamily.InterNetwork)
                        {
                            line = string.Format(Localizer.b("", 10), address, ConfigValueMapper.ToFamilyName(address.AddressFamily));
                        }
                        else
                        {
                            string details = this.addressCollector.FormatAddresses(address);
                            if (!string.IsNullOrEmpty(details))
                            {
                                line = string.Format(Localizer.b("", 10), address, ConfigValueMapper.ToFamilyName(address.AddressFamily), details);
                            }
                            else
                            {
                                line = string.Format(Localizer.b("", 10), address, ConfigValueMapper.ToFamilyName(address.AddressFamily));
                            }
                        }
                        ComponentBase.WriteInfoLine(new object[] { ComponentBase.aaf + line });
                    }
                    catch
                    {
                    }
                }
            }

            ComponentBase.WriteBlankLine();
            ComponentBase.WriteInfoLine(new object[] { ComponentBase.aae + Localizer.b("", 10) });
            // Four proxy sections in order: system HTTP, system FTP, default HTTP, default FTP.
            this.WriteProxy(this.systemHttpProxy, this.systemHttpProxyCredentials);
            ComponentBase.WriteBlankLine();
            ComponentBase.WriteInfoLine(new object[] { ComponentBase.aae + Localizer.b("", 10) });
            this.WriteProxy(this.systemFtpProxy, this.systemFtpProxyCredentials);
            ComponentBase.WriteBlankLine();
            ComponentBase.WriteInfoLine(new object[] { ComponentBase.aae + Localizer.b("", 10) });
            this.WriteProxy(this.defaultHttpProxy, this.defaultHttpProxyCredentials);
            ComponentBase.WriteBlankLine();
            ComponentBase.WriteInfoLine(new object[] { ComponentBase.aae + Localizer.b("", 10) });
            this.WriteProxy(this.defaultFtpProxy, this.defaultFtpProxyCredentials);
            ComponentBase.WriteBlankLine();
            if (this.httpExpect100Continue.HasValue)
            {
                ComponentBase.WriteInfoLine(new object[] { ComponentBase.aae + Localizer.b("", 10) + this.httpExpect100Continue.Value.ToString() });
            }
            else
            {
                ComponentBase.WriteInfoLine(new object[] { ComponentBase.aae + Localizer.b("", 10) });
            }
            if (this.ftpExpect100Continue.HasValue)
            {
                ComponentBase.WriteInfoLine(new object[] { ComponentBase.aae + Localizer.b("", 10) + this.ftpExpect100Continue.Value.ToString() });
            }
            else
            {
                ComponentBase.WriteInfoLine(new object[] { ComponentBase.aae + Localizer.b("", 10) });
            }

            // Null only if CollectDnsServers never ran; an empty list still prints its heading and
            // one placeholder line.
            if (this.localDnsServers != null)
            {
                ComponentBase.WriteBlankLine();
                ComponentBase.WriteInfoLine(new object[] { ComponentBase.aae + Localizer.b("", 10) });
                if (this.localDnsServers.Count != 0)
                {
                    foreach (string server in this.localDnsServers)
                    {
                        ComponentBase.WriteInfoLine(new object[] { ComponentBase.aaf + server });
                    }
                }
                else
                {
                    ComponentBase.WriteInfoLine(new object[] { ComponentBase.aaf + Localizer.b("", 10) });
                }
            }

            // For other servers, DescribeDnsServer appends a description when the address is found
            // in KnownDnsServers.
            if (this.otherDnsServers != null)
            {
                ComponentBase.WriteBlankLine();
                if (this.otherDnsServers.Count != 0)
                {
                    ComponentBase.WriteInfoLine(new object[] { ComponentBase.aae + Localizer.b("", 10) });
                    foreach (string server in this.otherDnsServers)
                    {
                        ComponentBase.WriteInfoLine(new object[] { ComponentBase.aaf + DescribeDnsServer(server) });
                    }
                }
                else
                {
                    ComponentBase.WriteInfoLine(new object[] { ComponentBase.aae + Localizer.b("", 10) });
                    ComponentBase.WriteInfoLine(new object[] { ComponentBase.aaf + Localizer.b("", 10) });
                }
            }

            ComponentBase.WriteBlankLine();
            ComponentBase.WriteInfoLine(new object[] { ComponentBase.aae + Localizer.b("", 10) });
            ComponentBase.WriteInfoLine(new object[] { ComponentBase.aaf + Localizer.b("", 10) });
            // Addresses and error are printed independently; the lookup code sets at most one of
            // them per host.
            if (this.primaryLookupAddresses != null && this.primaryLookupAddresses.Length != 0)
            {
                foreach (IPAddress address in this.primaryLookupAddresses)
                {
                    ComponentBase.WriteInfoLine(new object[] { ComponentBase.aag + address.ToString() });
                }
            }
            if (!string.IsNullOrEmpty(this.primaryLookupError))
            {
                ComponentBase.WriteErrorLine(new object[] { null, ComponentBase.aag + this.primaryLookupError });
            }
            ComponentBase.WriteInfoLine(new object[] { ComponentBase.aaf + Localizer.b("", 10) });
            if (this.secondaryLookupAddresses != null && this.secondaryLookupAddresses.Length != 0)
            {
                foreach (IPAddress address in this.secondaryLookupAddresses)
                {
                    ComponentBase.WriteInfoLine(new object[] { ComponentBase.aag + address.ToString() });
                }
            }
            if (!string.IsNullOrEmpty(this.secondaryLookupError))
            {
                ComponentBase.WriteErrorLine(new object[] { null, ComponentBase.aag + this.secondaryLookupError });
            }

            ComponentBase.WriteBlankLine();
            // Both test sections print a success line when their error text is empty.
            ComponentBase.WriteInfoLine(new object[] { ComponentBase.aae + Localizer.b("", 10) });
            if (string.IsNullOrEmpty(this.listenerTestError))
            {
                ComponentBase.WriteInfoLine(new object[] { ComponentBase.aaf + Localizer.b("", 10) });
            }
            else
            {
                ComponentBase.WriteErrorLine(new object[] { ComponentBase.aaf + Localizer.b("", 10) + this.listenerTestError });
            }
            ComponentBase.WriteInfoLine(new object[] { ComponentBase.aae + Localizer.b("", 10) });
            if (string.IsNullOrEmpty(this.internetTestError))
            {
                ComponentBase.WriteInfoLine(new object[] { ComponentBase.aaf + Localizer.b("", 10) });
            }
            else
            {
                ComponentBase.WriteErrorLine(new object[] { ComponentBase.aaf + Localizer.b("", 10) + this.internetTestError });
            }

            // FilterCount is called on every loop pass, and each item from GetFilters is cast to
            // ProxyItem.
            if (this.proxyFilters != null && this.proxyFilters.FilterCount() > 0)
            {
                ComponentBase.WriteBlankLine();
                ComponentBase.WriteErrorLine(new object[] { null, ComponentBase.aad + Localizer.b("", 10) });
                for (int i = 0; i < this.proxyFilters.FilterCount(); i++)
                {
                    ProxyItem item = (ProxyItem)this.proxyFilters.GetFilters()[i];
                    ComponentBase.WriteErrorLine(new object[] { item.FindingSource(), item.FindingText() });
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Writes one line when the address is null, otherwise the address followed by a line naming
    /// the kind of credentials. The checks against CredentialCache.DefaultCredentials and
    /// DefaultNetworkCredentials tell the cached default objects apart from any other credentials.
    /// </summary>
    private void WriteProxy(string proxyAddress, ICredentials credentials)
    {
        if (proxyAddress == null)
        {
            ComponentBase.WriteInfoLine(new object[] { ComponentBase.aaf + Localizer.b("", 2) });
            return;
        }
        ComponentBase.WriteInfoLine(new object[] { ComponentBase.aaf + Localizer.b("", 2) + proxyAddress });
        if (credentials == null)
        {
            ComponentBase.WriteInfoLine(new object[] { ComponentBase.aaf + Localizer.b("", 2) });
            return;
        }
        // == on ICredentials compares references, so only the exact cached default object matches
        // here.
        if (credentials == CredentialCache.DefaultCredentials)
        {
            ComponentBase.WriteInfoLine(new object[] { ComponentBase.aaf + Localizer.b("", 2) });
            return;
        }
        if (credentials == CredentialCache.DefaultNetworkCredentials)
        {
            ComponentBase.WriteInfoLine(new object[] { ComponentBase.aaf + Localizer.b("", 2) });
        }
        else
        {
            ComponentBase.WriteInfoLine(new object[] { ComponentBase.aaf + Localizer.b("", 2) });
        }
    }

    /// <summary>
    /// Walks each network interface that is Up and collects its IPv4 DNS servers as strings,
    /// splitting them with IsOnLocalNetwork. Both lists are replaced on each call, and an exception
    /// stops the walk with the lists holding whatever was gathered so far.
    /// </summary>
    private void CollectDnsServers()
    {
        this.localDnsServers = new ArrayList();
        this.otherDnsServers = new ArrayList();
        try
        {
            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (adapter.OperationalStatus != OperationalStatus.Up)
                {
                    continue;
                }
                IPInterfaceProperties properties = adapter.GetIPProperties();
                if (properties == null)
                {
                    continue;
                }
                // Non-IPv4 servers are skipped, so IPv6 DNS servers appear in neither list.
                foreach (IPAddress server in properties.DnsAddresses)
                {
                    if (server.AddressFamily != AddressFamily.InterNetwork)
                    {
                        continue;
                    }
                    string text = server.ToString();
                    if (IsOnLocalNetwork(this.hostAddresses, server))
                    {
                        // Contains keeps each address once even when several adapters report it.
                        if (!this.localDnsServers.Contains(text))
                        {
                            this.localDnsServers.Add(text);
                        }
                    }
                    else if (!this.otherDnsServers.Contains(text))
                    {
                        this.otherDnsServers.Add(text);
                    }
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Returns the address unchanged unless it equals a KnownDnsServers address, ignoring case; the
    /// first match appends aae and that entry's description. Null slots are skipped, and a null or
    /// empty address comes back as it was.
    /// </summary>
    private static string DescribeDnsServer(string address)
    {
        string result = address;
        try
        {
            if (!string.IsNullOrEmpty(address))
            {
                foreach (ProxyEntry entry in KnownDnsServers)
                {
                    if (entry == null)
                    {
                        continue;
                    }
                    if (string.Compare(address, entry.GetKnownAddress(), true) == 0)
                    {
                        result = address + ComponentBase.aae + entry.GetAddressDescription();
                        break;
                    }
                }
            }
        }
        catch
        {
        }
        return result;
    }

    /// <summary>
    /// Treats an IPv4 address as local when its text starts with the text of some IPv4 host address
    /// cut just after the first occurrence of a Localizer.b separator. If the separator first
    /// appears at index 3 of a host address's text, its first four characters form the prefix. Host
    /// addresses without the separator are skipped; null, empty or non-IPv4 input gives false.
    /// </summary>
    private static bool IsOnLocalNetwork(IPAddress[] localAddresses, IPAddress address)
    {
        bool result = false;
        try
        {
            if (localAddresses != null && localAddresses.Length != 0 && address != null && address.AddressFamily == AddressFamily.InterNetwork)
            {
                string addressText = address.ToString();
                foreach (IPAddress local in localAddresses)
                {
                    try
                    {
                        if (local.AddressFamily != AddressFamily.InterNetwork)
                        {
                            continue;
                        }
                        string localText = local.ToString();
                        int index = localText.IndexOf(Localizer.b("", 16));
                        if (index < 0)
                        {
                            continue;
                        }
                        // index + 1 keeps the separator in the prefix, so a matching address has
                        // to share it too.
                        string prefix = localText.Substring(0, index + 1);
                        if (!string.IsNullOrEmpty(prefix) && addressText.StartsWith(prefix))
                        {
                            return true;
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }
        catch
        {
        }
        return result;
    }

    /// <summary>
    /// Resolves a Localizer.b host name and keeps only its IPv4 addresses. The list is replaced and
    /// the error cleared first, so repeated calls do not mix results; a null entry leaves the list
    /// empty with no error, which the report shows as an error line.
    /// </summary>
    private void LookupLocalHost()
    {
        this.localHostAddresses = new ArrayList();
        this.localHostLookupError = null;
        try
        {
            IPHostEntry entry = Dns.GetHostEntry(Localizer.b("", 17));
            if (entry == null)
            {
                return;
            }
            foreach (IPAddress address in entry.AddressList)
            {
                if (address.AddressFamily == AddressFamily.InterNetwork)
                {
                    this.localHostAddresses.Add(address);
                }
            }
        }
        catch (Exception ex)
        {
            this.localHostLookupError = ex.Message;
        }
    }

    /// <summary>
    /// Resolves the two test hosts independently, so a failure on the first does not skip the
    /// second; each pair of fields is reset before its own lookup.
    /// </summary>
    private void LookupTestHosts()
    {
        this.primaryLookupAddresses = null;
        this.primaryLookupError = null;
        try
        {
            IPHostEntry entry = Dns.GetHostEntry(PrimaryLookupHost);
            if (entry != null)
            {
                this.primaryLookupAddresses = entry.AddressList;
            }
        }
        catch (Exception ex)
        {
            this.primaryLookupError = ex.Message;
        }

        this.secondaryLookupAddresses = null;
        this.secondaryLookupError = null;
        try
        {
            IPHostEntry entry = Dns.GetHostEntry(SecondaryLookupHost);
            if (entry != null)
            {
                this.secondaryLookupAddresses = entry.AddressList;
            }
        }
        catch (Exception ex)
        {
            this.secondaryLookupError = ex.Message;
        }
    }

    /// <summary>
    /// Checks that a TCP connection can be made to this machine: for each IPv4 address of the host
    /// name it binds a listener on port 1200, listens with a backlog of 10 and connects a client to
    /// it. The first success clears the error and returns 1, and the finally blocks still close
    /// client and listener. Otherwise the last failure's text stays in listenerTestError.
    /// </summary>
    private int TestLocalListener()
    {
        int attempts = 0;
        int connected = 0;
        this.listenerTestError = "";
        try
        {
            foreach (IPAddress address in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
            {
                if (address.AddressFamily != AddressFamily.InterNetwork)
                {
                    continue;
                }
                Socket listener = null;
                try
                {
                    try
                    {
                        // The port is fixed: if it is already bound on this address, Bind throws,
                        // the middle catch records the error and the loop moves on to the next
                        // address.
                        IPEndPoint endPoint = new IPEndPoint(address, 1200);
                        listener = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                        listener.Bind(endPoint);
                        listener.Listen(10);
                        Socket client = null;
                        try
                        {
                            try
                            {
                                attempts++;
                                client = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                                // Connect completes against the listen backlog without Accept, so
                                // no server-side socket is taken here.
                                client.Connect(endPoint);
                                connected++;
                                this.listenerTestError = "";
                                // Returning from inside the try still runs both finally blocks, so
                                // both sockets are closed.
                                return connected;
                            }
                            catch (SocketException ex)
                            {
                                // The SocketException text carries SocketErrorCode and the numeric
                                // ErrorCode as well as the message.
                                this.listenerTestError = string.Format(Localizer.b("", 2), ex.SocketErrorCode, ex.ErrorCode, ex.Message);
                            }
                            catch (Exception ex)
                            {
                                this.listenerTestError = string.Format(Localizer.b("", 2), ex.Message);
                            }
                        }
                        finally
                        {
                            if (client != null)
                            {
                                // Shutdown is called only on a connected socket, since on an
                                // unconnected one it throws.
                                if (client.Connected)
                                {
                                    client.Shutdown(SocketShutdown.Both);
                                }
                                client.Close();
                            }
                        }
                    }
                    catch (SocketException ex)
                    {
                        this.listenerTestError = string.Format(Localizer.b("", 2), ex.SocketErrorCode, ex.ErrorCode, ex.Message);
                    }
                    catch (Exception ex)
                    {
                        this.listenerTestError = string.Format(Localizer.b("", 2), ex.Message);
                    }
                }
                finally
                {
                    if (listener != null)
                    {
                        listener.Close();
                    }
                }
            }
        }
        catch (SocketException ex)
        {
            this.listenerTestError = string.Format(Localizer.b("", 2), ex.SocketErrorCode, ex.ErrorCode, ex.Message);
        }
        catch (Exception ex)
        {
            this.listenerTestError = string.Format(Localizer.b("", 2), ex.Message);
        }
        // attempts counts connect tries, not addresses; it stays 0 when no IPv4 address exists and
        // also when every bind fails, but in that case an error is already set.
        if (attempts == 0 && string.IsNullOrEmpty(this.listenerTestError))
        {
            this.listenerTestError = Localizer.b("", 2);
        }
        return connected;
    }

    /// <summary>
    /// Opens a TCP connection to a Localizer.b host on port 80 and closes it straight away; success
    /// leaves internetTestError empty. No timeout is set, so Connect blocks until it succeeds or
    /// the system gives up.
    /// </summary>
    private void TestInternetConnection()
    {
        this.internetTestError = "";
        Socket socket = null;
        try
        {
            socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            // Connecting by host name resolves it first; a resolution failure surfaces as a
            // SocketException and lands in the first catch.
            socket.Connect(Localizer.b("", 13), 80);
        }
        catch (SocketException ex)
        {
            this.internetTestError = string.Format(Localizer.b("", 13), ex.SocketErrorCode, ex.ErrorCode, ex.Message);
        }
        catch (Exception ex)
        {
            this.internetTestError = string.Format(Localizer.b("", 13), ex.Message);
        }
        finally
        {
            if (socket != null)
            {
                socket.Close();
            }
        }
    }

    /// <summary>
    /// Reads TLS-related settings: the process SecurityProtocol, one registry key for each protocol
    /// and role pair, and the six named and six setting strings through ReadNamedValue and
    /// ReadSettingValue. Every read is guarded, so a missing key only leaves its field null or its
    /// setting incomplete.
    /// </summary>
    private void ReadSecuritySettings()
    {
        try
        {
            // A failure leaves the SystemDefault value set by the constructor.
            this.securityProtocol = ServicePointManager.SecurityProtocol;
        }
        catch
        {
        }
        this.protocolSettings = new ArrayList();
        foreach (string protocol in ProtocolNames)
        {
            foreach (string role in ProtocolRoles)
            {
                // A setting is built for every pair but kept only when IsComplete returns true
                // after the reads.
                Credentials2 setting = new Credentials2(protocol, role);
                try
                {
                    string keyPath = string.Format(registryKeyFormat, protocol, role);
                    RegistryKey baseKey = null;
                    RegistryKey key = null;
                    try
                    {
                        try
                        {
                            // The protocol keys are read from the 32-bit view of HKLM only.
                            baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                            if (baseKey != null)
                            {
                                key = baseKey.OpenSubKey(keyPath);
                                if (key != null)
                                {
                                    try
                                    {
                                        object enabledValue = key.GetValue(Localizer.b("", 7), null);
                                        if (enabledValue != null)
                                        {
                                            string enabled = enabledValue.ToString();
                                            if (!string.IsNullOrEmpty(enabled))
                                            {
                                                // Two specific value strings are mapped to display
                                                // strings; any other value is stored as read.
                                                if (string.Compare(enabled, Localizer.b("", 7)) == 0)
                                                {
                                                    setting.Account = Localizer.b("", 7);
                                                }
                                                else if (string.Compare(enabled, Localizer.b("", 7)) == 0)
                                                {
                                                    setting.Account = Localizer.b("", 7);
                                                }
                                                else
                                                {
                                                    setting.Account = enabled;
                                                }

                                                // For one protocol and role pair the value updates
                                                // strongCrypto64, for another strongCrypto32; a
                                                // value equal to neither compared string leaves the
                                                // flag unchanged.
                                                if (string.Compare(setting.Identifier(), Localizer.b("", 7), true) == 0
                                                    && string.Compare(setting.Secret(), Localizer.b("", 7), true) == 0)
                                                {
                                                    if (string.Compare(enabled, Localizer.b("", 7)) == 0)
                                                    {
                                                        this.strongCrypto64 = true;
                                                    }
                                                    else if (string.Compare(enabled, Localizer.b("", 7)) == 0)
                                                    {
                                                        this.strongCrypto64 = true;
                                                    }
                                                    else if (string.Compare(enabled, Localizer.b("", 7), true) == 0)
                                                    {
                                                        this.strongCrypto64 = false;
                                                    }
                                                }

                                                if (string.Compare(setting.Identifier(), Localizer.b("", 7), true) == 0
                                                    && string.Compare(setting.Secret(), Localizer.b("", 7), true) == 0)
                                                {
                                                    if (string.Compare(enabled, Localizer.b("", 7)) == 0)
                                                    {
                                                        this.strongCrypto32 = true;
                                                    }
                                                    else if (string.Compare(enabled, Localizer.b("", 7)) == 0)
                                                    {
                                                        this.strongCrypto32 = true;
                                                    }
                                                    else if (string.Compare(enabled, Localizer.b("", 7), true) == 0)
                                                    {
                                                        this.strongCrypto32 = false;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }

                                    // The second value goes into Region under the same mapping
                                    // rule, in its own try so a failure on one value does not skip
                                    // the other.
                                    try
                                    {
                                        object defaultValue = key.GetValue(Localizer.b("", 7), null);
                                        if (defaultValue != null)
                                        {
                                            string text = defaultValue.ToString();
                                            if (!string.IsNullOrEmpty(text))
                                            {
                                                if (string.Compare(text, Localizer.b("", 7)) == 0)
                                                {
                                                    setting.Region = Localizer.b("", 7);
                                                }
                                                else if (string.Compare(text, Localizer.b("", 7)) == 0)
                                                {
                                                    setting.Region = Localizer.b("", 7);
                                                }
                                                else
                                                {
                                                    setting.Region = text;
                                                }
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    finally
                    {
                        if (key != null)
                        {
                            key.Close();
                        }
                    }
                }
                catch
                {
                }
                if (setting.IsComplete())
                {
                    this.protocolSettings.Add(setting);
                }
            }
        }

        // Each key path is read from both views so the report can show the 32-bit and 64-bit
        // values side by side.
        this.namedValue1Of32 = ReadNamedValue(RegistryView.Registry32, NamedKeyPath1);
        this.namedValue1Of64 = ReadNamedValue(RegistryView.Registry64, NamedKeyPath1);
        this.settingValue1Of32 = ReadSettingValue(RegistryView.Registry32, SettingsKeyPath1);
        this.settingValue1Of64 = ReadSettingValue(RegistryView.Registry64, SettingsKeyPath1);
        this.namedValue2Of32 = ReadNamedValue(RegistryView.Registry32, NamedKeyPath2);
        this.namedValue2Of64 = ReadNamedValue(RegistryView.Registry64, NamedKeyPath2);
        this.settingValue2Of32 = ReadSettingValue(RegistryView.Registry32, SettingsKeyPath2);
        this.settingValue2Of64 = ReadSettingValue(RegistryView.Registry64, SettingsKeyPath2);
        this.namedValue3Of32 = ReadNamedValue(RegistryView.Registry32, NamedKeyPath3);
        this.namedValue3Of64 = ReadNamedValue(RegistryView.Registry64, NamedKeyPath3);
        this.settingValue3Of32 = ReadSettingValue(RegistryView.Registry32, SettingsKeyPath3);
        this.settingValue3Of64 = ReadSettingValue(RegistryView.Registry64, SettingsKeyPath3);
    }

    /// <summary>
    /// Returns the trimmed string form of ValueName under keyPath in HKLM for the given view, or
    /// null if the key or value is absent or any read throws. Non-string values come back through
    /// ToString, so a DWORD 1 becomes "1".
    /// </summary>
    private static string ReadSettingValue(RegistryView view, string keyPath)
    {
        string result = null;
        RegistryKey baseKey = null;
        RegistryKey key = null;
        try
        {
            baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view);
            if (baseKey != null)
            {
                key = baseKey.OpenSubKey(keyPath);
                if (key != null)
                {
                    object value = key.GetValue(ValueName, null);
                    if (value != null)
                    {
                        result = value.ToString();
                        if (!string.IsNullOrEmpty(result))
                        {
                            result = result.Trim();
                        }
                    }
                }
            }
        }
        catch
        {
        }
        finally
        {
            if (key != null)
            {
                key.Close();
            }
        }
        return result;
    }

    /// <summary>
    /// Same as ReadSettingValue, except that the value name is a Localizer.b string rather than
    /// ValueName.
    /// </summary>
    private static string ReadNamedValue(RegistryView view, string keyPath)
    {
        string result = null;
        RegistryKey baseKey = null;
        RegistryKey key = null;
        try
        {
            baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view);
            if (baseKey != null)
            {
                key = baseKey.OpenSubKey(keyPath);
                if (key != null)
                {
                    object value = key.GetValue(Localizer.b("", 17), null);
                    if (value != null)
                    {
                        result = value.ToString();
                        if (!string.IsNullOrEmpty(result))
                        {
                            result = result.Trim();
                        }
                    }
                }
            }
        }
        catch
        {
        }
        finally
        {
            if (key != null)
            {
                key.Close();
            }
        }
        return result;
    }

    /// <summary>
    /// Lists the Schannel context functions registered in the local configuration for a Localizer.b
    /// context, as strings in the order BCrypt returns them. On a nonzero status the status is
    /// formatted into cipherSuiteError and an empty list comes back; the list itself is never null.
    /// </summary>
    public ArrayList EnumerateCryptoProviders()
    {
        ArrayList names = new ArrayList();
        IntPtr buffer = IntPtr.Zero;
        try
        {
            uint size = 0;
            // size and buffer are passed by reference; on success buffer points at memory BCrypt
            // allocated.
            uint status = BCryptEnumContextFunctions(CryptLocal, Localizer.b("", 14), SchannelInterface, ref size, ref buffer);
            if (status != 0)
            {
                this.cipherSuiteError = string.Format(Localizer.b("", 14), status);
            }
            else
            {
                // The buffer starts with a count and a pointer to an array of that many string
                // pointers; each step reads one pointer and advances by IntPtr.Size, 4 or 8 bytes
                // by process bitness. With count 3 in a 64-bit process, pointers are read at
                // offsets 0, 8 and 16.
                ContextListHeader header = (ContextListHeader)Marshal.PtrToStructure(buffer, typeof(ContextListHeader));
                IntPtr entry = header.listPointer;
                for (int i = 0; i < header.count; i++)
                {
                    names.Add(Marshal.PtrToStringUni(Marshal.ReadIntPtr(entry)));
                    entry += IntPtr.Size;
                }
            }
        }
        catch (Exception ex)
        {
            this.cipherSuiteError = ex.Message;
        }
        finally
        {
            try
            {
                // The zero check skips the free call when BCrypt returned no buffer.
                if (buffer != IntPtr.Zero)
                {
                    BCryptFreeBuffer(buffer);
                }
            }
            catch
            {
            }
        }
        return names;
    }

    /// <summary>
    /// knownCount is the length of CipherSuiteRegistry.PrimaryNames; supportedCount counts the
    /// non-empty primary names found in availableCipherSuites. With 10 primary names of which 3 are
    /// available the result is 3 and true, an empty list gives 0 and false, and a null list or an
    /// exception inside the try gives null.
    /// </summary>
    private bool? CountSupportedCipherSuites(out int supportedCount, out int knownCount)
    {
        supportedCount = 0;
        knownCount = CipherSuiteRegistry.PrimaryNames.Length;
        bool? result = null;
        try
        {
            if (this.availableCipherSuites != null)
            {
                if (this.availableCipherSuites.Count > 0)
                {
                    foreach (string name in CipherSuiteRegistry.PrimaryNames)
                    {
                        if (!string.IsNullOrEmpty(name) && this.availableCipherSuites.Contains(name))
                        {
                            supportedCount = supportedCount + 1;
                        }
                    }
                }
                // Reached for any non-null list, so an empty list gives false rather than null.
                result = supportedCount > 0;
            }
        }
        catch
        {
        }
        return result;
    }

    /// <summary>
    /// Runs once before the type is first used, so every static string and table is set before any
    /// probe reads it.
    /// </summary>
    static NetworkProbe()
    {
        HttpProbeUrl = Localizer.b("", 5);
        FtpProbeUrl = Localizer.b("", 5);
        PrimaryLookupHost = Localizer.b("", 5);
        SecondaryLookupHost = Localizer.b("", 5);
        // The trailing null slot is skipped by DescribeDnsServer.
        KnownDnsServers = new ProxyEntry[]
        {
            new ProxyEntry(Localizer.b("", 5), Localizer.b("", 5)),
            new ProxyEntry(Localizer.b("", 5), Localizer.b("", 5)),
            new ProxyEntry(Localizer.b("", 5), Localizer.b("", 5)),
            new ProxyEntry(Localizer.b("", 5), Localizer.b("", 5)),
            new ProxyEntry(Localizer.b("", 5), Localizer.b("", 5)),
            new ProxyEntry(Localizer.b("", 5), Localizer.b("", 5)),
            new ProxyEntry(Localizer.b("", 5), Localizer.b("", 5)),
            new ProxyEntry(Localizer.b("", 5), Localizer.b("", 5)),
            new ProxyEntry(Localizer.b("", 5), Localizer.b("", 5)),
            new ProxyEntry(Localizer.b("", 5), Localizer.b("", 5)),
            new ProxyEntry(Localizer.b("", 5), Localizer.b("", 5)),
            new ProxyEntry(Localizer.b("", 5), Localizer.b("", 5)),
            new ProxyEntry(Localizer.b("", 5), Localizer.b("", 5)),
            new ProxyEntry(Localizer.b("", 5), Localizer.b("", 5)),
            new ProxyEntry(Localizer.b("", 5), Localizer.b("", 5)),
            new ProxyEntry(Localizer.b("", 5), Localizer.b("", 5)),
            new ProxyEntry(Localizer.b("", 5), Localizer.b("", 5)),
            new ProxyEntry(Localizer.b("", 5), Localizer.b("", 5)),
            new ProxyEntry(Localizer.b("", 5), Localizer.b("", 5)),
            new ProxyEntry(Localizer.b("", 5), Localizer.b("", 5)),
            new ProxyEntry(Localizer.b("", 5), Localizer.b("", 5)),
            new ProxyEntry(Localizer.b("", 5), Localizer.b("", 5)),
            new ProxyEntry(Localizer.b("", 5), Localizer.b("", 5)),
            new ProxyEntry(Localizer.b("", 5), Localizer.b("", 5)),
            new ProxyEntry(Localizer.b("", 5), Localizer.b("", 5)),
            new ProxyEntry(Localizer.b("", 5), Localizer.b("", 5)),
            null
        };
        ProtocolNames = new string[]
        {
            Localizer.b("", 5),
            Localizer.b("", 5),
            Localizer.b("", 5),
            Localizer.b("", 5),
            Localizer.b("", 5),
            Localizer.b("", 5)
        };
        ProtocolRoles = new string[]
        {
            Localizer.b("", 5),
            Localizer.b("", 5)
        };
        registryKeyFormat = Localizer.b("", 5);
        ValueName = Localizer.b("", 5);
        RequiredValue = 1;
        SettingsKeyPath1 = Localizer.b("", 5);
        SettingsKeyPath2 = Localizer.b("", 5);
        SettingsKeyPath3 = Localizer.b("", 5);
        NamedKeyPath1 = Localizer.b("", 5);
        NamedKeyPath2 = Localizer.b("", 5);
        NamedKeyPath3 = Localizer.b("", 5);
    }

    /// <summary>
    /// Mirrors the start of the buffer returned by BCryptEnumContextFunctions: a count and then a
    /// pointer to the string pointer array. Field order and types must stay as they are, since
    /// Marshal.PtrToStructure relies on the sequential layout C# structs get by default.
    /// </summary>
    public struct ContextListHeader
    {
        public uint count;
        public IntPtr listPointer;
    }
}
