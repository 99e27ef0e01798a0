using System.Collections.Generic;

// A downloader's trace: the lines a transfer logged, and the trace level the c switch asks for (full or basic).
public abstract class HostListSource
{
	public bool c;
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

	public void f()
	{
		lines.Clear();
		OnStart();
	}

	public void e()
	{
		OnStop();
	}

	public void b()
	{
		bcn = c;
		if (c)
		{
			EnableFullTrace();
		}
		else
		{
			EnableBasicTrace();
		}
	}

	public void a(string line)
	{
		lines.Add(line);
	}

	public string[] a()
	{
		return lines.ToArray();
	}
}
