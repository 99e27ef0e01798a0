/*
 * Starts with CurrentMode at None, which callers can overwrite directly, and a private export
 * result set to Cancelled.
 */
using System.Collections.Concurrent;
using System.ServiceModel;

public class ModeHolder
{
	public ExecutionResult CurrentMode;

	private ExportResult exportResult;

	public ModeHolder()
	{
		CurrentMode = ExecutionResult.None;
		SetExportResult(ExportResult.Cancelled);
	}
	private void SetExportResult(ExportResult value)
	{
			exportResult = value;
	}
}
