// What happens to an entry: nothing, removed or written (UpdateClient's own, not the Installer's Mode).
public enum Mode
{
	None,
	Remove,
	Write
}
