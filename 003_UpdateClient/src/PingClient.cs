/// <summary>
/// Checks whether a remote service endpoint answers. CreateChannel discards any earlier proxy
/// through Open, builds a new one for the given binding and address, publishes it as Channel and,
/// when the configuration uses certificates, adds certificate-name validation. CreateStatus then
/// pings through that proxy and turns the reply, or the exception it throws, into an error code,
/// recording the exception as the close exception.
/// </summary>
public class PingClient : WcfClientBase
{
	#region Variables

	private PingClient2 _proxy;
	[System.NonSerialized]
	internal string tag;

	#endregion

	#region Constructor

	public PingClient() : base()
	{
		EndpointUri = null;
		ClientName = "";
	}

	public PingClient(ChunkKind channelState, ChannelOptions options, string endpointUri) : base(options)
	{
		ChannelState = channelState;
		EndpointUri = endpointUri;
		ClientName = "";
	}

	#endregion

	#region Methods

	public override System.ServiceModel.ICommunicationObject CreateChannel(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress)
	{
		// Resetting first means that if building the new proxy throws, Channel is left null rather
		// than pointing at the old proxy.
		Open();
		_proxy = new PingClient2(binding, remoteAddress);
		Channel = _proxy;

		WcfClientBase.InitializeSwitches();

		if ((Config.UsesCertificate()))
		{
			ConfigureCertificateValidation();
			_proxy.ClientCredentials.ServiceCertificate.Authentication.CertificateValidationMode = System.ServiceModel.Security.X509CertificateValidationMode.Custom;
			// Server certificates are checked against the schemes, endpoint name and hosts instead
			// of the default validation.
			_proxy.ClientCredentials.ServiceCertificate.Authentication.CustomCertificateValidator = new CertificateNameValidator(Schemes, GetEndpointName(), GetHosts());
		}

		return _proxy;
	} //CreateChannel

	public override void Open()
	{
		// Clears the proxy only, so calling CreateStatus without a new CreateChannel reaches the
		// NullReferenceException handler.
		_proxy = null;
		Channel = null;
	} //Open

	public override ErrorCode2 CreateStatus()
	{
		ErrorCode2 result = ErrorCode2.cq;

		// Clears any exception kept from an earlier check, so a success leaves none recorded.
		SetCloseException(null);

		try
		{
			// The service must answer with the argument plus one, so sending 1 must return 2; any
			// other reply keeps the starting code.
			int timeout = 1;

			if ((_proxy.Ping(timeout) == (timeout + 1)))
			{
				result = ErrorCode2.a;
			}
		}
		catch (System.NullReferenceException e)
		{
			// A missing proxy lands here; unlike the other handlers it is logged as no response
			// and keeps the starting code.
			SetCloseException(e);
			WcfClientBase.LogWithSource(null, "NoResponse");
			WcfClientBase.LogWithSource(null, ExceptionFormatter.Describe(e, null));
		}
		catch (System.ServiceModel.EndpointNotFoundException e)
		{
			SetCloseException(e);
			WcfClientBase.LogWithSource(null, ExceptionFormatter.DescribeEndpointNotFound(e, null));
			result = ExceptionFormatter.Classify(e);
		}
		catch (System.ServiceModel.ProtocolException e)
		{
			SetCloseException(e);
			WcfClientBase.LogWithSource(null, ExceptionFormatter.FormatProtocolException(e, null));
			result = ExceptionFormatter.Classify(e);
		}
		catch (System.TimeoutException e)
		{
			SetCloseException(e);
			WcfClientBase.LogWithSource(null, ExceptionFormatter.FormatTimeoutWithContext(e, null));
			result = ExceptionFormatter.Classify(e);
		}
		catch (System.ServiceModel.Security.MessageSecurityException e)
		{
			SetCloseException(e);
			WcfClientBase.LogWithSource(null, ExceptionFormatter.DescribeMessageSecurity(e, null));
			result = ExceptionFormatter.Classify(e);
		}
		catch (System.InvalidOperationException e)
		{
			SetCloseException(e);
			WcfClientBase.LogWithSource(null, ExceptionFormatter.Describe(e, null));
			result = ExceptionFormatter.Classify(e);
		}
		catch (System.ArgumentException e)
		{
			SetCloseException(e);
			WcfClientBase.LogWithSource(null, ExceptionFormatter.FormatArgumentError(e, null));
			result = ExceptionFormatter.Classify(e);
		}
		catch (System.ServiceModel.Security.SecurityNegotiationException e)
		{
			SetCloseException(e);
			WcfClientBase.LogWithSource(null, ExceptionFormatter.DescribeNegotiation(e, null));
			result = ExceptionFormatter.Classify(e);
		}
		catch (System.Exception e)
		{
			// Must stay last, because C# rejects a specific handler placed after a general one.
			SetCloseException(e);
			WcfClientBase.LogWithSource(null, ExceptionFormatter.Describe(e, null));
			result = ExceptionFormatter.Classify(e);
		}

		return result;
	} //CreateStatus

	#endregion
} //PingClient
