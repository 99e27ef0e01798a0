// what a run's Result says (see Result)
public static class o
{
	// the run changed files: it succeeded, stopped while applying or applied with faults
	public static bool a(Result result)
	{
		return result == Result.h || result == Result.e || result == Result.g;
	}

	// the run succeeded
	public static bool c(Result result)
	{
		return result == Result.h;
	}

	// the run failed, stopped or left faults
	public static bool b(Result result)
	{
		return result == Result.d || result == Result.e || result == Result.f || result == Result.g;
	}
}
