// the proxy type names ConfigValueMapper.ProxyTypeName shows
public static class EncodedStrings
{
    public static readonly string Fragment02 = "None";
    public static readonly string Fragment03 = "HTTP";
    public static readonly string Fragment04 = "SOCKS4";
    public static readonly string Fragment05 = "SOCKS5";
}
