using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;

// The update web service's client for file pages: a channel of the service contract (as CertifiedServiceClient
// opens it) that sends a request and reads a file's page, a page being the base64 text of a reply's values node.
public class CertifiedChannelClient : WcfClientBase
{
	private ServiceClient channel;

	public CertifiedChannelClient(ChunkKind kind, ChannelOptions options, string serviceUrl) : base(options)
	{
		ChannelState = kind;
		EndpointUri = serviceUrl;
		ClientName = "";
		IsConfigured = false;
	}

	public override ICommunicationObject CreateChannel(Binding binding, EndpointAddress address)
	{
		Open();
		channel = new ServiceClient(binding, address);
		Channel = channel;
		WcfClientBase.InitializeSwitches();
		if (Config.UsesCertificate())
		{
			ConfigureCertificateValidation();
			channel.ClientCredentials.ServiceCertificate.Authentication.CertificateValidationMode = X509CertificateValidationMode.Custom;
			channel.ClientCredentials.ServiceCertificate.Authentication.CustomCertificateValidator = new CertificateNameValidator(Schemes, GetEndpointName(), GetHosts());
		}
		return channel;
	}

	public override void Open()
	{
		channel = null;
		Channel = null;
	}

	public override ErrorCode2 CreateStatus()
	{
		return channel.Ping(1) == 2 ? ErrorCode2.Success : ErrorCode2.Unknown;
	}

	// sends a request, returns the reply
	public new string LogMessage(string request)
	{
		return channel.Query(request);
	}

	public byte[] ReadFileBlock(string name, int page)
	{
		XmlSettings request = XmlSettings.CreateDefault();
		request.Save();
		request.SetNameValue(name);
		request.SetEntryNumber("page", page);
		XmlSettings reply = XmlSettings.FromXml(channel.Query(request.ToXmlString()));
		if (reply.ReadKind() != ErrorCode2.Success)
		{
			return null;
		}
		return Convert.FromBase64String(reply.MetaNode().InnerText);
	}

	public new Binding CreateTcpBinding()
	{
		return base.CreateTcpBinding();
	}
}
