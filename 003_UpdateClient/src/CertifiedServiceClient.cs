/*
 * Wraps a ServiceClient channel for a service whose certificate can be checked: the constructors
 * set the client name and addresses from Localizer values, and CreateChannel builds the channel.
 * When the options call for certificates, CreateChannel also installs a custom name validator.
 * CreateStatus and ResolveAddress then use that channel, so CreateChannel must run before them,
 * since Open, which it calls first, clears the channel to null.
 */
using System;
using System.Text;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;
using System.ServiceModel.Description;
using System.IdentityModel.Selectors;
using System.Net.Security;
using System.ServiceModel.Security.Tokens;
using System.IdentityModel.Claims;
using UtilityCommon;

public sealed class CertifiedServiceClient : WcfClientBase
{
    static readonly string SRV_CUSTOM_ID = Localizer.GetString("", 16);
    static readonly string SRV_CUSTOM_VALUE = Localizer.GetString("", 16);

    static readonly string[] SRV_CERT_ROLES = new string[]
    {
        Localizer.GetString("", 16),
        Localizer.GetString("", 16)
    };

    ServiceClient channel;

    [NonSerialized]
    internal string Label;

    public CertifiedServiceClient()
    {
        ClientName = SRV_CUSTOM_ID;
        IsConfigured = false;
        ApplyAddress(SRV_CUSTOM_VALUE);
        ApplyAddresses(SRV_CERT_ROLES);
    }

    /// <summary>
    /// Passes the options to the base constructor and also stores them in Config, which
    /// CreateChannel reads to decide whether to check certificates.
    /// </summary>
    public CertifiedServiceClient(ChunkKind kind, ChannelOptions options, string serviceurl)
        : base(options)
    {
        ClientName = SRV_CUSTOM_ID;
        ChannelState = kind;
        Config = options;
        EndpointUri = serviceurl;
        IsConfigured = false;
        ApplyAddress(SRV_CUSTOM_VALUE);
        ApplyAddresses(SRV_CERT_ROLES);
    }

    public static CertifiedServiceClient Create(ChunkKind kind, ChannelOptions options, string serviceUrl)
    {
        return new CertifiedServiceClient(kind, options, serviceUrl);
    }

    public override ICommunicationObject CreateChannel(Binding binding, EndpointAddress address)
    {
        // Clearing the old channel first means that if building the new ServiceClient throws, both
        // the field and the base Channel property are left null rather than pointing at the old
        // channel.
        this.Open();
        channel = new ServiceClient(binding, address);
        this.Channel = channel;
        WcfClientBase.InitializeSwitches();

        if (this.Config.UsesCertificate())
        {
            this.ConfigureCertificateValidation();
            // Custom mode makes the client use CustomCertificateValidator, which checks the
            // service certificate against Schemes, the endpoint name and the host list.
            channel.ClientCredentials.ServiceCertificate.Authentication.CertificateValidationMode
                    = X509CertificateValidationMode.Custom;
            channel.ClientCredentials.ServiceCertificate.Authentication.CustomCertificateValidator
                    = new CertificateNameValidator(Schemes, this.GetEndpointName(), this.GetHosts());
        }

        return channel;
    }

    public override void Open()
    {
        channel = null;
        this.Channel = null;
    }

    public override ErrorCode2 CreateStatus()
    {
        ErrorCode2 result = ErrorCode2.Unknown;
        try
        {
            int value = 1;
            // The service counts as reachable only when Ping returns its argument plus one, here 1
            // in and 2 out; any other reply leaves the result at Unknown.
            if (channel.Ping(value) == value + 1)
            {
                result = ErrorCode2.Success;
            }
        }
        catch (NullReferenceException ex)
        {
            // Reached when channel is still null, before CreateChannel or after Open; the result
            // stays Unknown and is not classified.
            WcfClientBase.LogWithSource(null, Localizer.GetString("", 8));
            WcfClientBase.LogWithSource(null, ExceptionFormatter.Describe(ex, null));
        }
        catch (ProtocolException ex)
        {
            WcfClientBase.LogWithSource(null, ExceptionFormatter.FormatProtocolException(ex, null));
            result = ExceptionFormatter.Classify(ex);
        }
        catch (TimeoutException ex)
        {
            WcfClientBase.LogWithSource(null, ExceptionFormatter.FormatTimeoutWithContext(ex, null));
            result = ExceptionFormatter.Classify(ex);
        }
        catch (MessageSecurityException ex)
        {
            WcfClientBase.LogWithSource(null, ExceptionFormatter.DescribeMessageSecurity(ex, null));
            result = ExceptionFormatter.Classify(ex);
        }
        catch (SecurityNegotiationException ex)
        {
            WcfClientBase.LogWithSource(null, ExceptionFormatter.DescribeNegotiation(ex, null));
            result = ExceptionFormatter.Classify(ex);
        }
        catch (EndpointNotFoundException ex)
        {
            WcfClientBase.LogWithSource(null, ExceptionFormatter.DescribeEndpointNotFound(ex, null));
            result = ExceptionFormatter.Classify(ex);
        }
        catch (Exception ex)
        {
            // The catch-all comes last so the specific handlers above get their exceptions first;
            // each handler maps its exception to a code through ExceptionFormatter.Classify.
            WcfClientBase.LogWithSource(null, ExceptionFormatter.Describe(ex, null));
            result = ExceptionFormatter.Classify(ex);
        }

        return result;
    }

    public override string ResolveAddress(string command)
    {
        // Needs a channel from CreateChannel; with a null channel this throws
        // NullReferenceException instead of returning.
        return channel.Command(command);
    }
}
