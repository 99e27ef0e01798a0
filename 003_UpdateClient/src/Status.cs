// The texts RunAndReport reports a module's program with.
public static class Status
{
	public static readonly string len = "{0}: its files are not in place, its program is not run.";

	public static readonly string webd = "{0}: its program could not be started.";

	public static readonly string lrsnot = "The program did not end in time.";

	public static readonly string lrse = "The program ended after {0} seconds.";

	public static readonly string lresp = "Error {0}: {1}";

	public static readonly string lrsfeplsnad = "Error {0}: {1}{2} Please check that {3} exists.";

	public static readonly string fullStop = ".";

	public static readonly string lesp = "{0}: its program failed: {1}";

	public static readonly string les = "The program failed: ";
}
