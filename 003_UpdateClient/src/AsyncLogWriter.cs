using System.Diagnostics;
using System.Threading;

// writes the status of a service reply to the trace log without holding up the caller
public static class AsyncLogWriter
{
	public static void TryFormatEvent(ErrorCode2 code)
	{
		string text = ConfigStrings.FormatErrorCode(code);
		ThreadPool.QueueUserWorkItem(delegate
		{
			Trace.WriteLine(text);
		});
	}
}
