// registry hive of a WMI registry query (a, b, c) or platform of a redistributable (X86, X64)
public enum Architecture
{
	X86,
	X64,
	a,
	b,
	c
}
