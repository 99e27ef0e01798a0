// The binding of a web service channel: none (an address of no known scheme), not chosen yet, HTTP, TCP.
public enum ChunkKind
{
	None,
	p,
	n,
	h,
	// EventLogReader names the state by who started the check; both take the HTTP binding, the channels' default
	Automatic = n,
	Manual = n
}
