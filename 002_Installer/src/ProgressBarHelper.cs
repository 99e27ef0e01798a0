// The progress of the running step: Reset starts a step of the given length, ReportProgress moves it on,
// SyncWithCurrent completes it.
public static class ProgressBarHelper
{
	public static long Maximum;

	public static long Value;

	public static void Reset(int maximum)
	{
		Maximum = maximum;
		Value = 0;
	}

	public static void ReportProgress(long step)
	{
		Value = System.Math.Min(Maximum, Value + step);
	}

	public static void SyncWithCurrent()
	{
		Value = Maximum;
	}
}
