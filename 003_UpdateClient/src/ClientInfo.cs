// The runtime key the HTTP client library is initialized with (not recoverable: empty).
public static class ClientInfo
{
	public static readonly string a = "";
}
