using System.Collections.Generic;

// A downloader's trace: the lines a transfer logged, and the trace level the c switch asks for (full or basic).
public abstract class HostListSource
{
	public bool fullTrace;
	protected bool bcn;
	private readonly List<string> lines = new List<string>();

	protected abstract void OnStart();

	protected abstract void OnStop();

	protected abstract void ApplyPendingOptions();

	public virtual void EnableFullTrace()
	{
	}

	public virtual void EnableBasicTrace()
	{
	}

	public virtual void DisableTrace()
	{
	}

	public void StartTrace()
	{
		lines.Clear();
		OnStart();
	}

	public void StopTrace()
	{
		OnStop();
	}

	public void ApplyTraceLevel()
	{
		bcn = fullTrace;
		if (fullTrace)
		{
			EnableFullTrace();
		}
		else
		{
			EnableBasicTrace();
		}
	}

	public void AddTraceLine(string line)
	{
		lines.Add(line);
	}

	public string[] GetTraceLines()
	{
		return lines.ToArray();
	}
}
