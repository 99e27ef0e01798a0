using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

// the identity of this computer on the network: ResolveHostAddress looks up its own name, GetLocalAddress the
// local end point it sends from; each leaves the host name, domain, port and address family it found
public static class NetworkIdentity
{
	private static string hostName;

	private static string domainName;

	private static int port;

	private static AddressFamily family;

	public static void ResetState()
	{
		hostName = "";
		domainName = "";
		port = -1;
		family = AddressFamily.Unknown;
	}

	public static string HostName()
	{
		return hostName;
	}

	public static string DomainName()
	{
		return domainName;
	}

	public static int Port()
	{
		return port;
	}

	public static AddressFamily Family()
	{
		return family;
	}

	public static string ResolveHostAddress()
	{
		IPHostEntry entry = Dns.GetHostEntry(Dns.GetHostName());
		string name = entry.HostName ?? "";
		int dot = name.IndexOf('.');
		hostName = dot < 0 ? name : name.Substring(0, dot);
		domainName = dot < 0 ? "" : name.Substring(dot + 1);
		IPAddress address = FirstAddress(entry.AddressList);
		family = address.AddressFamily;
		return address.ToString();
	}

	public static string GetLocalAddress()
	{
		IPGlobalProperties properties = IPGlobalProperties.GetIPGlobalProperties();
		hostName = properties.HostName;
		domainName = properties.DomainName;
		IPAddress target = FirstAddress(Dns.GetHostAddresses(Dns.GetHostName()));
		using (Socket socket = new Socket(target.AddressFamily, SocketType.Dgram, ProtocolType.Udp))
		{
			// a datagram socket's connect only picks the route: nothing is sent
			socket.Connect(new IPEndPoint(target, 7));
			IPEndPoint local = (IPEndPoint)socket.LocalEndPoint;
			port = local.Port;
			family = local.AddressFamily;
			return local.Address.ToString();
		}
	}

	private static IPAddress FirstAddress(IPAddress[] addresses)
	{
		if (addresses == null || addresses.Length == 0)
		{
			throw new SocketException((int)SocketError.HostNotFound);
		}
		foreach (IPAddress address in addresses)
		{
			if (address.AddressFamily == AddressFamily.InterNetwork)
			{
				return address;
			}
		}
		return addresses[0];
	}
}
