public static class Ref
{
	// put before each subnet mask in LocalAddressCollector.FormatAddresses
	public static string prefix = "/";
}
