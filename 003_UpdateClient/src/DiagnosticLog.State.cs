public static partial class DiagnosticLog
{
	public static bool Initialized;

	public static bool IsLocked;

	private static LogHandler handlers;

	private static Profile profile;
}
