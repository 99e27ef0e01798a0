// How a failed check is reported: Quiet logs a warning, Verbose throws.
public enum Argument
{
	Quiet,
	Verbose
}
