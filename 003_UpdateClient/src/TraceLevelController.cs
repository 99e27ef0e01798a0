using System;
using System.Diagnostics;
using System.IO;

// Collects the trace output of a download (warnings and above) while it runs, to be logged afterwards (PageLoader);
// UseWarningLevel stands in the other piece.
public partial class TraceLevelController
{
	private StringWriter buffer;
	private TextWriterTraceListener listener;

	public void Initialize()
	{
		buffer = new StringWriter();
		listener = new TextWriterTraceListener(buffer);
		Trace.Listeners.Add(listener);
	}

	public bool IsPending()
	{
		return listener != null;
	}

	public void Refresh()
	{
		if (listener != null)
		{
			listener.Flush();
		}
	}

	public void Append(string text)
	{
		if (listener != null)
		{
			listener.WriteLine(text);
		}
	}

	public void Close()
	{
		if (listener == null)
		{
			return;
		}
		listener.Flush();
		Trace.Listeners.Remove(listener);
		listener.Dispose();
		listener = null;
	}

	public string[] GetLines()
	{
		if (buffer == null)
		{
			return null;
		}
		return buffer.ToString().Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
	}
}
