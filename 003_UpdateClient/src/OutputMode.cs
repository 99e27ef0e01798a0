// how NetworkDiagnostics names what it checks (its two texts for each)
public enum OutputMode
{
	a,
	b
}
