using System.Net.Sockets;

public static partial class ConfigValueMapper
{
	public static string ToFamilyName(AddressFamily family)
	{
		switch (family)
		{
			case AddressFamily.InterNetwork:
				return "IPv4";
			case AddressFamily.InterNetworkV6:
				return "IPv6";
			default:
				return family.ToString();
		}
	}
}
