// Collects what a series of runs has to tell at its end: a() some run failed, c() a run asks for a restart.
public class CompletionCallback
{
	private bool failed;
	private bool restart;

	public void SetRunFailed(bool value)
	{
		failed = value;
	}

	public bool HasFailed()
	{
		return failed;
	}

	public void SetRestartRequested(bool value)
	{
		restart = value;
	}

	public bool IsRestartRequested()
	{
		return restart;
	}
}
