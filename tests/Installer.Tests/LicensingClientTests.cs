using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using LicensingStandIn;
using Xunit;

// I15/I16: ping and log in to the licensing service (the stand-in on this machine), with the binding the client
// builds from the context that the proxy settings give. The client's own address step (ResolveAddress) puts a
// value in for an encoded placeholder, which decodes to nothing here and throws: the channel is made for the
// configured address instead.
public class LicensingClientTests
{
    private static string Address(string scheme, string service)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return scheme + "://127.0.0.1:" + port + "/" + service;
    }

    private static ClientContext ContextFor(string address)
    {
        ProxySettings settings = new ProxySettings();
        settings.ServerUrl1 = address;
        settings.HttpProxyType = ProxyType.None;
        ClientContext.Settings = settings;
        return ClientContext.CreateDefault();
    }

    private static void Connect(ServiceClientBase client, ClientContext context, ClientSettings settings)
    {
        string builder = settings == ClientSettings.Mode14 ? "CreateHttpBinding" : "CreateTcpBinding";
        Binding binding = (Binding)typeof(ServiceClientBase).GetMethod(builder, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(client, null);
        client.CreateChannel(binding, new EndpointAddress(context.GetAddress()));
    }

    [Theory]
    [InlineData(ClientSettings.Standard, "http")]
    [InlineData(ClientSettings.Extended, "net.tcp")]
    public void PingSucceedsThroughTheStandIn(ClientSettings settings, string scheme)
    {
        string address = Address(scheme, "PingService");
        using (new LicensingServiceHost(address, Address("net.tcp", "LoginService")))
        {
            ClientContext context = ContextFor(address);
            ServiceClient client = new ServiceClient(settings, context, context.GetAddress());
            Connect(client, context, settings);

            Assert.Equal(ErrorCode2.Code0, client.CreateResult());
            client.CloseChannel();
        }
    }

    [Fact]
    public void PingWithoutAServerIsClassifiedAsAFailure()
    {
        ClientContext context = ContextFor(Address("net.tcp", "PingService"));
        ServiceClient client = new ServiceClient(ClientSettings.Extended, context, context.GetAddress());
        Connect(client, context, ClientSettings.Extended);

        ErrorCode2 result = client.CreateResult();

        Assert.NotEqual(ErrorCode2.Code0, result);
        Assert.NotEqual(ErrorCode2.Code23000, result);
    }

    [Fact]
    public void LoginIsRefusedAndAGoodPingIsTrustedForAMinute()
    {
        string address = Address("net.tcp", "LoginService");
        CertificateChannelFactory factory;
        using (new LicensingServiceHost(Address("net.tcp", "PingService"), address))
        {
            ClientContext context = ContextFor(address);
            factory = CertificateChannelFactory.CreateFactory(ClientSettings.Extended, context, context.GetAddress());
            Connect(factory, context, ClientSettings.Extended);

            Assert.Equal(ErrorCode2.Code0, factory.CreateResult());
            Assert.Throws<FaultException>(() => factory.ReportMessage("licence request"));
        }
        Assert.Equal(ErrorCode2.Code0, factory.CreateResult());
    }
}
