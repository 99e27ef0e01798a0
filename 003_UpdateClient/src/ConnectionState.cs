public enum ConnectionState
{
	Disabled,
	Enabled
}
