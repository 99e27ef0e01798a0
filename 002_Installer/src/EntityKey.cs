// The kind of a configuration node.
public enum EntityKey
{
	None,
	Config
}
