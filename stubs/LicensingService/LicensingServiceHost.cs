// Stands in for the licensing server (the PingService and LoginService the Installer's licensing clients call over
// WCF, namespaces http://beldabex.com/Licensing/...): a plain host on 127.0.0.1 over the TCP or WS HTTP binding
// without security. Ping(x) answers x + 1; Login always refuses, with a fault.
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace LicensingStandIn
{
    [ServiceContract(Namespace = "http://beldabex.com/Licensing/PingService", Name = "IPingService")]
    public interface IPingService
    {
        [OperationContract(Action = "http://beldabex.com/Licensing/PingService/IPingService/Ping", ReplyAction = "http://beldabex.com/Licensing/PingService/IPingService/PingResponse")]
        int Ping(int Data);
    }

    [ServiceContract(Namespace = "http://beldabex.com/Licensing/LoginService", Name = "ILoginService")]
    public interface ILoginService
    {
        [OperationContract(Action = "http://beldabex.com/Licensing/LoginService/ILoginService/Ping", ReplyAction = "http://beldabex.com/Licensing/LoginService/ILoginService/PingResponse")]
        int Ping(int Data);

        [OperationContract(Action = "http://beldabex.com/Licensing/LoginService/ILoginService/Login", ReplyAction = "http://beldabex.com/Licensing/LoginService/ILoginService/LoginResponse")]
        string Login(string Data);
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class LicensingService : IPingService, ILoginService
    {
        public int Ping(int Data)
        {
            return Data + 1;
        }

        public string Login(string Data)
        {
            throw new FaultException("Login refused");
        }
    }

    public sealed class LicensingServiceHost : IDisposable
    {
        private readonly ServiceHost host;

        // The scheme of each address picks the binding: net.tcp the TCP binding, http the WS HTTP binding. Mono's
        // TCP listener shares no port: each service needs its own.
        public LicensingServiceHost(string pingAddress, string loginAddress)
        {
            host = new ServiceHost(new LicensingService());
            host.AddServiceEndpoint(typeof(IPingService), BindingFor(pingAddress), pingAddress);
            host.AddServiceEndpoint(typeof(ILoginService), BindingFor(loginAddress), loginAddress);
            host.Open();
        }

        private static Binding BindingFor(string address)
        {
            if (address.StartsWith("net.tcp:"))
                return new NetTcpBinding(SecurityMode.None);
            return new WSHttpBinding(SecurityMode.None);
        }

        public void Dispose()
        {
            host.Close();
        }
    }
}
