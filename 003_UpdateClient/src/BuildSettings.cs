public enum BuildSettings
{
	Full,
	Minimal
}
