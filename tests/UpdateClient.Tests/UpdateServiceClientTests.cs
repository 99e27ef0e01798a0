using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using LicensingStandIn;
using Xunit;

// The update client's web service ping (PingClient on the shared ping contract) against the licensing stand-in on
// this machine, over the TCP binding the client builds from its channel options. The client's address step puts
// a value in for a hidden text, which reads as the placeholder: the channel is made for the address itself.
public class UpdateServiceClientTests
{
    private static string Address(string service)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return "net.tcp://127.0.0.1:" + port + "/" + service;
    }

    private static ErrorCode2 Ping(string address)
    {
        PingClient client = new PingClient(ChunkKind.h, ChannelOptions.FromSettingsNode(null, true), address);
        Binding binding = (Binding)typeof(WcfClientBase).GetMethod("CreateTcpBinding", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(client, null);
        client.CreateChannel(binding, new EndpointAddress(address));
        ErrorCode2 result = client.CreateStatus();
        client.TryCloseChannel();
        return result;
    }

    [Fact]
    public void PingIsAnsweredByTheStandInAndFailsWithoutAServer()
    {
        string address = Address("PingService");
        using (new LicensingServiceHost(address, Address("LoginService")))
        {
            Assert.Equal(ErrorCode2.a, Ping(address));
        }

        Assert.NotEqual(ErrorCode2.a, Ping(Address("PingService")));
    }
}
