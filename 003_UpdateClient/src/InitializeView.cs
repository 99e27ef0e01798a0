// the outcome of a run over the import folders (FolderProcessor.ExecuteRun): some folder was imported, some failed
public class InitializeView
{
	private bool succeeded;

	private bool failed;

	public InitializeView()
	{
	}

	public InitializeView(bool succeeded, bool failed)
	{
		this.succeeded = succeeded;
		this.failed = failed;
	}

	// the run failed
	public void MarkFailed()
	{
		failed = true;
	}

	// some folder was imported (the grid reloads)
	public bool AnySucceeded()
	{
		return succeeded;
	}
}
