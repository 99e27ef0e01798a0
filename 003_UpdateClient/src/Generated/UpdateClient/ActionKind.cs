public enum ActionKind
{
	Unknown,
	Offline,
	Online,
	Connected,
	b
}
