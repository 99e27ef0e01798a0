// what a run's Result says (see Result)
public static class o
{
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
