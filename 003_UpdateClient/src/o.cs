// what a run's Result says (see Result)
public static class o
{
	// the run changed files: it succeeded, stopped while applying or applied with faults
	public static bool HasChangedFiles(Result result)
	{
		return result == Result.h || result == Result.e || result == Result.g;
	}

	// the run succeeded
	public static bool IsSuccess(Result result)
	{
		return result == Result.h;
	}

	// the run failed, stopped or left faults
	public static bool IsFailure(Result result)
	{
		return result == Result.d || result == Result.e || result == Result.f || result == Result.g;
	}
}
