// Where a job takes its package from (UpdateClient's own, not the Installer's Channel2).
public enum Channel2
{
	Unknown,
	Web,
	CONTENT,
	Online,
	Mirror,
	Beta,
	Release,
	b = Online,
	c = Mirror
}
