// What happens to an entry (UpdateClient's own, not the Installer's Mode).
public enum Mode
{
	None,
	Remove
}
