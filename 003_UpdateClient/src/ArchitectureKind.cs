public enum ArchitectureKind
{
	a,
	b
}
