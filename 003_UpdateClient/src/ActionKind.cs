public enum ActionKind
{
	Unknown,
	Offline,
	Online,
	Connected = Online,
	b = Offline
}
