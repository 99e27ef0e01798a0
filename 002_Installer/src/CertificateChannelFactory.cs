/*
 * Builds a ping/login service client and checks whether it is reachable. CreateChannel resets the
 * old client through Open, then creates a new one and stores it in a static field that every
 * instance shares. It exposes the client as Channel and can install a custom certificate
 * validator. CreateResult pings that client and turns any failure into an error code.
 * ReportMessage sends a login over the same client, so CreateChannel must run first.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;

public class CertificateChannelFactory : ServiceClientBase
{
	private static readonly string DefaultAddress;

	/// <summary>
	/// Static, so each CreateChannel call replaces the client for all instances, not just this one.
	/// </summary>
	private static PingLoginServiceClient client;

	[NonSerialized]
	internal string sessionToken;

	public CertificateChannelFactory(ClientSettings settings, ClientContext context, string addressTemplate)
		: base(context)
	{
		TransportKind = settings;
		AddressTemplate = addressTemplate;
		AddressValue = DefaultAddress;
	}

	public static CertificateChannelFactory CreateFactory(ClientSettings settings, ClientContext context, string addressTemplate)
	{
		return new CertificateChannelFactory(settings, context, addressTemplate);
	}

	public override ICommunicationObject CreateChannel(Binding binding, EndpointAddress address)
	{
		// Clears client and Channel first, so if construction throws, neither keeps pointing at
		// the previous client.
		Open();
		client = new PingLoginServiceClient(binding, address);
		Channel = client;
		ServiceClientBase.Reset();
		// Certificate validation is only overridden when Config.m() returns true; otherwise the
		// binding's default mode stays.
		if (Config.m())
		{
			RegisterCertificateCallback();
			client.ClientCredentials.ServiceCertificate.Authentication.CertificateValidationMode = X509CertificateValidationMode.Custom;
			client.ClientCredentials.ServiceCertificate.Authentication.CustomCertificateValidator = new ExpectedCertificateValidator(Hints, ServiceName);
		}
		return client;
	}

	public override void Open()
	{
		client = null;
		Channel = null;
	}

	public override ErrorCode2 CreateResult()
	{
		// Stays the result when the ping answers wrongly: Ping(1) must return 2 for success.
		ErrorCode2 result = ErrorCode2.Code23000;
		int decodeKey = 16;
		try
		{
			// Within the timeout, success is reported without a network call and without
			// RecordState.
			if (IsWithinTimeout())
			{
				result = ErrorCode2.Code0;
			}
			else
			{
				int value = 1;
				if (client.Ping(value) == value + 1)
				{
					result = ErrorCode2.Code0;
					RecordState();
				}
			}
		}
		catch (ProtocolException ex2)
		{
			ReportWithSender(null, ExceptionFormatter.Describe(ex2, (string)null));
			result = ExceptionFormatter.ClassifyException(ex2);
		}
		catch (MessageSecurityException ex3)
		{
			ReportWithSender(null, ExceptionFormatter.FormatCommunication(ex3, null));
			result = ExceptionFormatter.ClassifyException(ex3);
		}
		catch (SecurityNegotiationException ex4)
		{
			ReportWithSender(null, ExceptionFormatter.Describe(ex4, (string)null));
			result = ExceptionFormatter.ClassifyException(ex4);
		}
		catch (EndpointNotFoundException ex5)
		{
			ReportWithSender(null, ExceptionFormatter.FormatEndpointNotFound(ex5, null));
			result = ExceptionFormatter.ClassifyException(ex5);
		}
		catch (TimeoutException ex6)
		{
			ReportWithSender(null, ExceptionFormatter.FormatTimeoutWithSource(ex6, null));
			result = ExceptionFormatter.ClassifyException(ex6);
		}
		catch (NullReferenceException ex7)
		{
			// Here the result is not classified, so it keeps Code23000, for example when client is
			// still null because CreateChannel never ran.
			ReportWithSender(null, Logger.Decode("", decodeKey));
			ReportWithSender(null, ExceptionFormatter.FormatException((Exception)ex7, null));
		}
		catch (ArgumentException ex8)
		{
			ReportWithSender(null, ExceptionFormatter.FormatArgument(ex8, null));
			result = ExceptionFormatter.ClassifyException(ex8);
		}
		catch (InvalidOperationException ex9)
		{
			ReportWithSender(null, ExceptionFormatter.FormatInvalidOperation(ex9, null));
			result = ExceptionFormatter.ClassifyException(ex9);
		}
		catch (Exception ex10)
		{
			ReportWithSender(null, ExceptionFormatter.FormatException(ex10, null));
			result = ExceptionFormatter.ClassifyException(ex10);
		}
		return result;
	}

	public string ReportMessage(string request)
	{
		// Nothing is caught here, so failures reach the caller and RecordState runs only after a
		// successful login.
		string result = client.Login(request);
		RecordState();
		return result;
	}

	static CertificateChannelFactory()
	{
		int num = 3;
		// Runs once before first use; every instance copies this value into AddressValue in its
		// constructor.
		DefaultAddress = Logger.Decode("", num);
		client = null;
	}
}
