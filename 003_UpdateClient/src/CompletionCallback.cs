// Collects what a series of runs has to tell at its end: a() some run failed, c() a run asks for a restart.
public class CompletionCallback
{
	private bool failed;
	private bool restart;

	public void a(bool value)
	{
		failed = value;
	}

	public bool a()
	{
		return failed;
	}

	public void b(bool value)
	{
		restart = value;
	}

	public bool c()
	{
		return restart;
	}
}
