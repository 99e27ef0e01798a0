using System;

// The binding an update web service address asks for by its scheme, and the address shown in the log.
public static class PrefixCodec
{
	public static ChunkKind ParseMarker(string address)
	{
		if (address.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || address.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
		{
			return ChunkKind.n;
		}
		if (address.StartsWith("net.tcp://", StringComparison.OrdinalIgnoreCase))
		{
			return ChunkKind.h;
		}
		return ChunkKind.None;
	}

	public static string NormalizeKey(string address)
	{
		return new Uri(address).Authority;
	}
}
